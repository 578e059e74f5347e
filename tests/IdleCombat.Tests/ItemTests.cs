/*
 * Checks the chest inventory, the quick item slot and the loot popup. Tests open the chest and
 * pick an item row by path, where a #2 or #3 suffix picks a later row of the same name. They then
 * use, sell or equip the item and check ChestScript's lists, the hero and the gold. A new game's
 * consumables are three Pep Potions and three Health Potions, shown in that order, and added items
 * follow them.
 */
using UnityEngine;
using Xunit;

public class ItemTests
{
    // A new game, its tutorial closed, with the first tavern hero hired.
    static HeroObject NewGameWithAHero()
    {
        Game.New();
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Hire(1);
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        // Closes the popup the hire leaves, then returns the Guildhall's first hero.
        return GuildHallScript.HeroList()[0];
    }

    [Fact]
    public void TheChestUsesSellsAndEquipsItems()
    {
        HeroObject hero = NewGameWithAHero();
        string oldArmour = hero.armourName;
        ChestScript.Equipment.Add("+2 Cloth Tunic");
        // The gold starts at 100 so the sale below has a known starting point.
        PlayerData.GoldPieces = new IdleNumber(100);

        Game.Run("click MainGameCanvas/Chest ChestScript.ChestClick");
        Game.Run("click InventoryPrefab(Clone)/ConsumablesPanel/Grid/ItemPrefab(Clone) ItemScript.ClickItem");
        Assert.Contains("ItemPopupPrefab(Clone)/textName: Pep Potion", Game.Run("text ItemPopupPrefab(Clone)"));
        Game.Run("click ItemPopupPrefab(Clone) ItemScript.UseItem");
        Assert.Equal(2, ChestScript.consumableItemQuantity("Pep Potion"));
        // Using a Pep Potion from the chest works as the quick slot does: one fewer potion and a
        // 2x boost.
        Assert.Contains("effectText: BOOST: 2X", Game.Run("text MainGameCanvas/effectImage"));

        Game.Run("click InventoryPrefab(Clone)/ConsumablesPanel/Grid/ItemPrefab(Clone)#2 ItemScript.ClickItem");
        Game.Run("click ItemPopupPrefab(Clone) ItemScript.sellItem");
        Assert.Equal(2, ChestScript.consumableItemQuantity("Health Potion"));
        // A Health Potion sells for 25, so 100 becomes 125.
        Assert.Equal(125d, PlayerData.GoldPieces.toDouble());

        Game.Run("click InventoryPrefab(Clone)/EquipmentPanel/Grid/ItemPrefab(Clone) ItemScript.ClickItem");
        Game.Run("click EquipmentPopupPrefab(Clone)/EquipPanel/Grid/HeroEquipPrefab(Clone) HeroEquipScript.Equip");
        Assert.Equal("+2 Cloth Tunic", hero.armourName);
        // Equipping swaps the armour: the tunic leaves the chest and the hero's previous armour
        // takes its place.
        Assert.Equal(new[] { oldArmour }, ChestScript.Equipment);

        // The chest is closed after half a second and checked a second later, once the popup is
        // gone.
        Game.Run("wait 0.5");
        Game.Run("click InventoryPrefab(Clone) DestroyMe.FinishInventoryPopup");
        Game.Run("wait 1");
        Assert.False(ChestScript.IsOpen);
        Assert.Null(GameObject.Find("InventoryPrefab(Clone)"));
    }

    [Fact]
    public void ASoldTrophyPaysAndIsGoneFromTheChest()
    {
        NewGameWithAHero();
        ChestScript.Trophies.Add("Quicksilver Charm");
        PlayerData.GoldPieces = new IdleNumber(0);
        Game.Run("click MainGameCanvas/Chest ChestScript.ChestClick");
        Game.Run("click InventoryPrefab(Clone)/TrophiesPanel/Grid/ItemPrefab(Clone) ItemScript.ClickItem");
        Game.Run("click ItemPopupPrefab(Clone) ItemScript.sellItem");
        Assert.True(PlayerData.GoldPieces.toDouble() > 0);
        Assert.Empty(ChestScript.Trophies);

        Game.Run("wait 0.5");
        Game.Run("click InventoryPrefab(Clone) DestroyMe.FinishInventoryPopup");
        Game.Run("wait 1");
        Game.Run("click MainGameCanvas/Chest ChestScript.ChestClick");
        // Reopened, the chest shows no trophy row, so the sale also changed what it displays.
        Assert.Null(GameObject.Find("InventoryPrefab(Clone)/TrophiesPanel/Grid/ItemPrefab(Clone)"));
    }

