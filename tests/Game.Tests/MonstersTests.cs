using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;
using TMPro;
using UnityEngine;
using Xunit;

public class MonstersTests : GameTest
{
    [Fact]
    public void SpawnerPicksACatalogueMonsterAndPublishesItsName()
    {
        StartRoom(0);
        Make<MonsterSpawner>().SpawnMonster();

        IMonster monster = MonsterSpawner.currentMonster;
        Assert.Contains(monster, MonsterList.Monsters);
        Assert.Equal(monster.GetName(), PhotonNetwork.CurrentRoom.CustomProperties["monster"]);
        Assert.Equal(monster.GetName(), monster.GetLocalizedName().GetLocalizedString());
        Assert.Equal(monster.GetName() + "_description", monster.GetDescription().GetLocalizedString());
    }

    [Theory]
    [InlineData(0, 0, 4, 4)]
    [InlineData(1, 2, 2, 2)]
    [InlineData(2, 1, 1, 1)]
    public void CluesOfTheBlackDogFollowTheDifficulty(int difficulty, int bottles, int scratches, int bones)
    {
        GameController controller = StartRoom(difficulty);
        var puzzles = BuildClueScene();
        MonsterSpawner.currentMonster = Monster("Black Dog");

        puzzles.GetComponent<BehaviourPuzzle>().GenerateAppropriateClue();
        puzzles.GetComponent<LeavesBehindPuzzle>().GenerateAppropriateClue();

        Assert.Equal(bottles, Shown<AlchoholItem>());
        Assert.Equal(scratches, Object.FindObjectsOfType<ScratchesSpawn>().Count(s => s.Renderer.materials[0].name == "Scratches"));
        Assert.Equal(0, puzzles.GetComponent<ActingStrangeClueSpawner>().Clues.Count(c => c.gameObject.activeSelf));
        Assert.Equal(bones, Shown<Bone>());
        Assert.Equal(4, Shown<Dirt>());

        // The fake alcohol clue is published for the report once every player has loaded.
        Assert.Null(PhotonNetwork.CurrentRoom.CustomProperties["fakeClues"]);
        EngineLoop.RunFor(5.5f);
        Assert.True(controller.Started);
        Assert.Equal(difficulty == 0 ? new string[0] : new[] { "fake_alcohol_clue" }, PhotonNetwork.CurrentRoom.CustomProperties["fakeClues"]);
    }

    [Fact]
    public void MonsterWithNoBehaviourShowsNoTrueBehaviourClue()
    {
        StartRoom(0);
        var puzzles = BuildClueScene();
        MonsterSpawner.currentMonster = Monster("Skeleton");

        puzzles.GetComponent<BehaviourPuzzle>().GenerateAppropriateClue();

        Assert.Equal(0, Shown<AlchoholItem>());
        Assert.Equal(0, Object.FindObjectsOfType<ScratchesSpawn>().Count(s => s.Renderer.materials[0].name == "Scratches"));
        Assert.Equal(0, puzzles.GetComponent<ActingStrangeClueSpawner>().Clues.Count(c => c.gameObject.activeSelf));
    }

    [Fact]
    public void MonsterThatLeavesNothingHasEveryTraceHidden()
    {
        StartRoom(2);
        var puzzles = BuildClueScene();
        MonsterSpawner.currentMonster = Monster("Roc");

        // As the town does: generate the monster's trace, then hide the traces not used.
        var leaves = puzzles.GetComponent<LeavesBehindPuzzle>();
        leaves.GenerateAppropriateClue();
        leaves.HideOthers(new List<LeaveBehindEnum> { MonsterSpawner.currentMonster.GetLeavesBehind() });

        Assert.Equal(0, Shown<Bone>() + Shown<Dirt>() + Shown<Horn>());
    }

    [Theory]
    [InlineData("Troll", 0, 5)]
    [InlineData("Troll", 1, 3)]
    [InlineData("Troll", 2, 1)]
    [InlineData("Sasquatch", 1, 0)]
    public void MazeAlcoholRoomEmptiesBottlesOnlyForADrinker(string monster, int difficulty, int empty)
    {
        StartRoom(difficulty);
        Prefab<Examinable>("prefabs/puzzles/FullAlchohol");
        Prefab<AlchoholItem>("prefabs/puzzles/EmptyAlchohol");
        var room = Make<AlchoholRoom>();
        for (int i = 0; i < 5; i++) Make<AlchoholSpawn>("Spawn" + i, room.transform);
        MonsterSpawner.currentMonster = Monster(monster);

        room.Spawn();

        Assert.Equal(empty, Shown<AlchoholItem>());
        Assert.Equal(5, Shown<AlchoholItem>() + Shown<Examinable>());
    }

    static IMonster Monster(string name) => System.Array.Find(MonsterList.Monsters, m => m.GetName() == name);

    static int Shown<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    /// <summary>An offline room at a difficulty with a map's game controller and fake clue appender.</summary>
    static GameController StartRoom(int difficulty)
    {
        PhotonNetwork.OfflineMode = true;
        PhotonNetwork.CreateRoom("offline");
        PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { { "difficulty", difficulty } });
        var controller = Make<GameController>();
        controller.AlwaysNight = true;
        Make<FakeClueAppender>();
        return controller;
    }

    /// <summary>A networked object that can be hidden, as the clues placed in a scene are.</summary>
    static T Placed<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<PhotonView>();
        go.AddComponent<HideableItem>();
        return go.AddComponent<T>();
    }

    static GameObject Prefab<T>(string path) where T : Component
    {
        var go = new GameObject(path);
        go.AddComponent<PhotonView>();
        go.AddComponent<T>();
        Resources.Register(path, go);
        return go;
    }

    /// <summary>
    /// The clue spawners of a map on one object, with four of each clue placed in the scene: bottles,
    /// doors that can be scratched, acting-strange clues, bones, dirt piles and horns.
    /// </summary>
    static GameObject BuildClueScene()
    {
        var puzzles = new GameObject("Puzzles");
        puzzles.AddComponent<BehaviourPuzzle>().ScratchesMaterial = new Material { name = "Scratches" };
        puzzles.AddComponent<AlchoholClueSpawner>();
        puzzles.AddComponent<ScratchesClueSpawner>();
        var strange = puzzles.AddComponent<ActingStrangeClueSpawner>();
        puzzles.AddComponent<LeavesBehindPuzzle>();
        puzzles.AddComponent<BoneClueSpawner>().BoneSpawnLocations = new List<GameObject>();
        puzzles.AddComponent<DirtClueSpawner>().DirtSpawnLocations = new List<GameObject>();
        puzzles.AddComponent<HornClueSpawner>().HornSpawnLocations = new List<GameObject>();
        strange.Clues = new List<HideableItem>();
        for (int i = 0; i < 4; i++)
        {
            Placed<AlchoholItem>("Bottle" + i);
            var door = new GameObject("Door" + i);
            door.AddComponent<MeshRenderer>().materials = new[] { new Material { name = "Door" } };
            door.AddComponent<PhotonView>();
            door.AddComponent<ScratchesSpawn>();
            strange.Clues.Add(Placed<HideableItem>("Strange" + i));
            Placed<Bone>("Bone" + i);
            Placed<Dirt>("Dirt" + i);
            Placed<Horn>("Horn" + i);
        }
        return puzzles;
    }
}
