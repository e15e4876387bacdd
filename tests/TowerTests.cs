// Towers, walls, traps and the mana generator acting in a battle of mission 8 (every card), built by
// clicks in the row of the first NPC of the first wave (wood soldiers).
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class TowerTests
{
    /// <summary>
    /// Distinct drops a repeat when the theory passes a card that is already in the base pair, such
    /// as "lodgemunchkins", so the deck gets it once.
    /// </summary>
    static GameRun Battle(params string[] cards) => GameRun.InBattle(7, 7, new[] { "managenerator", "lodgemunchkins" }.Concat(cards).Distinct().ToArray());

    static s_NpcParams FirstNpc(GameRun run)
    {
        s_NpcParams npc = null;
        // The lambda stores each poll's result in npc, so the mob returned is the first one listed
        // when any mob exists, within 60 seconds.
        Assert.True(run.WaitUntil(() => (npc = GameRun.Mobs().FirstOrDefault()) != null, 60), "no NPC came");
        return npc;
    }

    /// <summary>
    /// Looks up a placed card by its "row_cell" key (row 2, cell 1 gives "2_1") in Global._towers
    /// or Global._traps and takes s_CardParams from the entry's "go" object; a missing key ends in
    /// a null Hashtable being indexed, which throws.
    /// </summary>
    static s_CardParams Card(Hashtable where, int row, int cell) =>
        ((GameObject)((Hashtable)where[row + "_" + cell])["go"]).GetComponent<s_CardParams>();

    [Fact]
    public void TheManaGeneratorsBubblesClickedRaiseTheMana()
    {
        using var run = Battle();
        run.Build("managenerator", 2, 1);
        Assert.True(run.WaitUntil(() => Global._managenerator_manaproduct.Count > 0, 12), "no mana bubble");
        var bubble = (Hashtable)Global._managenerator_manaproduct.Values.Cast<object>().Single();
        run.Wait(1);
        // The mana bubble is the last button drawn 100 wide, and a click at its corner plus 50
        // hits its centre.
        var button = GUI.LastFrame.Last(e => e.Kind == "button" && e.Rect.width == 100);
        int mana = Global._system_manacount;
        // The bubble stores its value as a string, so it is compared with "25" and not with 25.
        Assert.Equal("25", bubble["value"]); // managenerator:damagemin..damagemax
        run.Click(button.Rect.x + 50, button.Rect.y + 50);
        Assert.Equal(mana + 25, Global._system_manacount);
        // the next bubble, not clicked, goes after managenerator:bubblehidetime and gives nothing
        Assert.True(run.WaitUntil(() => Global._managenerator_manaproduct.Count == 1, 12), "no second bubble");
        mana = Global._system_manacount;
        Assert.True(run.WaitUntil(() => Global._managenerator_manaproduct.Count == 0, 7), "the bubble stayed");
        Assert.Equal(mana, Global._system_manacount);
        Assert.Empty(Engine.Errors);
    }

    // Each card built ahead of (or diagonally to) the first NPC does what its script says to it.
    [Theory]
    [InlineData("lodgemunchkins", 0, 3)]
    [InlineData("towermunchkins", 0, 3)]
    [InlineData("icetowermunchkins", 0, 3)]
    [InlineData("balista", 0, 3)]
    [InlineData("forpost", 0, 3)]
    [InlineData("multiarrow", 1, 3)]
    [InlineData("flamethrower", 0, 3)]
    [InlineData("startower", 1, 3)]
    [InlineData("spike", 0, 1)]
    [InlineData("mine", 0, 1)]
    [InlineData("bomb", 0, 0)]
    [InlineData("poppylawn", 0, 1)]
    [InlineData("scaredowl", 0, 2)]
    [InlineData("kustarium", 0, 1)]
    public void ACardActsOnTheNpcInItsReach(string card, int rowOffset, int cell)
    {
        using var run = Battle(card);
        GameRun.SetMana(1000);
        var npc = FirstNpc(run);
        // rowOffset moves the build row toward the middle rows. With offset 1, an NPC on row 1
        // gives row 2 and an NPC on row 4 gives row 3, so the build row stays inside rows 0 to 4.
        int row = npc.row, buildRow = row + (row < 4 ? rowOffset : -rowOffset);
        run.Build(card, buildRow, cell);
        // A trap is keyed in _traps and a tower in _towers, so either key counts as built.
        bool trap = Global._traps.ContainsKey(buildRow + "_" + cell);
        Assert.True(trap || Global._towers.ContainsKey(buildRow + "_" + cell), card + " not built");
        // Each card is judged by the effect its script has: slowed, asleep, scared off its row,
        // dead, or, by default, any life lost.
        System.Func<bool> acted = card switch
        {
            "icetowermunchkins" => () => npc.walkSpeed < npc.etalonWalkSpeed,
            "poppylawn" => () => npc.isSlept,
            "scaredowl" => () => npc.row != row && npc.isScared,
            "kustarium" => () => npc.isDead,
            "startower" => () => npc.life_CUR < npc.life_MAX && npc.cellForward < cell, // a star on the diagonal
            _ => () => npc.life_CUR < npc.life_MAX,
        };
        Assert.True(run.WaitUntil(acted, 30), card + " did nothing to the NPC: " + string.Join(" ", Engine.Errors));
        if (card == "mine" || card == "bomb")
            Assert.True(run.WaitUntil(() => !Global._traps.ContainsKey(buildRow + "_" + cell), 2), card + " did not explode");
        run.Wait(1);
        // a star that flies off the rows finds no row of mobs (Global._mobs holds rows 0-4): the first commit's Update throws then, as in Unity
        Assert.Empty(Engine.Errors.Where(e => !e.Contains("s_AI_tower_StarTower_Star")));
    }

    // Leaving the battle restarts every card (c_GameController_Battle._unpauseAllMobsAndTowersAndTraps).
    [Fact]
    public void AStarTowerStartedAgainWhenTheBattleIsLeftRaisesNoError()
    {
        using var run = Battle("startower");
        GameRun.SetMana(1000);
        run.Build("startower", 1, 4);
        run.Wait(2);
        // Escape and then the exit label leave the battle, and the three seconds that follow let
        // the restarted cards run before the errors are checked.
        run.Key(KeyCode.Escape);
        run.Wait(1);
        run.ClickLabel("退出");
        run.Wait(3);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AWallStopsTheNpcsUntilTheyBreakIt()
    {
        using var run = Battle("simplewall");
        GameRun.SetMana(1000);
        var npc = FirstNpc(run);
        int row = npc.row;
        run.Build("simplewall", row, 2);
        var wall = Card(Global._towers, row, 2);
        float wallX = wall.transform.position.x;
        Assert.True(run.WaitUntil(() => wall.life_CUR < wall.life_MAX, 30), "the wall was not hit");
        // The assertion inside the condition runs on every poll, so the NPC must stay on the
        // larger-x side of the wall until the wall's key leaves _towers; the next wait expects it
        // to pass below wallX - 2.
        Assert.True(run.WaitUntil(() => { Assert.True(npc.transform.position.x > wallX); return !Global._towers.ContainsKey(row + "_2"); }, 120), "the wall was not broken");
        Assert.True(run.WaitUntil(() => npc.transform.position.x < wallX - 2, 20), "the NPC did not walk on");
        // UnityEngine.Object overloads ==, so a destroyed component compares equal to null; this
        // checks that the wall's object was destroyed.
        Assert.True(wall == null);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void APalingOnATowerTakesTheBlowsFirst()
    {
        using var run = Battle("paling");
        GameRun.SetMana(1000);
        var npc = FirstNpc(run);
        // The generator is built first so that the paling, built half a second later on the same
        // tile, attaches to it; tower.isPaling and palingGO show this.
        run.Build("managenerator", npc.row, 0);
        run.Wait(0.5f);
        run.Build("paling", npc.row, 0);
        var tower = Card(Global._towers, npc.row, 0);
        Assert.True(tower.isPaling);
        var paling = tower.palingGO.GetComponent<s_CardParams>();
        Assert.True(run.WaitUntil(() => !tower.isPaling, 90), "the paling was not broken");
        // While the paling takes the blows, the tower under it keeps its full life.
        Assert.Equal(tower.life_MAX, tower.life_CUR);
        Assert.True(paling == null);
        Assert.True(run.WaitUntil(() => tower == null && !Global._towers.ContainsKey(npc.row + "_0"), 90), "the tower did not die");
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheCatapultHitsTheTileThePlayerClicks()
    {
        using var run = Battle("catapult");
        GameRun.SetMana(1000);
        var npc = FirstNpc(run);
        // The catapult goes on a neighbouring row, one down below row 4 and one up on row 4, so
        // the stone must be aimed across rows at the NPC.
        int row = npc.row, other = row < 4 ? row + 1 : row - 1;
        run.Build("catapult", other, 4);
        run.Wait(1);
        var catapult = Card(Global._towers, other, 4);
        // The catapult is picked by clicking 1.5 units above its position. Screen.height - p.y is
        // used because WorldToScreenPoint counts y from the bottom and the clicks count it from
        // the top.
        var p = Camera.main.WorldToScreenPoint(catapult.transform.position + new Vector3(0, 1.5f, 0));
        run.Click(p.x, Screen.height - p.y);
        Assert.True(Global._isCurrentSelectedCardCatapult, "the catapult was not picked");
        run.Wait(0.5f);
        // The target is the tile one cell past the NPC's cellForward, with cellForward clamped at
        // 0, so a negative value still aims at cell 1.
        var tile = GameRun.TilePoint(row, System.Math.Max(npc.cellForward, 0) + 1);
        run.Click(tile.x, tile.y);
        Assert.False(Global._isCurrentSelectedCardCatapult);
        Assert.True(run.WaitUntil(() => npc.life_CUR < npc.life_MAX, 10), "the stone missed: " + string.Join(" ", Engine.Errors));
        Assert.False(catapult.GetComponent<s_AI_tower_Catapult>().canStartAttack);
        Assert.Empty(Engine.Errors);
    }
}
