/*
 * Calls the main-menu and pause-menu handlers, both directly and through the Escape key. It checks
 * which canvases are active, Time.timeScale, and the scene number and quit flag that Host records.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void MenuShowsHowToPlayStartsTheLevelAndExits()
    {
        var howToPlay = new GameObject("HowToPlay");
        var menu = new GameObject("Menu");
        howToPlay.SetActive(false);
        var ui = new GameObject("UiManager").AddComponent<UiManager>().Set("canvasHowToPlay", howToPlay).Set("canvasMenu", menu);
        Run(0.1f);

        ui.HowToPlay();
        Assert.True(howToPlay.activeSelf);
        Assert.False(menu.activeSelf);
        ui.CloseHowToPlay();
        Assert.False(howToPlay.activeSelf);
        Assert.True(menu.activeSelf);
        ui.StartGame();
        // StartGame should load scene 1, which leaves no objects from the menu scene behind.
        Assert.Equal(1, Host.scene);
        Assert.Empty(Host.objects);
        Assert.False(Host.quit);
        ui.ExitGame();
        Assert.True(Host.quit);
    }

    [Fact]
    public void EscapeTogglesThePauseMenuAndQuitLeavesTheGameUnpaused()
    {
        // paused is static and would otherwise carry over from an earlier test; scene 1 is the
        // level that StartGame loads.
        PauseManager.paused = false;
        Host.scene = 1;
        var pauseMenu = new GameObject("PauseMenu");
        var pause = new GameObject("PauseManager").AddComponent<PauseManager>().Set("pauseMenuUI", pauseMenu);
        Run(0.1f);
        Assert.False(pauseMenu.activeSelf);

        Host.Press(KeyCode.Escape);
        Run(0.1f);
        Assert.True(pauseMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Host.Press(KeyCode.Escape);
        Run(0.1f);
        Assert.False(pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Host.Press(KeyCode.Escape);
        Run(0.1f);
        // ResumeGame should hide the menu at once; the test reads timeScale back as 1 only after
        // one more frame.
        pause.ResumeGame();
        Assert.False(pauseMenu.activeSelf);
        Run(0.1f);
        Assert.Equal(1, Time.timeScale);

        Host.Press(KeyCode.Escape);
        Run(0.1f);
        // QuitGame from a paused state must return to scene 0 with paused cleared and timeScale at
        // 1, or the next level would start frozen.
        pause.QuitGame();
        Assert.Equal(0, Host.scene);
        Assert.False(PauseManager.paused);
        Assert.Equal(1, Time.timeScale);
    }
}
