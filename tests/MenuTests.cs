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
        Assert.Equal(1, Host.scene);
        Assert.Empty(Host.objects);
        Assert.False(Host.quit);
        ui.ExitGame();
        Assert.True(Host.quit);
    }
}
