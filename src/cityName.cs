/*
 * Shows or hides a city's name tag through ShowName, which flips isPressed, while Update applies
 * that flag every frame, so the tag starts visible. Rename passes the tag text and worldPos to the
 * TilemapManager, opens the rename object and disables its escape handler.
 */
using TMPro;
using UnityEngine;

public class cityName : MonoBehaviour
{ 
    public GameObject nameTag;
    public TMP_Text nameText;
    public GameObject renameObject;
    public TilemapManager tileMan;
    public Vector3 worldPos;

    public bool isPressed = true;

    void Start()
    {
    }

    void Update()
    {
        if (isPressed)
        {
            nameTag.SetActive(true);
        }

        if(!isPressed)
        {
            nameTag.SetActive(false);
        }
    }

    public void ShowName()
    {
        isPressed = !isPressed;
    }

    public void Rename()
    {
        tileMan.newName = nameText;
        tileMan.renamePos = worldPos;
        renameObject.SetActive(true);
        tileMan.esc.enabled = false;
    }
}
