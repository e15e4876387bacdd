/*
 * Plays tutorial steps by reading the text drawn in the tutorial's label style and clicking any
 * select button a step shows. The first test creates a profile and plays mission 1 to victory. It
 * then checks the flags written to hlp.dat and boots again to see them loaded. The other tests
 * open later missions with tutorials not done, force one step each, and check that step's flag
 * position.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial of a new profile's first mission (Global._userLevel == 0), the emerald steps and the huge-wave
// flag step of mission 6, with their flags in hlp.dat.
public class TutorialTests
{
    const string Drop = "敌人放下了他偷走的翡翠。 \n点击翡翠来将其放回原位。 ";

    /// <summary>
    /// Null means no tutorial is showing; an empty string means one shows with no text in that
    /// style. Step(run, "") waits for such a step, and a wait for null waits for the end.
    /// </summary>
    static string Tutorial => Global._isTutorialShowing ? GUI.LastFrame.LastOrDefault(e => e.Style == "font_arial_24_bold_center_word_wrap_midle")?.Text ?? "" : null;

    /// <summary>
    /// The hlp.dat of profile folder "0" holds flags split by "|"; the tests read index 5 after an
    /// emerald drop and index 4 after the huge-wave step.
    /// </summary>
    static string Flags(GameRun run) => File.ReadAllText(Path.Combine(run.SavePath, "0", "hlp.dat"));

    // Waits for the tutorial step with this text; answers a select step by clicking its button.
    static void Step(GameRun run, string text, float seconds = 30)
    {
        Assert.True(run.WaitUntil(() => Tutorial == text, seconds), "no tutorial step " + text + ", showing " + Tutorial);
        var select = GUI.LastFrame.LastOrDefault(e => e.Style == "tutorial_selectme_pc");
        // The offset of 27, 41 clicks inside the select button, and the half-second wait gives the
        // next step time to show.
        if (select != null) { run.Click(select.Rect.x + 27, select.Rect.y + 41); run.Wait(0.5f); }
    }

    // Answers a "build where asked" step: a click on the tile with the card the step selected.
    static void BuildAsked(GameRun run, int cell)
    {
        // The step must still be showing with its card selected, so the click builds that card and
        // does not start a selection.
        Assert.True(Global._isTutorialShowing && Global._isCurrentSelectedCard);
        var p = GameRun.TilePoint(2, cell);
        run.Click(p.x, p.y);
        Assert.True(Global._towers.ContainsKey("2_" + cell));
    }

    [Fact]
    public void ANewProfilesFirstMissionRunsItsTutorialToTheEnd()
    {
        using var run = new GameRun();
        run.ToMainMenu();
        run.ClickLabel("文件");
        run.ClickLabel("创建 ");
        run.Type("Dorothy");
        run.ClickLabel("确定");
        run.ClickLabel("确定");
        run.ClickLabel("开始游戏");
        Assert.Contains(GUI.LastFrame, e => e.Style == "tutorial_comics_1");
        run.ClickLabel("下一个");
        run.ClickLabel("Next");
        Assert.True(run.WaitUntil(() => GameRun.Shows("下一个"), 5));
        while (GUI.LastFrame.Any(e => e.Style == "new_briefscreen_background")) run.ClickLabel("下一个");
        Assert.True(run.WaitUntil(() => GameRun.Shows("新卡片解锁!"), 20));
        while (GameRun.Shows("新卡片解锁!") || GameRun.Shows("新的敌人来袭!")) run.ClickLabel("下一个");

        Step(run, "点击卡片， 将它添加到你的平台上！ ");
        Step(run, "Click on the card to add it to your deck!");
        run.ClickLabel("开始 ");
        Step(run, "不要让你的敌人偷取你的魔法翡翠！ ");
        Step(run, "单击卡片来选中它。 ");
        Step(run, "点击路径来建造一座法力喷泉。 ");
        BuildAsked(run, 8);
        Assert.True(run.WaitUntil(() => GUI.LastFrame.Any(e => e.Kind == "button" && e.Rect.width == 100), 15), "no mana bubble");
        var bubble = GUI.LastFrame.Last(e => e.Kind == "button" && e.Rect.width == 100);
        run.Click(bubble.Rect.x + 50, bubble.Rect.y + 50);
        Step(run, "建造的法力喷泉越多， 你可以越快速地建造炮塔！ ");
        Step(run, "单击卡片来选中它。 ");
        Step(run, "点击路径来建造一座法力喷泉。 ");
        BuildAsked(run, 7);
        Step(run, "敌人来袭！ ");
        // The announced wood soldiers are held while this flag is set; it is clear again once the
        // asked tower is built (checked below).
        Assert.True(Global._isTutorial_woodsoldier_stop);
        Step(run, "法力喷泉产生建造炮塔所需要的法力。 ");
        Step(run, "建造菜鸟炮塔来阻止木头士兵向你的城堡推进。 ");
        Step(run, "");
        BuildAsked(run, 5);
        Step(run, "建立更多的炮塔来抵御木头士兵。 ");
        Assert.False(Global._isTutorial_woodsoldier_stop);
        Step(run, "被你敌人偷走的翡翠会爆炸并摧毁侵略者。 但是， 你现在手无寸铁！ ", 120);
        Assert.True(run.WaitUntil(() => Tutorial == null, 10));
        Assert.True(run.WaitUntil(() => GameRun.Shows("你胜利了!"), 60));
        // Of the seven flags after the first mission, only the last one is set.
        Assert.Equal("0|0|0|0|0|0|1", Flags(run));
        Assert.Empty(Engine.Errors);

        // The second boot uses the same save path, so the globals checked below are loaded from
        // the saved profile.
        run.Boot();
        run.ToMainMenu();
        Assert.True(Global._isTutorial_hasExplodedEmerald);
        Assert.False(Global._isTutorial_hasDroppedEmerald);
    }

    // A thief that dies drops the emerald: the mobs stop until the player clicks it back onto its stand. (On mission
    // 1's one row the crowd explodes the emerald before a tower can reach the thief, so its life is set to 0 here.)
    [Fact]
    public void ADroppedEmeraldIsClickedBackInItsStep()
    {
        using var run = GameRun.AtMenu(1, tutorialsDone: false);
        run.OpenMission(0);
        run.StartBattle("managenerator", "lodgemunchkins");
        GameObject thief = null;
        // The property pattern matches only objects whose s_NpcParams exists and has isEmerald
        // set, so objects without the component are skipped.
        Assert.True(run.WaitUntil(() => (thief = Engine.All.FirstOrDefault(g => g.GetComponent<s_NpcParams>() is { isEmerald: true })) != null, 120), "no thief");
        thief.GetComponent<s_NpcParams>().life_CUR = 0;
        Step(run, Drop, 2);
        Assert.True(Global._isTutorial_woodsoldier_stop);
        var emerald = GUI.LastFrame.Last(e => e.Kind == "button" && e.Rect.width == 100);
        run.Click(emerald.Rect.x + 50, emerald.Rect.y + 50);
        Assert.True(run.WaitUntil(() => !Global._isTutorial_woodsoldier_stop, 3));
        // After the click, the emerald entry keyed "2" exists again on its stand.
        Assert.True((bool)((System.Collections.Hashtable)Global._battleEmeralds["2"])["exists"]);
        Assert.Equal("1", Flags(run).Split('|')[5]);
        Assert.Empty(Engine.Errors);
    }

    // Mission 6's sixth wave points at its huge-wave flag once, and the flag is kept in hlp.dat.
    [Fact]
    public void TheHugeWaveFlagStepShowsInMission6()
    {
        using var run = GameRun.AtMenu(5, tutorialsDone: false);
        run.OpenMission(5);
        run.StartBattle("managenerator", "lodgemunchkins");
        // The plan holds 13 builds in order: three mana generators on cell 8 (rows 2, 1, 3), then
        // lodges on rows 0 to 4 of cell 6, then of cell 4.
        var plan = new[] { 2, 1, 3 }.Select(r => ("managenerator", r, 8)).Concat(new[] { 6, 4 }.SelectMany(c => Enumerable.Range(0, 5).Select(r => ("lodgemunchkins", r, c)))).ToList();
        // Each pass adds one Engine.FrameTime to t, so the loop gives up after 150 seconds of
        // frames or stops as soon as the huge-wave step shows.
        for (float t = 0; t < 150 && Tutorial != "这个标志表示一大波敌人来袭。  \n很大一波！ "; t += Engine.FrameTime)
        {
            var bubble = GUI.LastFrame.LastOrDefault(e => e.Kind == "button" && e.Rect.width == 100);
            var card = plan.Count == 0 ? null : Global._battleDeck.Cast<System.Collections.Hashtable>().First(c => (string)c["type"] == plan[0].Item1);
            // Each pass does one thing, in order: it lets a showing tutorial run a frame, collects
            // a bubble, builds the next planned card once it is off cooldown and affordable, or
            // else runs a frame.
            if (Global._isTutorialShowing) Engine.Frame();
            else if (bubble != null) run.Click(bubble.Rect.x + 50, bubble.Rect.y + 50);
            else if (card != null && (string)card["currentcooldown"] == "0" && int.Parse((string)card["manacost"]) <= Global._system_manacount) { run.Build(plan[0].Item1, plan[0].Item2, plan[0].Item3); plan.RemoveAt(0); }
            else Engine.Frame();
        }
        // With 0 seconds the step must already be showing when the loop ends.
        Step(run, "这个标志表示一大波敌人来袭。  \n很大一波！ ", 0);
        // The arrow's x works out to Screen.width / 2 - 20, so a 1024-wide screen gives 492.
        Assert.Contains(GUI.LastFrame, e => e.Style == "tutorial_arrow_up" && e.Rect.x == Screen.width / 2 - 80 + 138 - 69 + 15 - 24);
        Assert.True(run.WaitUntil(() => Tutorial == null, 6));
        Assert.Equal("1", Flags(run).Split('|')[4]);
        Assert.Empty(Engine.Errors);
    }
}
