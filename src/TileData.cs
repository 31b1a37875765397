using UnityEngine;

/// <summary>
/// What the map knows of one tile: its owner, origin, faith, leader and terrain, and the colours
/// shown for them.
/// </summary>
public class TileData
{
    public int kingdomIndex;
    public int originIndex;
    public Color tileColor;
    public Color originColor;
    public int leaderIndex;
    public int traitIndex;
    public int terrainTraitIndex;
    public int terrainIndex;
    /// <summary>
    /// Despite the name, this is a flag, not an index: a castle stands on the tile.
    /// </summary>
    public bool CityIndex;
    public int faithIndex;
    public Color faithColor;
    /// <summary>
    /// Set by fort protection; a protected tile costs more to take.
    /// </summary>
    public bool isProtected;
}
