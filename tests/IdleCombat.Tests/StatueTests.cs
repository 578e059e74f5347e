/*
 * Builds statues through ClickBuild and the yes/no dialog, waits out construction, and checks each
 * type's effect. Gold and prestige grow by boostPerTick on each tick, while a stats statue raises
 * a hero's Strength by it. It also checks refusals when gold is short or a build is under way.
 * Level, type and boost must survive leaving to the title and starting again.
 */
using UnityEngine;
using Xunit;

public class StatueTests
{
    [Fact]
    public void AStatueIsBuiltThenBoostsGoldAndAStatsStatueRaisesStrength()
    {
        Game.New();
        Game.Hire(1);
        HeroObject hero = GuildHallScript.bedroom1Hero;
        // 200,000 gold covers the 50.0k statue with 150,000 left, which is asserted after
        // ClickYes.
        PlayerData.GoldPieces = new IdleNumber(200000);

        // The number after ClickBuild picks the type: 1 here raises gold, 2 prestige, 3 Strength.
        Game.Run("click statueImage1 StatueScript.ClickBuild 1");
        Assert.Contains("Start Statue construction for 50.0k Gold?", Game.Run("text YesNoDialog(Clone)"));
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Assert.Equal(150000d, PlayerData.GoldPieces.toDouble());
        Game.Run("wait 3600 60");
        StatueScript statue = Game.Find<StatueScript>("statueImage1");
        Assert.Equal(1, statue.level);
        Assert.Contains("statueImage1/levelPanel/levelButton/Text: 1", Game.Run("text statueImage1"));
        double gold = PlayerData.GoldPieces.toDouble();
        Game.Run("wait 60 60");
        // Over this wait the gold rises by exactly twelve boostPerTick; for example, a boost of 5
        // would add 60.
        Assert.Equal(gold + 12 * statue.boostPerTick.toDouble(), PlayerData.GoldPieces.toDouble());
        Assert.True(statue.boostPerTick.toDouble() > 0);

        double strength = hero.Strength().toDouble();
        Game.Run("click statueImage2 StatueScript.ClickBuild 3");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Game.Run("wait 3600 60");
        StatueScript stats = Game.Find<StatueScript>("statueImage2");
        Assert.Equal(1, stats.level);
        // Right after construction the hero's Strength is up by one boostPerTick.
        Assert.Equal(strength + stats.boostPerTick.toDouble(), hero.Strength().toDouble());
        Assert.True(stats.boostPerTick.toDouble() > 0);
    }

    [Fact]
    public void AStatueIsRefusedWithoutGoldAndWhileItIsBuilt()
    {
        Game.New();
        Game.Run("click statueImage1 StatueScript.ClickBuild 1");
        // With a new game's 200 gold the build is refused with a message and no dialog.
        Assert.Contains("You do not have enough gold!", Game.Run("text PopupMessage(Clone)"));
        Assert.Null(GameObject.Find("YesNoDialog(Clone)"));

        PlayerData.GoldPieces = new IdleNumber(120000);
        Game.Run("click statueImage1 StatueScript.ClickBuild 1");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        // A second ClickBuild while the first build runs opens no dialog, so 120,000 less one
        // 50,000 build leaves 70,000.
        Game.Run("click statueImage1 StatueScript.ClickBuild 1");
        Assert.Null(GameObject.Find("YesNoDialog(Clone)"));
        Assert.Equal(70000d, PlayerData.GoldPieces.toDouble());
    }

    [Fact]
    public void APrestigeStatueAddsPrestigeAndKeepsItsLevelAndTypeAcrossAReload()
    {
        Game.New();
        PlayerData.GoldPieces = new IdleNumber(50000);
        Game.Run("click statueImage2 StatueScript.ClickBuild 2");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Game.Run("wait 3600 60");
        IdleNumber boost = Game.Find<StatueScript>("statueImage2").boostPerTick;
        double prestige = PlayerData.Prestige.toDouble();
        Game.Run("wait 60 60");
        Assert.Equal(prestige + 12 * boost.toDouble(), PlayerData.Prestige.toDouble());
        Assert.True(boost.toDouble() > 0);

        // Escape returns to the title, and start loads the game again from its save folder.
        Game.Run("key Escape");
        Game.Run("click TitleCanvas/startButton LoadOnClick.LoadScene 1");
        Game.Run("wait 1");
        StatueScript statue = Game.Find<StatueScript>("statueImage2");
        Assert.Equal(1, statue.level);
        Assert.Equal(StatueScript.TYPE_PRESTIGE, statue.type);
        Assert.Equal(boost.toDouble(), statue.boostPerTick.toDouble());
    }
}
