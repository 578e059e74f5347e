/*
 * Exercises the guild's buildings through Host command lines and direct writes to their static
 * fields. Construction runs through a Yes/No dialog and a long wait. The apothecaries pick plants,
 * brew and queue potions, and keep recipes. The mine, forest and temple gather metals, food and
 * piety and spend them on timed abilities, and the dojo trains one stat of a hero for gold. Many
 * tests set a level and call SetBuilding instead of building, to reach a state quickly, and large
 * wait steps turn hours of game time into a few hundred frames.
 */
using UnityEngine;
using Xunit;

public class BuildingTests
{
    // A new game with the first tavern hero hired and plenty of gold.
    static HeroObject NewGameWithAHero()
    {
        Game.New();
        Game.Hire(1);
        // A million gold covers most construction and training costs used here; tests that check
        // exact gold set their own amount.
        PlayerData.GoldPieces = new IdleNumber(1000000);
        // The only hero in the list is the one just hired.
        return GuildHallScript.HeroList()[0];
    }

    // Builds the building with its own button and a confirmation, waiting out the construction.
    static void Build(string building, string script, int seconds)
    {
        // The confirmation Yes/No dialog must be answered before any time passes.
        Game.Run("click " + building + " " + script + ".ClickBuild");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        // One extra minute past the construction time, in 60-second frames; for 14400 this is
        // "wait 14460 60", or 241 frames.
        Game.Run("wait " + (seconds + 60) + " 60");
    }

    // Sends the hero to a building through the hero selector.
    static void Assign(string building, string script)
    {
        Game.Run("click " + building + " " + script + ".AddHeroClick");
        // GameObject.Find picks the first hero selector entry, which is the only hero here.
        Game.Run("click HeroSelectorPrefab(Clone) HeroSelectorScript.Click");
    }

    [Fact]
    public void TheApothecaryGrowsPlantsAndBrewsAPotion()
    {
        Game.New();
        PlayerData.GoldPieces = new IdleNumber(10000);
        // The trailing 1 selects the first apothecary; 10000 gold is exactly the 10.0k asked.
        Game.Run("click apothecaryImage ApothecaryScript.ClickBuild 1");
        Assert.Contains("messageText: Start Apothecary construction for 10.0k Gold?", Game.Run("text YesNoDialog(Clone)"));
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        // Two hours plus a minute in 121 frames of 60 seconds.
        Game.Run("wait 7260 60");
        Assert.Equal(1, ApothecaryScript.Level);

        Game.Run("wait 24");
        Game.Run("click plantPanel/PlantPrefab(Clone) PlantScript.Click");
        Game.Run("click plantPanel/PlantPrefab(Clone) PlantScript.Click");
        // The sum over four plant kinds is checked, so the test holds whichever kind the pick
        // gave.
        Assert.Equal(1, ApothecaryScript.numPlant1 + ApothecaryScript.numPlant2 + ApothecaryScript.numPlant3 + ApothecaryScript.numPlant4);

        // Plants are added directly, and the panel must show the new count.
        ApothecaryScript.numPlant2 += 3;
        int plants2 = ApothecaryScript.numPlant2;
        Game.Run("click apothecaryImage ApothecaryScript.ClickLevelPanel 1");
        Assert.Contains("textPlant2: " + plants2, Game.Run("text ApothecaryUpgradePrefab(Clone)"));
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickPlant 2");
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickPlant 2");
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickPlant 2");
        // Three plant-2 picks mixed together make a Pep Potion and use up those three plants.
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickMix");
        Assert.Contains("Your mixture is brewing.", Game.Run("text MainGameCanvas"));
        Assert.Equal("Pep Potion", ApothecaryScript.itemName);
        Assert.Equal(plants2 - 3, ApothecaryScript.numPlant2);

        // With one number the step defaults to FrameTime, so 50 seconds run as 1500 frames.
        Game.Run("wait 50");
        Assert.Contains("itemTimerText: Ready!", Game.Run("text apothecaryImage"));
        // Collecting a brewed potion opens a chest popup, whose ClickItem moves it into the chest.
        Game.Run("click apothecaryImage ApothecaryScript.ClickItem 1");
        Game.Run("click TreasureChestPopupPrefab(Clone) TreasureChestScript.ClickItem");
        Assert.Equal(4, ChestScript.consumableItemQuantity("Pep Potion"));
    }

