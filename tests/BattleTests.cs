using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void ATowerIsBuiltOnAClickedTile()
    {
        // Level 2, mission 0 (the first), with these two cards in the deck. Battle already waits
        // one second after the start.
        using var run = Battle(2, 0, "managenerator", "lodgemunchkins");
        int mana = Global._system_manacount, cards = (int)Global._system_cardsnum["lodgemunchkins"];
        run.Build("lodgemunchkins", 2, 3);
        Assert.True(Global._towers.ContainsKey("2_3"), string.Join(" ", Engine.Errors));
        // The lodge costs 50 mana here. The same figure is checked again after the refused second
        // build.
        Assert.Equal(mana - 50, Global._system_manacount);
        Assert.Equal(cards - 1, (int)Global._system_cardsnum["lodgemunchkins"]);
        // The cooldown is kept as a string. The range allows for the time that passes between the
        // pick and the asserts.
        Assert.InRange(int.Parse((string)GameRun.DeckCard("lodgemunchkins")["currentcooldown"]), 4, 5);
        Assert.False(CanPick("lodgemunchkins"));

        // the tile is taken: the mana generator stays picked and nothing is spent
        var lodge = (GameObject)((Hashtable)Global._towers["2_3"])["go"];
        run.Build("managenerator", 2, 3);
        Assert.Same(lodge, ((Hashtable)Global._towers["2_3"])["go"]);
        Assert.Equal(mana - 50, Global._system_manacount);
        Assert.True(Global._isCurrentSelectedCard);

        // cooled down, the lodge still can't be picked without its mana; the break card breaks the tower
        run.Wait(6);
        Assert.Equal("0", GameRun.DeckCard("lodgemunchkins")["currentcooldown"]);
        Assert.False(CanPick("lodgemunchkins"));
        var brk = GUI.LastFrame.Last(e => e.Style == "mobile_realbattle_break_btn");
        // The +10 offsets land inside the button's rect rather than on its edge.
        run.Click(brk.Rect.x + 10, brk.Rect.y + 10);
        Assert.Equal("systembreak", Global._currentSelectedCardHashtable["type"]);
        // Leave the same 0.3 s between the pick and the tile click that Build leaves.
        run.Wait(0.3f);
        var p = GameRun.TilePoint(2, 3);
        run.Click(p.x, p.y);
        // Unity's == reports a destroyed GameObject as null, so this waits for the tower object
        // itself to be gone.
        Assert.True(run.WaitUntil(() => !Global._towers.ContainsKey("2_3") && lodge == null, 10));
        Assert.Empty(Engine.Errors);

        // the spent card stays spent at the next start
        run.Boot();
        run.ToMainMenu();
        Assert.Equal(cards - 1, (int)Global._system_cardsnum["lodgemunchkins"]);
    }

    [Fact]
    public void TheCameraMovesWithTheArrowKeysWithinItsBounds()
    {
        using var run = Battle(2, 0, "managenerator", "lodgemunchkins");
        var cam = Camera.main.transform;
        float x = cam.position.x;
        // Keeps the pointer mid-screen, so only the arrow keys move the camera.
        Input.QueueMove(500, 300);
        run.Wait(0.1f);
        run.Key(KeyCode.LeftArrow);
        Assert.True(cam.position.x < x);
        for (int i = 0; i < 100; i++) run.Key(KeyCode.RightArrow);
        // A hundred presses pin the camera at its right bound: x = 43, compared to 3 decimal
        // places.
        Assert.Equal(43, cam.position.x, 3);
    }

    [Fact]
    public void PauseAndResumeStopAndRestartNpcsAndTowers()
    {
        using var run = Battle(2, 0, "managenerator", "lodgemunchkins");
        run.Build("lodgemunchkins", 2, 3);
        // A damaged NPC proves that the battle runs before pausing is checked. Without it, an
        // unchanged State would prove nothing.
        Assert.True(run.WaitUntil(() => GameRun.Mobs().Any(n => n.life_CUR < n.life_MAX), 120), "the lodge shoots no NPC");
        // the menu button, Escape and a lost focus each pause; Resume, Cancel and Next go on
        AssertPausedThenResumed(run, () => { var m = GUI.LastFrame.Last(e => e.Style == "battle_btn_menu"); run.Click(m.Rect.x + 10, m.Rect.y + 10); }, "继续 ");
        AssertPausedThenResumed(run, () => run.Key(KeyCode.Escape), "取消 ");
        AssertPausedThenResumed(run, () => { Engine.BroadcastFocus(false); run.Wait(0.2f); Engine.BroadcastFocus(true); }, "下一个");
    }

    static void AssertPausedThenResumed(GameRun run, System.Action pause, string resume)
    {
        pause();
        // The half second lets the pause take hold before the snapshot.
        run.Wait(0.5f);
        Assert.True(Global._isGamePaused);
        string before = State();
        // Five seconds of paused time must leave the positions and lives unchanged. Three seconds
        // after resuming they must differ.
        run.Wait(5);
        Assert.Equal(before, State());
        run.ClickLabel(resume);
        Assert.False(Global._isGamePaused);
        run.Wait(3);
        Assert.NotEqual(before, State());
    }

    /// <summary>
    /// Lists each NPC's x and life, then each tower's life. A tower whose object is gone adds an
    /// empty entry through ?.
    /// </summary>
    static string State() => string.Join(" ", GameRun.Mobs().Select(n => n.transform.position.x + ":" + n.life_CUR))
        + " " + string.Join(" ", Global._towers.Values.Cast<Hashtable>().Select(t => ((GameObject)t["go"])?.GetComponent<s_CardParams>().life_CUR));

    [Fact]
    public void UndefendedRowsLoseTheirEmeraldsAndThenTheBattle()
    {
        // Mission 1 with no tower ever built, so every row stays undefended.
        using var run = Battle(2, 1, "managenerator", "lodgemunchkins");
        int carried = -1, exploded = -1;
        bool outside = false;
        s_NpcParams[] victims = null;
        Assert.True(run.WaitUntil(() =>
        {
            // Rows run 1..3. Up to cell 8 an NPC must sit on its row's z = 23 - row * 4; row 2
            // gives z = 15.
            outside |= GameRun.Mobs().Any(n => n.row < 1 || n.row > 3 || n.cellForward <= 8 && Mathf.Abs(n.transform.position.z - (23 - n.row * 4)) > 0.01f);
            foreach (var n in GameRun.Mobs().Where(n => n.isEmerald)) carried = n.row;
            // Only the first row whose emerald step turns true is taken, because exploded stops
            // the loop once set.
            for (int r = 1; r <= 3 && exploded < 0; r++)
                if ((bool)Global._emeraldsSteps[r.ToString()]) victims = GameRun.Mobs().Where(n => n.row == (exploded = r)).ToArray();
            return GameRun.Shows("你失败了!");
        }, 200), "no LooseMessage");
        Assert.False(outside, "an NPC off the rows of its wave");
        Assert.True(carried >= 0, "no NPC carried an emerald off");
        Assert.False((bool)((Hashtable)Global._battleEmeralds[carried.ToString()])["exists"]);
        Assert.True(exploded >= 0, "no emerald exploded");
        Assert.NotEmpty(victims);
        // A victim may already be destroyed (Unity null) or only marked dead.
        Assert.All(victims, n => Assert.True(n == null || n.isDead));
        Assert.False(Global._isBattleGoingRightNow);
    }

    [Fact]
    public void AKilledCarrierDropsTheEmeraldAndAClickPutsItBack()
    {
        using var run = Battle(2, 1, "managenerator", "lodgemunchkins");
        s_NpcParams carrier = null;
        // A carrier alone in its row, so the emerald that drops must be its own.
        Assert.True(run.WaitUntil(() => (carrier = GameRun.Mobs().FirstOrDefault(n => n.isEmerald && n.cellForward <= 7 && GameRun.Mobs().Count(o => o.row == n.row) == 1)) != null, 100), "no lone carrier");
        int row = carrier.row;
        run.Build("lodgemunchkins", row, 8);
        Assert.True(run.WaitUntil(() => Global._battleEmeraldBotles.Count > 0, 60), "the carrier dropped no emerald");
        var dropped = Global._battleEmeraldBotles.Values.Cast<GameObject>().Single();
        // Aims one unit above the bottle's position. The y is flipped because GUI coordinates grow
        // downward.
        var p = Camera.main.WorldToScreenPoint(dropped.transform.position + Vector3.up);
        run.Click(p.x, Screen.height - p.y);
        Assert.True(dropped == null);
        var emerald = (Hashtable)Global._battleEmeralds[row.ToString()];
        Assert.True((bool)emerald["exists"] && (bool)emerald["onthefield"]);
        // The emerald's home on its row; row 1 gives (6, 2, 19).
        Assert.Equal(new Vector3(6, 2, 23 - row * 4), ((GameObject)emerald["go"]).transform.position);
        run.Wait(1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WinningTheCurrentMissionKeepsTheProgressForTheNextStart()
    {
        using var run = Battle(1, 1, "managenerator", "lodgemunchkins", "towermunchkins");
        // In each row the mana generator comes before the lodge. The towermunchkins come last.
        var plan = new[] { ("managenerator", 2, 8), ("lodgemunchkins", 2, 3), ("managenerator", 1, 8), ("lodgemunchkins", 1, 3), ("managenerator", 3, 8), ("lodgemunchkins", 3, 3),
            ("lodgemunchkins", 1, 4), ("lodgemunchkins", 2, 4), ("lodgemunchkins", 3, 4), ("towermunchkins", 1, 5), ("towermunchkins", 2, 5), ("towermunchkins", 3, 5) };
        int k = 0;
        for (float t = 0; t < 300 && !GameRun.Shows("你胜利了!"); t += 0.5f)
        {
            run.Wait(0.5f);
            // Any 100 x 100 button on screen is clicked at its centre as it appears.
            var bubble = GUI.LastFrame.LastOrDefault(e => e.Kind == "button" && e.Rect.width == 100 && e.Rect.height == 100);
            if (bubble != null) run.Click(bubble.Rect.x + 50, bubble.Rect.y + 50);
            // The plan moves on only when the next card can be picked, so it waits out mana and
            // cooldowns.
            if (k < plan.Length && CanPick(plan[k].Item1)) { run.Build(plan[k].Item1, plan[k].Item2, plan[k].Item3); k++; }
        }
        Assert.True(GameRun.Shows("你胜利了!"), "no WinMessage: " + string.Join(" ", Engine.Errors));
        run.ClickLabel("下一个");
        run.ClickLabel("Next");
        Assert.True(Global._isGlobalMapRuned);

        run.Boot();
        run.ToMainMenu();
        Assert.Equal(2, Global._userLevel);
        // Only the first three mission entries are compared. The won mission 1 holds 3.
        Assert.Equal("0,3,0", string.Join(",", Global._missionProgress.Cast<object>().Take(3)));
    }

    [Fact]
    public void AReplayedMissionWonWithoutItsEmeraldSavesNoProgress()
    {
        using var run = Battle(2, 0, "managenerator", "lodgemunchkins");
        // The saved level is read before the battle so the file can be compared byte for byte
        // after the win.
        string level = System.IO.File.ReadAllText(System.IO.Path.Combine(run.SavePath, "0", "sl.ini"));
        Assert.True(run.WaitUntil(() => GameRun.Shows("你胜利了!"), 200), "no WinMessage");
        // The test relies on row 2's emerald step being set by the time of the win.
        Assert.True((bool)Global._emeraldsSteps["2"]);
        run.ClickLabel("下一个");
        Assert.True(Global._isGlobalMapRuned);
        Assert.False(GameRun.Shows("GOOD JOB!"));
        Assert.Equal(2, Global._userLevel);
        Assert.Equal(level, System.IO.File.ReadAllText(System.IO.Path.Combine(run.SavePath, "0", "sl.ini")));
        Assert.Equal("0", Global._missionProgress[0]);
    }

    static GameRun Battle(int userLevel, int mission, params string[] cards)
    {
        var run = GameRun.InBattle(userLevel, mission, cards);
        // One second lets the first battle frames run before any test reads the screen.
        run.Wait(1);
        return run;
    }

    static bool CanPick(string type)
    {
        var icon = GUI.LastFrame.Last(e => e.Kind == "box" && e.Text == type);
        // A card counts as pickable only while a button covers its box, probed 10 px inside the
        // box.
        return GUI.LastFrame.Any(e => e.Kind == "button" && e.Rect.Contains(new Vector2(icon.Rect.x + 10, icon.Rect.y + 10)));
    }
}
