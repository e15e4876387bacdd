// Spells in battle (job 13): a spell card of the battle deck is picked, cast at once or on a clicked
// tile, paid in mana, put on cooldown, and acts on the NPCs or towers it names. Mission 8 has them all.
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpellTests
{
    // Mission 8 with the mana generator and a lodge (a deck needs both) and these spells.
    static GameRun Battle(params string[] spells)
    {
        var run = new GameRun(boot: false);
        run.SaveProfile("Dorothy", 7);
        run.Boot();
        run.ToMainMenu();
        run.OpenMission(7);
        run.StartBattle(new[] { "managenerator", "lodgemunchkins" }.Concat(spells).ToArray());
        return run;
    }

    static s_NpcParams[] Mobs() => Global._mobs.Values.Cast<Hashtable>().SelectMany(row => row.Values.Cast<Hashtable>())
        .Select(m => m["go"] as GameObject).Where(go => go != null).Select(go => go.GetComponent<s_NpcParams>()).Where(p => !p.isDead).ToArray();

    // A wood soldier walking in the middle of the field (off the row given).
    static s_NpcParams Soldier(GameRun run, int offRow = -1)
    {
        bool Fits(s_NpcParams p) => p.label == "woodsoldier" && p.row != offRow && p.life_CUR > 0 && !p.isMadness && p.isForwardGoing && p.cellForward >= 1 && p.cellForward <= 6;
        Assert.True(run.WaitUntil(() => Mobs().Any(Fits), 90), "no wood soldier on the field");
        return Mobs().First(Fits);
    }

    static Hashtable Card(string type) => Global._battleDeck.Cast<Hashtable>().First(c => (string)c["type"] == type);
    static int Cooldown(string type) => int.Parse((string)Card(type)["currentcooldown"]);

    static void Pick(GameRun run, string card)
    {
        var slot = GUI.LastFrame.Last(e => e.Kind == "box" && e.Text == card);
        run.Click(slot.Rect.x + 10, slot.Rect.y + 10);
    }

    // A 2x2 spell is aimed at the corner of four tiles: this clicks the corner below and behind the tile.
    static void ClickCorner(GameRun run, int row, int cell)
    {
        run.Wait(0.3f);
        var p = Camera.main.WorldToScreenPoint(Global.getVector3OfTileByRowCol(row, cell, false, false) - new Vector3(2, 0, 2));
        run.Click(p.x, Screen.height - p.y);
    }

    // Mana as the game keeps it: the count and its security signing.
    static void SetMana(int mana)
    {
        Global._system_manacount = mana;
        Global._generateSecuritySignings("bmana", mana.ToString());
    }

    // Casts the spell on the tile (no tile: a spell that acts at once), then checks its mana cost was
    // paid and its cooldown started.
    static void CastPaid(GameRun run, string spell, int row = -1, int cell = -1)
    {
        int mana = Global._system_manacount;
        if (row < 0) Pick(run, spell); else run.Build(spell, row, cell);
        Assert.Equal(mana - int.Parse((string)Card(spell)["manacost"]), Global._system_manacount);
        Assert.True(Cooldown(spell) >= int.Parse((string)Card(spell)["cooldown"]) - 1, spell + " cooldown " + Cooldown(spell));
    }

    [Fact]
    public void AFireballPickedFromTheDeckBurnsTheMobOnTheClickedTile()
    {
        using var run = Battle("spellfireball");
        var mob = Soldier(run);
        int life = mob.life_CUR;
        Pick(run, "spellfireball");
        Assert.True(Global._isCurrentSelectedCard);
        Assert.Equal(4, Global._currentSelectedCardCursorTransparentGO.transform.childCount);
        int mana = Global._system_manacount;
        ClickCorner(run, mob.row, mob.cellForward);
        Assert.Equal(mana - 50, Global._system_manacount);
        Assert.True(Cooldown("spellfireball") >= 29);
        Assert.False(Global._isCurrentSelectedCard);
        Assert.True(Global._currentSelectedCardCursorTransparentGO == null, "the spell cursor stays");
        run.Wait(1);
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
        SetMana(500);
        Card(spell)["currentcooldown"] = "0"; // armageddon starts on cooldown (rtiming.ini), as call to arms below
        var mob = Soldier(run, spell == "spellarmageddon" ? 2 : -1); // armageddon falls on rows 0..4 from row 2
        var lives = Mobs().ToDictionary(m => m, m => m.life_CUR);
        CastPaid(run, spell, mob.row, mob.cellForward);
        run.Wait(1.5f);
        Assert.True(mob.life_CUR < lives[mob], spell + " missed");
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
        Assert.All(Mobs(), m => Assert.True(m.isFrozen, m.label + " not frozen"));
        float x = mob.transform.position.x;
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
        SetMana(500);
        var mob = Soldier(run);
        CastPaid(run, "spellmadness", mob.row, mob.cellForward);
        var mad = Assert.Single(Mobs(), m => m.isMadness);
        Assert.False(mad.isForwardGoing);
        int life = mad.life_CUR;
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
        SetMana(1000);
        run.Build("lodgemunchkins", 1, 7);
        Assert.True(Cooldown("spellcalltoarms") > 0);
        Pick(run, "spellcalltoarms");
        Assert.False(Global._isSpellCalltoarms);
        CastPaid(run, "spellmagicalbarrier");
        Assert.Equal(1, Global._commonSpellMagicbarrierEffs.length);
        Assert.Equal(50, Global.absorbDamageForSpellMagicBarrier(100));
        run.Wait(6);
        run.Build("lodgemunchkins", 3, 7);
        Assert.Equal(2, Global._commonSpellMagicbarrierEffs.length);
        run.Wait(25);
        Assert.Equal(100, Global.absorbDamageForSpellMagicBarrier(100));
        Assert.Equal(0, Global._commonSpellMagicbarrierEffs.length);
        Assert.True(run.WaitUntil(() => Cooldown("spellcalltoarms") == 0, 20));
        CastPaid(run, "spellcalltoarms");
        Assert.Equal(2, Global._commonSpellCalltoarmsEffs.length);
        Assert.Equal(150, Global.increaseDamageForSpellCallToArms(100));
        run.Wait(31);
        Assert.Equal(100, Global.increaseDamageForSpellCallToArms(100));
    }

    [Fact]
    public void ASpellIsRefusedWithoutManaOnCooldownOrWithForgedMana()
    {
        using var run = Battle("spellfirewall", "spellflashing");
        run.Wait(1);
        SetMana(70);
        Pick(run, "spellfirewall");
        Assert.False(Global._isCurrentSelectedCard);
        CastPaid(run, "spellflashing", 2, 4);
        Pick(run, "spellflashing");
        Assert.False(Global._isCurrentSelectedCard);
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
        SetMana(500);
        Pick(run, "spellfireball");
        ClickCorner(run, 2, 6);
        run.Wait(1);
        run.Build("lodgemunchkins", 3, 7);
        Assert.False(Global._towers.ContainsKey("3_7"));
        run.Wait(8);
        run.Build("lodgemunchkins", 3, 7);
        Assert.True(Global._towers.ContainsKey("3_7"));
    }
}
