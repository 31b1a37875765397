/*
 * Exercises each action the player can take, one test apiece, in roughly the order of play. Every
 * test calls Start to build a fresh host for a scene, drives it with the host's text commands
 * directly or through the shared helpers (Found, Select, Deck, Click, Type), and asserts on
 * components looked up by object name. Saves go to the per-test temporary folder, and console
 * output is captured so logged lines can be checked. Scenes are rebuilt inside one test where a
 * second scene or a fresh start is needed.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test of each thing the player can do, in the order of play.</summary>
public class GameplayTests : GameTest
{
    [Fact]
    public void MenuNavigationAndCursor()
    {
        Start("Main Menu");
        Run("call menuButtons newGame");
        Assert.True(Obj("newGamePanel").activeSelf);
        Assert.False(Obj("mainMenuPanel").activeSelf);
        // Back is called before each new button, so every panel is opened from the main menu and
        // the previous panel is checked as hidden.
        Run("call menuButtons Back", "call menuButtons loadGames");
        Assert.True(Obj("loadGamePanel").activeSelf);
        Assert.False(Obj("newGamePanel").activeSelf);
        Run("call menuButtons Back", "call menuButtons Credits");
        Assert.True(Obj("creditsPanel").activeSelf);
        Assert.False(Obj("loadGamePanel").activeSelf);
        // The cursor follows the mouse after a frame with an offset of 15 on each axis: (100 + 15,
        // 200 + 15) = (115, 215).
        Run("mouse 100 200", "frames 1");
        Assert.Equal(new Vector3(115, 215, 0), Obj("cursor").transform.position);
    }

    [Fact]
    public void EachNewGameButtonLoadsItsMap()
    {
        // Button i is checked against SceneBuilders.Maps[i], so this list must keep the same order
        // as that one.
        string[] buttons = { "loadMedi", "loadBrit", "loadCar", "loadAsia", "loadMidE", "loadCE", "loadAP" };
        for (int i = 0; i < buttons.Length; i++)
        {
            // A fresh Main Menu host each pass, so every button is pressed from the menu and not
            // from the previous map.
            Start("Main Menu");
            // Two frames let the scene switch finish before the active scene is read.
            Run($"call menuButtons {buttons[i]}", "frames 2");
            Assert.Equal(SceneBuilders.Maps[i], SceneManager.GetActiveScene().name);
            // Every map is expected to hold 6000 tiles in tileDataDict.
            Assert.Equal(6000, TileMan.tileDataDict.Count);
        }
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Start("Main Menu");
        Run("call menuButtons openYT", "call menuButtons openBsky", "call menuButtons openDiscord", "call menuButtons openSteam", "call menuButtons openWiki");
        // The host logs each opened address on its own line with this prefix, so splitting the
        // captured output on newlines yields one line per button.
        string[] opened = output.ToString().Split('\n').Where(l => l.StartsWith("OpenURL: https://")).ToArray();
        // Five distinct lines means each of the five buttons opened a different address.
        Assert.Equal(5, opened.Distinct().Count());
        Assert.Contains(opened, l => l.Contains("discord.com"));
    }

    [Fact]
    public void QuitFromMenuAndPauseMenu()
    {
        Start("Main Menu");
        Run("call menuButtons Exit");
        Assert.True(Application.isQuitting);
        // Start() builds a new host, and the quit flag reads false again, so each scene begins
        // without a quit request.
        Start();
        Assert.False(Application.isQuitting);
        Run("call escButtons Exit");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void SavedGamesAreListedLoadedAndDeleted()
    {
        Start();
        Found("Rome", 10, 10);
        // The same state is saved twice; SaveGame takes the file name from saveNameInput as it
        // stands at the call.
        Run("set saveNameInput alpha", "call saveData SaveGame", "set saveNameInput beta", "call saveData SaveGame");
        Start("Main Menu");
        // The load panel holds one child per save, each showing the save's name; the names are
        // sorted because the listing order is not part of the check.
        Assert.Equal(new[] { "alpha", "beta" }, Obj("loadPanel").transform.Cast<Transform>().Select(b => b.GetComponent<Text>().text).OrderBy(t => t));

        // A save's X button only asks for confirmation; Cancel hides the prompt and, as the later
        // file checks show, beta survives.
        Run("call beta/X onClick");
        Assert.True(Obj("areYouSure").activeSelf);
        Run("call loadData Cancel");
        Assert.False(Obj("areYouSure").activeSelf);
        // Confirming with DeleteSave removes only alpha.json, and the frame lets the list rebuild
        // down to one entry.
        Run("call alpha/X onClick", "call loadData DeleteSave", "frames 1");
        Assert.False(File.Exists(Path.Combine(saves, "alpha.json")));
        Assert.True(File.Exists(Path.Combine(saves, "beta.json")));
        Assert.Single(Obj("loadPanel").transform.Cast<Transform>());

        // Clicking a save entry loads its map, and the founded nation comes back with it.
        Run("call beta onClick", "frames 2");
        Assert.Equal("Mediterranean", SceneManager.GetActiveScene().name);
        Assert.Contains("Rome", TileMan.kingdomNames);
    }

    [Fact]
    public void SlidersBuildTheDeckAndThePower()
    {
        Start();
        // confirmWeights applies all sliders at once: Large Expand's weight, drawSlider as
        // normalPower, and baronSlider adding a leader name to the pool.
        Run("set leSlider 9", "set drawSlider 3000", "set baronSlider 1", "call cardWeights confirmWeights");
        // The deck keeps all 11 cards whatever the weights; a slider left untouched keeps its
        // scene value, 4 for Adopt Religion.
        Assert.Equal(11, Card.allCards.Count);
        Assert.Equal(9, Card.allCards.Single(c => c.cardName == "Large Expand").weight);
        Assert.Equal(4, Card.allCards.Single(c => c.cardName == "Adopt Religion").weight);
        Assert.Equal(3000, Brush.normalPower);
        Assert.Contains("Ashwick", Card.leaderName);
        Assert.False(Get<escButtons>().hitEscape);

        // Setting baronSlider back to 0 and confirming again removes that name while the deck size
        // stays 11.
        Run("set baronSlider 0", "call cardWeights confirmWeights");
        Assert.Equal(11, Card.allCards.Count);
        Assert.DoesNotContain("Ashwick", Card.leaderName);
    }

    [Fact]
    public void DrawShowsTheCardAndCountsTurns()
    {
        Start();
        Deck("Large Expand");
        Run("call drawCard Draw");
        Assert.Equal("Large Expand", Get<TMP_Text>("cardText").text);
        Assert.Equal(1, Card.turnCount);
        // nextTurn stays false while the drawn card's turn is still under way.
        Assert.False(Card.nextTurn);
        // A draw before the turn ends is ignored, so the count stays at 1.
        Run("call drawCard Draw");
        Assert.Equal(1, Card.turnCount);
        // clearBrush ends the turn, so the next draw counts as turn 2.
        Run("call mouseBrush clearBrush", "frames 1", "call drawCard Draw");
        Assert.Equal(2, Card.turnCount);
    }

    [Fact]
    public void ExpandPaintsForPower()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        // Fixing the traits fixes the price: Average with Hill Dweller costs 8 on a plain tile.
        TileMan.leaderTraits[rome] = "Average";
        TileMan.terrainTraits[rome] = "Hill Dweller";
        Select(10, 10);
        Deck("Large Expand");
        Run("call drawCard Draw", "call mouseBrush smallBrush");
        // (20, 10) lies outside Rome's founding disc of radius 5, so this click buys new land.
        Click(20, 10);
        Assert.Equal(rome, Tile(20, 10).kingdomIndex);
        Assert.Equal(TileMan.kingdomColors[rome], TileMan.tilemap.GetColor(new Vector3Int(20, 10, 0)));
        // Large Expand keeps the full 6000 power; one tile at 8 leaves 5992.
        Assert.Equal(6000 - 8, Brush.colorPower);
    }

    [Fact]
    public void SplitTakesTilesOfTheSplitNation()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        int before = TileMan.GetTileCountForKingdom(rome);
        Select(10, 10);
        // Split divides power by 9: 900 / 9 = 100.
        Deck("Split", 900);
        Run("call drawCard Draw");
        // Split first asks for the new nation's name.
        Assert.True(Obj("newNationPanel").activeSelf);
        Type("startCreate", "newNationInput", "Carthage");
        int carthage = TileMan.kingdomNames.IndexOf("Carthage");
        // The nation being split is taken from the selection made above.
        Assert.Equal(rome, Brush.splitNation);
        Run("call mouseBrush mediumBrush");
        Click(10, 10);
        int taken = TileMan.GetTileCountForKingdom(carthage);
        // The medium brush on Rome's centre takes 21 of Rome's tiles, and at one power a tile 100
        // − 21 = 79 is left; Rome loses exactly what Carthage gains.
        Assert.Equal(21, taken);
        Assert.Equal(before - taken, TileMan.GetTileCountForKingdom(rome));
        Assert.Equal(100 - taken, Brush.colorPower);
    }

    [Fact]
    public void NewNationIsNamedThenPainted()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        // Index 0 is the empty entry, so the first founded nation gets 1.
        Assert.Equal(1, rome);
        // Founding also creates an origin named after the nation, which the centre tile points to.
        Assert.Equal("Rome", TileMan.originNames[Tile(10, 10).originIndex]);
        // Disc of radius 5: (14, 10) at distance 4 is painted, (16, 10) at distance 6 is not.
        Assert.Equal(rome, Tile(14, 10).kingdomIndex);
        Assert.Equal(0, Tile(16, 10).kingdomIndex);
        // The leader list grows in step with the nation list.
        Assert.Equal(TileMan.kingdomNames.Count, TileMan.leaderNames.Count);
        Assert.False(Obj("newNationPanel").activeSelf);
        Assert.True(Card.nextTurn);
    }

    [Fact]
    public void NewLeaderIsGivenAtOnce()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        // A placeholder name makes it visible whether the card replaced it.
        TileMan.leaderNames[rome] = "nobody";
        Select(10, 10);
        Deck("New Leader");
        Run("call drawCard Draw");
        // New Leader acts on the draw itself, with no click: the selected nation's new leader name
        // shows on the card and a terrain trait is rolled.
        Assert.Contains(TileMan.leaderNames[rome], Card.leaderName);
        Assert.Contains(TileMan.terrainTraits[rome], new[] { "Flatlander", "Hill Dweller", "Mountaineer" });
        Assert.True(Card.nextTurn);
    }

    [Fact]
    public void UnionJoinsTheInspectedNationToTheSelected()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        int carthage = Found("Carthage", 40, 40);
        Select(10, 10);
        Deck("Union");
        Run("call drawCard Draw");
        // Union swaps the select button for the unite button.
        Assert.True(Obj("uniteButton").activeSelf);
        Assert.False(Obj("selectButton").activeSelf);
        // The left click inspects Carthage; uniteNations then merges every Carthage tile into the
        // selected Rome.
        Click(40, 40);
        Run("call mouseBrush uniteNations");
        Assert.Equal(0, TileMan.GetTileCountForKingdom(carthage));
        Assert.Equal(rome, Tile(40, 40).kingdomIndex);
        Assert.True(Card.hasUnited);
        Assert.True(Card.nextTurn);
    }

    [Fact]
    public void CastleIsBuiltNamedShownAndRenamed()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        Select(10, 10);
        Deck("Build Castle");
        Run("call drawCard Draw");
        // The click at the selected nation's centre places the castle: that tile becomes a city,
        // an own tile 4 cells away becomes protected, and the name prompt opens.
        Click(10, 10);
        Assert.True(Tile(10, 10).CityIndex);
        Assert.True(Tile(14, 10).isProtected);
        Assert.True(Obj("nameCity").activeSelf);
        // NameCity gives the fort the text in cityNameInput.
        Run("set cityNameInput Roma", "call TilemapManager NameCity", "frames 1");
        Assert.Equal("Roma", TileMan.forts.Single().name);
        // Naming finishes the turn and re-enables the pause controls.
        Assert.True(Card.isBuilt && Card.nextTurn && Get<escButtons>().enabled);
        // The inspection that naming restarts is the brush's, so the next card stops it.
        Deck("Large Expand");
        Run("call drawCard Draw");
        // Clearing the captured output leaves only the next frame's log lines to check.
        output.GetStringBuilder().Clear();
        Run("frames 1");
        Assert.DoesNotContain("SELECTING", output.ToString());
        // Ends the Large Expand turn before the city itself is tested.
        Run("call mouseBrush clearBrush", "frames 1");

        // The fort object carries the city's name, so "Roma" addresses it; ShowName hides the name
        // tag's background.
        Run("call Roma ShowName", "frames 1");
        Assert.False(Obj("city(Clone)/Background").activeSelf);
        // Rename opens the field, and ReNameCity applies it both to the fort and to its name tag.
        Run("call Roma Rename", "set ReNameInput Rhoma", "call TilemapManager ReNameCity");
        Assert.Equal("Rhoma", TileMan.forts.Single().name);
        Assert.Equal("Rhoma", Get<TMP_Text>("NameTag").text);
    }

    [Fact]
    public void FoundReligionIsAdoptedBySelectedNation()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        Select(10, 10);
        Deck("Found Religion");
        Run("call drawCard Draw");
        // Found Religion first asks for a name.
        Assert.True(Obj("newFaithPanel").activeSelf);
        Type("startFaith", "newFaithInput", "Sol Invictus");
        int sol = TileMan.faithNames.IndexOf("Sol Invictus");
        // Index 0 already holds a faith, so a founded faith is appended after it.
        Assert.True(sol > 0);
        // The selected nation adopts it at once, as its centre tile shows.
        Assert.Equal(sol, Tile(10, 10).faithIndex);
        Assert.False(Obj("newFaithPanel").activeSelf);
        Assert.True(Card.nextTurn);
    }

    [Fact]
    public void AdoptReligionOfAnInspectedTile()
    {
        Start();
        Found("Rome", 10, 10);
        Select(10, 10);
        // Faith founds Sol for the selected Rome.
        int sol = Faith("Sol");
        Found("Carthage", 40, 40);
        Select(40, 40);
        Deck("Adopt Religion");
        // Faith mode makes the next click inspect a faith; Adopt Religion shows the faith button.
        Run("call drawCard Draw", "call TilemapManager faithMode");
        Assert.True(Obj("faithButton").activeSelf);
        Click(10, 10);
        // The faith inspected on Rome's tile goes to the selected Carthage.
        Run("call mouseBrush adoptFaith");
        Assert.Equal(sol, Tile(40, 40).faithIndex);
        // The map stays in faith mode, so Carthage's tile is painted in Sol's colour.
        Assert.Equal("Faith Mode", Get<TMP_Text>("modeText").text);
        Assert.Equal(TileMan.faithColors[sol], TileMan.tilemap.GetColor(new Vector3Int(40, 40, 0)));
    }

    [Fact]
    public void MapModesRepaintTheMap()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        // Rome's origin is set to black so the origin repaint can be told apart.
        TileMan.originColors[Tile(10, 10).originIndex] = Color.black;
        Vector3Int cell = new Vector3Int(10, 10, 0);
        Run("call TilemapManager originMode");
        Assert.Equal(Color.black, TileMan.tilemap.GetColor(cell));
        // In faith mode the tile is expected white, since Rome has founded no faith; in fort mode
        // gray, since it is unprotected.
        Run("call TilemapManager faithMode");
        Assert.Equal(Color.white, TileMan.tilemap.GetColor(cell));
        Run("call TilemapManager fortMode");
        Assert.Equal(Color.gray, TileMan.tilemap.GetColor(cell));
        Run("call TilemapManager politicalMode");
        Assert.Equal(TileMan.kingdomColors[rome], TileMan.tilemap.GetColor(cell));
        Assert.Equal("Political Mode", Get<TMP_Text>("modeText").text);
    }

    [Fact]
    public void InspectSelectAndRandomNation()
    {
        Start();
        // With no nation founded, the random button opens no inspector.
        Run("call TilemapManager RandomNationButton");
        Assert.False(Obj("inspectorObject").activeSelf);
        int rome = Found("Rome", 10, 10);
        // A left click on a nation's tile opens the inspector with its name and its land area as
        // counted by GetTileCountForKingdom.
        Click(10, 10);
        Assert.True(Obj("inspectorObject").activeSelf);
        Assert.Equal("Rome", Get<TMP_Text>("inspectorName").text);
        Assert.Equal("Land Area: " + TileMan.GetTileCountForKingdom(rome), Get<TMP_Text>("tileCountInspector").text);
        Select(10, 10);
        Assert.Equal(rome, Brush.selectedNation);

        // Rome is the only nation, so it is picked, and the camera moves over (10, 10) while
        // keeping its z of −10.
        Run("call TilemapManager RandomNationButton");
        Assert.Equal(rome, Brush.pickedNation);
        Assert.Equal(new Vector3(10, 10, -10), Obj("Main Camera").transform.position);

        // The traits shown are those of the leader shown: the one at the tile's leaderIndex.
        int carthage = Found("Carthage", 40, 40);
        (TileMan.leaderTraits[rome], TileMan.terrainTraits[rome]) = ("Uniter", "Flatlander");
        (TileMan.leaderTraits[carthage], TileMan.terrainTraits[carthage]) = ("Peaceful", "Mountaineer");
        // Every owned tile now belongs to Rome but carries Carthage's leader index.
        foreach (TileData tile in TileMan.tileDataDict.Values.Where(t => t.kingdomIndex > 0))
        {
            (tile.kingdomIndex, tile.leaderIndex) = (rome, carthage);
        }
        Click(0, 0); // cell (10, 10), with the camera centred there
        // The leader and traits shown come from the tile's leader index, not from its owner.
        Assert.Equal("Leader: " + TileMan.leaderNames[carthage], Get<TMP_Text>("inspectorLeader").text);
        Assert.Equal("Traits: Peaceful, Mountaineer", Get<TMP_Text>("traitText").text);
        // Closing the inspector and picking at random shows the same leader's traits again.
        Run("call mouseBrush closeInspector", "call TilemapManager RandomNationButton");
        Assert.Equal("Traits: Peaceful, Mountaineer", Get<TMP_Text>("traitText").text);
    }

    [Fact]
    public void RenameNationLeaderFaithAndOrigin()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        Select(10, 10);
        int sol = Faith("Sol");
        Click(10, 10);
        Run("call mouseBrush editNationNameButton");
        // The edit field opens filled with the current name.
        Assert.Equal("Rome", Get<TMP_InputField>("editNameInput").text);
        Type("startRenaming", "editNameInput", "Roma");
        Run("call mouseBrush editLeaderButton");
        Type("startLeadering", "editLeaderInput", "Caesar");
        // Faith mode makes the click inspect the faith, so the faith edit targets Sol.
        Run("call TilemapManager faithMode");
        Click(10, 10);
        Run("call mouseBrush editFaithNameButton");
        Type("startReFaithing", "editFaithInput", "Mithras");
        // Origin mode likewise makes the origin edit target the tile's origin.
        Run("call TilemapManager originMode");
        Click(10, 10);
        Run("call mouseBrush editOriginNameButton");
        Type("startReOrigining", "editOriginInput", "Latium");

        Assert.Equal("Roma", TileMan.kingdomNames[rome]);
        Assert.Equal("Caesar", TileMan.leaderNames[rome]);
        Assert.Equal("Mithras", TileMan.faithNames[sol]);
        Assert.Equal("Latium", TileMan.originNames[Tile(10, 10).originIndex]);
        // The inspector's origin line is refreshed with the new name.
        Assert.Equal("Origin: Latium", Get<TMP_Text>("originName").text);

        // Rome paints after Carthage was inspected, so the tile carries Carthage's leader: the
        // leader shown and renamed is Carthage's.
        int carthage = Found("Carthage", 40, 40);
        // Back to political mode so clicks inspect nations again.
        Run("call TilemapManager politicalMode");
        Select(10, 10);
        // Rome is selected and Carthage inspected before Rome paints (20, 10).
        Click(40, 40);
        Deck("Large Expand");
        Run("call drawCard Draw", "call mouseBrush smallBrush");
        Click(20, 10);
        // Ending the turn frees the left click to inspect the tile just painted.
        Run("call mouseBrush clearBrush", "frames 1");
        Click(20, 10);
        Run("call mouseBrush editLeaderButton");
        Type("startLeadering", "editLeaderInput", "Hanno");
        Assert.Equal("Hanno", TileMan.leaderNames[carthage]);
        Assert.Equal("Caesar", TileMan.leaderNames[rome]);

        // The origin renamed is the one inspected in Origin Mode, not the last one seen before.
        Click(10, 10);
        // The origin edit below must follow this inspection of Carthage's tile, not the earlier
        // one of Rome's.
        Run("call TilemapManager originMode");
        Click(40, 40);
        Run("call mouseBrush editOriginNameButton");
        Type("startReOrigining", "editOriginInput", "Punic");
        Assert.Equal("Punic", TileMan.originNames[Tile(40, 40).originIndex]);
        Assert.Equal("Latium", TileMan.originNames[Tile(10, 10).originIndex]);
    }

    [Fact]
    public void RecolourThroughTheColourPickers()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        Select(10, 10);
        int sol = Faith("Sol");
        Vector3Int cell = new Vector3Int(10, 10, 0);
        Click(10, 10);
        // Hue 0.5 with full saturation and value is cyan (0, 1, 1); the button is pressed once to
        // open the picker and again once it is set.
        Run("call mouseBrush editColorButton", "set colPic/hueSlider 0.5", "call colPic SetSV 1 1", "call mouseBrush editColorButton");
        Assert.Equal(Color.cyan, TileMan.kingdomColors[rome]);
        Assert.Equal(Color.cyan, TileMan.tilemap.GetColor(cell));

        Run("call TilemapManager faithMode");
        Click(10, 10);
        // The faith picker's hue is left at 0, so full saturation and value give red.
        Run("call mouseBrush editFaithColorButton", "call faithPic SetSV 1 1", "call mouseBrush editFaithColorButton");
        Assert.Equal(new Color(1, 0, 0), TileMan.faithColors[sol]);

        Run("call TilemapManager originMode");
        Click(10, 10);
        // Hue 0.5, saturation 1 and value 0.5 give (0, 0.5, 0.5), which both the origin list and
        // the repainted tile show.
        Run("call mouseBrush editOriginColorButton", "set originPic/hueSlider 0.5", "call originPic SetSV 1 0.5", "call mouseBrush editOriginColorButton");
        Assert.Equal(new Color(0, 0.5f, 0.5f), TileMan.originColors[Tile(10, 10).originIndex]);
        Assert.Equal(new Color(0, 0.5f, 0.5f), TileMan.tilemap.GetColor(cell));
    }

    [Fact]
    public void BrushSizeKeysAndClearBrush()
    {
        Start();
        // After a frame the number keys set the brush size: 3 → 10, 2 → 5, 1 → 1.
        Run("key Alpha3", "frames 1");
        Assert.Equal(10, Brush.brushSize);
        Run("key Alpha2", "frames 1");
        Assert.Equal(5, Brush.brushSize);
        Run("key Alpha1", "frames 1");
        Assert.Equal(1, Brush.brushSize);

        Found("Rome", 10, 10);
        Select(10, 10);
        Deck("Large Expand");
        // clearBrush mid-turn drops the remaining power to 0 and ends the turn.
        Run("call drawCard Draw", "call mouseBrush clearBrush", "frames 1");
        Assert.Equal(0, Brush.colorPower);
        Assert.True(Card.nextTurn);
    }

    [Fact]
    public void PauseMenu()
    {
        Start();
        Assert.True(Obj("exitObject").activeSelf);
        // The exit overlay starts shown; Escape hides it and a second Escape shows it again.
        Run("key Escape", "frames 1");
        Assert.False(Obj("exitObject").activeSelf);
        Run("key Escape", "frames 1", "call escButtons Weights");
        Assert.True(Obj("weightMenu").activeSelf);
        Assert.False(Obj("exitMenu").activeSelf);
        Run("call escButtons Back");
        Assert.False(Obj("weightMenu").activeSelf);
        Run("call escButtons Save");
        Assert.True(Obj("saveMenu").activeSelf);
        Run("call escButtons Back", "call escButtons Load");
        Assert.True(Obj("loadMenu").activeSelf);
        Assert.False(Obj("saveMenu").activeSelf);
        // Resume hides both the overlay and the menu left open.
        Run("call escButtons Resume", "frames 1");
        Assert.False(Obj("exitObject").activeSelf);
        Assert.False(Obj("loadMenu").activeSelf);
        Run("call escButtons MainMenu", "frames 1");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SaveGameOnEnter()
    {
        Start();
        Found("Rome", 10, 10);
        Run("call escButtons Save");
        // Enter with the saving flag set saves under the typed name, space included, as a .json
        // file.
        Type("startSaving", "saveNameInput", "my empire");
        GameSaveData saved = JsonUtility.FromJson<GameSaveData>(File.ReadAllText(Path.Combine(saves, "my empire.json")));
        Assert.Equal("Mediterranean", saved.map);
        // Index 1 of the saved nations is Rome, after the empty entry at 0.
        Assert.Equal("Rome", saved.kingdoms[1].kingdomName);
        Assert.Equal(6000, saved.tiles.Count);
        Assert.False(Get<escButtons>().isSaving);
    }

    [Fact]
    public void LoadGameFromThePauseMenu()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        Color romeColor = TileMan.kingdomColors[rome];
        // The save holds Rome only; Carthage is founded afterwards.
        Run("set saveNameInput one", "call saveData SaveGame");
        Found("Carthage", 40, 40);
        Run("call escButtons Load", "call one onClick", "frames 2");
        // Loading drops Carthage from the list and paints its former tile white again.
        Assert.Equal(new[] { "None", "Rome" }, TileMan.kingdomNames);
        Assert.Equal(romeColor, TileMan.tilemap.GetColor(new Vector3Int(10, 10, 0)));
        Assert.Equal(Color.white, TileMan.tilemap.GetColor(new Vector3Int(40, 40, 0)));
        Assert.Equal(rome, Tile(10, 10).kingdomIndex);
        // The loaded data is cleared once it has been applied.
        Assert.Null(GameManager.loadedGameData);
    }

    [Fact]
    public void CameraMovesUnlessTyping()
    {
        Start();
        Transform cam = Obj("Main Camera").transform;
        // Six frames of the horizontal axis at 1 move the camera to x = 1, compared to three
        // decimal places.
        Run("axis Horizontal 1", "frames 6", "axis Horizontal 0");
        Assert.Equal(1, cam.position.x, 3);
        // One frame of scroll at 2 sets the orthographic size to 530.
        Run("axis \"Mouse ScrollWheel\" 2", "frames 1", "axis \"Mouse ScrollWheel\" 0");
        Assert.Equal(530, Camera.main.orthographicSize);
        // Dragging 10 pixels right with the middle button moves the camera from x = 1 to −4.
        Run("mouse 100 100", "down 2", "frames 1", "mouse 110 100", "frames 1", "up 2");
        Assert.Equal(-4, cam.position.x, 3);

        // stopMove, as used while a field takes text, blocks both the vertical axis and the zoom
        // key: y and size stay put.
        Run("call escButtons stopMove", "axis Vertical 1", "key Minus", "frames 6");
        Assert.Equal(0, cam.position.y);
        Assert.Equal(530, Camera.main.orthographicSize);
    }

    [Fact]
    public void MapMakerPaintsTerrain()
    {
        Start("Map Maker");
        Run("call mapMaker mountainsButton", "set brushSlider 1");
        // Click adds the screen centre to its offsets; this click lands on cell (600, 600).
        Click(100, 100);
        // Brush size 1 paints only the clicked cell black; its neighbour stays white.
        Assert.Equal(Color.black, Tilemap().GetColor(new Vector3Int(600, 600, 0)));
        Assert.Equal(Color.white, Tilemap().GetColor(new Vector3Int(601, 600, 0)));
        Run("call mapMaker hillsButton", "set brushSlider 3");
        // Size 3 reaches the neighbour, painting it gray for hills.
        Click(100, 100);
        Assert.Equal(Color.gray, Tilemap().GetColor(new Vector3Int(601, 600, 0)));
        Run("call mapMaker waterButton");
        Click(100, 100);
        Assert.Equal(Color.clear, Tilemap().GetColor(new Vector3Int(600, 600, 0)));
        Run("axis Horizontal 1", "frames 6");
        Assert.Equal(1, Obj("Main Camera").transform.position.x, 3);
    }

    /// <summary>
    /// The Map Maker's tilemap is the object named "tilemap".
    /// </summary>
    static UnityEngine.Tilemaps.Tilemap Tilemap() => Get<UnityEngine.Tilemaps.Tilemap>("tilemap");
}
