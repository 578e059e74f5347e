/*
 * Drives the marketplace and the blacksmith from construction through trading to their first
 * upgrade. Gold is set directly before each step, and the asserts trace it down to the value each
 * purchase or build should leave. Waits let build and upgrade timers run, and shop slots are
 * filled through MarketScript.SetInventory. The tests check the refusal paths as well: too little
 * gold opens no confirmation dialog, and the item or equipment stays where it was.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void TheMarketIsBuiltRestocksAndSellsItsWares()
    {
        Game.New();
        PlayerData.GoldPieces = new IdleNumber(1800);
        Game.Run("click marketplaceImage MarketScript.ClickBuildButton");
        Assert.Contains("messageText: Start Marketplace construction for 500 Gold?", Game.Run("text YesNoDialog(Clone)"));
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Game.Run("wait 300 10");
        // Building costs 500, and 300 seconds of waiting complete level 1.
        Assert.Equal(1, MarketScript.MarketLevel);
        Assert.Contains("levelButton/Text: 1", Game.Run("text marketplaceImage"));

        Game.Run("wait 11");
        Assert.NotEqual(string.Empty, MarketScript.item1Name);
        // Eleven more seconds stock the shelves and start the nine-minute restock timer.
        Assert.Contains("timerText: New: 9m", Game.Run("text marketplaceImage"));

        MarketScript.SetInventory("Skill Potion", "+1 Dagger", "Pep Potion");
        // A short wait lets the panels redraw with the items just placed.
        Game.Run("wait 0.1");
        Game.Run("click marketplaceImage/itemPanel1/ItemPrefab(Clone) ItemScript.ClickItem");
        Assert.Contains("useButton/Text: Buy: 900", Game.Run("text ItemPopupPrefab(Clone)"));
        Game.Run("click ItemPopupPrefab(Clone) ItemScript.UseItem");
        Game.Run("click marketplaceImage/itemPanel2/ItemPrefab(Clone) ItemScript.ClickItem");
        // Equipment opens its own popup, whose sell button is labelled as a purchase in the
        // market.
        Assert.Contains("sellButton/Text: Buy: 300", Game.Run("text EquipmentPopupPrefab(Clone)"));
        Game.Run("click EquipmentPopupPrefab(Clone) ItemScript.sellItem");

        Assert.Equal(1, ChestScript.consumableItemQuantity("Skill Potion"));
        Assert.Equal(new[] { "+1 Dagger" }, ChestScript.Equipment);
        // 1800 gold minus 500 for the build, 900 for the potion and 300 for the dagger leaves 100.
        // The sold slots drop their price labels, while the third slot still shows its price.
        Assert.Equal(100d, PlayerData.GoldPieces.toDouble());
        string shop = Game.Run("text marketplaceImage");
        Assert.DoesNotContain("item1CostText", shop);
        Assert.DoesNotContain("item2CostText", shop);
        Assert.Contains("item3CostText: 100", shop);
    }

    [Fact]
    public void TheMarketRefusesWhatThePlayerCannotPayAndUpgrades()
    {
        Game.New();
        PlayerData.GoldPieces = new IdleNumber(499);
        Game.Run("click marketplaceImage MarketScript.ClickBuildButton");
        Assert.Null(GameObject.Find("YesNoDialog(Clone)"));
        // 499 gold is one short of the 500 build price, so a message appears and no confirmation
        // dialog opens.
        Assert.Contains("You do not have enough gold!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));

        MarketScript.MarketLevel = 1;
        MarketScript.setBuilding();
        MarketScript.SetInventory("Pep Potion", "Fire Water", "Dagger");
        Game.Run("click marketplaceImage/itemPanel2/ItemPrefab(Clone) ItemScript.ClickItem");
        Game.Run("click ItemPopupPrefab(Clone) ItemScript.UseItem");
        Assert.Equal(0, ChestScript.consumableItemQuantity("Fire Water"));
        Assert.Equal(499d, PlayerData.GoldPieces.toDouble());
        // The unaffordable Fire Water is not added, gold stays at 499, and its popup stays open.
        Assert.NotNull(GameObject.Find("ItemPopupPrefab(Clone)"));
        Game.Run("click ItemPopupPrefab(Clone) DestroyMe.FinishMeOff");

        Game.Run("click marketplaceImage MarketScript.LevelButtonClick");
        string popup = Game.Run("text MarketUpgradePrefab(Clone)");
        Assert.Contains("textMarketLevel: Market, Level 1", popup);
        Assert.Contains("textGoldCost: 5.0k", popup);
        Assert.Contains("textBuildTime: 30m", popup);
        Game.Run("click MarketUpgradePrefab(Clone) MarketScript.ClickUpgradeButton");
        // Without 5000 gold the upgrade opens no confirmation dialog.
        Assert.Null(GameObject.Find("YesNoDialog(Clone)"));

        PlayerData.GoldPieces = new IdleNumber(5000);
        Game.Run("click MarketUpgradePrefab(Clone) MarketScript.ClickUpgradeButton");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Assert.True(MarketScript.UnderConstruction);
        Assert.Equal(0d, PlayerData.GoldPieces.toDouble());
        Game.Run("wait 1740 60");
        Assert.True(MarketScript.UnderConstruction);
        Game.Run("wait 120 60");
        Assert.Equal(2, MarketScript.MarketLevel);
        // The 30-minute build is 1800 seconds: the market is still building at 1740 seconds and
        // done by 1860.
        Assert.False(MarketScript.UnderConstruction);
    }

    [Fact]
    public void TheBlacksmithUpgradesAnItemOverTime()
    {
        Game.New();
        PlayerData.GoldPieces = new IdleNumber(2512);
        ChestScript.Equipment.Add("Dagger");
        ChestScript.Equipment.Add("+5 Leather Armour");
        Game.Run("click blacksmithImage BlacksmithScript.ClickBuildButton");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Game.Run("wait 7260 60");
        Assert.Equal(1, BlacksmithScript.Level);

        Game.Run("click blacksmithImage BlacksmithScript.AddItemClick");
        string list = Game.Run("text BlacksmithSelectorPrefab(Clone)");
        Assert.Contains("itemName: Dagger", list);
        // The asserts imply 2512 gold less the build price leaves exactly the 12 that this upgrade
        // costs, so gold reaches zero.
        Assert.Contains("textGoldCost: 12", list);
        // The +5 armour is left out of the list offered at this level.
        Assert.DoesNotContain("Leather Armour", list);
        Game.Run("click BlacksmithSelectorPrefab(Clone)/ItemList/Grid/ItemSelectorPrefab(Clone) ItemUpgradeScript.ClickToUpgrade");
        Assert.Equal(0d, PlayerData.GoldPieces.toDouble());
        // The chosen item leaves Equipment while the blacksmith works on it.
        Assert.Equal(new[] { "+5 Leather Armour" }, ChestScript.Equipment);
        Assert.Null(GameObject.Find("BlacksmithSelectorPrefab(Clone)"));

        Game.Run("wait 10");
        Assert.Contains("itemTimerText: Ready!", Game.Run("text blacksmithImage"));
        Game.Run("click blacksmithImage BlacksmithScript.TakeItem");
        Assert.Contains("textItemName: +1 Dagger", Game.Run("text TreasureChestPopupPrefab(Clone)"));
        Game.Run("click TreasureChestPopupPrefab(Clone) TreasureChestScript.ClickItem");
        Assert.Equal(new[] { "+5 Leather Armour", "+1 Dagger" }, ChestScript.Equipment);
        // Taking the finished item appends it to Equipment and clears the blacksmith's slot.
        Assert.Equal(string.Empty, BlacksmithScript.itemName);
    }

    [Fact]
    public void TheBlacksmithWaitsForTheTimerAndTheGoldAndUpgradesItsShop()
    {
        Game.New();
        BlacksmithScript.Level = 1;
        BlacksmithScript.setBuilding();
        ChestScript.Equipment.Add("+2 Dagger");
        PlayerData.GoldPieces = new IdleNumber(0);
        Game.Run("click blacksmithImage BlacksmithScript.AddItemClick");
        Game.Run("click ItemSelectorPrefab(Clone) ItemUpgradeScript.ClickToUpgrade");
        Assert.Contains("You do not have enough gold!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        // With no gold, the upgrade is refused and the dagger stays in Equipment.
        Assert.Equal(new[] { "+2 Dagger" }, ChestScript.Equipment);
        Game.Run("click BlacksmithSelectorPrefab(Clone) DestroyMe.FinishBlacksmithPopup");

        PlayerData.GoldPieces = new IdleNumber(100);
        Game.Run("click blacksmithImage BlacksmithScript.AddItemClick");
        Game.Run("click ItemSelectorPrefab(Clone) ItemUpgradeScript.ClickToUpgrade");
        Game.Run("wait 60");
        Game.Run("click blacksmithImage BlacksmithScript.TakeItem");
        Assert.Null(GameObject.Find("TreasureChestPopupPrefab(Clone)"));
        // After sixty seconds the upgrade is not yet ready: TakeItem opens nothing and the slot
        // still holds the dagger.
        Assert.Equal("+2 Dagger", BlacksmithScript.itemName);
        Game.Run("wait 200 10");
        Game.Run("click blacksmithImage BlacksmithScript.TakeItem");
        Assert.Contains("textItemName: +3 Dagger", Game.Run("text TreasureChestPopupPrefab(Clone)"));
        // The popup for a finished upgrade offers no sell button.
        Assert.Null(GameObject.Find("TreasureChestPopupPrefab(Clone)/sellButton"));
        Game.Run("click TreasureChestPopupPrefab(Clone) TreasureChestScript.ClickItem");

        PlayerData.GoldPieces = new IdleNumber(27500);
        Game.Run("click blacksmithImage BlacksmithScript.LevelButtonClick");
        Assert.Contains("textMaximumUpgrade: Maximum Upgrade: +5", Game.Run("text BlacksmithUpgradePrefab(Clone)"));
        Game.Run("click BlacksmithUpgradePrefab(Clone) BlacksmithUpgradeScript.ClickUpgradeButton");
        // The upgrade panel closes before the confirmation dialog is answered.
        Assert.Null(GameObject.Find("BlacksmithUpgradePrefab(Clone)"));
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Assert.Equal(0d, PlayerData.GoldPieces.toDouble());
        Game.Run("wait 10860 60");
        // 27500 gold is the exact price, leaving zero, and 10860 seconds (three hours and one
        // minute) are enough to finish level 2.
        Assert.Equal(2, BlacksmithScript.Level);
    }
}
