/*
 * Keeps per-cell state in tileDataDict, keyed by cell position, and paints the Unity tilemap from
 * it according to the active view mode. It also restores a saved game before Start classifies each
 * painted cell's terrain from its current colour. The tiles store integer indices into the
 * parallel name and colour lists. The repaint methods treat index 0 as unassigned and fall back to
 * the terrain colour. BuildFortress places a city marker and must be followed by NameCity, which
 * records the fort and restarts the brush's inspectNation coroutine. Fort protection is recomputed
 * one fort at a time, with fortToProtectedTiles remembering which cells each fort last marked.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

public class TilemapManager : MonoBehaviour
{
    public Tilemap tilemap;
    public mouseBrush brush;
    public drawCard card;
    public cardWeights weights;
    public escButtons esc;
    public TMPro.TMP_Text modeText;
    /// <summary>
    /// Parallel to kingdomColors: a tile's kingdomIndex selects the same position in both lists,
    /// and ApplyLoadedData rebuilds them together in save order.
    /// </summary>
    public List<string> kingdomNames;
    public List<string> originNames;
    public List<Color> kingdomColors;
    public List<Color> originColors;
    /// <summary>
    /// leaderNames, leaderTraits and terrainTraits are parallel lists, all indexed by a tile's
    /// leaderIndex (see RandomNationButton).
    /// </summary>
    public List<string> leaderNames;
    public List<string> leaderTraits;
    public List<string> terrainTraits;
    /// <summary>
    /// Holds cell coordinates of forts, used to recompute protection, whereas Forts.location in the
    /// forts list holds the world-space centre of the cell.
    /// </summary>
    public List<Vector3Int> fortLocations;
    public List<Vector3Int> protectedAreas;
    public List<Forts> forts;
    /// <summary>
    /// World-space centre of the cell from the latest BuildFortress call; NameCity reads it to
    /// record the fort's location.
    /// </summary>
    private Vector3 worldPos;
    public GameObject mountColor;
    public GameObject city;
    public GameObject markers;
    public GameObject nameCity;
    public TMPro.TMP_Text newName;
    public TMPro.TMP_InputField cityNameInput;
    public GameObject renameObject;
    public TMPro.TMP_InputField ReNameInput;
    /// <summary>
    /// ReNameCity compares this against Forts.location, so it must be a world position, not a cell
    /// coordinate.
    /// </summary>
    public Vector3 renamePos;
    public List<string> faithNames;
    public List<Color> faithColors;
    public Transform cam;

    /// <summary>
    /// Entries are created lazily. Once any mode method has run, every position in cellBounds has
    /// an entry, tiled or not, so the counting methods can include empty cells whose index matches.
    /// </summary>
    public Dictionary<Vector3Int, TileData> tileDataDict = new Dictionary<Vector3Int, TileData>();
    /// <summary>
    /// Maps a fort's cell to the cells it last marked protected, so that the next update can undo
    /// exactly those and check overlaps with other forts.
    /// </summary>
    public Dictionary<Vector3Int, List<Vector3Int>> fortToProtectedTiles = new Dictionary<Vector3Int, List<Vector3Int>>();
   


    public void Start()
    {
        modeText.text = "Political Mode";

        // Saved data is applied before terrain classification, and the static field is cleared so
        // that a later Start does not apply it again.
        if (GameManager.loadedGameData != null)
        {
            ApplyLoadedData(GameManager.loadedGameData);
            GameManager.loadedGameData = null;
        }

        // allPositionsWithin walks the whole bounding box, including empty cells, hence the
        // HasTile check.
        foreach (var tilePosition in tilemap.cellBounds.allPositionsWithin)
        {
            if (tilemap.HasTile(tilePosition))
            {
                Color tileColor = tilemap.GetColor(tilePosition);

                // Check if tile data exists, initialize if missing
                if (!tileDataDict.TryGetValue(tilePosition, out TileData data))
                {
                    data = new TileData();
                    tileDataDict[tilePosition] = data;
                }

                // Terrain is read from exact colour matches. A cell already repainted with a
                // loaded kingdom colour matches none of these, so it keeps the terrainIndex
                // restored from the save.
                if (tileColor == Color.white)
                {
                    data.terrainIndex = 0;
                }
                if (tileColor == Color.gray)
                {
                    data.terrainIndex = 1;
                }
                if (tileColor == Color.black)
                {
                    // Black marks mountains only in the source map; the cell is repainted with the
                    // mountain sprite's colour, and from then on terrainIndex 2 is what the
                    // repaint methods use.
                    data.terrainIndex = 2;
                    tilemap.SetColor(tilePosition, mountColor.GetComponent<SpriteRenderer>().color);
                }
            }

        }
    }


    public void Update()
    {
        
    }

    /// <summary>
    /// Overwrites tile fields from the save and repaints them. It then rebuilds the card deck and
    /// sliders, spawns fort markers and rebuilds the name and colour lists. Finally it restores
    /// brush and card state, recomputes fort protection and redraws the current card.
    /// </summary>
    private void ApplyLoadedData(GameSaveData loadedData)
    {
        esc.hitEscape = false;

        foreach (var tileData in loadedData.tiles)
        {
            Vector3Int pos = tileData.position;
            // Existing entries are updated in place rather than replaced, so fields not in the
            // save, such as isProtected, keep their values.
            if (!tileDataDict.TryGetValue(pos, out TileData data))
            {
                data = new TileData();
                tileDataDict[pos] = data;
            }

            data.kingdomIndex = tileData.kingdomIndex;
            data.originIndex = tileData.originIndex;
            data.tileColor = tileData.tileColor;
            data.originColor = tileData.originColor;
            data.leaderIndex = tileData.leaderIndex;
            data.traitIndex = tileData.traitIndex;
            data.terrainTraitIndex = tileData.terrainTraitIndex;
            data.terrainIndex = tileData.terrainIndex;
            data.CityIndex = tileData.CityIndex;
            data.faithIndex = tileData.faithIndex;
            data.faithColor = tileData.faithColor;

            // Terrain colour is painted first and the kingdom check comes last, so an owned tile
            // ends up with its kingdom colour.
            if (data.terrainIndex == 0)
            {
                tilemap.SetColor(pos, Color.white);
            }
            if (data.terrainIndex == 1)
            {
                tilemap.SetColor(pos, Color.gray);
            }
            if (data.terrainIndex == 2)
            {
                tilemap.SetColor(pos, mountColor.GetComponent<SpriteRenderer>().color);
            }
            if (data.kingdomIndex > 0) 
            {
                tilemap.SetColor(pos, data.tileColor);
            }
        }

        // The deck is emptied before loading; if the save holds no cards, the block at the end of
        // this method refills it with defaults.
        card.allCards.Clear();

        foreach (var cardData in loadedData.cards)
        {
            Card loadedCard = new Card
            {
                cardName = cardData.cardName,
                weight = cardData.weight
            };

            card.allCards.Add(loadedCard);

                // Names are matched exactly and case-sensitively. A card whose name matches none
                // of these is still added to the deck but moves no slider.
                if (loadedCard.cardName == "Adopt Religion")
                {
                    weights.adoptSlider.value = loadedCard.weight;
                }

                if (loadedCard.cardName == "Found Religion")
                {
                    weights.foundSlider.value = loadedCard.weight;
                }
                
                if (loadedCard.cardName =="Large Expand")
                {
                    weights.leSlider.value = loadedCard.weight;
                    
                }

                if (loadedCard.cardName =="Medium Expand")
                {
                    weights.meSlider.value = loadedCard.weight;
                    
                }

                if (loadedCard.cardName =="Small Expand")
                {
                    weights.seSlider.value = loadedCard.weight;

                }

                if (loadedCard.cardName == "Split")
                {
                    weights.sSlider.value = loadedCard.weight;

                }

                if (loadedCard.cardName == "Small Split")
                {
                    weights.ssSlider.value = loadedCard.weight;

                }

                if (loadedCard.cardName == "New Nation")
                {
                    weights.nnSlider.value = loadedCard.weight;

                }

                if (loadedCard.cardName == "Union")
                {
                    weights.uSlider.value = loadedCard.weight;

                }

                if (loadedCard.cardName == "New Leader")
                {
                    weights.nlSlider.value = loadedCard.weight;

                }

                if (loadedCard.cardName == "Build Castle")
                {
                    weights.bcSlider.value = loadedCard.weight;

                }

        }

        // Loaded forts are appended to the existing list without clearing it, and each marker is
        // placed at the stored world position.
        foreach (var fortData in loadedData.forts)
        {
            Forts loadedFort = new Forts
            {
                location = fortData.location,
                name = fortData.name
            };

            forts.Add(loadedFort);

            GameObject cityInstance = Instantiate(city, loadedFort.location, Quaternion.identity);
            cityInstance.transform.SetParent(markers.transform, true);
            // The marker gets back-references so that it can open the rename panel and reach this
            // manager.
            cityInstance.GetComponent<cityName>().worldPos = loadedFort.location;
            cityInstance.GetComponent<cityName>().tileMan = gameObject.GetComponent<TilemapManager>();
            cityInstance.GetComponent<cityName>().renameObject = renameObject;
            // The city prefab must contain Background/NameTag with a TextMeshProUGUI.
            // Transform.Find returns null otherwise, and this chain throws NullReferenceException.
            cityInstance.transform.Find("Background").Find("NameTag").gameObject.GetComponent<TMPro.TextMeshProUGUI>().text = loadedFort.name;
        }

        // New lists sized to the save are filled in save order, so the indices stored in loaded
        // tiles address the matching entries.
        kingdomNames = new List<string>(loadedData.kingdoms.Count);
        
        kingdomColors = new List<Color>(loadedData.kingdoms.Count);
        for(int i = 0; i < loadedData.kingdoms.Count; i++)
        {
            kingdomNames.Add(loadedData.kingdoms[i].kingdomName);
            kingdomColors.Add(loadedData.kingdoms[i].kingdomColor);
        }

        leaderNames = new List<string>(loadedData.leaders.Count);
        leaderTraits = new List<string>(loadedData.leaders.Count);
        // Sized and filled per leader, so terrainTraits is indexed by leaderIndex like
        // leaderNames.
        terrainTraits = new List<string>(loadedData.leaders.Count);
        for (int i = 0; i < loadedData.leaders.Count; i++)
        {
            leaderNames.Add(loadedData.leaders[i].leaderName);
            leaderTraits.Add(loadedData.leaders[i].trait);
            terrainTraits.Add(loadedData.leaders[i].terrain);
        }

        originNames = new List<string>(loadedData.origins.Count);
        originColors = new List<Color>(loadedData.origins.Count);
        for (int i = 0; i < loadedData.origins.Count; i++)
        {
            originNames.Add(loadedData.origins[i].originName);
            originColors.Add(loadedData.origins[i].originColor);
        }

        faithNames = new List<string>(loadedData.faith.Count);
        faithColors = new List<Color>(loadedData.faith.Count);
        for (int i = 0; i < loadedData.faith.Count; i++)
        {
            faithNames.Add(loadedData.faith[i].faithName);
            faithColors.Add(loadedData.faith[i].faithColor);
        }

        card.cardName = loadedData.cardName;
        card.isCreated = loadedData.isCreated;
        brush.colorPower = loadedData.colorPower;
        brush.maxPower = loadedData.maxPower;
        brush.normalPower = loadedData.normalPower;
        // The draw slider mirrors the restored normal brush power.
        weights.drawSlider.value = brush.normalPower;
        weights.addBarons = loadedData.addBarons;
        brush.selectedNation = loadedData.selectedNation;
        brush.selectedOrigin = loadedData.selectedOrigin;
        brush.pickedLeader = loadedData.pickedLeader;
        brush.splitNation = loadedData.splitNation;
        card.hasUnited = loadedData.hasUnited;
        card.isBuilt = loadedData.isBuilt;
        fortLocations = loadedData.fortLocations;

        // Protection is recomputed only after all tiles are loaded, because
        // UpdateFortressProtection marks only cells already in tileDataDict with a matching
        // kingdom. A fort whose cell has no entry is skipped here.
        foreach (var fort in fortLocations)
        {
            if (tileDataDict.TryGetValue(fort, out TileData fortData))
            {
                int fortKingdom = fortData.kingdomIndex;
                UpdateFortressProtection(fort, fortKingdom);
            }
        }

        // Falls back to "New Nation" so that ReDraw always has a card name to show.
        if(card.cardName == null)
        {
            card.cardName = "New Nation";
        }

        card.ReDraw();
        // nextTurn and turnCount are assigned after ReDraw returns, so the saved values are what
        // remain afterwards.
        card.nextTurn = loadedData.nextTurn;
        card.turnCount = loadedData.turns;

        // Default deck when the save had no cards. The weights sum to 20 (three expands at 4, two
        // splits at 2, four others at 1). The sliders are not updated on this path.
        if (card.allCards.Count == 0)
        {
            card.allCards.Add(new Card { cardName = "Large Expand", weight = 4 });
            card.allCards.Add(new Card { cardName = "Medium Expand", weight = 4 });
            card.allCards.Add(new Card { cardName = "Small Expand", weight = 4 });
            card.allCards.Add(new Card { cardName = "Split", weight = 2 });
            card.allCards.Add(new Card { cardName = "Small Split", weight = 2 });
            card.allCards.Add(new Card { cardName = "Union", weight = 1 });
            card.allCards.Add(new Card { cardName = "New Nation", weight = 1 });
            card.allCards.Add(new Card { cardName = "New Leader", weight = 1 });
            card.allCards.Add(new Card { cardName = "Build Castle", weight = 1 });
        }
    }



    /// <summary>
    /// Hides the faith and origin inspectors, then paints each tiled cell with its stored kingdom
    /// colour, or with its terrain colour when kingdomIndex is below 1.
    /// </summary>
    public void politicalMode()
    {
        modeText.text = "Political Mode";
        brush.faithInspector.SetActive(false);
        brush.originInspector.SetActive(false);

        foreach (var tilePosition in tilemap.cellBounds.allPositionsWithin)
        {
            // Ensure the tile has a stored kingdom index
            if (!tileDataDict.TryGetValue(tilePosition, out TileData data))
            {
                data = new TileData();
                tileDataDict[tilePosition] = data;
            }

            if (tilemap.HasTile(tilePosition))
            {
                if (data.kingdomIndex >= 1)
                {
                    // Uses the stored tileColor rather than kingdomColors, so a recoloured kingdom
                    // shows here only if UpdateTileColors has updated each tile's tileColor.
                    tilemap.SetColor(tilePosition, data.tileColor);
                }
                else
                {
                    if (data.terrainIndex == 0)
                    {
                        tilemap.SetColor(tilePosition, Color.white);
                    }
                    if (data.terrainIndex == 1)
                    {
                        tilemap.SetColor(tilePosition, Color.gray);
                    }
                    if (data.terrainIndex == 2)
                    {
                        tilemap.SetColor(tilePosition, mountColor.GetComponent<SpriteRenderer>().color);
                    }
                }
               
            }
        }
    }

    /// <summary>
    /// Same walk as politicalMode, but keyed on originIndex. It hides the faith inspector and the
    /// kingdom inspector.
    /// </summary>
    public void originMode()
    {
        modeText.text = "Origin Mode";
        brush.faithInspector.SetActive(false);
        brush.inspectorObject.SetActive(false);

        foreach (var tilePosition in tilemap.cellBounds.allPositionsWithin)
        {
            // Ensure the tile has a stored origin index
            if (!tileDataDict.TryGetValue(tilePosition, out TileData data))
            {
                data = new TileData();
                tileDataDict[tilePosition] = data;
            }

            if (tilemap.HasTile(tilePosition))
            {
                if (data.originIndex >= 1)
                {
                    // Looks the colour up in originColors live instead of using data.originColor;
                    // an originIndex past the list's end throws ArgumentOutOfRangeException.
                    tilemap.SetColor(tilePosition, originColors[data.originIndex]);
                }
                else
                {
                    if (data.terrainIndex == 0)
                    {
                        tilemap.SetColor(tilePosition, Color.white);
                    }
                    if (data.terrainIndex == 1)
                    {
                        tilemap.SetColor(tilePosition, Color.gray);
                    }
                    if (data.terrainIndex == 2)
                    {
                        tilemap.SetColor(tilePosition, mountColor.GetComponent<SpriteRenderer>().color);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows protection only: protected cells turn cyan and every other tiled cell gray, ignoring
    /// terrain and ownership.
    /// </summary>
    public void fortMode()
    {
        modeText.text = "Fort Mode";
        brush.originInspector.SetActive(false);
        brush.inspectorObject.SetActive(false);
        brush.faithInspector.SetActive(false);

        foreach (var tilePosition in tilemap.cellBounds.allPositionsWithin)
        {
            if (!tileDataDict.TryGetValue(tilePosition, out TileData data))
            {
                data = new TileData();
                tileDataDict[tilePosition] = data;
            }

            if (tilemap.HasTile(tilePosition))
            {
                if(data.isProtected)
                {
                    tilemap.SetColor(tilePosition, Color.cyan);
                }
                else
                {
                    tilemap.SetColor(tilePosition, Color.gray);
                }
            }
        }
    }

    /// <summary>
    /// Hides only the origin and kingdom inspectors, leaving faithInspector as it is, and paints
    /// from faithColors by faithIndex or from terrain.
    /// </summary>
    public void faithMode()
    {
        modeText.text = "Faith Mode";
        brush.originInspector.SetActive(false);
        brush.inspectorObject.SetActive(false);

        foreach (var tilePosition in tilemap.cellBounds.allPositionsWithin)
        {
            if (!tileDataDict.TryGetValue(tilePosition, out TileData data))
            {
                data = new TileData();
                tileDataDict[tilePosition] = data;
            }

            if (tilemap.HasTile(tilePosition))
            {
                if (data.faithIndex >= 1)
                {
                    tilemap.SetColor(tilePosition, faithColors[data.faithIndex]);
                }
                else
                {
                    if (data.terrainIndex == 0)
                    {
                        tilemap.SetColor(tilePosition, Color.white);
                    }
                    if (data.terrainIndex == 1)
                    {
                        tilemap.SetColor(tilePosition, Color.gray);
                    }
                    if (data.terrainIndex == 2)
                    {
                        tilemap.SetColor(tilePosition, mountColor.GetComponent<SpriteRenderer>().color);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Creates the entry if needed, then copies the indices and looks up all three colours. Every
    /// index must be within its list, and 0 is accepted. The cell is painted with the kingdom
    /// colour whatever the current mode; terrainIndex and isProtected are not touched.
    /// </summary>
    public void SetTile(Vector3Int tilePosition, int kingdomIndex, int originIndex, int leaderIndex, int faithIndex)
    {

        if (!tileDataDict.TryGetValue(tilePosition, out TileData data))
        {
            data = new TileData();
            tileDataDict[tilePosition] = data;
        }

        data.originIndex = originIndex;
        data.kingdomIndex = kingdomIndex;
        data.tileColor = kingdomColors[kingdomIndex];
        data.originColor = originColors[originIndex];
        data.leaderIndex = leaderIndex;
        data.faithIndex = faithIndex;
        data.faithColor = faithColors[faithIndex];

        tilemap.SetColor(tilePosition, data.tileColor);

    }

    /// <summary>
    /// Moves every cell of sourceKingdom that lies within cellBounds to targetKingdom. For example,
    /// source 3 and target 1 turns all of kingdom 3's cells into kingdom 1 with uniteLeader and
    /// uniteFaith. It then clears isUniting and sets hasUnited and nextTurn on the card.
    /// </summary>
    public void UniteKingdoms(int sourceKingdom, int targetKingdom, int originKingdom, int uniteLeader, int uniteFaith)
    {
        foreach (var tilePosition in tilemap.cellBounds.allPositionsWithin)
        {
            if (tileDataDict.TryGetValue(tilePosition, out TileData data) && data.kingdomIndex == sourceKingdom)
            {
                data.originIndex = originKingdom;
                data.kingdomIndex = targetKingdom;
                // SetTile reassigns the two indices set just above and paints the cell; the next
                // line paints the same kingdom colour again.
                SetTile(tilePosition, targetKingdom, originKingdom, uniteLeader, uniteFaith);
                tilemap.SetColor(tilePosition, kingdomColors[targetKingdom]);
            }
        }
        card.isUniting = false;
        card.hasUnited = true;
        card.nextTurn = true;
    }

    /// <summary>
    /// Changes faith data only for cells of adoptingKingdom within cellBounds and paints nothing;
    /// the change becomes visible the next time faithMode runs. It sets the same card flags as
    /// UniteKingdoms.
    /// </summary>
    public void AdoptFaith(int adoptingKingdom, int adoptedFaith)
    {
        foreach (var tilePosition in tilemap.cellBounds.allPositionsWithin)
        {
            if (tileDataDict.TryGetValue(tilePosition, out TileData data) && data.kingdomIndex == adoptingKingdom)
            {
                data.faithIndex = adoptedFaith;
                data.faithColor = faithColors[adoptedFaith];
            }
        }
        card.isUniting = false;
        card.hasUnited = true;
        card.nextTurn = true;
    }

    /// <summary>
    /// Counts dictionary entries, not tiles on the map, so the result depends on which cells have
    /// entries; for example, three entries with kingdomIndex 2 give 3.
    /// </summary>
    public int GetTileCountForKingdom(int kingdomIndex)
    {
        int tileCount = 0;

        foreach (var Data in tileDataDict.Values)
        {
            if (Data.kingdomIndex == kingdomIndex)
            {
                tileCount += 1;
            }
        }
        return tileCount;
    }

    public int GetFaithTiles(int faithIndex)
    {
        int tileCount = 0;

        foreach (var Data in tileDataDict.Values)
        {
            if (Data.faithIndex == faithIndex)
            {
                tileCount += 1;
            }
        }
        return tileCount;
    }

    public int GetOriginTiles(int originIndex)
    {
        int tileCount = 0;

        foreach (var Data in tileDataDict.Values)
        {
            if(Data.originIndex == originIndex)
            {
                tileCount += 1;
            }
        }
        return tileCount;
    }

    /// <summary>
    /// Updates the stored colour and repaints immediately, whatever mode is showing. kingdomColors
    /// itself is not changed here.
    /// </summary>
    public void UpdateTileColors(int kingdomIndex, Color newColor)
    {
        foreach (var kvp in tileDataDict)
        {
            Vector3Int pos = kvp.Key;
            TileData data = kvp.Value;
            if(data.kingdomIndex == kingdomIndex)
            {
                data.tileColor = newColor; 
                tilemap.SetColor(pos, newColor);
            }
        }
    }

    /// <summary>
    /// Repaints matching cells with the origin colour straight away, even outside origin mode.
    /// originMode reads originColors, not the originColor stored here, so that list must also hold
    /// newColor for the change to survive a mode switch.
    /// </summary>
    public void UpdateOriginColor(int originIndex, Color newColor)
    {
        foreach (var kvp in tileDataDict)
        {
            Vector3Int pos = kvp.Key;
            TileData data = kvp.Value;
            if (data.originIndex == originIndex)
            {
                data.originColor = newColor;
                tilemap.SetColor(pos, newColor);
            }
        }
    }

    /// <summary>
    /// Same pattern for faith; faithMode reads faithColors, not faithColor, when repainting.
    /// </summary>
    public void UpdateFaithColor(int faithIndex, Color newColor)
    {
        foreach (var kvp in tileDataDict)
        {
            Vector3Int pos = kvp.Key;
            TileData data = kvp.Value;
            if(data.faithIndex == faithIndex)
            {
                data.faithColor = newColor;
                tilemap.SetColor(pos, newColor);
            }
        }
    }

    /// <summary>
    /// Marks the cell as a city, places a marker and opens the naming panel. It then recomputes
    /// protection for every fort and stops the brush coroutine until NameCity restarts it.
    /// </summary>
    public void BuildFortress(Vector3Int tilePosition)
    {
        if (!tileDataDict.TryGetValue(tilePosition, out TileData data))
        {
            data = new TileData();
            tileDataDict[tilePosition] = data;
        }

        worldPos = tilemap.CellToWorld(tilePosition);

        // CellToWorld gives the cell's corner, so half the cell size moves it to the centre. With
        // an unoffset grid, cell (3,2) and cellSize (1,1,0) give (3.5,2.5,0).
        worldPos += tilemap.cellSize / 2f;

        // Escape handling stays off until NameCity or ReNameCity re-enables it.
        esc.enabled = false;

        data.CityIndex = true;

        GameObject cityInstance = Instantiate(city, worldPos, Quaternion.identity);
        cityInstance.GetComponent<cityName>().worldPos = worldPos;
        cityInstance.GetComponent<cityName>().tileMan = gameObject.GetComponent<TilemapManager>();
        cityInstance.GetComponent<cityName>().renameObject = renameObject;
        cityInstance.transform.SetParent(markers.transform, true);
        nameCity.SetActive(true);
        brush.selectedNation = 0;
        fortLocations.Add(tilePosition);

        GameObject textBackground = cityInstance.transform.Find("Background").gameObject;
        GameObject nameTag = textBackground.transform.Find("NameTag").gameObject;
        // newName keeps this marker's label so that NameCity can write the typed name into it.
        newName = nameTag.GetComponent<TMPro.TextMeshProUGUI>();

        // Every fort is recomputed, not only the new one. The loop reuses data, and a fort cell
        // without an entry gets an empty one before its kingdom is read.
        foreach (var fort in fortLocations)
        {
            if (!tileDataDict.TryGetValue(fort, out data))
            {
                data = new TileData();
                tileDataDict[fort] = data;
            }

            int fortKingdom = data.kingdomIndex;
            UpdateFortressProtection(fort, fortKingdom);
        }

        

        // NameCity starts inspectNation again and stores it back into currCoroutine.
        brush.StopCoroutine(brush.currCoroutine);
        
        print("BUILT");
    }


    /// <summary>
    /// Must follow BuildFortress, since it uses the worldPos and newName that call set. It records
    /// the fort at its world-space cell centre and advances the turn.
    /// </summary>
    public void NameCity()
    {
        newName.text = cityNameInput.text;
        nameCity.SetActive(false);
        Forts newFort = new Forts();
        newFort.location = worldPos;
        newFort.name = newName.text;
        forts.Add(newFort);
        cityNameInput.text = null;
        card.nextTurn = true;
        esc.enabled = true;
        card.isBuilt = true;
        brush.currCoroutine = brush.StartCoroutine(brush.inspectNation());
    }

    /// <summary>
    /// Writes the new name into whichever label newName last referred to, then renames each fort
    /// whose location equals renamePos; Unity's Vector3 equality allows a tiny tolerance.
    /// </summary>
    public void ReNameCity()
    {
        newName.text = ReNameInput.text;
        foreach (var fort in forts)
        {
            if (fort.location == renamePos)
            {
                fort.name = newName.text;
            }
        }
        renameObject.SetActive(false);
        ReNameInput.text = null;
        esc.enabled = true;
    }

    /// <summary>
    /// Scans the (2r+1)² square and keeps offsets within Euclidean distance r, forming a disc. For
    /// radius 1 this keeps 5 cells, since the diagonals lie at 1.414; for radius 20 it checks 1681
    /// offsets.
    /// </summary>
    private IEnumerable<Vector3Int> GetTilesInRadius(Vector3Int centerTile, int radius)
    {
        List<Vector3Int> tilesInRadius = new List<Vector3Int>();

        for (int x = -radius; x <= radius; x++)
        {
            for (int y = -radius; y <= radius; y++)
            {
                Vector3Int offset = new Vector3Int(x, y, 0);

                if (Vector3Int.Distance(centerTile, centerTile + offset) <= radius)
                {
                    tilesInRadius.Add(centerTile + offset);
                }
            }
        }

        return tilesInRadius;
    }

    /// <summary>
    /// Recomputes protection for one fort. Tiles it protected before are cleared first, unless
    /// another fort protects them too, then every tile within 20 cells that is already in
    /// tileDataDict and belongs to newKingdomIndex is marked protected. Tiles with no entry in the
    /// dictionary are never marked.
    /// </summary>
    public void UpdateFortressProtection(Vector3Int fortPosition, int newKingdomIndex)
    {
        int protectionRadius = 20;

        // Remove protection from old tiles that no other fort protects
        if (fortToProtectedTiles.TryGetValue(fortPosition, out List<Vector3Int> oldProtectedTiles))
        {
            foreach (var tile in oldProtectedTiles)
            {
                // The current fort's old list is still in the map at this point and is excluded by
                // the key check. A tile stays protected when any other fort's list contains it;
                // each check scans every fort's list.
                if (tileDataDict.TryGetValue(tile, out TileData tileData) && !fortToProtectedTiles.Any(other => other.Key != fortPosition && other.Value.Contains(tile)))
                {
                    tileData.isProtected = false;
                }
            }
        }

        // Get new tiles in protection radius and update their protection
        List<Vector3Int> newProtectedTiles = GetTilesInRadius(fortPosition, protectionRadius)
            .Where(tile => tileDataDict.TryGetValue(tile, out TileData tileData) && tileData.kingdomIndex == newKingdomIndex)
            .ToList();

        foreach (var tile in newProtectedTiles)
        {
            if (tileDataDict.TryGetValue(tile, out TileData tileData))
            {
                tileData.isProtected = true;
            }
        }

        // Update the fortress protection mapping
        fortToProtectedTiles[fortPosition] = newProtectedTiles;
    }

    /// <summary>
    /// Moves the camera to the integer mean of the given cells. Division truncates toward zero, so
    /// (1,1), (2,1) and (4,2) sum to (7,4) and give (2,1). An empty list throws
    /// DivideByZeroException.
    /// </summary>
    public void findCenter(List<Vector3Int> nationTiles)
    {
        Vector3Int centerBound = Vector3Int.zero;
        foreach (var tile in nationTiles)
        {
            // The two-argument constructor sets z to 0, so the sum ignores the cells' z.
            centerBound += new Vector3Int(tile.x, tile.y);
        }
        centerBound /= nationTiles.Count;

        // Uses the centre cell's corner in world space, then forces z to -10 so the camera stays
        // in front of the map.
        cam.transform.position = tilemap.CellToWorld(centerBound);
        Vector3 newCamPos = cam.transform.position;
        newCamPos.z = -10f;  // Keep the z-coordinate fixed at -10
        cam.transform.position = newCamPos;
    }

    /// <summary>
    /// Picks a random kingdom that owns at least one tile, inspects it and centres the camera on
    /// it. Random.Range with ints excludes the upper bound, so the pick is from 1 to Count-1 and
    /// index 0 is never chosen. While no kingdom owns a tile it does nothing.
    /// </summary>
    public void RandomNationButton()
    {
        // Without at least one owned tile, the retry below would keep recursing.
        if (!tileDataDict.Values.Any(tile => tile.kingdomIndex > 0))
        {
            return;
        }
        int randSelection = UnityEngine.Random.Range(1, kingdomNames.Count);
        // Retries by recursion when the pick owns no cells. When the call returns, this frame's
        // randSelection still owns none, so the block below runs only in the call whose pick
        // succeeded.
        if (GetTileCountForKingdom(randSelection) == 0)
        {
            RandomNationButton();
        }
        if (GetTileCountForKingdom(randSelection) != 0)
        {
            brush.selectedNation = randSelection;
            brush.pickedNation = randSelection;
            List<Vector3Int> nationTiles = new List<Vector3Int>();
            foreach (var kvp in tileDataDict)
            {
                if (kvp.Value.kingdomIndex == randSelection)
                {
                    nationTiles.Add(kvp.Key);      // Add the corresponding Vector3Int
                }
            }
            // Int Random.Range excludes the upper bound, so the index is always within
            // nationTiles.
            brush.tilePos = nationTiles[UnityEngine.Random.Range(0, nationTiles.Count)];
            if (tileDataDict.TryGetValue(brush.tilePos, out TileData data))
            {
                brush.pickedNation = data.kingdomIndex;
                brush.pickedFaith = data.faithIndex;
                brush.selectedOrigin = data.originIndex;
                brush.pickedLeader = data.leaderIndex;
                // selectedLeader receives the nation index, while pickedLeader holds the tile's
                // leaderIndex, which the text lookups below use.
                brush.selectedLeader = brush.selectedNation;
                brush.inspectorObject.SetActive(true);
                brush.tileCount = GetTileCountForKingdom(brush.pickedNation);
                brush.tileCountInspector.text = "Land Area: " + brush.tileCount.ToString();
                Color myColor = data.tileColor;
                // The inspector panels take the kingdom colour at 0.8 alpha.
                myColor.a = 0.8f;
                for (int i = 0; i < brush.inspectorColor.Length; i++)
                {
                    brush.inspectorColor[i].color = myColor;
                }
                // Each stored index must be valid for its list, or the lookup throws
                // ArgumentOutOfRangeException.
                brush.inspectorName.text = kingdomNames[brush.pickedNation];
                brush.inspectorOrigin.text = "Origin: " + originNames[brush.selectedOrigin];
                brush.inspectorLeader.text = "Leader: " + leaderNames[brush.pickedLeader];
                brush.traitText.text = "Traits: " + leaderTraits[brush.pickedLeader] + ", " + terrainTraits[brush.pickedLeader];
                brush.inspectorFaith.text = "Faith: " + faithNames[brush.pickedFaith];
            }
            // Repaints in political mode so that the inspected kingdom's colours are visible, then
            // centres the camera on all of its cells.
            politicalMode();
            findCenter(nationTiles);
            brush.inspectorObject.SetActive(true);

        }
    }
}
