/*
 * Checks the rules play depends on: what a tile costs to take, when a turn ends, how draws are
 * weighted, what each card sets up, how far a fort protects, that a save loads back unchanged, and
 * what empty names or missing saves do. Most tests found nations with the shared helpers and then
 * read the brush's power, the card's turn flags and the tile data; Expanding prepares a turn in
 * which Rome can take single cells one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that play rests on: costs, turn ends, draws, protection, saves, names.</summary>
public class RuleTests : GameTest
{
    /// <summary>Rome expands with a one-cell brush and plenty of power.</summary>
    int Expanding()
    {
        // Large Expand at the default power gives 6000, enough for every cost case.
        Start();
        int rome = Found("Rome", 10, 10);
        Select(10, 10);
        Deck("Large Expand");
        Run("call drawCard Draw", "call mouseBrush smallBrush");
        return rome;
    }

    [Fact]
    public void TileCostFollowsTraitsOriginFaithOwnerTerrainAndProtection()
    {
        int rome = Expanding();
        // Rome's own origin, used by the cases that move a tile into it.
        int origin = Brush.selectedOrigin;
        // Adds an origin entry, with its colour, for the case that moves a tile to origin 2.
        TileMan.originNames.Add("Other");
        TileMan.originColors.Add(Color.gray);
        // Baseline is Average with Hill Dweller on a plain tile at 8; the rest read against it,
        // e.g. a protected tile of another nation costs 16 while a protected unowned tile still
        // costs 8, and Flatlander pays 6 on plain terrain but 10 on terrain 2.
        var cases = new (string trait, string terrain, Action<TileData> tile, float cost)[]
        {
            ("Average", "Hill Dweller", t => { }, 8),
            ("Uniter", "Hill Dweller", t => t.originIndex = origin, 6),
            ("Divisive", "Hill Dweller", t => t.originIndex = origin, 10),
            ("Average", "Hill Dweller", t => t.originIndex = origin, 7),
            ("Average", "Hill Dweller", t => t.originIndex = 2, 10),
            ("Zealous", "Hill Dweller", t => { }, 11),
            ("Zealous", "Hill Dweller", t => t.faithIndex = 5, 7),
            ("Tolerant", "Hill Dweller", t => { }, 7),
            ("Tolerant", "Hill Dweller", t => t.faithIndex = 5, 11),
            ("Average", "Hill Dweller", t => t.faithIndex = 5, 10),
            ("Expansionist", "Hill Dweller", t => { }, 6),
            ("Isolationist", "Hill Dweller", t => { }, 10),
            ("Conqueror", "Hill Dweller", t => t.kingdomIndex = 9, 6),
            ("Conqueror", "Hill Dweller", t => { }, 8),
            ("Peaceful", "Hill Dweller", t => t.kingdomIndex = 9, 10),
            ("Average", "Hill Dweller", t => { t.kingdomIndex = 9; t.isProtected = true; }, 16),
            ("Average", "Hill Dweller", t => t.isProtected = true, 8),
            ("Average", "Flatlander", t => { }, 6),
            ("Average", "Mountaineer", t => { }, 10),
            ("Average", "Hill Dweller", t => t.terrainIndex = 1, 6),
            ("Average", "Flatlander", t => t.terrainIndex = 1, 8),
            ("Average", "Mountaineer", t => t.terrainIndex = 2, 6),
            ("Average", "Flatlander", t => t.terrainIndex = 2, 10),
        };
        // Each case uses its own cell (30 + i, 40), all within one turn.
        for (int i = 0; i < cases.Length; i++)
        {
            TileMan.leaderTraits[rome] = cases[i].trait;
            TileMan.terrainTraits[rome] = cases[i].terrain;
            cases[i].tile(Tile(30 + i, 40));
            float before = Brush.colorPower;
            Click(30 + i, 40);
            // The exact comparison's message names the case and its actual cost.
            Assert.True(cases[i].cost == before - Brush.colorPower, $"case {i}: cost {before - Brush.colorPower}, not {cases[i].cost}");
            Assert.Equal(rome, Tile(30 + i, 40).kingdomIndex);
        }

        // The nation's own tiles cost nothing.
        float power = Brush.colorPower;
        // Clicking Rome's own centre leaves the power unchanged.
        Click(10, 10);
        Assert.Equal(power, Brush.colorPower);
    }

    [Fact]
    public void TurnEndsWhenPowerRunsOut()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        TileMan.leaderTraits[rome] = "Average";
        TileMan.terrainTraits[rome] = "Hill Dweller";
        Select(10, 10);
        // Small Expand divides power by 4: 40 / 4 = 10.
        Deck("Small Expand", 40);
        Run("call drawCard Draw", "call mouseBrush smallBrush");
        Assert.Equal(10, Brush.colorPower);
        // The first tile costs 8, leaving 2, and the turn goes on.
        Click(20, 10);
        Assert.False(Card.nextTurn);
        // The second click ends the turn: power 0, selection back to 0, maxPower still 40.
        Click(21, 10);
        Assert.True(Card.nextTurn);
        Assert.Equal(0, Brush.selectedNation);
        Assert.Equal(0, Brush.colorPower);
        Assert.Equal(40, Brush.maxPower);
        // With the turn over, a click takes nothing.
        Click(22, 10);
        Assert.Equal(0, Tile(22, 10).kingdomIndex);

        // A split ends the same way, at one power a tile.
        Select(10, 10);
        // Small Split divides by 18: 36 / 18 = 2, so two one-power tiles end the turn with
        // Carthage holding 2.
        Deck("Small Split", 36);
        Run("call drawCard Draw");
        Type("startCreate", "newNationInput", "Carthage");
        Click(10, 10);
        Assert.False(Card.nextTurn);
        Click(11, 10);
        Assert.True(Card.nextTurn);
        Assert.Equal(2, TileMan.GetTileCountForKingdom(TileMan.kingdomNames.IndexOf("Carthage")));
    }

    [Fact]
    public void DrawIsWeightedAndNeverPicksZeroWeights()
    {
        Start();
        // Only New Leader (3) and Union (1) keep weight.
        Run("set leSlider 0", "set meSlider 0", "set seSlider 0", "set sSlider 0", "set ssSlider 0", "set nnSlider 0",
            "set bcSlider 0", "set foundSlider 0", "set adoptSlider 0", "set nlSlider 3", "set uSlider 1", "call cardWeights confirmWeights");
        int leaders = 0;
        // The fixed random seed set for every test makes this run repeatable.
        for (int i = 0; i < 400; i++)
        {
            Run("call drawCard Draw");
            Assert.Contains(Card.cardName, new[] { "New Leader", "Union" });
            if (Card.cardName == "New Leader") leaders++;
        }
        // New Leader should come up 3 / 4 of 400 = 300 times; the range allows 40 either way.
        Assert.InRange(leaders, 260, 340);
        Assert.Equal(400, Card.turnCount);

        // With every weight at 0, a draw starts no turn.
        Run("set nlSlider 0", "set uSlider 0", "call cardWeights confirmWeights", "call drawCard Draw");
        Assert.Equal(400, Card.turnCount);
    }

    [Fact]
    public void EachCardSetsUpItsTurn()
    {
        Start();
        // At 3600 the powers are 3600, 1800, 900, 900, 400 and 200.
        var powers = new (string card, float divisor)[] { ("Large Expand", 1), ("Medium Expand", 2), ("Small Expand", 4), ("New Nation", 4), ("Split", 9), ("Small Split", 18) };
        foreach (var (card, divisor) in powers)
        {
            Deck(card, 3600);
            Run("call drawCard Draw");
            Assert.Equal(3600 / divisor, Brush.colorPower);
            // Each turn is ended before the next card is drawn.
            Run("call mouseBrush clearBrush", "frames 1");
        }

        Deck("New Nation");
        Run("call drawCard Draw");
        Assert.True(Obj("newNationPanel").activeSelf);
        Assert.True(Card.nextTurn);
        Deck("Found Religion");
        Run("call drawCard Draw");
        Assert.True(Obj("newFaithPanel").activeSelf);
        Deck("Union");
        Run("call drawCard Draw");
        // Union and Adopt Religion both wait in the uniting state, each showing its own button.
        Assert.True(Card.isUniting && Obj("uniteButton").activeSelf && !Obj("selectButton").activeSelf);
        Deck("Adopt Religion");
        Run("call drawCard Draw");
        Assert.True(Card.isUniting && Obj("faithButton").activeSelf && !Obj("uniteButton").activeSelf);
        Deck("Build Castle");
        Run("call drawCard Draw");
        // Build Castle waits for a click, with the select button back.
        Assert.False(Card.nextTurn || Card.isUniting || Obj("faithButton").activeSelf);
        Assert.True(Obj("selectButton").activeSelf);

        // Union and Adopt Religion block selecting another nation while they wait.
        Start();
        Found("Rome", 10, 10);
        Deck("Union");
        Run("call drawCard Draw");
        Select(10, 10);
        // While Union waits, a right click selects nothing.
        Assert.Equal(0, Brush.selectedNation);
    }

    [Fact]
    public void FortProtectsOwnTilesWithinRadiusTwenty()
    {
        Start();
        int rome = Found("Rome", 50, 30);
        int carthage = Found("Carthage", 55, 35);
        // Every cell not Carthage's becomes Rome's, so only radius and ownership limit the fort.
        foreach (Vector3Int cell in TileMan.tileDataDict.Keys.ToList())
        {
            if (Tile(cell.x, cell.y).kingdomIndex != carthage) TileMan.SetTile(cell, rome, 1, rome, 0);
        }
        Select(50, 30);
        Deck("Build Castle");
        Run("call drawCard Draw");
        Click(50, 30);
        // From (50, 30): (70, 30) is 20 away and protected, (71, 30) is 21 away and not; (64, 44)
        // is about 19.8 away, (65, 45) about 21.2; (55, 35) is near but Carthage's.
        Assert.True(Tile(70, 30).isProtected);
        Assert.False(Tile(71, 30).isProtected);
        Assert.True(Tile(64, 44).isProtected);
        Assert.False(Tile(65, 45).isProtected);
        Assert.False(Tile(55, 35).isProtected);

        Run("call TilemapManager fortMode");
        // Fort mode paints protected tiles cyan and the rest gray.
        Assert.Equal(Color.cyan, TileMan.tilemap.GetColor(new Vector3Int(70, 30, 0)));
        Assert.Equal(Color.gray, TileMan.tilemap.GetColor(new Vector3Int(55, 35, 0)));

        // Protection follows the owner when the forts are counted again.
        TileMan.SetTile(new Vector3Int(50, 30, 0), carthage, 1, carthage, 0);
        // Counting the fort again for Carthage moves protection to Carthage's tiles and off
        // Rome's.
        TileMan.UpdateFortressProtection(TileMan.fortLocations[0], carthage);
        Assert.True(Tile(55, 35).isProtected);
        Assert.False(Tile(70, 30).isProtected);

        // Of two overlapping forts, the later one changes hands: what the first still protects
        // stays protected when the forts are counted again.
        Start();
        Found("Rome", 10, 10);
        carthage = Found("Carthage", 40, 40);
        // Two overlapping Rome forts, then the second's cell goes to Carthage; the assertions
        // follow the castle built at (40, 40).
        Castle(10, 10);
        Castle(12, 10);
        TileMan.SetTile(new Vector3Int(12, 10, 0), carthage, 1, carthage, 0);
        Castle(40, 40);
        Assert.True(Tile(8, 10).isProtected);
        Assert.True(Tile(12, 10).isProtected);
    }

    /// <summary>
    /// Builds and names a castle on the cell of the nation found there, with whatever text
    /// cityNameInput holds.
    /// </summary>
    void Castle(int x, int y)
    {
        Select(x, y);
        Deck("Build Castle");
        Run("call drawCard Draw");
        Click(x, y);
        Run("call TilemapManager NameCity");
    }

    [Fact]
    public void SavedGameLoadsBackWithEveryField()
    {
        Start();
        int rome = Found("Rome", 10, 10);
        Select(10, 10);
        Faith("Sol");
        Found("Carthage", 40, 40);
        Select(40, 40);
        Deck("Build Castle");
        Run("call drawCard Draw");
        Click(40, 40);
        // Adds the baron name and a changed slider, so the save also has to carry card weights and
        // the leader pool.
        Run("set cityNameInput Qart", "call TilemapManager NameCity", "set baronSlider 1", "set leSlider 5",
            "call cardWeights confirmWeights", "frames 1", "set saveNameInput first", "call saveData SaveGame");
        // Snapshot of the game before it is reloaded.
        string before = State();

        Start("Main Menu");
        // Loads the first save from the menu and saves it again at once.
        Run("call first onClick", "frames 2", "set saveNameInput second", "call saveData SaveGame");
        Assert.Equal(before, State());
        // Identical snapshots and identical files mean loading loses and adds nothing.
        Assert.Equal(File.ReadAllText(Path.Combine(saves, "first.json")), File.ReadAllText(Path.Combine(saves, "second.json")));

        Assert.Equal("Qart", Host.Find("NameTag").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal(TileMan.kingdomColors[rome], TileMan.tilemap.GetColor(new Vector3Int(10, 10, 0)));
        Assert.Equal(5, Get<UnityEngine.UI.Slider>("leSlider").value);
        Assert.Contains("Ashwick", Card.leaderName);
        Assert.True(Tile(40, 40).isProtected);
        // The drawn card's text and its finished turn come back too.
        Assert.Equal("Build Castle", Get<TMPro.TMP_Text>("cardText").text);
        Assert.True(Card.nextTurn);
    }

    /// <summary>
    /// Joins turn flags, brush fields, both founded tiles as JSON, the single fort, every name,
    /// trait and colour list, and each card's weight; Single means there must be exactly one fort.
    /// </summary>
    static string State() => string.Join("|", Card.turnCount, Card.cardName, Card.nextTurn, Card.isBuilt, Card.hasUnited,
        Brush.colorPower, Brush.normalPower, Brush.maxPower, Brush.selectedNation, Brush.selectedOrigin, Brush.pickedLeader, Brush.splitNation,
        JsonUtility.ToJson(Tile(10, 10)), JsonUtility.ToJson(Tile(40, 40)), TileMan.forts.Single().name, TileMan.fortLocations.Single(),
        string.Join(",", TileMan.kingdomNames.Concat(TileMan.originNames).Concat(TileMan.faithNames).Concat(TileMan.leaderNames).Concat(TileMan.leaderTraits).Concat(TileMan.terrainTraits)),
        string.Join(",", TileMan.kingdomColors.Concat(TileMan.originColors).Concat(TileMan.faithColors)),
        string.Join(",", Card.allCards.Select(c => c.cardName + c.weight)));

    [Fact]
    public void MissingSaveLoadsNothing()
    {
        Start("Main Menu");
        // A missing save returns null and logs the name that was asked for.
        Assert.Null(Get<loadData>().LoadGame("absent"));
        Assert.Contains("Save file not found: absent", output.ToString());
    }

    [Fact]
    public void EmptyNamesDoNothing()
    {
        Start();
        Found("Rome", 10, 10);
        Select(10, 10);
        Deck("New Nation");
        Run("call drawCard Draw");
        // An empty nation name changes nothing: the list stays at the empty entry plus Rome and
        // the panel stays open.
        Type("startCreate", "newNationInput", "");
        Assert.Equal(2, TileMan.kingdomNames.Count);
        Assert.False(Card.isCreated);
        Assert.True(Obj("newNationPanel").activeSelf);

        Deck("Found Religion");
        Run("call drawCard Draw");
        Type("startFaith", "newFaithInput", "");
        // An empty faith name leaves only the first faith entry.
        Assert.Single(TileMan.faithNames);
        Assert.True(Obj("newFaithPanel").activeSelf);

        // An empty save name writes no file and logs a warning.
        Type("startSaving", "saveNameInput", "");
        Assert.Empty(Directory.GetFiles(saves));
        Assert.Contains("Warning: Save name is empty", output.ToString());
    }
}
