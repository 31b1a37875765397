/*
 * Serializable records for a saved game. TileSaveData holds one tile's cell, numeric references
 * and colors. The kingdom, origin, faith, leader, card and fort records hold names with colors,
 * weights or positions. GameSaveData gathers them all in lists alongside turn flags, selection
 * indices and brush power values. The [System.Serializable] attribute lets Unity's serializer
 * write their public fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Tilemaps;
using System.Collections.Generic;

[System.Serializable]
public class TileSaveData
{
    /// <summary>
    /// Grid cell of the tile; every other reference in this record is a plain int or color, so the
    /// record holds no object references.
    /// </summary>
    public Vector3Int position;
    public int kingdomIndex;
    public int originIndex;
    public Color tileColor;
    public Color originColor;
    public int leaderIndex;
    public int traitIndex;
    public int terrainTraitIndex;
    public int terrainIndex;
    public bool CityIndex;
    public int faithIndex;
    public Color faithColor;
}

[System.Serializable]
public class KingdomSaveData
{
    public string kingdomName;
    public Color kingdomColor;
}

[System.Serializable]
public class OriginSaveData
{
    public string originName;
    public Color originColor;
}

[System.Serializable]
public class FaithSaveData
{
    public string faithName;
    public Color faithColor;
}

[System.Serializable]
public class LeaderSaveData
{
    public string leaderName;
    public string trait;
    public string terrain;
}

[System.Serializable]
public class CardSaveData
{
    public string cardName;
    public float weight;
}
[System.Serializable]
public class FortSaveData
{
    public Vector3 location;
    public string name;
}
[System.Serializable]
public class GameSaveData
{
    public bool nextTurn;
    public bool hasUnited;
    public int splitNation;
    /// <summary>
    /// Lists are created empty, so a new snapshot can be filled with Add without null checks.
    /// </summary>
    public List<TileSaveData> tiles = new List<TileSaveData>();
    public List<KingdomSaveData> kingdoms = new List<KingdomSaveData>();
    public List<OriginSaveData> origins = new List<OriginSaveData>();
    public List<LeaderSaveData> leaders = new List<LeaderSaveData>();
    public List<CardSaveData> cards = new List<CardSaveData>();
    /// <summary>
    /// Forts are kept twice: as bare grid cells here and as named world positions in forts below.
    /// </summary>
    public List<Vector3Int> fortLocations = new List<Vector3Int>();
    public List<FortSaveData> forts = new List<FortSaveData>();
    public List<FaithSaveData> faith = new List<FaithSaveData>();
    public bool isCreated;
    public string cardName;
    public int selectedNation;
    public int selectedOrigin;
    public int pickedLeader;
    public float colorPower;
    public float maxPower;
    public float normalPower;
    public int turns;
    public string map;
    public bool isBuilt;
    public bool addBarons;
}
