using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives a scene through the example host's input lines, with saves in a folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly Dictionary<string, string> sliders = new Dictionary<string, string>
    {
        ["Large Expand"] = "leSlider", ["Medium Expand"] = "meSlider", ["Small Expand"] = "seSlider",
        ["Split"] = "sSlider", ["Small Split"] = "ssSlider", ["New Nation"] = "nnSlider", ["Union"] = "uSlider",
        ["New Leader"] = "nlSlider", ["Build Castle"] = "bcSlider", ["Found Religion"] = "foundSlider", ["Adopt Religion"] = "adoptSlider",
    };

    protected Host host;
    protected readonly string saves = Directory.CreateTempSubdirectory().FullName;
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Application.persistentDataPath = saves;
        GameManager.loadedGameData = null;
        UnityEngine.Random.InitState(7);
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(saves, true);
    }

    protected void Start(string scene = "Mediterranean")
    {
        host = new Host(scene);
        Run("frames 1");
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines) host.Execute(line);
    }

    protected static T Get<T>(string name = null) => Host.Find(name ?? typeof(T).Name).GetComponent<T>();
    protected static GameObject Obj(string name) => Host.Find(name);
    protected static TilemapManager TileMan => Get<TilemapManager>();
    protected static mouseBrush Brush => Get<mouseBrush>();
    protected static drawCard Card => Get<drawCard>();
    protected static TileData Tile(int x, int y) => TileMan.tileDataDict[new Vector3Int(x, y, 0)];

    /// <summary>Confirms a deck in which only the named card can be drawn.</summary>
    protected void Deck(string card, float power = 6000)
    {
        foreach (KeyValuePair<string, string> slider in sliders)
        {
            Run($"set {slider.Value} {(slider.Key == card ? 1 : 0)}");
        }
        Run($"set drawSlider {power}", "call cardWeights confirmWeights");
    }

    /// <summary>Types a name and presses Enter, as the input field's events do.</summary>
    protected void Type(string flag, string input, string text)
    {
        Run("call escButtons stopMove", $"call escButtons {flag}", $"set {input} \"{text}\"", "key Return", "frames 1");
    }

    protected void Click(int x, int y, int button = 0)
    {
        Run($"mouse {960 + x} {540 + y}", $"down {button}", "frames 1", $"up {button}", "frames 1");
    }

    /// <summary>Founds a nation and paints a disc of radius 5 around the cell, then ends the turn.</summary>
    protected int Found(string name, int x, int y)
    {
        Deck("New Nation");
        Run("call drawCard Draw");
        Type("startCreate", "newNationInput", name);
        Run("call mouseBrush bigBrush");
        Click(x, y);
        Run("call mouseBrush clearBrush", "frames 1");
        return TileMan.kingdomNames.IndexOf(name);
    }

    /// <summary>Founds a faith that the selected nation adopts.</summary>
    protected int Faith(string name)
    {
        Deck("Found Religion");
        Run("call drawCard Draw");
        Type("startFaith", "newFaithInput", name);
        return TileMan.faithNames.IndexOf(name);
    }

    /// <summary>Right click: the nation on the cell becomes the brush's.</summary>
    protected void Select(int x, int y) => Click(x, y, 1);
}
