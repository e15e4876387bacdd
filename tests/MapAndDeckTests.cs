/*
 * Drives the game from the main menu through the global map, the mission briefings, the deck
 * screen and the library by clicking the GUI. After each step it checks the elements drawn in the
 * last GUI frame and the Global state the clicks changed. Each test opens its own GameRun at a
 * chosen player level with Run and disposes it at the end. The helpers read briefing pages and
 * mission counts straight from the data files and find mission buttons by their number, so the
 * checks follow the data rather than fixed text. Most tests end by requiring Engine.Errors to stay
 * empty.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapAndDeckTests
{
    /// <summary>
    /// Reads the briefing pages of a mission. lb.ini holds one base64 line per mission, indexed
    /// from 0, and each decoded line splits into key=value lines whose text after the first '=' is
    /// one page. A page holding a second '=' is cut there, and an index past the last line throws.
    /// </summary>
    static string[] Briefing(int mission) =>
        CommonUtils.base64decode(File.ReadAllText(Path.Combine(GameRun.DataPath, "lb.ini")).Split('\n')[mission])
            .Split('\n').Select(l => l.Split('=')[1]).ToArray();

    /// <summary>
    /// Takes the last button whose text is the mission number, or null when the map draws no such
    /// button; callers that read .Rect from it throw on null.
    /// </summary>
    static GuiEntry Mission(int number) => GUI.LastFrame.LastOrDefault(e => e.Kind == "button" && e.Text == number.ToString());

    /// <summary>
    /// The level given here decides what the menu opens in these tests: 0 shows the new player's
    /// comics, and 2 leaves missions 1 to 3 open on the map.
    /// </summary>
    static GameRun Run(int userLevel) => GameRun.AtMenu(userLevel);

    [Fact]
    public void ANewPlayersComicsLeadToTheFirstBriefingWhichPagesThroughAndLoadsTheField()
    {
        // A level 0 player sees two comic pages between the start label and the map.
        using var run = Run(0);
        run.ClickLabel("开始游戏");
        Assert.Contains(GUI.LastFrame, e => e.Style == "tutorial_comics_1");
        run.ClickLabel("下一个");
        Assert.Contains(GUI.LastFrame, e => e.Style == "tutorial_comics_2");
        // The second comic page is left with Next rather than 下一个, and leaving it runs the global
        // map.
        run.ClickLabel("Next");
        Assert.True(Global._isGlobalMapRuned);
        // Every page of briefing 0 must be on screen in order, each 下一个 turning to the next; after
        // the last page, deck generation must finish within the 20 given to WaitUntil.
        foreach (var page in Briefing(0))
        {
            Assert.True(GameRun.Shows(page), page);
            run.ClickLabel("下一个");
        }
        Assert.True(run.WaitUntil(() => Global._isGenerateDeckRuned, 20), "no deck");
        Assert.NotNull(GameObject.Find("common_battlefield"));
        // Mission 1 on the map is stored as level index 0.
        Assert.Equal(0, Global._userCurrentLevel);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheMapShowsTheMissionsOfGtimingOnlyOpenOnesStartAndScrollingReachesTheLast()
    {
        using var run = Run(2);
        run.ClickLabel("开始游戏");
        // Counts the map's missions: after base64 decoding, every gtiming.ini line that ends in
        // ",1" once trimmed counts as one.
        var missions = CommonUtils.base64decode(File.ReadAllText(Path.Combine(GameRun.DataPath, "gtiming.ini")))
            .Split('\n').Count(l => l.Trim().EndsWith(",1"));
        Assert.All(new[] { 1, 2, 3 }, n => Assert.NotNull(Mission(n)));
        var locked = GUI.LastFrame.Where(e => e.Style == "gmf_elem_mission_notavailable").ToList();
        // Besides missions 1 to 3, every mission is drawn locked, so 10 counted lines would give 7
        // locked elements.
        Assert.Equal(missions - 3, locked.Count);
        Assert.Contains(GUI.LastFrame, e => e.Style == "gmf_elem_mission_current_arrow");

        // Clicks 30 pixels inside the corner of a locked mission, which must not open the briefing
        // screen.
        run.Click(locked[0].Rect.x + 30, locked[0].Rect.y + 30);
        Assert.DoesNotContain(GUI.LastFrame, e => e.Style == "new_briefscreen_background");

        // Holding the mouse near the top-right corner for 4 scrolls the map until the last locked
        // mission lies wholly on the screen.
        Input.QueueMove(1022, 2);
        run.Wait(4);
        var last = GUI.LastFrame.Last(e => e.Style == "gmf_elem_mission_notavailable");
        Assert.True(last.Rect.x >= 0 && last.Rect.xMax <= Screen.width && last.Rect.y >= 0 && last.Rect.yMax <= Screen.height, last.ToString());

        // Scrolls back from the lower-left corner; Mission(1) is looked up again because its
        // rectangle moved with the scroll.
        Input.QueueMove(2, 766);
        run.Wait(4);
        run.Click(Mission(1).Rect.x + 30, Mission(1).Rect.y + 30);
        Assert.Equal(0, Global._userCurrentLevel);
        Assert.True(GameRun.Shows(Briefing(0)[0]));
    }

    [Fact]
    public void TheDeckTakesOnlyTheLevelsCardsRefusesOneWithoutManaGeneratorAndGivesACardBack()
    {
        using var run = Run(1);
        run.OpenMission(1);
        // The card table of entry "1" of _gameLevels, keyed by card type.
        var level = (Hashtable)((Hashtable)Global._gameLevels["1"])["cards"];
        // Each tower or spell icon style ends in its card type after the last '_'. Both lists are
        // sorted before comparing, so any missing, extra or duplicate icon fails.
        var icons = GUI.LastFrame.Where(e => e.Style.StartsWith("towers_icons_mobile_") || e.Style.StartsWith("spells_icons_mobile_"))
            .Select(e => e.Style.Substring(e.Style.LastIndexOf('_') + 1)).ToList();
        Assert.Equal(level.Keys.Cast<string>().OrderBy(k => k), icons.OrderBy(k => k));

        // A deck holding only towermunchkins cannot start: the warning shows, no battle begins,
        // and 确定 closes it.
        run.ChooseForDeck("towermunchkins");
        run.ClickLabel("开始 ");
        Assert.True(GameRun.Shows("警告 "));
        Assert.False(Global._isBattleGoingRightNow);
        run.ClickLabel("确定");

        run.ChooseForDeck("managenerator");
        run.ChooseForDeck("lodgemunchkins");
        // Clicking the deck slot labelled lodgemunchkins, the last element with that text, takes
        // the card out. The other two cards keep their order and its icon returns to the card
        // list.
        Assert.Equal(3, Global._battleDeck.length);
        var slot = GUI.LastFrame.Last(e => e.Text == "lodgemunchkins");
        run.Click(slot.Rect.x + 10, slot.Rect.y + 10);
        Assert.Equal(new[] { "towermunchkins", "managenerator" }, Global._battleDeck.Cast<Hashtable>().Select(c => (string)c["type"]));
        Assert.Contains(GUI.LastFrame, e => e.Style == "towers_icons_mobile_lodgemunchkins");

        run.ClickLabel("开始 ");
        // With managenerator in the deck the battle must start within 30, still holding its two
        // cards.
        Assert.True(run.WaitUntil(() => Global._isBattleGoingRightNow, 30), "the battle did not start");
        Assert.Equal(2, Global._battleDeck.length);
        Assert.Empty(Engine.Errors);
    }


    [Fact]
    public void TheLibraryShowsEachTabsCardsWithTheirTextAndTheArrowKeysScrollTheList()
    {
        using var run = Run(0);
        run.ClickLabel("百科全书");
        // On every tab a card counts as shown when an element 107 wide left of x 600 has a style
        // ending in "_" plus its key. It must be shown exactly when its libtype equals the tab, so
        // cards of other tabs must be hidden.
        foreach (string tab in Global._libraryTabs)
        {
            run.ClickLabel((string)Global._libraryTabsNames[tab]);
            foreach (DictionaryEntry card in Global._fullCardsMapForLibrary)
            {
                bool shown = GUI.LastFrame.Any(e => e.Style != null && e.Style.EndsWith("_" + card.Key) && e.Rect.width == 107 && e.Rect.x < 600);
                Assert.True(shown == Equals(((Hashtable)card.Value)["libtype"], tab), tab + " " + card.Key);
            }
            // Clicking the tab's last card draws a selected_mobile_ box on the same rectangle and
            // shows the name and desc of the card in _library_selected_cardname.
            var last = GUI.LastFrame.Last(e => e.Kind == "button" && e.Rect.width == 107);
            run.Click(last.Rect.x + 20, last.Rect.y + 20);
            Assert.StartsWith("selected_mobile_", GUI.LastFrame.First(e => e.Kind == "box" && e.Rect.Equals(last.Rect)).Style);
            var data = (Hashtable)Global._fullCardsMapForLibrary[Global._library_selected_cardname];
            Assert.True(GameRun.Shows((string)data["name"]) && GameRun.Shows((string)data["desc"]), tab);
        }

        run.ClickLabel("炮塔");
        float top = GUI.LastFrame.First(e => e.Kind == "button" && e.Rect.width == 107).Rect.y;
        // Thirty down presses must clamp the offset at -(deck height - 293), e.g. a height of 800
        // gives -507, and move the first card button by that amount; thirty up presses clamp it
        // back at 0.
        for (int i = 0; i < 30; i++) run.Key(KeyCode.DownArrow);
        Assert.Equal(-(int)(Global._library_deck_height - 293), Global._library_deck_offset_y);
        Assert.Equal(top + Global._library_deck_offset_y, GUI.LastFrame.First(e => e.Kind == "button" && e.Rect.width == 107).Rect.y);
        for (int i = 0; i < 30; i++) run.Key(KeyCode.UpArrow);
        Assert.Equal(0, Global._library_deck_offset_y);
        // Closing the library returns to the main menu.
        run.ClickLabel("关闭 ");
        Assert.True(GameRun.Shows("开始游戏"));
    }

    [Fact]
    public void AWonBattlesStarsReachTheMapWithTheNextMissionOpen()
    {
        using var run = Run(1);
        run.OpenMission(1);
        run.StartBattle("managenerator", "lodgemunchkins");
        // Setting _allWavesHasGone ends the battle as won within 3, raising the user level from 1
        // to 2.
        Global._allWavesHasGone = true;
        Assert.True(run.WaitUntil(() => GameRun.Shows("你胜利了!"), 3));
        Assert.Equal(2, Global._userLevel);
        run.ClickLabel("下一个");
        Assert.Contains(GUI.LastFrame, e => e.Style == "new_starsscreen_star_3");
        run.ClickLabel("Next");
        run.Wait(1);
        Assert.True(Global._isGlobalMapRuned);
        // Back on the map the battlefield object is gone and mission 3 is the current open one.
        Assert.Null(GameObject.Find("common_battlefield"));
        Assert.Contains(GUI.LastFrame, e => e.Style == "gmf_elem_mission_available_current" && e.Text == "3");
        // The three stars land under button 2, the mission OpenMission(1) opened, drawn 60 below
        // its top; map numbers run one above the level index.
        var two = Mission(2).Rect;
        Assert.Equal(3, GUI.LastFrame.Count(e => e.Style == "gmf_elem_mission_star" && e.Rect.y == two.y + 60));
        // Profile 0's astra.dat is base64 text whose comma-separated field at index 1, the won
        // level's index, must read 3.
        Assert.Equal("3", CommonUtils.base64decode(File.ReadAllText(Path.Combine(run.SavePath, "0", "astra.dat"))).Split(',')[1]);
        run.Click(Mission(3).Rect.x + 30, Mission(3).Rect.y + 30);
        // Turns the briefing pages with up to 10 clicks while the briefing background is drawn,
        // since their number varies.
        for (int page = 0; page < 10 && GUI.LastFrame.Any(e => e.Style == "new_briefscreen_background"); page++) run.ClickLabel("下一个");
        Assert.True(run.WaitUntil(() => Global._isGenerateDeckRuned, 20), "no deck");
        // Exactly one battlefield must exist, so the field of the won battle was not left behind.
        Assert.Single(Engine.All, o => o.name == "common_battlefield");
        Assert.Empty(Engine.Errors);
    }
}
