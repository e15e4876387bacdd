// The NPCs of the waves walk their rows, fight the cards in their way, take the towers' damage,
// die and leave; the bosses call their mobs; the drummer's bonus lasts while it lives.
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class NpcTests
{
    [Fact]
    public void AMissionWaveNpcWalksItsRowAndATowerKillsIt()
    {
        // The first woodsoldier of the waves must reach the field within 60 of the battle's start.
        using var run = GameRun.InBattle(2, 1, "managenerator", "lodgemunchkins");
        Assert.True(run.WaitUntil(() => Npc("woodsoldier") != null, 60), "no woodsoldier came");
        var npc = Npc("woodsoldier");
        int row = P(npc).row;
        float x = npc.transform.position.x;
        run.Wait(3);
        // In 3 it must move more than 3 toward lower x while playing walk. It must stay at z = 23
        // - row * 4, so row 2 walks at z 15, to two decimals.
        Assert.True(npc.transform.position.x < x - 3 && Playing(npc, "walk"), "it does not walk");
        Assert.Equal(23 - row * 4, npc.transform.position.z, 2);
        // A lodgemunchkins at cell 8 of its row kills it. The death clip plays, then the object is
        // destroyed and its name leaves its row's table in _mobs.
        BuildOn(run, "lodgemunchkins", row, 8);
        Assert.True(run.WaitUntil(() => P(npc).isDead, 60), "the tower did not kill it");
        Assert.True(P(npc).life_CUR <= 0 && Playing(npc, "death"));
        Assert.True(run.WaitUntil(() => npc == null, 20), "it stays on the field");
        Assert.False(((Hashtable)Global._mobs[row.ToString()]).ContainsKey(npc.name));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheMissionsWavesBringEveryNpcType()
    {
        using var run = new GameRun();
        run.ToMainMenu();
        // The wave types of levels "1" to "7" together must be exactly these twelve, sorted, so a
        // type added to or lost from the data fails.
        var types = Enumerable.Range(1, 7).SelectMany(l => ((Hashtable)((Hashtable)Global._gameLevels[l.ToString()])["waveshash"]).Keys.Cast<string>()).Distinct();
        Assert.Equal(new[] { "dreven", "dwarf", "froggnome", "jackpumpkinhead", "kinggnome", "mushroom", "ozmonkey", "sabertoothedtiger",
            "woodcapral", "wooddrummer", "woodgeneral", "woodsoldier" }, types.OrderBy(t => t));
    }

    [Theory]
    [InlineData("woodcapral")]
    [InlineData("wooddrummer")]
    [InlineData("woodgeneral")]
    [InlineData("mushroom")]
    public void AnNpcAttacksTheCardInItsWayUntilItBreaks(string type)
    {
        // The wall at 2_5 is the only card here, so the NPC comes on row 2.
        using var run = Battle(type, "simplewall:2:5");
        var wall = (GameObject)((Hashtable)Global._towers["2_5"])["go"];
        Assert.True(run.WaitUntil(() => Npc(type) != null, 60));
        var npc = Npc(type);
        // The wall falling below 300 life shows the attack, which the NPC makes from cellForward
        // 4, the cell before the wall's cell 5.
        Assert.True(run.WaitUntil(() => wall.GetComponent<s_CardParams>().life_CUR < 300, 60), "it does not attack the wall");
        Assert.Equal(4, P(npc).cellForward);
        Assert.True(run.WaitUntil(() => wall.GetComponent<s_CardParams>().isDead, 400), "the wall does not break");
        // Once the wall is dead the NPC must walk on past cell 5 and stay on row 2.
        Assert.True(run.WaitUntil(() => P(npc).cellForward >= 6, 30), "it does not walk on");
        Assert.Equal(2, P(npc).row);
        Assert.Empty(Engine.Errors);
    }

    // The frog gnome and the tiger jump the first card (but never a super wall), the dwarf digs under it.
    [Theory]
    [InlineData("froggnome", "simplewall", true, "runfrog")]
    [InlineData("sabertoothedtiger", "simplewall", true, "jump")]
    [InlineData("dwarf", "simplewall", true, "heapToDwarf")]
    [InlineData("froggnome", "superwall", false, null)]
    [InlineData("sabertoothedtiger", "superwall", false, null)]
    public void JumpersAndDiggersPassTheFirstCard(string type, string card, bool passes, string jump)
    {
        using var run = Battle(type, card + ":2:5");
        var wall = ((GameObject)((Hashtable)Global._towers["2_5"])["go"]).GetComponent<s_CardParams>();
        // The wall's life is taken before the NPC arrives, so any damage it takes later shows.
        int life = wall.life_CUR;
        Assert.True(run.WaitUntil(() => Npc(type) != null, 60));
        var npc = Npc(type);
        // Reaching cell 7 within 60 and an untouched wall must both equal passes: the jumpers and
        // the digger pass a simplewall intact, while a superwall stops them and takes damage.
        Assert.Equal(passes, run.WaitUntil(() => P(npc).cellForward >= 7, 60));
        Assert.Equal(passes, wall.life_CUR == life);
        // After passing, the jump or dig clip named in jump must have ended.
        if (passes) Assert.False(Playing(npc, jump), "it goes on with its " + jump);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheMonkeyCarriesATowerOffAndLeavesWithIt()
    {
        using var run = Battle("ozmonkey", "lodgemunchkins:2:5");
        var tower = (GameObject)((Hashtable)Global._towers["2_5"])["go"];
        Assert.True(run.WaitUntil(() => Npc("ozmonkey") != null, 60));
        var monkey = Npc("ozmonkey");
        // The grab shows as the tower's root becoming the monkey. The tower then leaves _towers
        // and the monkey counts as dead while it rises above y 10, after which both objects are
        // destroyed.
        Assert.True(run.WaitUntil(() => tower.transform.root == monkey.transform, 60), "the monkey does not grab the tower");
        Assert.False(Global._towers.ContainsKey("2_5"));
        Assert.True(P(monkey).isDead);
        run.Wait(2);
        Assert.True(monkey.transform.position.y > 10, "the monkey does not fly off");
        Assert.True(run.WaitUntil(() => monkey == null && tower == null, 30));
        Assert.Empty(Engine.Errors);
    }

    // The bosses (and the dreven) are brought down to a few hit points, so that the towers end them while they pass.
    [Theory]
    [InlineData("woodcapral")]
    [InlineData("wooddrummer")]
    [InlineData("woodgeneral")]
    [InlineData("sabertoothedtiger")]
    [InlineData("froggnome")]
    [InlineData("dwarf")]
    [InlineData("mushroom")]
    [InlineData("dreven")]
    [InlineData("jackpumpkinhead")]
    [InlineData("kinggnome")]
    public void TowersKillEveryNpcWhichDiesWithItsDeathAnimationAndLeaves(string type)
    {
        // Two lodgemunchkins at cell 8 and two towermunchkins at cell 7 cover rows 1 and 2. An NPC
        // with 500 or more max life is cut to 40 once its cellForward reaches 0; if that takes
        // longer than 30, it keeps its full life.
        using var run = Battle(type, "lodgemunchkins:1:8", "lodgemunchkins:2:8", "towermunchkins:1:7", "towermunchkins:2:7");
        Assert.True(run.WaitUntil(() => Npc(type) != null, 60));
        var npc = Npc(type);
        if (P(npc).life_MAX >= 500 && run.WaitUntil(() => P(npc).cellForward >= 0, 30)) P(npc).life_CUR = 40;
        Assert.True(run.WaitUntil(() => P(npc).isDead, 200), "the towers did not kill it");
        Assert.True(P(npc).life_CUR <= 0);
        // The death clip must play within 1 of isDead, before the object goes; then its name must
        // be absent from all five row tables "0" to "4".
        Assert.True(run.WaitUntil(() => Playing(npc, "death"), 1), "no death animation");
        Assert.True(run.WaitUntil(() => npc == null, 20), "it stays on the field");
        Assert.DoesNotContain(Enumerable.Range(0, 5), r => ((Hashtable)Global._mobs[r.ToString()]).ContainsKey(npc.name));
        Assert.Empty(Engine.Errors);
    }

    // At half life the wood soldiers lose their hand, the king his tank, and the frog falls under its gnome.
    [Theory]
    [InlineData("woodsoldier", "mesh/lefthand", "walkafterdestroy")]
    [InlineData("kinggnome", "mesh/tank", "walk")]
    [InlineData("froggnome", null, "walk")]
    public void AtHalfLifeAnNpcLosesItsMount(string type, string part, string walk)
    {
        // A lodgemunchkins and a towermunchkins on row 2 wear the NPC down.
        using var run = Battle(type, "lodgemunchkins:2:8", "towermunchkins:2:7");
        Assert.True(run.WaitUntil(() => Npc(type) != null, 60));
        var npc = Npc(type);
        if (part != null) Assert.NotNull(npc.transform.Find(part));
        // The king gnome starts just above half life, MAX / 2 + 10, e.g. 510 of 1000, so the
        // towers cross the half soon.
        if (type == "kinggnome") P(npc).life_CUR = P(npc).life_MAX / 2 + 10;
        Assert.True(run.WaitUntil(() => P(npc).life_CUR <= P(npc).life_MAX / 2, 200));
        // Still alive, it must play the given walk clip, and the named part must be gone from its
        // transform.
        Assert.True(run.WaitUntil(() => !P(npc).isDead && Playing(npc, walk), 20), "it does not walk on foot");
        if (part != null) Assert.Null(npc.transform.Find(part));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheKingGnomeBurnsTheRowAndCallsMobsFromTheConfig()
    {
        using var run = Battle("kinggnome", "lodgemunchkins:2:8");
        var tower = ((GameObject)((Hashtable)Global._towers["2_8"])["go"]).GetComponent<s_CardParams>();
        Assert.True(run.WaitUntil(() => Npc("kinggnome") != null, 60));
        // The king must bring at least one more mob and hurt the tower at 2_8. Every other mob's
        // label must appear in the comma-separated _kinggnome_mobsrandom_config.
        Assert.True(run.WaitUntil(() => GameRun.Mobs().Count() > 1, 60), "the king calls no mobs");
        Assert.True(tower.life_CUR < tower.life_MAX, "the napalm does not reach the tower");
        Assert.All(GameRun.Mobs().Where(m => m.label != "kinggnome"), m => Assert.Contains(m.label, Global._kinggnome_mobsrandom_config.Split(',')));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheDrevenCastsFiveMushroomsAroundItAtTheCellFromTheConfig()
    {
        using var run = Battle("dreven");
        Assert.True(run.WaitUntil(() => Npc("dreven") != null, 60));
        var dreven = P(Npc("dreven"));
        // _mushroomCasted_firstRow is read before any mushroom exists and must equal the lowest
        // cellForward of the five, which all lie within one row of the dreven.
        int castCell = Npc("dreven").GetComponent<s_AI_npc_Dreven>()._mushroomCasted_firstRow;
        Assert.True(run.WaitUntil(() => GameRun.Mobs().Any(m => m.label == "mushroom"), 60), "no mushrooms");
        var mushrooms = GameRun.Mobs().Where(m => m.label == "mushroom").ToList();
        Assert.Equal(5, mushrooms.Count);
        Assert.Equal(castCell, mushrooms.Min(m => m.cellForward));
        Assert.All(mushrooms, m => Assert.InRange(m.row, dreven.row - 1, dreven.row + 1));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void JackThrowsAsManyPumpkinsAsTheConfigSaysThenTurnsAndThePumpkinsBlowUpAtTheCards()
    {
        using var run = Battle("jackpumpkinhead", "simplewall:1:5", "simplewall:2:5", "simplewall:3:5");
        Assert.True(run.WaitUntil(() => Npc("jackpumpkinhead") != null, 60));
        var jack = P(Npc("jackpumpkinhead"));
        var thrown = new System.Collections.Generic.List<s_NpcParams>();
        // Each poll adds only the pumpkins not yet collected, so thrown holds each one once even
        // after it dies. Polling stops once jack has advanced past cell 0 and stopped going
        // forward.
        Assert.True(run.WaitUntil(() => { thrown.AddRange(GameRun.Mobs().Where(m => m.label == "pumpkin").Except(thrown)); return jack.cellForward > 0 && !jack.isForwardGoing; }, 90), "jack does not turn");
        Assert.Equal(Global._jackpumpkinhead_numberattack_config, thrown.Count);
        // The first pumpkin on a row with a wall must blow up at it, damage it, then be removed.
        var pumpkin = thrown.First(m => Global._towers.ContainsKey(m.row + "_5"));
        var wall = ((GameObject)((Hashtable)Global._towers[pumpkin.row + "_5"])["go"]).GetComponent<s_CardParams>();
        Assert.True(run.WaitUntil(() => pumpkin.isDead, 30), "the pumpkin does not blow up at the wall");
        Assert.True(wall.life_CUR < wall.life_MAX);
        Assert.True(run.WaitUntil(() => pumpkin == null, 20), "the pumpkin stays on the field");
        // Jack must go forward again, listed in _mobs under his own row only.
        Assert.True(run.WaitUntil(() => jack.isForwardGoing, 60), "jack does not come back");
        Assert.Equal(new[] { jack.row.ToString() }, Global._mobs.Keys.Cast<string>().Where(r => ((Hashtable)Global._mobs[r]).ContainsKey(jack.name)));
        Assert.Empty(Engine.Errors);
    }

    // A pumpkin killed on its way blows up once (its death check runs every 0.2 s, its blast takes 0.7 s).
    [Fact]
    public void AKilledPumpkinBlowsUpOnce()
    {
        using var run = Battle("jackpumpkinhead");
        Assert.True(run.WaitUntil(() => GameRun.Mobs().Any(m => m.label == "pumpkin"), 90), "jack throws no pumpkin");
        var pumpkin = GameRun.Mobs().First(m => m.label == "pumpkin");
        // Jack has no card in his way here, so the pumpkin is killed by setting its life to 0.
        pumpkin.life_CUR = 0;
        Assert.True(run.WaitUntil(() => pumpkin.isDead, 5), "the pumpkin does not blow up");
        run.Wait(0.5f);
        // Half a second after death is past two 0.2 s checks but inside the 0.7 s blast, so a
        // second blast would still exist; exactly one fireball explosion object must be there.
        Assert.Single(Engine.All, g => g.name.StartsWith("spells_spellfireball_exp"));
    }

    [Fact]
    public void TheDrummersBonusLastsWhileItLives()
    {
        using var run = Battle("wooddrummer", "lodgemunchkins:2:8", "towermunchkins:2:7");
        // With no drummer the bonus leaves 100 as it is; while a drummer is on the field 100
        // becomes 120, and after its death 100 again.
        Assert.Equal(100, Global.addDamageBonusFromDrummer(100));
        Assert.True(run.WaitUntil(() => Npc("wooddrummer") != null, 60));
        Assert.Equal(120, Global.addDamageBonusFromDrummer(100));
        var drummer = Npc("wooddrummer");
        Assert.True(run.WaitUntil(() => P(drummer).isDead, 120));
        Assert.Equal(100, Global.addDamageBonusFromDrummer(100));
    }

    // Mission 8 (all cards, five rows) with one wave of these NPCs in the "suicide" formation, which sends
    // them to the rows holding cards; the cards "card:row:cell" are built before the wave comes.
    static GameRun Battle(string npcs, params string[] builds)
    {
        // The new wave replaces every wave of entry "7" before the mission opens, so only these
        // NPCs come.
        var run = GameRun.AtMenu(8);
        var wave = new UnityScript.Lang.Array();
        // npcs may name several comma-separated types, all in the one wave, each with wpause "5"
        // and isHuge false.
        foreach (var t in npcs.Split(',')) wave.Push(new Hashtable { { "type", t }, { "formation", "suicide" }, { "isHuge", false }, { "wpause", "5" } });
        ((Hashtable)Global._gameLevels["7"])["waves"] = new UnityScript.Lang.Array(new object[] { wave });
        run.OpenMission(7);
        // The deck always holds managenerator and lodgemunchkins plus each built card; Distinct
        // keeps a card built twice, or one of those two, from being chosen twice.
        run.StartBattle(new[] { "managenerator", "lodgemunchkins" }.Concat(builds.Select(b => b.Split(':')[0])).Distinct().ToArray());
        // Mana is set to 5000 so that cost does not hold back the builds.
        GameRun.SetMana(5000);
        foreach (var b in builds.Select(b => b.Split(':'))) BuildOn(run, b[0], int.Parse(b[1]), int.Parse(b[2]));
        return run;
    }

    static void BuildOn(GameRun run, string card, int row, int cell)
    {
        // The key joins row and cell, e.g. row 2, cell 8 gives "2_8". The build is retried up to
        // 30 times, 0.5 apart, until _towers holds the key.
        string key = row + "_" + cell;
        for (int i = 0; i < 30 && !Global._towers.ContainsKey(key); i++) { run.Build(card, row, cell); run.Wait(0.5f); }
        Assert.True(Global._towers.ContainsKey(key), "no " + card + " on " + key);
    }

    /// <summary>
    /// Finds the first object whose s_NpcParams has this label and a row of 0 or more, or null.
    /// </summary>
    static GameObject Npc(string label) => Engine.All.FirstOrDefault(g => g.GetComponent<s_NpcParams>() is s_NpcParams p && p.label == label && p.row >= 0);
    static s_NpcParams P(GameObject npc) => npc.GetComponent<s_NpcParams>();
    /// <summary>
    /// Looks for the Animation on the child named mesh and throws if the NPC has no such child.
    /// </summary>
    static bool Playing(GameObject npc, string clip) => npc.transform.Find("mesh").GetComponent<Animation>().IsPlaying(clip);
}
