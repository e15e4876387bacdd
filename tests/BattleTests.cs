using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void ATowerIsBuiltOnAClickedTile()
    {
        using var run = new GameRun(boot: false);
        run.SaveProfile("Dorothy", 2);
        run.Boot();
        run.ToMainMenu();
        run.OpenMission(0);
        run.StartBattle("managenerator", "lodgemunchkins");
        run.Wait(1);
        int mana = Global._system_manacount;
        run.Build("lodgemunchkins", 2, 3);
        Assert.True(Global._towers.ContainsKey("2_3"), string.Join(" ", Engine.Errors));
        Assert.Equal(mana - 50, Global._system_manacount);
    }
}
