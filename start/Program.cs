// The start: does the engine's part for the main menu scene. It builds the objects of the menu scene
// that the game's scripts look up, with the game's own components, runs the engine loop for a few
// seconds and quits through the menu's Quit. The save lives in the data folder (first argument, else
// ./data): the first run creates save.save, a later run loads it; SaveLoad logs its Gold and Renown.
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

static class Program
{
    static void Main(string[] args)
    {
        Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "data");
        Directory.CreateDirectory(Application.persistentDataPath);
        Console.WriteLine("Data folder: " + Application.persistentDataPath);

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        new GameObject("SaveLoad").AddComponent<SaveLoad>();
        new GameObject("Music").AddComponent<Music>();
        new GameObject("Menu").AddComponent<Menu>();
        BuildLoadingScreen();
        var menu = new GameObject("MainMenuController").AddComponent<MainMenuController>();
        new GameObject("Panel").AddComponent<DodgyLayoutFix>();

        EngineLoop.RunFor(2f);
        Console.WriteLine("Main menu ran " + Time.frameCount + " frames; quitting.");
        menu.Quit();
        EngineLoop.Step();
    }

    static void BuildLoadingScreen()
    {
        var canvas = new GameObject("LoadingScreenCanvas");
        canvas.AddComponent<LoadingScreenCanvas>();
        var screenObject = new GameObject("LoadingScreen");
        screenObject.transform.SetParent(canvas.transform);
        screenObject.SetActive(false);
        var screen = screenObject.AddComponent<LoadingScreen>();
        screen.Slider = Child<Slider>(screenObject, "Slider");
        screen.PercentageText = Child<TextMeshProUGUI>(screenObject, "Percentage");
        screen.HintText = Child<TextMeshProUGUI>(screenObject, "Hint");
        screen.DescText = Child<TextMeshProUGUI>(screenObject, "Description");
        screen.Map1Image = Child<Image>(screenObject, "Map1").gameObject;
        screen.Map2Image = Child<Image>(screenObject, "Map2").gameObject;
        screen.Map3Image = Child<Image>(screenObject, "Map3").gameObject;
        screen.Map4Image = Child<Image>(screenObject, "Map4").gameObject;
        screen.Map5Image = Child<Image>(screenObject, "Map5").gameObject;
        screen.Hints = new List<LocalizedString> { new LocalizedString("UI", "loading_hint") };
        screen.LoadingText = new LocalizedString("UI", "loading");
        screen.WaitingText = new LocalizedString("UI", "waiting_for_players");
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child.AddComponent<T>();
    }
}
