/*
 * Copies the game's state into one GameSaveData: every tile with its cell, the parallel name and
 * colour lists, the cards with their weights, the forts, and the turn and brush state, then
 * serialises it with JsonUtility. SaveGame only reads TilemapManager, drawCard, mouseBrush and
 * cardWeights, which must all be assigned before it runs, and changes none of them.
 */
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Writes the whole game as GameSaveData JSON to persistentDataPath, where loadData lists and reads
/// it. Called on Enter while the save name field is open.
/// </summary>
public class saveData : MonoBehaviour
{
    public TilemapManager tileMan;
    public mouseBrush brush;
    public drawCard card;
    public cardWeights weights;
    public TMP_InputField saveNameInput;

    public void SaveGame()
    {
        string saveName = saveNameInput.text;
        // An empty name writes no file, only a warning.
        if (string.IsNullOrEmpty(saveName))
        {
            Debug.LogWarning("Save name is empty, nothing was saved");
            return;
        }

        GameSaveData data = new GameSaveData();

        // Each entry carries its cell as position because JsonUtility does not serialise
        // dictionaries; the TileData fields are copied one by one.
        foreach (KeyValuePair<Vector3Int, TileData> kvp in tileMan.tileDataDict)
        {
            TileData tile = kvp.Value;
            data.tiles.Add(new TileSaveData
            {
                position = kvp.Key,
                kingdomIndex = tile.kingdomIndex,
                originIndex = tile.originIndex,
                tileColor = tile.tileColor,
                originColor = tile.originColor,
                leaderIndex = tile.leaderIndex,
                traitIndex = tile.traitIndex,
                terrainTraitIndex = tile.terrainTraitIndex,
                terrainIndex = tile.terrainIndex,
                CityIndex = tile.CityIndex,
                faithIndex = tile.faithIndex,
                faithColor = tile.faithColor
            });
        }

        // The name and colour lists share their indices, so one loop writes both.
        for (int i = 0; i < tileMan.kingdomNames.Count; i++)
        {
            data.kingdoms.Add(new KingdomSaveData { kingdomName = tileMan.kingdomNames[i], kingdomColor = tileMan.kingdomColors[i] });
        }
        for (int i = 0; i < tileMan.originNames.Count; i++)
        {
            data.origins.Add(new OriginSaveData { originName = tileMan.originNames[i], originColor = tileMan.originColors[i] });
        }
        // Leader names, traits and terrains share indices, so this loop needs the other two lists
        // to be at least as long as leaderNames, as drawCard.NewLeader keeps them by adding to all
        // three together.
        for (int i = 0; i < tileMan.leaderNames.Count; i++)
        {
            data.leaders.Add(new LeaderSaveData { leaderName = tileMan.leaderNames[i], trait = tileMan.leaderTraits[i], terrain = tileMan.terrainTraits[i] });
        }
        for (int i = 0; i < tileMan.faithNames.Count; i++)
        {
            data.faith.Add(new FaithSaveData { faithName = tileMan.faithNames[i], faithColor = tileMan.faithColors[i] });
        }
        foreach (Card c in card.allCards)
        {
            data.cards.Add(new CardSaveData { cardName = c.cardName, weight = c.weight });
        }
        foreach (Forts fort in tileMan.forts)
        {
            data.forts.Add(new FortSaveData { location = fort.location, name = fort.name });
        }
        data.fortLocations = new List<Vector3Int>(tileMan.fortLocations);

        data.nextTurn = card.nextTurn;
        data.hasUnited = card.hasUnited;
        data.isCreated = card.isCreated;
        data.isBuilt = card.isBuilt;
        data.cardName = card.cardName;
        data.turns = card.turnCount;
        data.splitNation = brush.splitNation;
        data.selectedNation = brush.selectedNation;
        data.selectedOrigin = brush.selectedOrigin;
        data.pickedLeader = brush.pickedLeader;
        data.colorPower = brush.colorPower;
        data.maxPower = brush.maxPower;
        data.normalPower = brush.normalPower;
        data.addBarons = weights.addBarons;
        // The active scene's name is stored so that the save is tied to its map.
        data.map = SceneManager.GetActiveScene().name;

        // A save named Spring is written to Spring.json, and an existing file of that name is
        // overwritten.
        string path = Path.Combine(Application.persistentDataPath, saveName + ".json");
        File.WriteAllText(path, JsonUtility.ToJson(data));
        Debug.Log($"Game saved: {saveName}");
    }
}