    [Fact]
    public void TheQuickSlotUsesTheShownItemAndCyclesThroughTheKinds()
    {
        HeroObject hero = NewGameWithAHero();
        // A new game's slot starts on Pep Potion, with three of them.
        Assert.Contains("quickItemButton/textQuantity: x3", Game.Run("text quickItemButton"));

        Game.Run("click quickItemButton quickItemScript.clickButton");
        Assert.Equal(2, ChestScript.consumableItemQuantity("Pep Potion"));
        Assert.Contains("quickItemButton/textQuantity: x2", Game.Run("text quickItemButton"));

        Game.Run("click quickItemButton quickItemScript.clickNextButton");
        Assert.Equal("Health Potion", quickItemScript.quickItemName);
        hero.maxBaseHealth = new IdleNumber(100);
        hero.currentBaseHealth = new IdleNumber(1);
        Game.Run("click quickItemButton quickItemScript.clickButton");
        // A Health Potion heals the hero by 25, from 1 to 26 of 100, and leaves two.
        Assert.Equal(26d, hero.currentBaseHealth.toDouble());
        Assert.Contains("quickItemButton/textQuantity: x2", Game.Run("text quickItemButton"));

        // The last of a kind used: the slot moves on to what is left, then empties.
        Game.Run("click quickItemButton quickItemScript.clickButton");
        Game.Run("click quickItemButton quickItemScript.clickButton");
        // Two more uses finish the Health Potions, so the slot falls back to the two Pep Potions
        // left.
        Assert.Equal("Pep Potion", quickItemScript.quickItemName);
        Game.Run("click quickItemButton quickItemScript.clickButton");
        Game.Run("click quickItemButton quickItemScript.clickButton");
        // Using both empties the slot, which then shows no quantity. A further click, with nothing
        // left, changes nothing.
        Assert.Equal(string.Empty, quickItemScript.quickItemName);
        Assert.DoesNotContain("textQuantity", Game.Run("text quickItemButton"));
        Game.Run("click quickItemButton quickItemScript.clickButton");
        Assert.Empty(ChestScript.ConsumableItems);
    }

    [Fact]
    public void FireWaterSkipsThirtySecondsOfAFightOnceHoweverManyHeroesTheGuildHas()
    {
        NewGameWithAHero();
        PlayerData.GoldPieces = new IdleNumber(100000);
        // The gold pays for the second hire, so the guild has two heroes when the potion is used.
        Game.Hire(2);
        Game.CloseMessages();
        Game.AcceptQuest(1);
        Game.Run("click QuestList/Grid/QuestPrefab(Clone) QuestScript.emptyQuestButtonClick");
        Game.Run("click HeroSelectorPrefab(Clone) HeroSelectorScript.Click");
        Game.CloseMessages();
        QuestScript quest = Game.Find<QuestScript>("QuestList/Grid/QuestPrefab(Clone)");
        while (quest.currentSegment.dpsMax.toDouble() < 1) Game.Run("wait 1");
        quest.currentSegment.modifiedTimeToComplete = 200; // a long fight
        ChestScript.ConsumableItems.Add("Fire Water");
        ChestScript.ConsumableItems.Add("Fire Water");

        // A 200-second segment leaves room for two 30-second skips.
        float before = quest.timeSinceSegmentChange;
        quickItemScript.quickItemName = "Fire Water";
        Game.Run("click quickItemButton quickItemScript.clickButton");
        // One Fire Water adds 30 seconds to the segment's elapsed time, not 30 per hero.
        Assert.InRange(quest.timeSinceSegmentChange - before, 30f, 31f);

        before = quest.timeSinceSegmentChange;
        Game.Run("click MainGameCanvas/Chest ChestScript.ChestClick");
        // The third consumable row is Fire Water, after Pep Potion and Health Potion.
        Game.Run("click InventoryPrefab(Clone)/ConsumablesPanel/Grid/ItemPrefab(Clone)#3 ItemScript.ClickItem");
        Game.Run("click ItemPopupPrefab(Clone) ItemScript.UseItem");
        Assert.InRange(quest.timeSinceSegmentChange - before, 30f, 31f);
        // Both added bottles are used up.
        Assert.Equal(0, ChestScript.consumableItemQuantity("Fire Water"));
    }

