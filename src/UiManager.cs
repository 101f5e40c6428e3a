/*
 * Main menu button handlers that load the scene at build index 1, quit the application, or swap
 * which of the menu and how-to-play canvases is shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UiManager : MonoBehaviour
{
    [SerializeField]
    private GameObject canvasHowToPlay;
    [SerializeField]
    private GameObject canvasMenu;
    public void StartGame()
    {
        SceneManager.LoadScene(1);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void HowToPlay()
    {
        canvasHowToPlay.SetActive(true);
        canvasMenu.SetActive(false);
    }

    public void CloseHowToPlay()
    {
        canvasHowToPlay.SetActive(false);
        canvasMenu.SetActive(true);
    }
}
