/*
 * Boots the game through GameRun and checks its start-up from the outside, by the GUI elements
 * drawn in the last frame. The normal path runs from the splash images through two loading labels
 * to the main menu, with the global objects set and profiles.dat saved. A config file holding
 * garbage is deleted and the settings are reset, with a message to confirm. A screen under the
 * minimum size shows an error whose exit button asks the engine to quit.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void SplashImagesPassThenTheBundlesLoadAndSceneGameShowsTheMainMenu()
    {
        using var run = new GameRun();
        Assert.True(run.WaitUntil(() => GUI.LastFrame.Any(e => e.Kind == "guitexture" && e.Text == "splash1.png"), 5));
        // Space is pressed once the first splash shows, and the second splash must then appear
        // within three seconds.
        run.Key(KeyCode.Space);
        Assert.True(run.WaitUntil(() => GUI.LastFrame.Any(e => e.Text == "splash2.png"), 3));
        Assert.True(run.WaitUntil(() => GameRun.Shows("加载资源 "), 20));
        Assert.True(run.WaitUntil(() => GameRun.Shows("加载模块"), 10));
        run.ToMainMenu();
        Assert.NotNull(Global.gass);
        Assert.NotNull(Global.globalBus);
        Assert.True(GameRun.Shows("开始游戏"), string.Join("|", GUI.LastFrame.Select(e => e.Kind + ":" + e.Text + ":" + e.Style)));
        Assert.True(File.Exists(Path.Combine(run.SavePath, "profiles.dat")));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ACorruptedConfigIsResetWithItsMessage()
    {
        // With boot: false the save folder exists before the game starts, so the garbage config is
        // in place when Boot reads it.
        using var run = new GameRun(boot: false);
        File.WriteAllText(Path.Combine(run.SavePath, "config.ut"), "garbage");
        run.Boot();
        Assert.True(run.WaitUntil(() => GameRun.Shows("配置文件已损坏。 \n所有设置 被重置为默认值。  "), 3));
        Assert.False(File.Exists(Path.Combine(run.SavePath, "config.ut")));
        // 60 is the music volume the reset leaves.
        Assert.Equal(60, Global._options_music_volume);
        run.ClickLabel("确定");
        run.ToMainMenu();
    }

    [Fact]
    public void AScreenUnder1024x768ShowsTheResolutionError()
    {
        using var run = new GameRun(width: 800, height: 600);
        Assert.True(run.WaitUntil(() => GameRun.Shows("游戏不支持该分辨率。 \n最小的是1024×768。 "), 3));
        run.ClickLabel("退出");
        Assert.True(Engine.QuitRequested);
    }
}
