using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Owns pausing and player-movement toggling; gameIsPaused is static, so it carries across scene
/// loads.
/// </summary>
public class GameManager : MonoBehaviour
{
    [SerializeField]private GameObject playerObject;
    [SerializeField]private GameObject passthroughObject;
    [SerializeField]private GameObject PauseMenuUI;


    private Passthrough passthrough;
    private PlayerMovement playerMovement;
    private PlayerMain playerMain;
    public static bool gameIsPaused = false;

     // Start is called before the first frame update
    void Start()
    {
        // Finds component objects
        playerMovement = playerObject.GetComponent<PlayerMovement>();
        playerMain = playerObject.GetComponent<PlayerMain>();
    }

    // Stops player movement
    public void StopPlayerMovement()
    {
        // Disabling the movement component stops its Update and FixedUpdate, so no input reaches
        // the body.
        playerMovement.enabled = false;
        // Forces the grounded animation so the bird does not stay stuck in a flight pose while
        // frozen.
        playerMain.SetAnimationBool("isGrounded",true);
    }

    // Starts player movement
    public void StartPlayerMovement()
    {
        playerMovement.enabled = true; 
    }

    // Pauses game by stopping timescale
    public void PauseGame()
    {
        PauseMenuUI.SetActive(true);
        // A time scale of 0 halts physics and deltaTime-based motion, but Update still runs, so
        // Escape keeps working.
        Time.timeScale = 0;
        StopPlayerMovement();
        gameIsPaused = true;
    }

    // Resume game by restoring timescale
    public void ResumeGame()
    {
        PauseMenuUI.SetActive(false);
        Time.timeScale = 1;
        StartPlayerMovement();
        gameIsPaused = false;
    }

    // Ends game
    public void QuitGame()
    {
        Application.Quit();
    }

    // Loads main menu
    public void GoToMainMenu()
    {
        // Leaving from the pause menu must not start the next level paused
        Time.timeScale = 1;
        gameIsPaused = false;
        SceneManager.LoadScene(0);
    }

    // Allows player to interact with certain object triggers
    public void EnablePassthroughObjectScript()
    {
        // Looks up the component on each call; the target object needs a Passthrough component.
        passthroughObject.GetComponent<Passthrough>().enabled = true; 
    }

    // Constantly checks for Escape clicked
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(gameIsPaused == true)
            {
                ResumeGame();
            }
            else
            {
                PauseGame();
            }
        }
    }
}
