/*
 * Runs the main menu. It quits at once on iPhone or Android, replaces the system cursor with a
 * cursor object that follows the mouse, switches between panels, loads map scenes by name and
 * opens external pages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class menuButtons : MonoBehaviour
{
    public GameObject newGamePanel;
    public GameObject loadGamePanel;
    public GameObject mainMenuPanel;
    public GameObject creditsPanel;

    public GameObject cursor;

    private void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            print("Sucks to suck");
            Application.Quit();
        }
        // The system cursor is hidden because the cursor object drawn in Update takes its place.
        Cursor.visible = false;
    }
    private void Update()
    {
        // Input.mousePosition is in screen pixels, offset here by 15 on each axis. Assigning it to
        // position lines the object up with the pointer only where world units equal screen
        // pixels.
        Vector3 mousePos = Input.mousePosition;
        mousePos.x += 15;
        mousePos.y += 15;
        cursor.transform.position = mousePos;
    }
    public void Credits()
    {
        mainMenuPanel.SetActive(false);
        creditsPanel.SetActive(true);
    }
    public void Exit()
    {
        Application.Quit();
    }
    /// <summary>
    /// Resets to the main panel from any of the three subpanels, whichever one is open.
    /// </summary>
    public void Back()
    {
        mainMenuPanel.SetActive(true);
        newGamePanel.SetActive(false);
        loadGamePanel.SetActive(false);
        creditsPanel.SetActive(false);
    }

    public void loadGames()
    {
        mainMenuPanel.SetActive(false );
        loadGamePanel.SetActive(true );
    }

    public void newGame()
    {
        newGamePanel.SetActive(true);
        mainMenuPanel.SetActive(false);
    }

    /// <summary>
    /// Each map button loads a scene by its exact name, and each name must exist in the build. The
    /// load-game path uses the same names via the map field of a save.
    /// </summary>
    public void loadMedi()
    {
        SceneManager.LoadScene("Mediterranean");
    }
    public void loadBrit()
    {
        SceneManager.LoadScene("British Isles");
    }
    public void loadCar()
    {
        SceneManager.LoadScene("Caribbean");
    }
    public void loadAsia()
    {
        SceneManager.LoadScene("Asia");
    }
    public void loadMidE()
    {
        SceneManager.LoadScene("Middle East");
    }

    public void loadCE()
    {
        SceneManager.LoadScene("Central Europe");
    }

    public void loadAP()
    {
        SceneManager.LoadScene("Appalachia");
    }

    /// <summary>
    /// Each link method opens its page in the system's default browser, outside the game.
    /// </summary>
    public void openYT()
    {
        Application.OpenURL("https://www.youtube.com/@ExampleCreator");
    }
    public void openBsky()
    {
        Application.OpenURL("https://bsky.app/profile/examplecreator.bsky.social");
    }
    public void openDiscord()
    {
        Application.OpenURL("https://discord.com/invite/INVITE_CODE");
    }
    public void openSteam()
    {
        Application.OpenURL("https://store.steampowered.com/app/STEAM_APP_ID/Doodle_Empires/");
    }
    public void openWiki()
    {
        Application.OpenURL("https://wiki.example/wiki/Main_Page");
    }
}
