/*
 * Switches scenes by name through static helpers. As a component, it starts the async load of the
 * game level on Start and copies its progress to a progress bar every frame.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {
    AsyncOperation operation;
    public ProgressBarMesh progressBar;
    
    public static void LoadMainMenu()
    {
        Application.LoadLevel("mainmenu");
    }

    public static void LoadMap1()
    {
        Application.LoadLevel("map 1");
    }

    public static void LoadFirstStoryPage()
    {
        Application.LoadLevel("newgame");
    }

    public static void LoadEndGame()
    {
        Application.LoadLevel("endgame");
    }

    public static AsyncOperation LoadGameLevel()
    {
        return Application.LoadLevelAsync( "simplebowl" );
    }

    void Start()
    {
        operation = LoadGameLevel();
    }
    /// <summary>
    /// The progress is logged and copied every frame until the scene switch removes this loader.
    /// </summary>
    void Update()
    {
        Debug.Log("Level Loader Update called: " + operation.progress);
        
        progressBar.progress = operation.progress;
    }

}
