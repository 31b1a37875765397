/*
 * Builds a 1000 by 1000 block of one tile, shifts the grid so the block is centred on the origin,
 * and tints tiles under the mouse with a round brush while the left button is held. Start launches
 * mapDraw, a coroutine that polls input every frame and skips any frame in which the pointer is
 * over screen-space UI. Update moves this object onto the centre of the hovered cell. UI callbacks
 * set brushColor and brushSize, and mapDraw reads both on its next pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

[System.Serializable]
public class mapData
{
    public Color terrainIndex;
}
public class mapMaker : MonoBehaviour
{
    public Tilemap tilemap;
    public Camera cam;
    public float brushSize = 10;
    public Color brushColor = Color.white;
    public Vector3 mouseWorldPos;
    public Vector3Int tilePos;
    public Slider brushSlider;
    public TileBase tile;
    public GameObject grid;
    public Transform center;
    public Dictionary<Vector3Int, mapData> tileDataDict = new Dictionary<Vector3Int, mapData>();
    private int width = 1000;
    private int height = 1000;

    void Start()
    {
        // StartCoroutine runs mapDraw up to its first yield right away, before FillTilemap.
        // HasTile is still false everywhere then, so nothing can be painted on that first pass.
        StartCoroutine(mapDraw());
        FillTilemap();
        // Integer division gives -500 for each axis, so tiles 0 to 999 end up spanning roughly
        // -500 to 499 in world space.
        center.position = new Vector2(-width / 2, -height / 2);
        grid.transform.position = center.position;
    }

    void Update()
    {
        mouseWorldPos = cam.ScreenToWorldPoint(Input.mousePosition);
        tilePos = tilemap.WorldToCell(mouseWorldPos);
        Vector3 worldPosition = tilemap.GetCellCenterWorld(tilePos);

        transform.position = worldPosition;
    }

    private bool IsPointerOverScreenSpaceUI()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        foreach (RaycastResult result in results)
        {
            Canvas canvas = result.gameObject.GetComponentInParent<Canvas>();
            // World-space canvases are skipped so that UI placed in the scene itself does not
            // block painting.
            if (canvas != null && canvas.renderMode != RenderMode.WorldSpace)
            {
                return true; // Hit a UI element on a ScreenSpaceOverlay or ScreenSpaceCamera canvas
            }
        }

        return false;
    }


    public IEnumerator mapDraw()
    {
        while (true)
        {
            if (IsPointerOverScreenSpaceUI())
            {
                yield return null;
                continue; //keeps it from colliding with UI
            }

            if (Input.GetMouseButton(0)) // Left Mouse Button
            {
                Vector3Int tilePos = tilemap.WorldToCell(cam.ScreenToWorldPoint(Input.mousePosition));

                // Iterate over nearby hexes based on brush size
                for (int x = -Mathf.FloorToInt(brushSize / 2); x <= Mathf.FloorToInt(brushSize / 2); x++)
                {
                    for (int y = -Mathf.FloorToInt(brushSize / 2); y <= Mathf.FloorToInt(brushSize / 2); y++)
                    {
                        Vector3Int hexPos = new Vector3Int(tilePos.x + x, tilePos.y + y, tilePos.z);

                        // Check if the hex is within the brush range
                        if (Mathf.Sqrt(x * x + y * y) <= brushSize / 2 && tilemap.HasTile(hexPos))
                        {
                            tilemap.SetColor(hexPos, brushColor);
                        }
                    }
                }
            }
            yield return null;
        }
    }

    void FillTilemap()
    {
        // Define the bounds of the tilemap
        BoundsInt bounds = new BoundsInt(0, 0, 0, width, height, 1); // Adjust size as needed

        // Get a list of tiles to place
        TileBase[] tiles = new TileBase[width * height];
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i] = tile;
        }

        // Set the tiles in the tilemap
        tilemap.SetTilesBlock(bounds, tiles);

    }

    public void changeSize()
    {
        // Takes effect on the next mapDraw iteration, since the loop bounds are recomputed every
        // frame.
        brushSize = brushSlider.value;
    }

    public void flatlandsButton()
    {
        brushColor = Color.white;
    }

    public void hillsButton()
    {
        brushColor = Color.gray;
    }

    public void mountainsButton()
    {
        brushColor = Color.black;
    }

    public void waterButton()
    {
        // Color.clear has zero alpha, so water-painted cells become fully transparent.
        brushColor = Color.clear;
    }

}
