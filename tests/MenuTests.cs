/*
 * Walks the main menu's profiles, options, credits and quit by clicking labels and fixed screen
 * points. After each step it reads Global state and the plain-text files the game writes under
 * run.SavePath. Two tests then call Boot and ToMainMenu on the same run to check that
 * profiles.dat, cprofile.dat and config.ut are read back at the next start.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    // Clears the focused name field and types a new name.
    static void Name(GameRun run, string name) => run.Type(new string('\b', 10) + name);

    /// <summary>
    /// Reads a save file as raw text, with no base64 decoding.
    /// </summary>
    static string Saved(GameRun run, string file) => File.ReadAllText(Path.Combine(run.SavePath, file));

    [Fact]
    public void ProfilesAreCreatedRenamedSelectedAndDeletedAndReadAtTheNextStart()
    {
        // A fresh GameRun has no profile, so 开始游戏 leads to the profile list instead of the map.
        using var run = new GameRun();
        run.ToMainMenu();
        run.ClickLabel("开始游戏");
        Assert.True(GameRun.Shows("创建 "), "play without a profile opens the profile list");
        run.ClickLabel("创建 ");
        Name(run, "Dorothy");
        run.ClickLabel("确定");
        Assert.True(GameRun.Shows("Dorothy"));
        run.Wait(1);
        run.ClickLabel("创建新用户");
        run.ClickLabel("创建 ");
        Name(run, "Toto");
        run.ClickLabel("确定");
        run.Wait(1);
        // Renaming acts on the profile just created, Toto, which becomes Ozma; Dorothy is then
        // selected again.
        run.ClickLabel("重命名 ");
        Name(run, "Ozma");
        run.ClickLabel("OK");
        run.ClickLabel("Dorothy");
        run.ClickLabel("确定");
        run.Wait(1);
        // profiles.dat keeps five lines, one per slot. Dorothy took the first slot and the second
        // profile the last, with ccccccc lines between, and the selected slot is stored as the
        // string "0".
        Assert.Equal("0", Global._selectedProfileNumLoaded);
        Assert.Equal("Dorothy\nccccccc\nccccccc\nccccccc\nOzma", Saved(run, "profiles.dat"));
        // Deleting the selected Dorothy writes ccccccc into her line, saves slot 4 in cprofile.dat
        // and removes slot 0's astra.dat.
        run.ClickLabel("文件");
        run.ClickLabel("删除 ");
        run.ClickLabel("是 ");
        run.Wait(1);
        Assert.Equal("ccccccc\nccccccc\nccccccc\nccccccc\nOzma", Saved(run, "profiles.dat"));
        Assert.Equal("4", Saved(run, "cprofile.dat"));
        Assert.False(File.Exists(Path.Combine(run.SavePath, "0", "astra.dat")));

        // Boot restarts on the same save path, so the menu must come up with slot 4's Ozma
        // selected.
        run.Boot();
        run.ToMainMenu();
        Assert.Equal("Ozma", Global._selectedProfileName);
        Assert.True(GameRun.Shows("Ozma"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnEmptyOrExistingNameIsRefusedButRenamingToItsOwnNameIsNot()
    {
        using var run = new GameRun();
        run.ToMainMenu();
        run.ClickLabel("文件");
        run.ClickLabel("创建 ");
        // Clicking this point with the name still empty must leave the name prompt open.
        run.Click(512, 462);
        Assert.True(GameRun.Shows("输入您的姓名  "), "an empty name has no OK button");
        Name(run, "Dorothy");
        run.ClickLabel("确定");
        run.Wait(1);
        run.ClickLabel("创建新用户");
        run.ClickLabel("创建 ");
        // A second Dorothy is refused with a warning, and OK returns to the name prompt for
        // another try.
        Name(run, "Dorothy");
        run.ClickLabel("确定");
        Assert.True(GameRun.Shows("Warning"));
        run.ClickLabel("OK");
        Assert.True(GameRun.Shows("输入您的姓名  "), "back to the name after the warning");
        Name(run, "Toto");
        run.ClickLabel("确定");
        run.Wait(1);
        // Renaming Toto to Dorothy warns too, but renaming it to its own name passes with no
        // warning and leaves slot 4 as Toto.
        run.ClickLabel("重命名 ");
        Name(run, "Dorothy");
        run.ClickLabel("OK");
        Assert.True(GameRun.Shows("Warning"));
        run.ClickLabel("OK");
        Name(run, "Toto");
        run.ClickLabel("OK");
        Assert.False(GameRun.Shows("Warning"));
        Assert.Equal("Dorothy\nccccccc\nccccccc\nccccccc\nToto", Saved(run, "profiles.dat"));
    }

    [Fact]
    public void OptionsChangeVolumesFullscreenAndCursorAndAreReadAtTheNextStart()
    {
        using var run = new GameRun();
        run.ToMainMenu();
        // By default the game runs fullscreen and draws its own cursor as _gameCursor.
        run.Wait(4);
        Assert.True(Screen.fullScreen);
        Assert.Contains(GUI.LastFrame, e => e.Style == "_gameCursor");
        run.ClickLabel("选项  ");
        // These four clicks on fixed points of the options dialog must give music volume 50, sound
        // off, windowed mode and the system cursor; accepting writes "0|50|0|0" to config.ut.
        run.Click(556, 292);
        run.Click(450, 342);
        run.Click(541, 404);
        run.Click(541, 464);
        run.ClickLabel("接受 ");
        // Every live object of the globalsound_m group must play at 0.5, the stored 50 out of 100;
        // destroyed entries are null and skipped.
        var music = ((Hashtable)Global._globalDestroyer_groups["globalsound_m"]).Values.Cast<GameObject>().Where(g => g != null).ToList();
        Assert.NotEmpty(music);
        Assert.All(music, g => Assert.Equal(0.5f, g.GetComponent<AudioSource>().volume));
        Assert.True(Global._globalmapambient.mute);
        Assert.False(Screen.fullScreen);
        Assert.True(Screen.showCursor);
        Assert.Equal("0|50|0|0", Saved(run, "config.ut"));

        // After a restart the stored values return: volume 50, sound off, no fullscreen and no
        // drawn game cursor.
        run.Boot();
        run.ToMainMenu();
        Assert.Equal(50, Global._options_music_volume);
        Assert.False(Global._isSoundOn);
        Assert.False(Global._options_is_fullscreen || Screen.fullScreen);
        Assert.DoesNotContain(GUI.LastFrame, e => e.Style == "_gameCursor");
    }

    [Fact]
    public void TheCreditsRollBackToTheMenuAndExitToSystemAskQuits()
    {
        using var run = new GameRun();
        run.ToMainMenu();
        run.ClickLabel("制作人员");
        Assert.True(GameRun.Shows("谢谢您的游玩！"));
        // The credits roll by themselves and must reach the menu within 130.
        Assert.True(run.WaitUntil(() => GameRun.Shows("开始游戏"), 130), "the roll ends in the menu");
        run.Wait(1);
        run.ClickLabel("退出");
        Assert.True(GameRun.Shows("你确定你想要退出游戏？ \n"));
        // The confirm dialog has its own 退出 button, which must set Engine.QuitRequested.
        run.ClickLabel("退出");
        Assert.True(Engine.QuitRequested);
    }
}