    [Fact]
    public void TrophiesCannotBeUsedAndEquipmentSellsForAQuarter()
    {
        NewGameWithAHero();
        ChestScript.Trophies.Add("Gold Charm");
        ChestScript.Equipment.Add("+1 Dagger");
        PlayerData.GoldPieces = new IdleNumber(0);

        Game.Run("click MainGameCanvas/Chest ChestScript.ChestClick");
        Game.Run("click InventoryPrefab(Clone)/TrophiesPanel/Grid/ItemPrefab(Clone) ItemScript.ClickItem");
        Assert.Contains("textDescription: Adds 1% gold pieces per quest completion.", Game.Run("text ItemPopupPrefab(Clone)"));
        // A trophy's popup has a description but no use button.
        Assert.Null(GameObject.Find("ItemPopupPrefab(Clone)/useButton"));
        Game.Run("click ItemPopupPrefab(Clone) DestroyMe.FinishMeOff");

        Game.Run("click InventoryPrefab(Clone)/EquipmentPanel/Grid/ItemPrefab(Clone) ItemScript.ClickItem");
        // The dagger sells here for 75, while the loot popup in the next test pays an item's full
        // goldValue.
        Assert.Contains("sellButton/Text: Sell: 75", Game.Run("text EquipmentPopupPrefab(Clone)"));
        Game.Run("click EquipmentPopupPrefab(Clone) ItemScript.sellItem");
        Assert.Equal(75d, PlayerData.GoldPieces.toDouble());
        Assert.Empty(ChestScript.Equipment);
        // Selling equipment leaves the trophy alone.
        Assert.Equal(new[] { "Gold Charm" }, ChestScript.Trophies);
    }

    [Fact]
    public void TheLootPopupPutsTheItemInTheChestOrSellsIt()
    {
        Game.New();
        ApothecaryScript.Level = 1;
        ApothecaryScript.SetBuilding();
        ApothecaryScript.itemName = "Skill Potion";
        // With no time left, the apothecary's item is ready to collect.
        ApothecaryScript.secondsToFinishItem = 0;
        Game.Run("click apothecaryImage ApothecaryScript.ClickItem 1");
        Assert.Contains("TreasureChestPopupPrefab(Clone)/textItemName: Skill Potion", Game.Run("text TreasureChestPopupPrefab(Clone)"));
        Game.Run("click TreasureChestPopupPrefab(Clone) TreasureChestScript.ClickItem");
        Assert.Equal(1, ChestScript.consumableItemQuantity("Skill Potion"));
        // Taking the item puts one in the chest and clears POPUP_OPEN.
        Assert.False(TreasureChestScript.POPUP_OPEN);
        Assert.Null(GameObject.Find("TreasureChestPopupPrefab(Clone)"));

        // The mine's treasure is always equipment, which the popup can sell at its full value.
        MineScript.Level = 1;
        MineScript.Silver = new IdleNumber(100);
        MineScript.Gold = new IdleNumber(43);
        PlayerData.GoldPieces = new IdleNumber(0);
        Game.Run("click mineImage MineScript.ClickLevelPanel");
        Game.Run("click MineUpgradePrefab(Clone) MineUpgradeScript.ClickActivate 4");
        string loot = GameObject.Find("TreasureChestPopupPrefab(Clone)").GetComponent<TreasureChestScript>().lootItem;
        Assert.NotEqual("Consumable Item", ChestScript.ItemType(loot));
        Game.Run("click TreasureChestPopupPrefab(Clone) TreasureChestScript.ClickSell");
        // The sale pays goldValue cut to a whole number, and the item never reaches the chest's
        // equipment list.
        Assert.Equal((double)(int)new EquipmentObject(loot).goldValue(), PlayerData.GoldPieces.toDouble());
        Assert.Empty(ChestScript.Equipment);
        Assert.Null(GameObject.Find("TreasureChestPopupPrefab(Clone)"));
    }
}
