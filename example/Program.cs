// The start: plays the engine's part for the first scenes. It creates the start menu, runs frames, clicks
// Play, builds the level-select screen when it loads and prints what its tiles show and what they load.
using System;
using System.IO;
using EscapeEngine.UILogic;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "escape-example");
        Engine.SceneBuilder = name =>
        {
            if (name == "SelectLevelMenu")
                SceneBuilder.SelectLevelMenu();
        };

        SceneBuilder.StartMenu();
        Engine.RunFrame();
        Console.WriteLine("== Start menu is up, data in " + Application.persistentDataPath);

        GameObject.Find("StartMenu").SendMessage("OnPlayButtonClick");
        Engine.RunFrame();
        Engine.RunFrame();
        Console.WriteLine("== Play loaded " + Application.loadedLevelName);
        PrintTiles();

        Click("Tile2");
        Console.WriteLine("== A click on the locked tile loaded " + Application.loadedLevelName);

        Application.LoadLevel("SelectLevelMenu");
        Engine.RunFrame();
        Engine.RunFrame();
        Click("Tile0");
        Console.WriteLine("== A click on the open tile loaded " + Application.loadedLevelName);
        return 0;
    }

    private static void PrintTiles()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject tile = GameObject.Find("Tile" + i);
            LevelUIController ui = tile.GetComponent<LevelUIController>();
            Console.WriteLine("Tile " + i + ": " + ui.caption.text + ", " + ui.GetLevelState() + ", ribbon " + ui.ribbon.spriteName);
        }
    }

    private static void Click(string tileName)
    {
        GameObject.Find(tileName).SendMessage("OnClick");
        Engine.RunFrame();
    }
}
