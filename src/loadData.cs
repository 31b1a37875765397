using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Lists .json saves under persistentDataPath as buttons, loads a chosen one, and deletes after
/// confirmation.
/// </summary>
public class loadData : MonoBehaviour
{
    public Transform loadPanel;       // The scrollable area (Content under the Scroll View)
    public GameObject loadButton; // Your SaveButton prefab
    private string saveDirectory;     // Directory where save files are stored
    private string filePath;
    private string fileExtension = ".json"; // Save file extension
    public GameObject areYouSure;
    private void Awake()
    {
        // Set the save directory to Application.persistentDataPath
        saveDirectory = Application.persistentDataPath;

        // Display all save files
        DisplaySaveFiles();
    }

    public void DisplaySaveFiles()
    {
        // Clear existing buttons in the ScrollView
        ClearSaveFileList();

        // Get all save files in the directory
        List<string> saveFiles = GetSaveFiles();

        // Generate a button for each save file
        foreach (string fileName in saveFiles)
        {
            // Each button captures its own fileName, so the load and X listeners act on that file.
            GameObject buttonObj = Instantiate(loadButton, loadPanel);
            buttonObj.GetComponentInChildren<Text>().text = fileName;

            // Add listener to the button
            buttonObj.GetComponent<Button>().onClick.AddListener(() => LoadSelectedFile(fileName));
            // The prefab must have a child named "X" with a Button, or Find returns null and this
            // throws.
            buttonObj.transform.Find("X").gameObject.GetComponent<Button>().onClick.AddListener(() => pressX(fileName));


        }
    }

    private void ClearSaveFileList()
    {
        // Destroy all children of the Content object
        foreach (Transform child in loadPanel)
        {
            // Destroy takes effect at end of frame, so old buttons sit beside new ones until then.
            Destroy(child.gameObject);
        }
    }

    public List<string> GetSaveFiles()
    {
        List<string> saveFiles = new List<string>();

        if (Directory.Exists(saveDirectory))
        {
            // Names are shown without the extension; LoadGame adds it back.
            string[] files = Directory.GetFiles(saveDirectory, $"*{fileExtension}");
            foreach (string file in files)
            {
                saveFiles.Add(Path.GetFileNameWithoutExtension(file)); // Remove extension
            }
        }

        return saveFiles;
    }

    private void LoadSelectedFile(string fileName)
    {
        GameSaveData loadedData = LoadGame(fileName);
        if (loadedData != null)
        {
            GameManager.loadedGameData = loadedData;
            // The save's map field must match a scene name in the build, such as "Mediterranean".
            SceneManager.LoadScene(loadedData.map);
        }
    }
    public GameSaveData LoadGame(string fileName)
    {
        string path = Path.Combine(saveDirectory, fileName + fileExtension);

        if (File.Exists(path))
        {
            string json = File.ReadAllText(path);
            // FromJson fills only fields matching GameSaveData; unknown keys are ignored.
            GameSaveData loadedData = JsonUtility.FromJson<GameSaveData>(json);
            Debug.Log($"Game loaded successfully: {fileName}");
            return loadedData;
        }
        else
        {
            Debug.LogWarning($"Save file not found: {fileName}");
        }

        return null;
    }
    /// <summary>
    /// Stores the target path and shows confirmation; DeleteSave acts on whatever path was stored
    /// last.
    /// </summary>
    public void pressX(string fileName)
    {
        // Combine the directory and file name to get the full path
        filePath = Path.Combine(saveDirectory, fileName + fileExtension);
        areYouSure.SetActive(true);
    }
    public void DeleteSave()
    {
        // Delete the file
        File.Delete(filePath);
        // Deletion happens before the list is rebuilt so the removed file no longer shows.
        areYouSure.SetActive(false);
        DisplaySaveFiles();

    }
    public void Cancel()
    {
        filePath = null; //break reference to file
        areYouSure.SetActive(false);
    }


}
