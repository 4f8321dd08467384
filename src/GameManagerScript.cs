/*
 * Runs menus, pausing and scene loads for the current scene, keyed on its build index. Start finds
 * canvases and buttons by name and sets them up one way for scene 0 (start button kept; continue
 * and restart hidden) and another for later scenes (continue and restart shown, main menu hidden).
 * Update reads R, Escape, P and keypad plus/minus. Pause state lives in isPaused and
 * Time.timeScale. gameOver, set by LooseGame, blocks Escape, P and ContinueGame until a scene
 * reload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameManagerScript : MonoBehaviour {

    private int currentSceneNumber;
    private GameObject mainMenu;
    private GameObject configMenu;
    private GameObject startGameButton;
    private GameObject continueButton;
    private GameObject restartButton;
    private GameObject configButton;
    private GameObject gameOverText;
    private bool isPaused;
    private bool gameOver;

    // Start is called before the first frame update
    void Start() {
        currentSceneNumber = SceneManager.GetActiveScene().buildIndex;
        Debug.Log("SceneNumber is " + currentSceneNumber);
        mainMenu = GameObject.Find("MainMenuCanvas");
        configMenu = GameObject.Find("ConfigMenuCanvas");
        startGameButton = GameObject.Find("StartButton");
        continueButton = GameObject.Find("ContinueButton");
        configButton = GameObject.Find("ConfigButton");
        restartButton = GameObject.Find("RestartButton");
        isPaused = false;
        gameOver = false;
        // Reset here because timeScale persists across scene loads, so reloading from a paused or
        // lost game would otherwise stay frozen.
        Time.timeScale = 1;

        if (currentSceneNumber == 0) {
            configMenu.SetActive(false);
            continueButton.SetActive(false);
            restartButton.SetActive(false);
        } 

        // The mainMenu check skips this block in scenes without MainMenuCanvas, where Find returns
        // null. GameOverText is only looked up here, so LooseGame relies on this branch having
        // run.
        if (currentSceneNumber != 0 && mainMenu) {
            gameOverText = GameObject.Find("GameOverText");
            gameOverText.SetActive(false);
            startGameButton.SetActive(false);
            continueButton.SetActive(true);
            configButton.SetActive(false);
            restartButton.SetActive(true);
            hideMainMenu();
        }

        if (configMenu) {
            hideConfigMenu();
        }
    }

    // Update is called once per frame
    void Update() {
        
        /* Restart Scene by pressing r */
        if (Input.GetKeyDown(KeyCode.R)) {
            LoadSceneWithNumber(currentSceneNumber);
        }
        
        /* Toggle the Menu by pressing esc */
        if (Input.GetKeyDown(KeyCode.Escape) && !gameOver) {
            if (isPaused) {
                isPaused = false;
                hideConfigMenu();
                hideMainMenu();
                Time.timeScale = 1;
            } else {
                Time.timeScale = 0;
                isPaused = true;
                ShowMainMenu();
            }
        }
        
        // P pauses without showing a menu. It shares isPaused with Escape, so pressing Escape
        // after P resumes and hides the menus.
        if (Input.GetKeyDown(KeyCode.P) && !gameOver) {
            
            if (!isPaused) {
                Time.timeScale = 0;
                isPaused = true;
            } else {
                Time.timeScale = 1;
                isPaused = false;
            }
        }

        if (Input.GetKeyDown(KeyCode.KeypadPlus)) {
            // Neither bounded nor blocked by pause: from 0 while paused, plus gives 0.1 and the
            // game runs slowly while isPaused stays true.
            Time.timeScale += 0.1f;
            Debug.Log("time scale is " + Time.timeScale);
        }

        if (Input.GetKeyDown(KeyCode.KeypadMinus)) {
            Time.timeScale -= 0.1f;
            Debug.Log("time scale is " + Time.timeScale);
        }
       
    }

    /** Loads different Scenes depending on the entered number */
    void LoadSceneWithNumber(int sceneNumber) {
        SceneManager.LoadScene(sceneNumber);
    }

    /** hides the main menu */
    private void hideMainMenu() {
        mainMenu.SetActive(false);
    }

    /** hides configuration menu */
    private void hideConfigMenu() {
        Debug.Log("Hide Config Menu");
        configMenu.SetActive(false);
    }

    /** puts you on next level */
    public void StartNextGameLevel() {
        // From scene 0 this loads build index 1, so levels follow their order in the build
        // settings.
        LoadSceneWithNumber(currentSceneNumber + 1);
    }

    /** quits the game */
    public void QuitGame() {
        Application.Quit();
    }

    /** shows the configuration menu */
    public void ShowConfigMenu() {
        hideMainMenu();
        configMenu.SetActive(true);
    }

    /** shows main menu */
    public void ShowMainMenu() {
        hideConfigMenu();
        mainMenu.SetActive(true);
    }

    /** continue current game state */
    public void ContinueGame() {
        // Unpauses only if paused, but hides the main menu in either case unless the game is over.
        if (!gameOver) {
            if (isPaused) {
            isPaused = false;
            Time.timeScale = 1;
        }
        hideMainMenu();
        }
    }

    /** restart the current game level */
    public void RestartScene() {
        LoadSceneWithNumber(currentSceneNumber);
    }

    public void LooseGame() {
        if (!gameOver) {
            Debug.Log("Player lost");
            // Freezing time stops physics and the timed coroutines. The gameOver guard stops
            // repeated per-frame calls from EBoDController's Update from running this again.
            Time.timeScale = 0;
            gameOver = true;
            ShowMainMenu();
            gameOverText.SetActive(true);
        }
    }

}
