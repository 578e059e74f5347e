/*
 * Drives building construction through the game's click, text and wait commands, and checks
 * PlayerData and the shown labels after each step. Each test starts from Game.New and sets gold,
 * gems or the builder level directly. It then opens a building's build or upgrade popup and
 * confirms it in the yes/no dialog. Finally it lets time pass so the builder's timer can run out.
 * Together the tests cover the paid upgrade of the builders' hut, refusals for too little gold or
 * no free builder, the hut's top level, and rushing a construction with gems.
 */
using UnityEngine;
using Xunit;

public class ConstructionTests
{
    [Fact]
    public void TheBuildersHutIsUpgradedToASecondBuilder()
    {
        Game.New();
        // This is exactly the hut's 10.0k upgrade cost, so the gold falls to zero once the
        // construction starts.
        PlayerData.GoldPieces = new IdleNumber(10000);
        Game.Run("click buildersImage BuildersScript.ClickLevelButton");
        string popup = Game.Run("text BuildersUpgradePrefab(Clone)");
        Assert.Contains("textBuilderCount: Builders: 1", popup);
        Assert.Contains("textGoldCost: Gold Cost: 10.0k", popup);
        Game.Run("click BuildersUpgradePrefab(Clone) BuildersScript.ClickUpgradeButton");
        Assert.Contains("messageText: Start Builders construction for 10.0k Gold?", Game.Run("text YesNoDialog(Clone)"));
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Assert.Equal(0d, PlayerData.GoldPieces.toDouble());
        Assert.Contains("ConstructionPrefab(Clone)/textTimeLeft: 9m 59s", Game.Run("text buildersImage"));
        // The count reads 0 / 1 because the only builder is now busy on the hut.
        Assert.Contains("builderCountPanel/Text: 0 / 1", Game.Run("text builderCountPanel"));

        // The timer showed 9m 59s, so 600 seconds of waiting lets the build finish. The finished
        // upgrade raises the level to 2, and both builders are free again.
        Game.Run("wait 600 10");
        Assert.Equal(2, PlayerData.builderLevel);
        Assert.Contains("buildersLevelButton/Text: 2", Game.Run("text buildersImage"));
        Assert.Contains("builderCountPanel/Text: 2 / 2", Game.Run("text builderCountPanel"));
        Assert.Contains("Building Construction Completed!!", Game.Run("text MainGameCanvas/BigTextPrefab(Clone)"));
    }

    [Fact]
    public void AConstructionNeedsTheGoldAndAFreeBuilder()
    {
        Game.New();
        PlayerData.GoldPieces = new IdleNumber(3000);
        Game.Run("click marketplaceImage MarketScript.ClickBuildButton");
        // The gold is lowered after the dialog has opened, so the check that refuses is the one
        // made on Yes. Nothing is queued in builderTimes and no gold is taken.
        PlayerData.GoldPieces = new IdleNumber(400);
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Assert.Contains("You need to earn some more gold, first!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Assert.Empty(PlayerData.builderTimes);
        Assert.Equal(400d, PlayerData.GoldPieces.toDouble());

        PlayerData.GoldPieces = new IdleNumber(3000);
        Game.Run("wait 2");
        Game.Run("click marketplaceImage MarketScript.ClickBuildButton");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        // At builder level 1 the single builder is busy on the marketplace, so the blacksmith
        // request is turned down.
        Game.Run("click blacksmithImage BlacksmithScript.ClickBuildButton");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Assert.Contains("No builders are available!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Assert.Equal(new[] { "marketplace" }, PlayerData.builderLocation);
        Assert.False(BlacksmithScript.UnderConstruction);
        // Only the marketplace was paid for: 3000 less its cost leaves 2500, and the blacksmith's
        // refusal took nothing.
        Assert.Equal(2500d, PlayerData.GoldPieces.toDouble());

        // The builders' hut has four levels at most.
        PlayerData.builderLevel = 4;
        Game.Run("click buildersImage BuildersScript.ClickLevelButton");
        // At level 4 the popup marks the count as Max and has no upgrade button at all.
        Assert.Contains("textBuilderCount: Builders: 4 (Max)", Game.Run("text BuildersUpgradePrefab(Clone)"));
        Assert.Null(GameObject.Find("BuildersUpgradePrefab(Clone)/upgradeButton"));
    }

    [Fact]
    public void GemsRushAConstructionEvenAfterAnEarlierOneFinished()
    {
        Game.New();
        // Closes the two popups a new game opens with.
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        // Two builders let the marketplace and the blacksmith be built at the same time.
        PlayerData.builderLevel = 2;
        PlayerData.GoldPieces = new IdleNumber(13000);
        PlayerData.Gems = new IdleNumber(20);
        Game.Run("click marketplaceImage MarketScript.ClickBuildButton");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Game.Run("click blacksmithImage BlacksmithScript.ClickBuildButton");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        // After 301 seconds the marketplace has reached level 1 while the blacksmith is still
        // being built. The rush below therefore targets a construction that is no longer the first
        // one started.
        Game.Run("wait 301 10");
        Assert.Equal(1, MarketScript.MarketLevel);

        Game.Run("click blacksmithImage/levelPanel/ConstructionPrefab(Clone) GemScript.ClickObjectButton Construction");
        string offer = Game.Run("text GemUsePrefab(Clone)");
        // The offer costs 12 gems, and 20 less 12 leaves the 8 checked below.
        Assert.Contains("getGemsButton/Text: 12 Gems", offer);
        Assert.Contains("remaining!\\nRush building construction?", offer);
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickUseGems");
        // One more second lets the rushed construction complete, raising the blacksmith to level
        // 1.
        Game.Run("wait 1");
        Assert.Equal(8d, PlayerData.Gems.toDouble());
        Assert.Equal(1, BlacksmithScript.Level);

        // Not enough gems: the store opens and the construction goes on.
        Game.Run("click apothecaryImage ApothecaryScript.ClickBuild 1");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Game.Run("click apothecaryImage/levelPanel/ConstructionPrefab(Clone) GemScript.ClickObjectButton Construction");
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickUseGems");
        Assert.Contains("You don't have enough gems!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Assert.NotNull(GameObject.Find("GemStorePrefab(Clone)"));
        Assert.Equal(8d, PlayerData.Gems.toDouble());
        // The apothecary's timer is still above 7000, so the refused rush took no time off it.
        Assert.True(PlayerData.builderTimes[0] > 7000);
    }
}
