/*
 * Shows or hides a pause overlay with the Escape key and sends the Enter key to whichever
 * text-entry action is pending. UI callbacks set isTyping and one or more action flags. On Enter,
 * Update runs the matching call on drawCard, mouseBrush, saveData or TilemapManager, then clears
 * that flag and isTyping. The remaining public methods swap which submenu panel is active, or
 * leave the scene or the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class escButtons : MonoBehaviour
{
    public GameObject exitObject;
    public GameObject exitMenu;
    public GameObject saveMenu;
    public GameObject loadMenu;
    public GameObject weightMenu;
    public loadData load;
    public camMovement cam;
    public bool isTyping;
    public bool isCreating;
    public bool isRenaming;
    public bool isLeadering;
    public bool isSaving;
    public bool isCitying;
    public bool isFaithing;
    public bool isReFaithing;
    public bool isReOrigining;
    public drawCard card;
    public mouseBrush brush;
    public saveData save;
    public TilemapManager tileMan;
    /// <summary>
    /// Starts true, so exitObject is shown from the first frame; each Escape press flips it.
    /// </summary>
    public bool hitEscape = true;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            hitEscape = !hitEscape;
        }

        // This runs every frame, so while hitEscape is false the else branch keeps forcing the
        // save, load and weight panels closed and exitMenu open. Those submenus can only stay open
        // while hitEscape is true.
        if (hitEscape == true)
        {
            exitObject.SetActive(true);
        }
        else
        {
            exitObject.SetActive(false);
            exitMenu.SetActive(true);
            saveMenu.SetActive(false);
            loadMenu.SetActive(false);
            weightMenu.SetActive(false);
        }

        // Enter does nothing unless isTyping was set by stopMove. If several action flags are set
        // together, all of them run in the order below during the same frame.
        if (isTyping == true && Input.GetKeyDown(KeyCode.Return))
        {
            if (isCreating == true)
            {
                card.NewNation();
                isCreating = false;
            }

            if (isFaithing == true)
            {
                card.NewFaith();
                isFaithing = false;
            }

            if (isRenaming == true)
            {
                brush.editNationNameButton();
                isRenaming = false;
            }

            if (isLeadering == true)
            {
                brush.editLeaderButton();
                isLeadering = false;
            }

            if (isSaving == true)
            {
                save.SaveGame();
                isSaving = false;
            }

            if (isCitying == true)
            {
                tileMan.NameCity();
                isCitying = false;
            }

            if (isReFaithing == true)
            {
                brush.editFaithNameButton();
                isReFaithing = false;
            }

            if (isReOrigining == true)
            {
                brush.editOriginNameButton();
                isReOrigining = false;
            }
            print("ENTER");
            // Cleared after the handlers, so further Enter presses are ignored until stopMove is
            // called again.
            isTyping = false;
        }
    }
    public void stopMove()
    {
        isTyping = true;
    }
    /// <summary>
    /// Clears only isTyping and leaves any pending action flags set, so that action still runs on a
    /// later Enter once stopMove is called again.
    /// </summary>
    public void startMove()
    {
        isTyping = false;
    }

    public void startCreate()
    {
        isCreating = true;
    }

    public void stopCreate()
    {
        isCreating = false;
    }

    public void startFaith()
    {
        isFaithing = true;
    }

    public void stopFaith()
    {
        isFaithing = false;
    }

    public void startRenaming()
    {
        isRenaming = true;
    }
    public void stopRenaming()
    {
        isRenaming = false;
    }

    public void startLeadering()
    {
        isLeadering = true;
    }
    public void stopLeadering()
    {
        isLeadering = false;
    }
    public void startSaving()
    {
        isSaving = true;
    }
    public void stopSaving()
    {
        isSaving = false;
    }

    public void startCitying()
    {
        isCitying = true;
    }

    public void stopCitying()
    {
        isCitying = false;
    }

    public void startReFaithing()
    {
        isReFaithing = true;
    }

    public void stopReFaithing()
    {
        isReFaithing = false;
    }

    public void startReOrigining()
    {
        isReOrigining = true;
    }

    public void stopReOrigining()
    {
        isReOrigining = false;
    }

    /// <summary>
    /// Like Save and Load, this panel is closed again on the next frame if hitEscape is false.
    /// </summary>
    public void Weights()
    {
        weightMenu.SetActive(true);
        exitMenu.SetActive(false);
    }
    /// <summary>
    /// Update reacts on the next frame by hiding exitObject and resetting the panels to exitMenu.
    /// </summary>
    public void Resume()
    {
        hitEscape = false;
    }
    /// <summary>
    /// The scene is looked up by this exact name, so it must be included in the build under that
    /// name.
    /// </summary>
    public void MainMenu()
    {
        SceneManager.LoadScene("Main Menu");
    }
    public void Back()
    {
        loadMenu.SetActive(false);
        saveMenu.SetActive(false);
        weightMenu.SetActive(false);
        exitMenu.SetActive(true);
    }

    public void Save()
    {
        saveMenu.SetActive(true);
        exitMenu.SetActive(false);
    }

    /// <summary>
    /// The save list is rebuilt before the panel is shown, so files added or deleted since Awake
    /// appear correctly.
    /// </summary>
    public void Load()
    {
        load.DisplaySaveFiles();
        loadMenu.SetActive(true);
        exitMenu.SetActive(false);
    }
    public void Exit()
    {
        Application.Quit();
    }

}
