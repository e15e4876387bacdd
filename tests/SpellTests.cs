// Spells in battle: a spell card of the battle deck is picked, cast at once or on a clicked
// tile, paid in mana, put on cooldown, and acts on the NPCs or towers it names. Mission 8 has them all.
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpellTests
{
    // Mission 8 with the mana generator and a lodge (a deck needs both) and these spells.
    static GameRun Battle(params string[] spells) => GameRun.InBattle(7, 7, new[] { "managenerator", "lodgemunchkins" }.Concat(spells).ToArray());

    // A wood soldier walking in the middle of the field (off the row given).
    static s_NpcParams Soldier(GameRun run, int offRow = -1)
    {
        // The soldier must be alive, not mad, going forward and on cells 1 to 6, so a tile spell
        // can still reach it.
        bool Fits(s_NpcParams p) => p.label == "woodsoldier" && p.row != offRow && p.life_CUR > 0 && !p.isMadness && p.isForwardGoing && p.cellForward >= 1 && p.cellForward <= 6;
        Assert.True(run.WaitUntil(() => GameRun.Mobs().Any(Fits), 90), "no wood soldier on the field");
        return GameRun.Mobs().First(Fits);
    }

    /// <summary>
    /// The deck stores its numbers as strings.
    /// </summary>
    static int Cooldown(string type) => int.Parse((string)GameRun.DeckCard(type)["currentcooldown"]);

    // A 2x2 spell is aimed at the corner of four tiles: this clicks the corner below and behind the tile.
    static void ClickCorner(GameRun run, int row, int cell)
    {
        run.Wait(0.3f);
        // The tile centre less (2, 0, 2) is the corner shared by four tiles.
        var p = Camera.main.WorldToScreenPoint(Global.getVector3OfTileByRowCol(row, cell, false, false) - new Vector3(2, 0, 2));
        // Screen points count y from the bottom, while clicks count it from the top.
        run.Click(p.x, Screen.height - p.y);
    }

    // Casts the spell on the tile (no tile: a spell that acts at once), then checks its mana cost was
    // paid and its cooldown started.
    static void CastPaid(GameRun run, string spell, int row = -1, int cell = -1)
    {
        int mana = Global._system_manacount;
        if (row < 0) run.PickCard(spell); else run.Build(spell, row, cell);
        Assert.Equal(mana - int.Parse((string)GameRun.DeckCard(spell)["manacost"]), Global._system_manacount);
        // The cooldown may already have ticked once, hence the one-second allowance.
        Assert.True(Cooldown(spell) >= int.Parse((string)GameRun.DeckCard(spell)["cooldown"]) - 1, spell + " cooldown " + Cooldown(spell));
    }

    [Fact]
    public void AFireballPickedFromTheDeckBurnsTheMobOnTheClickedTile()
    {
        using var run = Battle("spellfireball");
        var mob = Soldier(run);
        int life = mob.life_CUR;
        run.PickCard("spellfireball");
        Assert.True(Global._isCurrentSelectedCard);
        // A 2x2 spell shows a cursor of four tile pieces.
        Assert.Equal(4, Global._currentSelectedCardCursorTransparentGO.transform.childCount);
        int mana = Global._system_manacount;
        ClickCorner(run, mob.row, mob.cellForward);
        // The fireball costs 50 and has a 30-second cooldown, less the one tick allowed.
        Assert.Equal(mana - 50, Global._system_manacount);
        Assert.True(Cooldown("spellfireball") >= 29);
        Assert.False(Global._isCurrentSelectedCard);
        Assert.True(Global._currentSelectedCardCursorTransparentGO == null, "the spell cursor stays");
        run.Wait(1);
        // It must deal at least 200 damage.
        Assert.True(mob.life_CUR <= life - 200, "life " + mob.life_CUR);
        Assert.Empty(Engine.Errors);
    }

    // Spells cast on a tile hurt the mobs of their area (a tile, 3x3, the row, two columns) and no others.
    [Theory]
    [InlineData("spellflashing", 0)]
    [InlineData("spellpoisonouscloud", 1)]
    [InlineData("spellfirewall", 0)]
    [InlineData("spellarmageddon", 4)]
    public void ATileSpellHurtsTheMobsOfItsAreaOnly(string spell, int rowsAround)
    {
        using var run = Battle(spell);
        GameRun.SetMana(500);
        GameRun.DeckCard(spell)["currentcooldown"] = "0"; // armageddon starts on cooldown (rtiming.ini), as call to arms below
        var mob = Soldier(run, spell == "spellarmageddon" ? 2 : -1); // armageddon falls on rows 0..4 from row 2
        var lives = GameRun.Mobs().ToDictionary(m => m, m => m.life_CUR);
        CastPaid(run, spell, mob.row, mob.cellForward);
        run.Wait(1.5f);
        Assert.True(mob.life_CUR < lives[mob], spell + " missed");
        // Only mobs more than 2 × rowsAround rows away are checked. For the fire wall (0) that is
        // every other row; for armageddon (4) it is more than 8 rows, which is none.
        foreach (var other in lives.Keys.Where(m => System.Math.Abs(m.row - mob.row) > 2 * rowsAround))
            Assert.Equal(lives[other], other.life_CUR);
    }

    [Fact]
    public void FreezingStopsEveryMobForItsDuration()
    {
        using var run = Battle("spellfreezing");
        var mob = Soldier(run);
        CastPaid(run, "spellfreezing");
        Assert.False(Global._isCurrentSelectedCard);
        // Freezing needs no tile: every mob on the field is frozen at once.
        Assert.All(GameRun.Mobs(), m => Assert.True(m.isFrozen, m.label + " not frozen"));
        float x = mob.transform.position.x;
        // The mob is still after 7 s and free after 9 s, so the freeze lasts between those.
        run.Wait(7);
        Assert.Equal(x, mob.transform.position.x);
        run.Wait(2);
        Assert.False(mob.isFrozen);
        Assert.True(mob.transform.position.x < x, "the mob stays put after the freeze");
    }

    [Fact]
    public void MadnessTurnsOneMobBackAndDamageSpellsSpareIt()
    {
        using var run = Battle("spellmadness", "spellflashing");
        GameRun.SetMana(500);
        var mob = Soldier(run);
        CastPaid(run, "spellmadness", mob.row, mob.cellForward);
        var mad = Assert.Single(GameRun.Mobs(), m => m.isMadness);
        Assert.False(mad.isForwardGoing);
        int life = mad.life_CUR;
        // Built directly rather than through CastPaid, because only the mad mob's life is checked.
        run.Build("spellflashing", mad.row, mad.cellForward);
        run.Wait(1);
        Assert.Equal(life, mad.life_CUR);
    }

    // Magical barrier and call to arms: every tower (and one built meanwhile) gets the effect for the
    // spell's duration; towers take less and deal more damage. Call to arms starts on cooldown (rtiming.ini).
    [Fact]
    public void BarrierAndCallToArmsCoverEveryTowerForTheirDuration()
    {
        using var run = Battle("spellmagicalbarrier", "spellcalltoarms");
        GameRun.SetMana(1000);
        // The tower is built first so the barrier has one to cover.
        run.Build("lodgemunchkins", 1, 7);
        Assert.True(Cooldown("spellcalltoarms") > 0);
        run.PickCard("spellcalltoarms");
        // Call to arms is still on cooldown, so picking it selects nothing.
        Assert.False(Global._isSpellCalltoarms);
        CastPaid(run, "spellmagicalbarrier");
        Assert.Equal(1, Global._commonSpellMagicbarrierEffs.length);
        // The barrier halves the damage a tower takes.
        Assert.Equal(50, Global.absorbDamageForSpellMagicBarrier(100));
        run.Wait(6);
        run.Build("lodgemunchkins", 3, 7);
        // A tower built while the barrier lasts gets the effect too.
        Assert.Equal(2, Global._commonSpellMagicbarrierEffs.length);
        run.Wait(25);
        Assert.Equal(100, Global.absorbDamageForSpellMagicBarrier(100));
        Assert.Equal(0, Global._commonSpellMagicbarrierEffs.length);
        Assert.True(run.WaitUntil(() => Cooldown("spellcalltoarms") == 0, 20));
        CastPaid(run, "spellcalltoarms");
        Assert.Equal(2, Global._commonSpellCalltoarmsEffs.length);
        // Call to arms raises tower damage by half, 100 to 150.
        Assert.Equal(150, Global.increaseDamageForSpellCallToArms(100));
        run.Wait(31);
        Assert.Equal(100, Global.increaseDamageForSpellCallToArms(100));
    }

    [Fact]
    public void ASpellIsRefusedWithoutManaOnCooldownOrWithForgedMana()
    {
        using var run = Battle("spellfirewall", "spellflashing");
        run.Wait(1);
        // 70 mana is too little for the fire wall but enough for the flashing.
        GameRun.SetMana(70);
        run.PickCard("spellfirewall");
        Assert.False(Global._isCurrentSelectedCard);
        CastPaid(run, "spellflashing", 2, 4);
        // Flashing has just been cast and is on cooldown.
        run.PickCard("spellflashing");
        Assert.False(Global._isCurrentSelectedCard);
        // Writing the mana field directly, unlike SetMana, leaves the cast refused: no mana is
        // taken and no cooldown starts.
        Global._system_manacount = 500;
        run.Build("spellfirewall", 2, 4);
        Assert.Equal(500, Global._system_manacount);
        Assert.Equal(0, Cooldown("spellfirewall"));
    }

    [Fact]
    public void AFireballCraterKeepsTowersOffItsTilesUntilItCools()
    {
        using var run = Battle("spellfireball");
        run.Wait(1);
        GameRun.SetMana(500);
        run.PickCard("spellfireball");
        ClickCorner(run, 2, 6);
        run.Wait(1);
        run.Build("lodgemunchkins", 3, 7);
        // Tile 3,7 lies under the crater one second after the hit, and nine seconds after it the
        // crater has cooled.
        Assert.False(Global._towers.ContainsKey("3_7"));
        run.Wait(8);
        run.Build("lodgemunchkins", 3, 7);
        Assert.True(Global._towers.ContainsKey("3_7"));
    }
}
