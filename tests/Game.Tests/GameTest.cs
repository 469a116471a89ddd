/*
 * Gives each test a fresh engine loop, network and platform state, its own temporary folder as the
 * persistent data path, no save file and difficulty 0, then resets the loop and deletes the folder
 * on dispose; tests run one at a time because these resets touch shared static state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from an empty engine and network, with its own data folder for the save.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new GUID per instance keeps each test's saves in a folder of its own.
    /// </summary>
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineLoop.Reset();
        Photon.Pun.PhotonNetwork.ResetStandIn();
        Steamworks.SteamStandIn.Reset();
        Directory.CreateDirectory(DataFolder);
        Application.persistentDataPath = DataFolder;
        SaveLoad.SaveFile = null;
        GameController.Difficulty = 0;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Directory.Delete(DataFolder, true);
    }

    protected static T Make<T>(string name = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }
}