    [Fact]
    public void TheApothecariesRefuseBadMixturesAndRememberRecipes()
    {
        Game.New();
        ApothecaryScript.Level = 1;
        ApothecaryScript.Level2 = 1;
        // Both apothecaries are made level 1 without construction; SetBuilding is called after the
        // levels are set.
        ApothecaryScript.SetBuilding();
        ApothecaryScript.numPlant3 = 3;
        ApothecaryScript.numPlant5 = 1;
        ApothecaryScript.numPlant6 = 1;
        ApothecaryScript.numPlant7 = 1;

        Game.Run("click apothecaryImage ApothecaryScript.ClickLevelPanel 1");
        // Mixing with nothing picked is refused.
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickMix");
        Assert.Contains("You must include 3 ingredients!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Game.Run("wait 2");
        for (int i = 0; i < 3; i++) Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickPlant 3");
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickMix");
        // Three plant-3 picks ask for a higher level, and the refused mixture keeps its plants.
        Assert.Contains("Your Apothecary is not high enough level for that mixture!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Assert.Equal(3, ApothecaryScript.numPlant3);
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickRecipeButton");
        // Even the refused mixture appears in the recipe list, as its only entry, and the
        // empty-list text is gone.
        Assert.Single(GameObject.Find("PotionRecipePrefab(Clone)/RecipeList/Grid").transform.GetComponentsInChildren<Transform>(), t => t.name == "PotionRecipeItem(Clone)");
        Assert.Null(GameObject.Find("PotionRecipePrefab(Clone)/noPotionsText"));
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickClose");

        // The second apothecary takes the second kind of plants.
        Game.Run("click apothecaryImage2 ApothecaryScript.ClickLevelPanel 2");
        // Indices 1 to 3 on the second apothecary draw plants 5 to 7, as the following sum shows.
        for (int i = 1; i <= 3; i++) Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickPlant " + i);
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickMix");
        Assert.Equal("Minor Elixer", ApothecaryScript.itemName2);
        Assert.Equal(0, ApothecaryScript.numPlant5 + ApothecaryScript.numPlant6 + ApothecaryScript.numPlant7);
        Game.Run("wait 2");
        Game.Run("click apothecaryImage2 ApothecaryScript.ClickLevelPanel 2");
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickMix");
        // While a potion brews, the apothecary refuses another mix.
        Assert.Contains("A potion is already brewing!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickClose");

        Game.Run("click apothecaryImage2 ApothecaryScript.ClickItem 2");
        // Before the brew is done, ClickItem opens no chest popup.
        Assert.Null(GameObject.Find("TreasureChestPopupPrefab(Clone)"));
        Game.Run("wait 60");
        Game.Run("click apothecaryImage2 ApothecaryScript.ClickItem 2");
        Game.Run("click TreasureChestPopupPrefab(Clone) TreasureChestScript.ClickItem");
        Assert.Equal(1, ChestScript.consumableItemQuantity("Minor Elixer"));
    }

    [Fact]
    public void MixAndQueueBrewsUntilTheIngredientsRunOut()
    {
        Game.New();
        ApothecaryScript.Level = 3;
        ApothecaryScript.SetBuilding();
        ApothecaryScript.numPlant2 = 9;
        Game.Run("click apothecaryImage ApothecaryScript.ClickLevelPanel 1");
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickMixAndQueue");
        // Queuing needs a mix made earlier in the same session, so the first attempt is refused
        // and nothing is queued.
        Assert.Contains("You must mix a potion during this session prior to queuing!", Game.Run("text MainGameCanvas"));
        Assert.False(ApothecaryScript.queued);

        for (int i = 0; i < 3; i++) Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickPlant 2");
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickMix");
        Game.Run("click apothecaryImage ApothecaryScript.ClickLevelPanel 1");
        Game.Run("click ApothecaryUpgradePrefab(Clone) ApothecaryUpgradeScript.ClickMixAndQueue");
        // Mixing once and then queuing closes the panel and sets the queue.
        Assert.True(ApothecaryScript.queued);
        Assert.Null(GameObject.Find("ApothecaryUpgradePrefab(Clone)"));

        // Nine plant-2 make three brews of three; the queue then ends, clearing itemName and
        // leaving no plant-2.
        Game.Run("wait 160");
        Assert.Equal(6, ChestScript.consumableItemQuantity("Pep Potion"));
        Assert.Equal(0, ApothecaryScript.numPlant2);
        Assert.False(ApothecaryScript.queued);
        Assert.Equal(string.Empty, ApothecaryScript.itemName);
    }

    [Fact]
    public void TheMineDigsMetalsForItsAbilities()
    {
        HeroObject hero = NewGameWithAHero();
        // Four hours of construction.
        Build("mineImage", "MineScript", 14400);
        Assert.Equal(1, MineScript.Level);
        Game.Run("click mineImage MineScript.AddHeroClick");
        Assert.Contains("textQuestName: Mines, Level 1", Game.Run("text QuestHeroSelectorPrefab(Clone)"));
        Game.Run("click HeroSelectorPrefab(Clone) HeroSelectorScript.Click");
        Assert.Same(hero, MineScript.assignedHero);
        Assert.Equal("Location: Laboring at the Mines", hero.location);

        Game.Run("wait 100");
        // Totals over the four metals are compared, so the check does not depend on which metal
        // each dig gave; a tap adds one more.
        Assert.Equal(10d, MineScript.Copper.toDouble() + MineScript.Iron.toDouble() + MineScript.Silver.toDouble() + MineScript.Gold.toDouble());
        Game.Run("click mineImage MineScript.Tap");
        Assert.Equal(11d, MineScript.Copper.toDouble() + MineScript.Iron.toDouble() + MineScript.Silver.toDouble() + MineScript.Gold.toDouble());

        MineScript.Copper = new IdleNumber(500);
        MineScript.Iron = new IdleNumber(100);
        MineScript.Silver = new IdleNumber(10);
        double strength = hero.Strength().toDouble();
        Game.Run("click mineImage MineScript.ClickLevelPanel");
        // Ability 1 uses up all of the 500 copper, 100 iron and 10 silver and starts a six-hour
        // timer.
        Game.Run("click MineUpgradePrefab(Clone) MineUpgradeScript.ClickActivate 1");
        Assert.Contains("Image/Button/Text: 6h 0s Left", Game.Run("text MineUpgradePrefab(Clone)"));
        Assert.Equal(0d, MineScript.Copper.toDouble() + MineScript.Iron.toDouble() + MineScript.Silver.toDouble());
        // At least statBonus is checked, since other effects may also raise strength.
        Assert.True(hero.Strength().toDouble() >= strength + MineScript.statBonus());
    }

    [Fact]
    public void AHighLevelMineStillDigsSilverBesideGold()
    {
        NewGameWithAHero();
        // Level 13 is set directly and the seed fixed after assignment; 600 seconds in 10-second
        // steps is 60 frames.
        MineScript.Level = 13;
        MineScript.SetBuilding();
        Assign("mineImage", "MineScript");
        PlayerData.Rand = new System.Random(1);
        Game.Run("wait 600 10");
        Assert.True(MineScript.Silver.toDouble() > 0);
        Assert.True(MineScript.Gold.toDouble() > 0);
    }

    [Fact]
    public void TheMineWantsEnoughMetalsAndSendsItsHeroHomeForAnUpgrade()
    {
        HeroObject hero = NewGameWithAHero();
        MineScript.Level = 1;
        MineScript.SetBuilding();
        Assign("mineImage", "MineScript");
        Game.Run("click mineImage MineScript.ClickLevelPanel");
        Game.Run("click MineUpgradePrefab(Clone) MineUpgradeScript.ClickActivate 3");
        // Ability 3 needs gold, which the mine does not have yet, so it does not start.
        Assert.Contains("You do not yet have enough metals!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Assert.False(MineScript.abilityConstructionTimeLeft > 0);

        MineScript.Gold = new IdleNumber(100);
        Game.Run("click MineUpgradePrefab(Clone) MineUpgradeScript.ClickActivate 3");
        Game.Run("wait 2.5");
        // A second activation 2.5 seconds later is refused, leaving 50 of the 100 gold; the first
        // cost 50.
        Game.Run("click MineUpgradePrefab(Clone) MineUpgradeScript.ClickActivate 3");
        Assert.Contains("This ability is already active.", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Assert.Equal(50d, MineScript.Gold.toDouble());

        PlayerData.GoldPieces = new IdleNumber(400000);
        Game.Run("click MineUpgradePrefab(Clone) MineUpgradeScript.ClickUpgrade");
        Assert.Contains("Start Mines construction for 400.0k Gold?", Game.Run("text YesNoDialog(Clone)"));
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        // Starting construction frees the mine's hero and sends them home.
        Assert.Null(MineScript.assignedHero);
        Assert.Equal("Location: Travelling home...", hero.location);
        // The construction ability runs the construction 20% faster: 6 hours are done in 5.
        Game.Run("wait 18060 60");
        Assert.Equal(2, MineScript.Level);
    }

    [Fact]
    public void TheForestHuntsFoodThatSellsForPrestige()
    {
        HeroObject hero = NewGameWithAHero();
        Build("forestImage", "ForestScript", 14400);
        Assert.Equal(1, ForestScript.Level);
        Assign("forestImage", "ForestScript");
        Assert.Same(hero, ForestScript.assignedHero);
        Game.Run("wait 100");
        Game.Run("click forestImage ForestScript.Tap");
        // 100 seconds of hunting and one tap give 11 food.
        Assert.Equal(11d, ForestScript.Food.toDouble());

        ForestScript.Food = new IdleNumber(860);
        Game.Run("click forestImage ForestScript.ClickLevelPanel");
        // The panel offers 100 prestige for food.
        Assert.Contains("textDescription: Sell food to gain 100 Prestige.", Game.Run("text ForestUpgradePrefab(Clone)"));
        Game.Run("click ForestUpgradePrefab(Clone) ForestUpgradeScript.ClickActivate 2");
        Assert.Equal(100d, PlayerData.Prestige.toDouble());
        // Ability 2 trades 850 of the 860 food for 100 prestige, leaving 10.
        Assert.Contains("FoodImage/Text: 10", Game.Run("text ForestUpgradePrefab(Clone)"));
    }

    [Fact]
    public void TheForestAbilitiesHealAndSpeedUpTheHeroes()
    {
        HeroObject hero = NewGameWithAHero();
        ForestScript.Level = 1;
        ForestScript.SetBuilding();
        // 575 food pays for abilities 4 and 3 but not for ability 1 after them.
        ForestScript.Food = new IdleNumber(575);
        hero.maxBaseHealth = new IdleNumber(100);
        hero.currentBaseHealth = new IdleNumber(10);
        double speed = hero.Speed().toDouble();

        Game.Run("click forestImage ForestScript.ClickLevelPanel");
        Game.Run("click ForestUpgradePrefab(Clone) ForestUpgradeScript.ClickActivate 4");
        // Ability 4 heals 5 of the hero's 100 maximum health, from 10 to 15.
        Assert.Equal(15d, hero.currentBaseHealth.toDouble());
        Game.Run("click ForestUpgradePrefab(Clone) ForestUpgradeScript.ClickActivate 3");
        Assert.True(hero.Speed().toDouble() >= speed + ForestScript.statBonus());
        // Just under six hours, 21600 seconds, is left on the stat boost.
        Assert.True(ForestScript.abilityStatsTimeLeft > 21500);
        Game.Run("click ForestUpgradePrefab(Clone) ForestUpgradeScript.ClickActivate 1");
        Assert.Contains("You do not yet have enough food!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        // The refused ability leaves its timer at zero.
        Assert.Equal(0f, ForestScript.abilityRegenLeft);
    }

    [Fact]
    public void TheTemplePraysForPietyThatSharpensWits()
    {
        HeroObject hero = NewGameWithAHero();
        Build("templeImage", "TempleScript", 14400);
        Assert.Equal(1, TempleScript.Level);
        Assign("templeImage", "TempleScript");
        Assert.Equal("Location: Praying to the Gods", hero.location);
        Game.Run("wait 100");
        Game.Run("click templeImage TempleScript.Tap");
        // 100 seconds of prayer and one tap give 11 piety.
        Assert.Equal(11d, TempleScript.Piety.toDouble());

        TempleScript.Piety = new IdleNumber(130);
        double wits = hero.Intelligence().toDouble();
        Game.Run("click templeImage TempleScript.ClickLevelPanel");
        Game.Run("click TempleUpgradePrefab(Clone) TempleUpgradeScript.ClickActivate 1");
        Assert.True(hero.Intelligence().toDouble() >= wits + TempleScript.statBonus());
        // Ability 1 costs 120 of the 130 piety, leaving 10, which is too little for ability 2.
        Assert.Contains("PietyImage/Text: 10", Game.Run("text TempleUpgradePrefab(Clone)"));
        Game.Run("click TempleUpgradePrefab(Clone) TempleUpgradeScript.ClickActivate 2");
        Assert.Contains("You do not yet have enough Piety!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Assert.False(TempleScript.abilityBoostTimeLeft > 0);
    }

    [Fact]
    public void TheDojoTrainsAHeroForAnHour()
    {
        HeroObject hero = NewGameWithAHero();
        // 600000 gold pays for construction and then exactly one 100.0k training, so building
        // costs 500000.
        PlayerData.GoldPieces = new IdleNumber(600000);
        // Eight hours of construction.
        Build("trainingGrounds", "DojoScript", 28800);
        Assert.Equal(1, DojoScript.level);
        Game.Run("click trainingGrounds DojoScript.ClickLevelButton");
        Game.Run("click DojoUpgradePrefab(Clone) DojoUpgradeScript.tapStat Speed");
        Assert.Contains("textCurrentlyTraining: Currently Training: Speed", Game.Run("text DojoUpgradePrefab(Clone)"));
        Game.Run("click DojoUpgradePrefab(Clone) DojoUpgradeScript.ClickClose");

        double speed = hero.baseSpeed.toDouble();
        Game.Run("click trainingGrounds DojoScript.AddHeroClick");
        Assert.Contains("textRecommended: Training Speed Costs 100.0k Gold.", Game.Run("text QuestHeroSelectorPrefab(Clone)"));
        Game.Run("click HeroSelectorPrefab(Clone) HeroSelectorScript.Click");
        // Training is paid when the hero is picked, leaving no gold.
        Assert.Equal(0d, PlayerData.GoldPieces.toDouble());
        Assert.Equal("Location: Training at the Dojo", hero.location);

        // 361 frames of 10 seconds cover the hour; the trained stat gains 12, and the hero is
        // released afterwards.
        Game.Run("wait 3601 10");
        Assert.Equal(speed + 12, hero.baseSpeed.toDouble());
        Assert.Null(DojoScript.assignedHero);
        Assert.NotEqual("Location: Training at the Dojo", hero.location);
    }

    [Fact]
    public void TheDojoChargesForTrainingAndUpgrades()
    {
        HeroObject hero = NewGameWithAHero();
        DojoScript.level = 1;
        DojoScript.SetBuilding();
        // One gold short of the 100.0k training cost, so the hero is not assigned and the gold is
        // untouched.
        PlayerData.GoldPieces = new IdleNumber(99999);
        Game.Run("click trainingGrounds DojoScript.AddHeroClick");
        Game.Run("click HeroSelectorPrefab(Clone) HeroSelectorScript.Click");
        Assert.Contains("You do not have enough gold!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Assert.Null(DojoScript.assignedHero);
        Assert.Equal(99999d, PlayerData.GoldPieces.toDouble());
        // Closes the hero selector left open by the refusal.
        Game.Run("click QuestHeroSelectorPrefab(Clone) QuestHeroSelectorScript.Close");

        PlayerData.GoldPieces = new IdleNumber(2100000);
        Game.Run("click trainingGrounds DojoScript.ClickLevelButton");
        Game.Run("click DojoUpgradePrefab(Clone) DojoUpgradeScript.tapStat Health");
        Game.Run("click DojoUpgradePrefab(Clone) DojoUpgradeScript.ClickUpgrade");
        Game.Run("click YesNoDialog(Clone) YesNoScript.ClickYes");
        Assert.True(DojoScript.UnderConstruction);
        // The upgrade takes 2000000 of the 2100000 gold, leaving 100000.
        Assert.Equal(100000d, PlayerData.GoldPieces.toDouble());
        // Ten hours of construction plus a minute.
        Game.Run("wait 36060 60");
        Assert.Equal(2, DojoScript.level);

        double health = hero.maxBaseHealth.toDouble();
        PlayerData.GoldPieces = new IdleNumber(450000);
        Assign("trainingGrounds", "DojoScript");
        // At level 2 health training takes all 450000 gold and adds 21 maximum health.
        Assert.Equal(0d, PlayerData.GoldPieces.toDouble());
        Game.Run("wait 3601 10");
        Assert.Equal(health + 21, hero.maxBaseHealth.toDouble());
    }
}
