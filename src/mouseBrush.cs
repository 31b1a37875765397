/*
 * Turns mouse input over a tilemap into painting, splitting, fortress building and inspection of
 * kingdoms, faiths and origins. TilemapManager holds the shared name, color and trait arrays, and
 * the drawCard object holds the turn flags. Update runs every frame to place the cursor, refresh
 * the power bar and read brush-size keys. colorBrush and SplitNation spend colorPower per painted
 * tile and, once it reaches zero, set card.nextTurn and put inspectNation in place of whatever
 * currCoroutine holds. The edit methods toggle an editor open on one call and write the typed name
 * or picked color back into tileMan on the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using TMPro;


public class mouseBrush : MonoBehaviour
{
    /// <summary>
    /// The picked fields hold what the last click in inspectNation read from a tile; selectNation
    /// copies them into the selected fields that the brushes act with.
    /// </summary>
    public int pickedNation = 1;
    public int pickedFaith = 1;
    public int selectedNation;
    public int selectedOrigin;
    public int selectedLeader;
    public int unitingOrigin;
    public int unitingFaith;
    public int pickedLeader;
    public int selectedFaith;
    public bool nationSelected;
    public float colorPower;
    public float maxPower;
    /// <summary>
    /// Value maxPower returns to whenever colorPower runs out, so each new pool is shown against a
    /// scale of at least this much.
    /// </summary>
    public float normalPower = 1000;
    public drawCard card;
    public Image colorBar;
    public Vector3 mousePos;
    public Tilemap tilemap;
    public TilemapManager tileMan;
    public Camera cam;
    public Vector3 mouseWorldPos;
    public Vector3Int tilePos;
    /// <summary>
    /// Diameter in cells of the painted disc; the brush methods set it to 1, 5 or 10.
    /// </summary>
    public float brushSize = 1;
    /// <summary>
    /// Only tiles owned by this kingdom are taken over by SplitNation.
    /// </summary>
    public int splitNation;
    public Image[] inspectorColor;
    public Image[] faithInspectColor;
    public Image[] originInspectColor;
    public TMP_Text inspectorName;
    public TMP_Text inspectorOrigin;
    public TMP_Text tileCountInspector;
    public TMP_Text inspectorLeader;
    public TMP_Text inspectorFaith;
    public TMP_Text faithName;
    public TMP_Text faithArea;
    public TMP_Text originName;
    public TMP_Text originArea;
    public GameObject inspectorObject;
    public GameObject faithInspector;
    public GameObject originInspector;
    public int tileCount;
    public TMP_Text traitText;
    public GameObject uniteButton;
    public GameObject selectButton;
    public GameObject faithButton;
    public TMP_InputField editNameInput;
    public TMP_InputField editLeaderInput;
    public TMP_InputField editFaithInput;
    public TMP_InputField editOriginInput;
    public GameObject colorEditor;
    public GameObject faithColorEditor;
    public GameObject originColorEditor;
    public colorPicker colPic;
    public colorPicker faithPic;
    public colorPicker originPic;
    /// <summary>
    /// Each editing flag marks an open editor; its edit method flips it, so the first call opens
    /// the editor and the second commits the entry.
    /// </summary>
    public bool isEditingName = false;
    public bool isEditingLeader = false;
    public bool isEditingColor = false;
    public bool isEditingFaithName = false;
    public bool isEditingFaithColor = false;
    public bool isEditingOriginName = false;
    public bool isEditingOriginColor = false;
    /// <summary>
    /// Handle to the current mode coroutine; the brush coroutines stop it and store the
    /// inspectNation they start in its place.
    /// </summary>
    public Coroutine currCoroutine;
    public Image cursorColor;
    public GameObject cursor;
    // Start is called before the first frame update
    void Start()
    {
        // The system cursor is hidden and the cursor object moved in Update is drawn in its place.
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        // tilePos is the cell under the pointer this frame; inspectNation reads it instead of
        // converting the mouse position itself.
        mouseWorldPos = cam.ScreenToWorldPoint(Input.mousePosition);
        tilePos = tilemap.WorldToCell(mouseWorldPos);



        Vector3 centerWorldPosition = tilemap.GetCellCenterWorld(tilePos);
        transform.position = centerWorldPosition;

        // Index 0 of kingdomColors is shown while nothing is selected, since selectedNation is
        // reset to 0 at turn end.
        cursorColor.color = tileMan.kingdomColors[selectedNation];

        // Fill is power over the pool's peak: colorPower 250 with maxPower 1000 gives a
        // quarter-full bar; maxPower is raised below whenever power exceeds it, so later frames
        // stay at or under 1.
        colorBar.fillAmount = colorPower / maxPower;
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 cursorPos = Input.mousePosition;
        // The cursor object sits 15 pixels right of and above the pointer, in screen coordinates.
        cursorPos.x += 15;
        cursorPos.y += 15;
        cursor.transform.position = cursorPos;
        mousePos.z = 0f;
        transform.position = mousePos;
        colorBar.color = tileMan.kingdomColors[selectedNation];
        if (colorPower > maxPower)
            {
            maxPower = colorPower;
        }
        // Clamps an overdrawn pool to zero and resets the bar scale; a brush stamp can push power
        // below zero because the brushes check it only after a whole stamp.
        if (colorPower <= 0)
        {
            colorPower = 0;
            maxPower = normalPower;
        }

        // nationSelected is rebuilt from selectedNation every frame, so a write to it elsewhere
        // lasts at most until the next Update.
        if (selectedNation > 0)
        {
            nationSelected = true;
        }
        else {
            nationSelected = false;
        }

        // Keys are polled with GetKey, so holding one reapplies the same size every frame.
        if (Input.GetKey(KeyCode.Alpha1))
        {
            smallBrush();
        }
        if (Input.GetKey(KeyCode.Alpha2))
        {
            mediumBrush();
        }
        if (Input.GetKey(KeyCode.Alpha3))
        {
            bigBrush();
        }
    }
    
    /// <summary>
    /// Counts UI under the pointer only on canvases not in world space, so world-space canvases
    /// over the map do not block painting; GetComponentInParent also checks the hit object itself.
    /// </summary>
    private bool IsPointerOverScreenSpaceUI()
    {
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current)
        {
            position = Input.mousePosition, // Current mouse position
        };

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerEventData, results);

        foreach (RaycastResult result in results)
        {
            Canvas canvas = result.gameObject.GetComponentInParent<Canvas>();
            if (canvas != null && canvas.renderMode != RenderMode.WorldSpace)
            {
                // Pointer is over a Screen Space UI element
                return true;
            }
        }
        // Pointer is not over any Screen Space UI element
        return false;
    }



    /// <summary>
    /// Loops once per frame until colorPower is spent. Each pass stamps a disc of brushSize cells
    /// around the pointer cell. Every tile in the disc that exists, has TileData and is not already
    /// selectedNation's is claimed, and that tile's cost is charged to colorPower.
    /// </summary>
    public IEnumerator colorBrush()
    {
        // Reset to -9 for every tile, so costs never carry over from one tile to the next.
        float colorChange = 0;
        while (true)
        {
            // Over screen-space UI the whole frame is skipped, including the end-of-turn check
            // below.
            if (IsPointerOverScreenSpaceUI())
            {

                yield return null;
            }
            else
            {
                print("DRAWING");
                // Painting needs the left button held, power left, card.nextTurn clear and a
                // nation selected; otherwise only the end-of-turn check runs this frame.
                if (Input.GetMouseButton(0) && colorPower > 0 && !card.nextTurn && nationSelected)
                {
                    if (tileMan.modeText.text != "Political Mode")
                    {
                        tileMan.politicalMode();
                    }
                    Vector3Int centerPosition = tilemap.WorldToCell(cam.ScreenToWorldPoint(Input.mousePosition));
                    // The loops cover a square of half-width floor(brushSize/2), and the distance
                    // test below trims it to a disc. For brushSize 5 the offsets run -2..2: (2,1)
                    // at 2.24 is kept and (2,2) at 2.83 is dropped against the 2.5 radius.
                    // brushSize 1 leaves only the center cell.
                    for (int x = -Mathf.FloorToInt(brushSize / 2); x <= Mathf.FloorToInt(brushSize / 2); x++)
                    {
                        for (int y = -Mathf.FloorToInt(brushSize / 2); y <= Mathf.FloorToInt(brushSize / 2); y++)
                        {
                            Vector3Int tilePosition = new Vector3Int(centerPosition.x + x, centerPosition.y + y, centerPosition.z);
                            TileData tileData;



                            // Tiles already owned by selectedNation are skipped and cost nothing.
                            if (Mathf.Sqrt(x * x + y * y) <= brushSize / 2 && tilemap.HasTile(tilePosition) && tileMan.tileDataDict.TryGetValue(tilePosition, out tileData) && selectedNation != tileData.kingdomIndex)
                            {
                                // Base cost of a tile is 9 power; the modifiers below adjust it by
                                // the tile's origin, faith, owner, protection and terrain against
                                // the traits stored at selectedNation.
                                colorChange = -9;

                                // A same origin cuts the cost by 1, or by 2 for Uniter, while
                                // Divisive adds 2; a different origin adds 2; origin 0 takes
                                // neither branch and adds nothing.
                                if (tileData.originIndex == selectedOrigin && tileData.originIndex > 0)
                                {
                                    if (tileMan.leaderTraits[selectedNation] == "Uniter")
                                    {
                                        colorChange += 2;
                                    }
                                    if (tileMan.leaderTraits[selectedNation] == "Divisive")
                                    {
                                        colorChange -= 2;
                                    }
                                    if (tileMan.leaderTraits[selectedNation] != "Uniter" && tileMan.leaderTraits[selectedNation] != "Divisive")
                                    {
                                        colorChange++;
                                    }
                                }
                                if (tileData.originIndex != selectedOrigin && tileData.originIndex > 0)
                                {
                                    colorChange -= 2;
                                }

                                // Faith has no zero check, so faith 0 is compared like any other.
                                // A same faith cuts the cost by 1, or by 2 for Tolerant, while
                                // Zealous adds 2. A different faith adds 1, but Zealous cuts 2 and
                                // Tolerant adds 2.
                                if (tileData.faithIndex == selectedFaith)
                                {
                                    if (tileMan.leaderTraits[selectedNation] == "Zealous")
                                    {
                                        colorChange -= 2;
                                    }
                                    if (tileMan.leaderTraits[selectedNation] == "Tolerant")
                                    {
                                        colorChange += 2;
                                    }
                                    if (tileMan.leaderTraits[selectedNation] != "Zealous" && tileMan.leaderTraits[selectedNation] != "Tolerant")
                                    {
                                        colorChange++;
                                    }
                                }
                                if (tileData.faithIndex != selectedFaith)
                                {
                                    if (tileMan.leaderTraits[selectedNation] == "Zealous")
                                    {
                                        colorChange += 2;
                                    }
                                    if (tileMan.leaderTraits[selectedNation] == "Tolerant")
                                    {
                                        colorChange -= 2;
                                    }
                                    if (tileMan.leaderTraits[selectedNation] != "Zealous" && tileMan.leaderTraits[selectedNation] != "Tolerant")
                                    {
                                        colorChange--;
                                    }
                                }


                                // Unclaimed land (kingdom 0) is cheaper for Expansionist and
                                // dearer for Isolationist; the other listed traits leave the cost
                                // unchanged.
                                if (tileData.kingdomIndex == 0) {

                                    if (tileMan.leaderTraits[selectedNation] == "Expansionist")
                                    {
                                        colorChange += 2;
                                    }
                                    if (tileMan.leaderTraits[selectedNation] == "Isolationist")
                                    {
                                        colorChange -= 2;
                                    }
                                    if (tileMan.leaderTraits[selectedNation] == "Conqueror" || tileMan.leaderTraits[selectedNation] == "Peaceful" || tileMan.leaderTraits[selectedNation] == "Average")
                                    {
                                        colorChange -= 0;
                                    }

                                }
                                // Another kingdom's land is cheaper for Conqueror and dearer for
                                // Peaceful; a protected tile adds 8 more whatever the trait.
                                if (tileData.kingdomIndex > 0)
                                {

                                    if (tileMan.leaderTraits[selectedNation] == "Conqueror")
                                    {
                                        colorChange += 2;
                                    }
                                    if (tileMan.leaderTraits[selectedNation] == "Peaceful")
                                    {
                                        colorChange -= 2;
                                    }
                                    if (tileMan.leaderTraits[selectedNation] == "Expansionist" || tileMan.leaderTraits[selectedNation] == "Isolationist" || tileMan.leaderTraits[selectedNation] == "Average")
                                    {
                                        colorChange -= 0;
                                    }

                                    if (tileData.isProtected) {
                                        colorChange -= 8;
                                    }

                                }
                                // Terrains 0, 1 and 2 each favor one terrain trait by 2;
                                // Flatlander pays 2 more on terrain 2 and Mountaineer pays 2 more
                                // on terrain 0.
                                if (tileData.terrainIndex == 0)
                                {

                                    if (tileMan.terrainTraits[selectedNation] == "Flatlander")
                                    {
                                        colorChange += 2;
                                    }
                                    if (tileMan.terrainTraits[selectedNation] == "Hill Dweller")
                                    {
                                        colorChange -= 0;
                                    }
                                    if (tileMan.terrainTraits[selectedNation] == "Mountaineer")
                                    {
                                        colorChange -= 2;
                                    }


                                }
                                if (tileData.terrainIndex == 1)
                                {

                                    if (tileMan.terrainTraits[selectedNation] == "Flatlander")
                                    {
                                        colorChange -= 0;
                                    }
                                    if (tileMan.terrainTraits[selectedNation] == "Hill Dweller")
                                    {
                                        colorChange += 2;
                                    }
                                    if (tileMan.terrainTraits[selectedNation] == "Mountaineer")
                                    {
                                        colorChange -= 0;
                                    }


                                }
                                if (tileData.terrainIndex == 2)
                                {

                                    if (tileMan.terrainTraits[selectedNation] == "Flatlander")
                                    {
                                        colorChange -= 2;
                                    }
                                    if (tileMan.terrainTraits[selectedNation] == "Hill Dweller")
                                    {
                                        colorChange -= 0;
                                    }
                                    if (tileMan.terrainTraits[selectedNation] == "Mountaineer")
                                    {
                                        colorChange += 2;
                                    }


                                }


                                // With these modifiers the change never exceeds -3, so every
                                // claimed tile costs power. A Uniter Flatlander on an unclaimed
                                // terrain-0 tile of its origin and faith gets -9+2+1+0+2 = -4. A
                                // Peaceful Mountaineer on a protected terrain-2 enemy tile of
                                // another origin and faith gets -9-2-1-2-8+2 = -20.
                                colorPower += colorChange;
                                // The tile takes the painter's origin, leader and faith along with
                                // the new owner.
                                tileMan.SetTile(tilePosition, selectedNation, selectedOrigin, pickedLeader, selectedFaith);
                            }
                        }
                    }
                }
                // Checked every frame, even without a click, so clearBrush zeroing power ends the
                // turn on the next frame the pointer is off screen-space UI. The turn then passes
                // to card.nextTurn, the nation is deselected, inspectNation replaces the coroutine
                // in currCoroutine, and break ends this loop.
                if (colorPower <= 0)
                {
                    card.nextTurn = true;
                    nationSelected = false;
                    selectedNation = 0;
                    StopCoroutine(currCoroutine); 
                    currCoroutine = StartCoroutine(inspectNation()); 
                    break;
                }
                yield return null;

            } 
                }

    }


    /// <summary>
    /// Stamps the same disc as colorBrush but only moves tiles owned by splitNation to
    /// selectedNation, with its selected origin and faith, at a flat cost of 1 power per tile and
    /// no trait modifiers.
    /// </summary>
    public IEnumerator SplitNation() {
        while (true) {

            if (IsPointerOverScreenSpaceUI())
            {

                yield return null;
            }
            else
            {
                print("SPLITTING");
                if (Input.GetMouseButton(0) && colorPower > 0 && !card.nextTurn && nationSelected)
                {
                    if (tileMan.modeText.text != "Political Mode")
                    {
                        tileMan.politicalMode();
                    }
                    Vector3Int centerPosition = tilemap.WorldToCell(cam.ScreenToWorldPoint(Input.mousePosition));
                    for (int x = -Mathf.FloorToInt(brushSize / 2); x <= Mathf.FloorToInt(brushSize / 2); x++)
                    {
                        for (int y = -Mathf.FloorToInt(brushSize / 2); y <= Mathf.FloorToInt(brushSize / 2); y++)
                        {
                            Vector3Int tilePosition = new Vector3Int(centerPosition.x + x, centerPosition.y + y, centerPosition.z);
                            TileData tileData;



                            // Only tiles whose owner equals splitNation pass; all others are left
                            // alone and cost nothing.
                            if (Mathf.Sqrt(x * x + y * y) <= brushSize / 2 && tilemap.HasTile(tilePosition) && tileMan.tileDataDict.TryGetValue(tilePosition, out tileData) && splitNation == tileData.kingdomIndex)
                            {
                                tileMan.SetTile(tilePosition, selectedNation, selectedOrigin, pickedLeader, selectedFaith);
                                colorPower--;
                            }
                        }
                    }
                }
                // Ends the turn and hands control to inspectNation exactly as colorBrush does.
                if (colorPower <= 0)
                {
                    card.nextTurn = true;
                    nationSelected = false;
                    selectedNation = 0;
                    StopCoroutine(currCoroutine);
                    currCoroutine = StartCoroutine(inspectNation());
                    break;
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// A left click while card.nextTurn is set shows the clicked tile in the panel for the current
    /// map mode. A right click picks its kingdom as the acting nation. Unlike the brushes, it
    /// blocks on anything the EventSystem reports under the pointer.
    /// </summary>
    public IEnumerator inspectNation() {
        while (true) 
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {

                yield return null;
            }
            else
            {
                print("SELECTING");
                    if (Input.GetMouseButtonDown(0) && card.nextTurn)
                    {
                        TileData tileData;
                        // Uses tilePos from Update, which has already run this frame before the
                        // coroutine resumes.
                        if (tilemap.HasTile(tilePos) && tileMan.tileDataDict.TryGetValue(tilePos, out tileData))
                        {


                            if (tileMan.modeText.text == "Political Mode")
                            {

                            // Open edits are committed before the picks change, because the edit
                            // methods write at pickedNation and pickedLeader; committing
                            // afterwards would rename or recolor the newly clicked kingdom
                            // instead.
                            if (isEditingLeader)
                            {
                                editLeaderButton();
                            }
                            if (isEditingName)
                            {
                                editNationNameButton();
                            }
                            if (isEditingColor)
                            {
                                editColorButton();
                            }
                            if (tileData.kingdomIndex != 0)
                                {
                                    pickedNation = tileData.kingdomIndex;
                                    pickedFaith = tileData.faithIndex;
                                    selectedOrigin = tileData.originIndex;
                                    pickedLeader = tileData.leaderIndex;
                                    // selectedLeader takes the selected nation's index, not the
                                    // tile's leaderIndex.
                                    selectedLeader = selectedNation;
                                    inspectorObject.SetActive(true);
                                    tileCount = tileMan.GetTileCountForKingdom(pickedNation);
                                    tileCountInspector.text = "Land Area: " + tileCount.ToString();
                                    // Panel swatches use the tile's own color at 0.8 alpha.
                                    Color inspect = tileData.tileColor;
                                    inspect.a = 0.8f;
                                    for (int i = 0; i < inspectorColor.Length; i++)
                                    {
                                        inspectorColor[i].color = inspect;
                                    }
                                    inspectorName.text = tileMan.kingdomNames[pickedNation];
                                    inspectorOrigin.text = "Origin: " + tileMan.originNames[selectedOrigin];
                                    inspectorLeader.text = "Leader: " + tileMan.leaderNames[pickedLeader];
                                    traitText.text = "Traits: " + tileMan.leaderTraits[pickedLeader] + ", " + tileMan.terrainTraits[pickedLeader];
                                    inspectorFaith.text = "Faith: " + tileMan.faithNames[pickedFaith];


                            }
                                else
                                {
                                    // An unclaimed tile closes the kingdom panel and clears the
                                    // name input, which any open name edit has already committed
                                    // above.
                                    inspectorObject.SetActive(false);
                                    inspectorName.gameObject.SetActive(true);
                                    editNameInput.gameObject.SetActive(false);
                                    editNameInput.text = null;

                            }
                            }
                            if (tileMan.modeText.text == "Faith Mode") {
                            // Faith edits are committed first for the same reason, since they
                            // write at pickedFaith.
                            if (isEditingFaithName)
                            {
                                editFaithNameButton();
                            }
                            if (isEditingFaithColor)
                            {
                                editFaithColorButton();
                            }
                            // Only one panel shows at a time: the faith panel hides the kingdom
                            // and origin panels, and a tile with faith 0 hides it.
                            if (tileData.faithIndex != 0)
                                {
                                originInspector.SetActive(false);
                                    faithInspector.SetActive(true);
                                    inspectorObject.SetActive(false);
                                    pickedFaith = tileData.faithIndex;
                                    Color inspect = tileMan.faithColors[tileData.faithIndex];
                            inspect.a = 0.8f;
                                    for (int i = 0; i < faithInspectColor.Length; i++)
                                    {
                                        faithInspectColor[i].color = inspect;
                                    }
                                    faithName.text = "Faith: " + tileMan.faithNames[tileData.faithIndex];
                                    int areaFaith = tileMan.GetFaithTiles(tileData.faithIndex);
                                    faithArea.text = "Land Area: " + areaFaith.ToString();
                            }
                                else
                                {
                                    faithInspector.SetActive(false);

                                }
                            }
                            if (tileMan.modeText.text == "Origin Mode") {
                            if (isEditingOriginColor)
                            {
                                editOriginColorButton();
                            }
                            if (isEditingOriginName)
                            {
                                editOriginNameButton();
                            }
                            if (tileData.originIndex != 0)
                                {
                                    faithInspector.SetActive(false);
                                    inspectorObject.SetActive(false);
                                    originInspector.SetActive(true);
                                    selectedOrigin = tileData.originIndex;
                                Color col;
                                // A tile's own originColor wins unless it is plain white, in which
                                // case the shared color for its origin index is used.
                                if (tileData.originColor != Color.white)
                                {
                                    col = tileData.originColor;
                                }
                                else {
                                    col = tileMan.originColors[tileData.originIndex];
                                }
                                Color inspect = col;
                                
                            inspect.a = 0.8f;
                                    for (int i = 0; i < originInspectColor.Length; i++)
                                    {
                                        originInspectColor[i].color = inspect;
                                    }
                                    int areaOrigin = tileMan.GetOriginTiles(tileData.originIndex);
                                    originArea.text = "Land Area: " + areaOrigin.ToString();
                                    originName.text = "Origin: " + tileMan.originNames[tileData.originIndex];
                            }
                                else
                                {
                                    originInspector.SetActive(false);

                                }
                            }

                        }


                    }






                    // A right click makes the clicked kingdom the acting nation, but only between
                    // turns, not while card.isUniting is set, and only in Political Mode on a
                    // claimed tile.
                    if (Input.GetMouseButtonDown(1))
                    {
                        TileData tileData;
                        
                        if (tilemap.HasTile(tilePos) && tileMan.tileDataDict.TryGetValue(tilePos, out tileData))
                        {
                            if (card.nextTurn && !card.isUniting)
                            {
                            if (tileMan.modeText.text == "Political Mode")
                            {
                    
                                        if (tileData.kingdomIndex != 0)
                                {
                                    pickedNation = tileData.kingdomIndex;
                                    selectedOrigin = tileData.originIndex;
                                    pickedLeader = tileData.leaderIndex;
                                    pickedFaith = tileData.faithIndex;
                                    selectedLeader = selectedNation;
                                    selectNation();
                                }
                            }
                            }
                        }
                    
                    
                }
                yield return null;
            }
        }
    }

    /// <summary>
    /// Copies the picks from the last inspection into the selected fields; unitingOrigin and
    /// unitingFaith keep that nation's origin and faith for a later uniteNations call.
    /// </summary>
    public void selectNation() {
        selectedNation = pickedNation;
        selectedFaith = pickedFaith;
        unitingOrigin = selectedOrigin;
        unitingFaith = pickedFaith;
        nationSelected = true;
        inspectorObject.SetActive(false);
    }

    /// <summary>
    /// Passes the picked and selected nations, with the origin, selectedLeader and faith captured
    /// by selectNation, then clears the selection and the uniting flag and swaps the panel back to
    /// its select button.
    /// </summary>
    public void uniteNations() {
        if (tileMan.modeText.text != "Political Mode")
        {
            tileMan.politicalMode();
        }
        tileMan.UniteKingdoms(pickedNation, selectedNation, unitingOrigin, selectedLeader, unitingFaith);
        inspectorObject.SetActive(false);
        uniteButton.SetActive(false);
        selectButton.SetActive(true);
        // Clearing selectedNation makes Update report no nation selected from the next frame.
        unitingOrigin = 0;
        selectedNation = 0;
        card.isUniting = false;
    }
    /// <summary>
    /// Gives selectedNation the picked faith through tileMan, then clears the selection and
    /// switches the map to faith view.
    /// </summary>
    public void adoptFaith()
    {
        tileMan.AdoptFaith(selectedNation,pickedFaith);

        inspectorObject.SetActive(false);
        faithButton.SetActive(false);
        selectButton.SetActive(true);
        
        selectedNation = 0;
        card.isUniting = false;
        tileMan.faithMode();
    }

    /// <summary>
    /// The first call fills the input with the current name and swaps the label for it. The second
    /// writes the input back to kingdomNames at pickedNation, so pickedNation must not change
    /// between the two calls.
    /// </summary>
    public void editNationNameButton() {
        isEditingName = !isEditingName;
        if (isEditingName)
        {
            editNameInput.text = tileMan.kingdomNames[pickedNation];
            inspectorName.gameObject.SetActive(false);
            editNameInput.gameObject.SetActive(true);
        }
        else
        {
            inspectorName.gameObject.SetActive(true);
            editNameInput.gameObject.SetActive(false);
            tileMan.kingdomNames[pickedNation] = editNameInput.text;
            inspectorName.text = tileMan.kingdomNames[pickedNation];
            editNameInput.text = null;
        }
    }
    public void editLeaderButton()
    {
        isEditingLeader = !isEditingLeader;
        if (isEditingLeader)
        {
            // The leader shown is the one at the tile's leaderIndex, as the inspector reads it.
            editLeaderInput.text = tileMan.leaderNames[pickedLeader];
            inspectorLeader.gameObject.SetActive(false);
            editLeaderInput.gameObject.SetActive(true);
        }
        else
        {
            inspectorLeader.gameObject.SetActive(true);
            editLeaderInput.gameObject.SetActive(false);
            tileMan.leaderNames[pickedLeader] = editLeaderInput.text;
            inspectorLeader.text = "Leader: " + tileMan.leaderNames[pickedLeader];
            editLeaderInput.text = null;
        }
    }
    /// <summary>
    /// Same open-then-commit toggle as editNationNameButton, writing to faithNames at pickedFaith.
    /// </summary>
    public void editFaithNameButton()
    {
        isEditingFaithName = !isEditingFaithName;
        if (isEditingFaithName)
        {
            editFaithInput.text = tileMan.faithNames[pickedFaith];
            faithName.gameObject.SetActive(false);
            editFaithInput.gameObject.SetActive(true);
        }
        else
            {
            faithName.gameObject.SetActive(true);
            editFaithInput.gameObject.SetActive(false);
            tileMan.faithNames[pickedFaith] = editFaithInput.text;
            faithName.text = "Faith: " + tileMan.faithNames[pickedFaith];
            editFaithInput.text = null;
        }
    }
    /// <summary>
    /// Same toggle for origin names, keyed by selectedOrigin, which both inspection and right-click
    /// selection overwrite.
    /// </summary>
    public void editOriginNameButton()
    {
        isEditingOriginName = !isEditingOriginName;
        if (isEditingOriginName)
        {
            editOriginInput.text = tileMan.originNames[selectedOrigin];
            originName.gameObject.SetActive(false);
            editOriginInput.gameObject.SetActive(true);
        }
        else
            {
            originName.gameObject.SetActive(true);
            editOriginInput.gameObject.SetActive(false);
            tileMan.originNames[selectedOrigin] = editOriginInput.text;
            originName.text = "Origin: "+tileMan.originNames[selectedOrigin];
            editOriginInput.text = null;
        }
    }
    /// <summary>
    /// Opening only shows the picker. Closing copies faithPic's current color into faithColors,
    /// tints the panel at 0.8 alpha and has tileMan recolor tiles of that faith.
    /// </summary>
    public void editFaithColorButton()
    {
        isEditingFaithColor = !isEditingFaithColor;
        if (isEditingFaithColor)
        {
            faithColorEditor.SetActive(true);
        }
        else
            {
            faithColorEditor.SetActive(false);

            tileMan.faithColors[pickedFaith] = faithPic.currColor;
            Color inspect = tileMan.faithColors[pickedFaith];
           inspect.a = 0.8f;
            for (int i = 0; i < faithInspectColor.Length; i++)
            {
                faithInspectColor[i].color = inspect;
            }
                        tileMan.UpdateFaithColor(pickedFaith, tileMan.faithColors[pickedFaith]);


        }
    }
    /// <summary>
    /// Same toggle as editFaithColorButton for origins, keyed by selectedOrigin and read from
    /// originPic.
    /// </summary>
    public void editOriginColorButton()
    {
        isEditingOriginColor = !isEditingOriginColor;
        if (isEditingOriginColor)
        {
            originColorEditor.SetActive(true);
        }
        else
            {
            originColorEditor.SetActive(false);

            tileMan.originColors[selectedOrigin] = originPic.currColor;
            Color inspect = tileMan.originColors[selectedOrigin];
            inspect.a = 0.8f;
            for (int i = 0; i < originInspectColor.Length; i++)
            {
                originInspectColor[i].color = inspect;
            }
            tileMan.UpdateOriginColor(selectedOrigin, tileMan.originColors[selectedOrigin]);
        }
    }
    /// <summary>
    /// Kingdom version of the color toggle: commits colPic's color to kingdomColors at pickedNation
    /// and has tileMan recolor that kingdom's tiles.
    /// </summary>
    public void editColorButton()
    {
        isEditingColor = !isEditingColor;
        if (isEditingColor)
        {
            colorEditor.SetActive(true);
        }
        else
        {
            colorEditor.SetActive(false);

            tileMan.kingdomColors[pickedNation] = colPic.currColor;
            Color inspect = tileMan.kingdomColors[pickedNation];
        inspect.a = 0.8f;
            for (int i = 0; i < inspectorColor.Length; i++) 
            { 
                inspectorColor[i].color = inspect;
            }
            tileMan.UpdateTileColors(pickedNation, tileMan.kingdomColors[pickedNation]);


        }
    }

    /// <summary>
    /// Each brush method sets the painted diameter in cells and scales this object; only brushSize
    /// decides which tiles are painted.
    /// </summary>
    public void smallBrush() {
        brushSize = 1;
        gameObject.transform.localScale = new Vector3(8, 8, 1);
    }

    public void mediumBrush()
    {
        brushSize = 5;
        gameObject.transform.localScale = new Vector3(25, 25, 1);
    }

    public void bigBrush()
    {
        brushSize = 10;
        gameObject.transform.localScale = new Vector3(50, 50, 1);
    }

    /// <summary>
    /// Each frame the left button is held while card.nextTurn is clear, asks tileMan to build a
    /// fortress on the cell under the pointer if selectedNation owns it. It neither checks UI nor
    /// spends power, so holding the button repeats the call every frame on the same cell.
    /// </summary>
    public IEnumerator foundCity() {
        while (true)
        {
            if (Input.GetMouseButton(0) && !card.nextTurn)
            {
                
                Vector3Int tilePosition = tilemap.WorldToCell(cam.ScreenToWorldPoint(Input.mousePosition));
                    TileData tileData;



                    if (tilemap.HasTile(tilePosition) && tileMan.tileDataDict.TryGetValue(tilePosition, out tileData) && selectedNation == tileData.kingdomIndex)
                    {
                        tileMan.BuildFortress(tilePosition);
                    }
                }
            yield return null;
        }
    }

    /// <summary>
    /// Zeroing power makes a running brush coroutine end the turn at its next check.
    /// </summary>
    public void clearBrush() {
        colorPower = 0;
    }

    /// <summary>
    /// Closes all three panels and commits every open editor by toggling it off, so pending entries
    /// are saved to the current picks rather than left open.
    /// </summary>
    public void closeInspector() {
        inspectorObject.SetActive(false);
        faithInspector.SetActive(false);
        originInspector.SetActive(false);
        if (isEditingOriginColor)
        {
            editOriginColorButton();
        }
        if (isEditingOriginName)
        {
            editOriginNameButton();
        }

        if (isEditingLeader)
        {
            editLeaderButton();
        }
        if (isEditingName)
        {
            editNationNameButton();
        }
        if (isEditingColor)
        {
            editColorButton();
        }
        if (isEditingFaithName)
        {
            editFaithNameButton();
        }
        if (isEditingFaithColor)
        {
            editFaithColorButton();
        }
    }
}
