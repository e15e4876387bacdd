// Runs the game as the host does: the repo's data/, a fresh save folder, scene `splash` loaded, the
// clock stepped, clicks given. The game's statics (Global, Persist) start afresh for every run.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun : IDisposable
{
    public static readonly string DataPath = FindData();
    /// <summary>
    /// A fresh folder per run, so saves never carry over between tests.
    /// </summary>
    public readonly string SavePath = Path.Combine(Path.GetTempPath(), "oztd-test-" + Guid.NewGuid().ToString("N"));

    public GameRun(bool boot = true, int width = 1024, int height = 768)
    {
        Directory.CreateDirectory(SavePath);
        if (boot) Boot(width, height);
    }

    public void Boot(int width = 1024, int height = 768)
    {
        // Restores every static before Boot. Copy keeps the snapshot itself from being changed by
        // the game.
        foreach (var (field, value) in Initial) field.SetValue(null, Copy(value));
        Engine.Log = TextWriter.Null;
        Engine.Boot(DataPath, SavePath, "splash", width, height);
    }

    // The game's statics as their initializers left them, taken before any game code runs.
    static readonly (FieldInfo, object)[] Initial = new[] { typeof(Global), typeof(Persist) }
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral).Select(f => (f, Copy(f.GetValue(null)))).ToArray();

    /// <summary>
    /// Deep-copies UnityScript arrays and Hashtables, nested ones included, and keeps Boo.Lang.Hash
    /// as its own type. Any other value is shared as it is.
    /// </summary>
    static object Copy(object value)
    {
        switch (value)
        {
            case UnityScript.Lang.Array a: return new UnityScript.Lang.Array(a.Cast<object>().Select(Copy).ToArray());
            case Hashtable h:
                var copy = h is Boo.Lang.Hash ? new Boo.Lang.Hash() : new Hashtable();
                foreach (DictionaryEntry e in h) copy[e.Key] = Copy(e.Value);
                return copy;
            default: return value;
        }
    }

    public void Wait(float seconds) => Engine.Run(seconds);

    public bool WaitUntil(Func<bool> condition, float seconds)
    {
        // Steps one frame per check for at most seconds / FrameTime frames. The last check after
        // the loop lets a condition met on the final frame count.
        for (float t = 0; t < seconds; t += Engine.FrameTime)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    /// <summary>
    /// Two frames follow a click before the caller reads the screen.
    /// </summary>
    public void Click(float x, float y) { Input.QueueClick(x, y); Engine.Frame(); Engine.Frame(); }
    public void Key(KeyCode key) { Input.QueueKey(key); Engine.Frame(); }
    public void Type(string text) { Input.QueueText(text); Engine.Frame(); }

    public static bool Shows(string text) => GUI.LastFrame.Any(e => e.Text == text);

    // Clicks the button under the label with this text (buttons carry no text of their own).
    public void ClickLabel(string text)
    {
        var label = GUI.LastFrame.LastOrDefault(e => e.Text == text);
        Assert.True(label != null, "no label " + text + " on screen: " + string.Join(" | ", GUI.LastFrame.Where(e => e.Text != "").Select(e => e.Text).Distinct()));
        // Probes the label's horizontal middle, 5 px below its top.
        var center = new Vector2(label.Rect.x + label.Rect.width / 2, label.Rect.y + 5);
        var button = GUI.LastFrame.LastOrDefault(e => e.Kind == "button" && e.Rect.Contains(center));
        Assert.True(button != null, "no button under " + text);
        Click(button.Rect.x + button.Rect.width / 2, button.Rect.y + button.Rect.height / 2);
    }

    // From the splash scene to the main menu of scene `game`.
    public void ToMainMenu()
    {
        // Both the scene name and the game's loaded flag must hold.
        Assert.True(WaitUntil(() => Application.loadedLevelName == "game" && Global.isGameLoaded, 60), "scene game did not load");
        Wait(1);
    }

    // A profile as the game saves it: the profile names, the current one, its level (sl.ini), missions
    // (astra.dat) and tutorial flags (hlp.dat). Written before Boot, so the game reads it at start.
    public void SaveProfile(string name, int userLevel, bool tutorialsDone = true)
    {
        File.WriteAllText(Path.Combine(SavePath, "profiles.dat"), name + "\nccccccc\nccccccc\nccccccc\nccccccc");
        File.WriteAllText(Path.Combine(SavePath, "cprofile.dat"), "0");
        Directory.CreateDirectory(Path.Combine(SavePath, "0"));
        // The level is stored as userLevel + 1 through _cryptLevel, then base64; level 2 writes
        // _cryptLevel(3).
        File.WriteAllText(Path.Combine(SavePath, "0", "sl.ini"), CommonUtils.base64encode(Global._cryptLevel(userLevel + 1).ToString()));
        if (tutorialsDone) File.WriteAllText(Path.Combine(SavePath, "0", "hlp.dat"), "1|1|1|1|1|1|1");
    }

    // A run whose saved profile is at this level, at the main menu.
    public static GameRun AtMenu(int userLevel, bool tutorialsDone = true)
    {
        var run = new GameRun(boot: false);
        // The profile goes to slot 0, which cprofile.dat names as current.
        run.SaveProfile("Dorothy", userLevel, tutorialsDone);
        run.Boot();
        run.ToMainMenu();
        return run;
    }

    // A run at this level with its mission (0-based) opened and its battle started with these cards.
    public static GameRun InBattle(int userLevel, int mission, params string[] cards)
    {
        var run = AtMenu(userLevel);
        run.OpenMission(mission);
        run.StartBattle(cards);
        return run;
    }

    // From the main menu through the map and the briefing to the deck of the mission (0-based).
    public void OpenMission(int level)
    {
        ClickLabel("开始游戏");
        Assert.True(WaitUntil(() => Global._isGlobalMapRuned, 2), "no map");
        // Mission buttons carry their 1-based number as text, so mission 0 is button "1".
        var mission = GUI.LastFrame.Last(e => e.Kind == "button" && e.Text == (level + 1).ToString());
        Click(mission.Rect.x + 30, mission.Rect.y + 30);
        // At most ten briefing pages are clicked through.
        for (int page = 0; page < 10 && GUI.LastFrame.Any(e => e.Style == "new_briefscreen_background"); page++) ClickLabel("下一个");
        Assert.True(WaitUntil(() => Global._isGenerateDeckRuned, 20), "no deck");
        while (Shows("新卡片解锁!") || Shows("新的敌人来袭!")) ClickLabel("下一个");
    }

    // Puts these cards into the deck and starts the battle; returns when the battle goes.
    public void StartBattle(params string[] cards)
    {
        foreach (var card in cards) ChooseForDeck(card);
        ClickLabel("开始 ");
        Assert.True(WaitUntil(() => Global._isBattleGoingRightNow, 30), "the battle did not start");
    }

    // Clicks a card of the deck face (its icon) to put it into the deck.
    public void ChooseForDeck(string card)
    {
        // A card shows as either a tower or a spell icon.
        var icon = GUI.LastFrame.Last(e => e.Style == "towers_icons_mobile_" + card || e.Style == "spells_icons_mobile_" + card);
        Click(icon.Rect.x + 10, icon.Rect.y + 10);
    }

    // Clicks a card of the battle deck (its box carries the card type as its text).
    public void PickCard(string card)
    {
        var slot = GUI.LastFrame.Last(e => e.Kind == "box" && e.Text == card);
        Click(slot.Rect.x + 10, slot.Rect.y + 10);
    }

    public static Hashtable DeckCard(string type) => Global._battleDeck.Cast<Hashtable>().Single(c => (string)c["type"] == type);

    // Mana as the game keeps it: the count and its security signing.
    public static void SetMana(int mana)
    {
        Global._system_manacount = mana;
        // The signing is regenerated with the count, so the game sees the two agree.
        Global._generateSecuritySignings("bmana", mana.ToString());
    }

    // The NPCs of the battle's rows that are alive.
    public static s_NpcParams[] Mobs() => Global._mobs.Values.Cast<Hashtable>().SelectMany(r => r.Values.Cast<Hashtable>())
        .Select(m => (m["go"] as GameObject)?.GetComponent<s_NpcParams>()).Where(n => n != null && !n.isDead).ToArray();

    // The screen point (GUI coordinates) of a tile of the field, through the camera as it stands.
    public static Vector2 TilePoint(int row, int cell)
    {
        var p = Camera.main.WorldToScreenPoint(Global.getVector3OfTileByRowCol(row, cell, false, false));
        // WorldToScreenPoint counts y from the bottom and GUI counts from the top.
        return new Vector2(p.x, Screen.height - p.y);
    }

    // Picks a card of the battle deck and clicks a tile of the field with it.
    public void Build(string card, int row, int cell)
    {
        PickCard(card);
        // The pause lets the pick take effect before the tile is clicked.
        Wait(0.3f);
        var p = TilePoint(row, cell);
        Click(p.x, p.y);
    }

    public void Dispose()
    {
        // A failed delete is ignored, so cleanup never fails a test.
        try { Directory.Delete(SavePath, true); } catch (Exception) { }
    }

    static string FindData()
    {
        // Walks up from the build output until a folder holds data/splash.
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            if (File.Exists(Path.Combine(dir.FullName, "data", "splash"))) return Path.Combine(dir.FullName, "data");
        throw new DirectoryNotFoundException("data/");
    }
}
