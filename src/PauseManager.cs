using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseManager : MonoBehaviour
{
    /// <summary>
    /// Static, so the value survives scene loads; QuitGame clears it before returning to the menu.
    /// </summary>
    public static bool paused;

    [SerializeField]
    private GameObject pauseMenuUI;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles; the block below then applies menu visibility and time scale every
            // frame.
            paused = !paused;
            
        }

        if (paused)
        {
            pauseMenuUI.SetActive(true);
            // Time scale 0 stops physics and scaled waits, but Update still runs so Escape keeps
            // working.
            Time.timeScale = 0f;
        }
        else
        {
            pauseMenuUI.SetActive(false);
            Time.timeScale = 1f;
        }

    }

    public void ResumeGame()
    {
        pauseMenuUI.SetActive(false);
        // The next Update restores timeScale to 1 from this flag.
        paused = false;
    }

    public void QuitGame()
    {
        // Unpauses before loading build index 0, so the next level starts running.
        paused = false;
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
    }
}
