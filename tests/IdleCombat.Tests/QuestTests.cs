/*
 * Exercises a quest worked by one hero: taps that speed it up, rounds that pay gold and Prestige
 * and raise the quest level, the advancement lock, removing the hero, treasure, knock-outs, gem
 * revives and level-ups. Most tests start from SendAHero, which returns the QuestScript of the
 * first quest card. They then change that script, its current segment or the hero's fields
 * directly, and advance the game clock with wait commands before checking state and the text dump.
 */
using UnityEngine;
using Xunit;

public class QuestTests
{
    /// <summary>
    /// Scene path of the first quest card in the quest grid; the second accepted quest is reached
    /// by appending "#2" to it.
    /// </summary>
    const string Quest = "QuestList/Grid/QuestPrefab(Clone)";

    // A new game: the first tavern hero hired, the first tavern quest accepted and the hero sent on it (resting done); chance made repeatable.
    static QuestScript SendAHero()
    {
        Game.New();
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Hire(1);
        Game.AcceptQuest(1);
        Game.Run("click " + Quest + " QuestScript.emptyQuestButtonClick");
        Game.Run("click QuestHeroSelectorPrefab(Clone)/HeroList/HeroGrid/HeroSelectorPrefab(Clone) HeroSelectorScript.Click");
        Game.CloseMessages();
        PlayerData.Rand = new System.Random(1);
        Game.Run("wait 2");
        return Game.Find<QuestScript>(Quest);
    }

    [Fact]
    public void TapsSpeedTheQuestAndARoundPaysAndRaisesItsLevel()
    {
        QuestScript quest = SendAHero();
        float before = quest.timeSinceStart;
        Game.Run("tap " + Quest);
        Assert.Contains("Text: +0.2s", Game.Run("text " + Quest + "/IdleTapPrefab(Clone)"));
        // A tap adds 0.2 s to the quest clock on top of the frame it runs in; the 0.001 allowance
        // absorbs float rounding in that sum.
        Assert.True(quest.timeSinceStart - before >= 0.2f + Host.FrameTime - 0.001f);

        Game.Run("wait 240 1");
        Assert.True(PlayerData.GoldPieces.toDouble() > 140);
        Assert.True(PlayerData.Prestige.toDouble() >= 1);
        // The card's counter text must show questLevel followed by a dot, so the label and the
        // field cannot drift apart.
        Assert.Contains("textCount: " + quest.questLevel + ".", Game.Run("text " + Quest));
        Assert.True(quest.questLevel >= 2);
    }

    [Fact]
    public void ALockedQuestKeepsItsLevelAndARemovedHeroStopsIt()
    {
        QuestScript quest = SendAHero();
        // Flee toggles the advancement lock; the second Flee further down clears it again.
        Game.Run("click " + Quest + " QuestScript.Flee");
        Assert.Contains("Quest Advancement Locked!", Game.Run("text " + Quest + "/HeroPrefab(Clone)"));
        Game.Run("wait 240 1");
        Assert.True(PlayerData.GoldPieces.toDouble() > 140);
        // While locked, rounds still pay (the gold check above), but the level stays at 1.
        Assert.Equal(1, quest.questLevel);
        Game.Run("click " + Quest + " QuestScript.Flee");
        Assert.Contains("Quest Advancement Unlocked!", Game.Run("text " + Quest + "/HeroPrefab(Clone)"));

        Game.Run("click " + Quest + " QuestScript.RemoveHero");
        Assert.Contains("progressText: Waiting for an adventurer...", Game.Run("text " + Quest));
        Assert.Null(quest.heroObject);
        double gold = PlayerData.GoldPieces.toDouble();
        Game.Run("wait 240 1");
        // With the hero removed, four more minutes change nothing, so no round runs on an empty
        // quest.
        Assert.Equal(gold, PlayerData.GoldPieces.toDouble());
    }

    [Fact]
    public void ARemovedHeroComesHomeAcrossAReloadAndCanBeSentAgain()
    {
        SendAHero();
        Game.Run("click " + Quest + " QuestScript.RemoveHero");
        Game.Run("key Escape");
        Game.Run("click TitleCanvas/startButton LoadOnClick.LoadScene 1");
        Game.Run("wait 120 1");
        Game.CloseMessages();
        QuestScript quest = Game.Find<QuestScript>(Quest);
        HeroObject hero = GuildHallScript.bedroom1Hero;
        // The hero removed before the save comes back in the guild hall after the reload rather
        // than staying on the quest.
        Assert.Equal("Location: Guildhall", hero.location);

        Game.Run("click " + Quest + " QuestScript.QuestClick");
        // The quest itself survives the reload: its popup still offers Abandon Quest even with no
        // hero on it.
        Assert.Contains("Button/Text: Abandon Quest", Game.Run("text QuestPopupPrefab(Clone)"));
        Game.Run("click QuestPopupPrefab(Clone) QuestPopupScript.CloseButtonClick");
        Game.Run("click " + Quest + " QuestScript.emptyQuestButtonClick");
        Game.Run("click QuestHeroSelectorPrefab(Clone)/HeroList/HeroGrid/HeroSelectorPrefab(Clone) HeroSelectorScript.Click");
        Assert.Same(hero, quest.heroObject);
        // Reassigning seats the very same HeroObject and reparents it under the quest card's
        // transform.
        Assert.Equal(quest.transform, hero.transform.parent);
    }

    [Fact]
    public void ATreasureOnlyOpensOnceFoundAndEveryTenthLevelFindsOne()
    {
        QuestScript quest = SendAHero();
        Game.Run("click " + Quest + " QuestScript.ClickTreasure");
        // Before any treasure has been found, ClickTreasure opens nothing.
        Assert.Null(GameObject.Find("TreasureChestPopupPrefab(Clone)"));

        PlayerData.Prestige = new IdleNumber(100000);
        quest.SetLevel(10);
        quest.SetHero(false, false);
        Game.Run("wait 30 1");
        // Starting from level 10 with the hero reseated through SetHero, thirty seconds finish a
        // round and reach level 11, and that advance is what makes the chest clickable below.
        Assert.Equal(11, quest.questLevel);
        Game.Run("click " + Quest + " QuestScript.ClickTreasure");
        Assert.NotNull(GameObject.Find("TreasureChestPopupPrefab(Clone)"));
    }

    [Fact]
    public void AKnockedOutHeroRecoversSoonerForGems()
    {
        QuestScript quest = SendAHero();
        HeroObject hero = quest.heroObject;
        quest.currentSegment.minDamageChance = 1;
        // A minimum-damage chance of 1 with a minimum DPS of 1000 knocks the level-1 hero out
        // within a single second.
        quest.currentSegment.dpsMin = new IdleNumber(1000);
        Game.Run("wait 1");
        Assert.True(quest.koed);
        Assert.Contains("progressText: Defeated!", Game.Run("text " + Quest));
        Assert.Contains("One of your Heroes has fallen in battle.", Game.Run("text MainGameCanvas/PopupOKDialog(Clone)"));
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Run("tap " + Quest);
        // A tap on a knocked-out quest shows RECOVERING instead of adding time.
        Assert.Contains("Text: RECOVERING!", Game.Run("text " + Quest + "/IdleTapPrefab(Clone)"));

        Game.Run("click " + Quest + "/HeroPrefab(Clone) HeroObject.Click");
        Assert.Contains("Reduce revive time by 2 minutes for 4 gems?", Game.Run("text MainGameCanvas/GemUsePrefab(Clone)"));
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickUseGems");
        Assert.False(quest.koed);
        // The revive costs 4 gems, so a new game's 10 gems leave 6. The hero wakes at once, which
        // shows the remaining revive time was under the two minutes removed.
        Assert.Equal(6, PlayerData.Gems.toDouble());
        Assert.Contains("AWAKE!", Game.Run("text " + Quest + "/HeroPrefab(Clone)"));
        Assert.True(hero.CurrentHealth().IsGreaterThanOrEqualTo(hero.MaxHealth()));
    }

    [Fact]
    public void WithoutEnoughGemsTheReviveOpensTheStoreAndTheHeroWakesInTime()
    {
        QuestScript quest = SendAHero();
        quest.currentSegment.minDamageChance = 1;
        quest.currentSegment.dpsMin = new IdleNumber(1000);
        Game.Run("wait 1");
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        PlayerData.Gems = new IdleNumber(2);
        Game.Run("click " + Quest + "/HeroPrefab(Clone) HeroObject.Click");
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickUseGems");
        Assert.Contains("You don't have enough gems!", Game.Run("text MainGameCanvas/PopupMessage(Clone)"));
        Assert.NotNull(GameObject.Find("GemStorePrefab(Clone)"));
        Assert.True(quest.koed);
        // With only 2 gems the store opens and the gems are kept; waiting timeToRevive plus one
        // second then wakes the hero for free.
        Game.Run("wait " + (quest.timeToRevive + 1));
        Assert.False(quest.koed);
        Assert.Equal(2, PlayerData.Gems.toDouble());
    }

    [Fact]
    public void AKnockedOutHeroSleepsForItsOwnLevelNotTheLastSeatedHeros()
    {
        QuestScript quest = SendAHero();
        Game.Hire(2);
        GuildHallScript.bedroom2Hero.heroLevel = new IdleNumber(3);
        Game.AcceptQuest(2);
        Game.Run("click " + Quest + "#2 QuestScript.emptyQuestButtonClick");
        Game.Run("click QuestHeroSelectorPrefab(Clone)/HeroList/HeroGrid/HeroSelectorPrefab(Clone) HeroSelectorScript.Click");
        Assert.NotNull(GuildHallScript.bedroom2Hero.currentQuest);
        quest.currentSegment.minDamageChance = 1;
        quest.currentSegment.dpsMin = new IdleNumber(1000);
        Game.Run("wait 1");
        Assert.True(quest.koed);
        // The second hero is level 3 and was seated last, yet the knocked-out level-1 hero's
        // revive time stays within 15 seconds because it follows that hero's own level.
        Assert.True(quest.timeToRevive <= 15);
    }

    [Fact]
    public void AHeroLevelsUpFromItsLevelUpButton()
    {
        QuestScript quest = SendAHero();
        HeroObject hero = quest.heroObject;
        hero.Experience = new IdleNumber(hero.TotalXPToNextLevel());
        hero.Experience.SubtractNumber(new IdleNumber(1));
        // The hero is one experience point short; questing supplies the last point, and the
        // level-up button appears instead of an automatic level-up.
        Game.Run("wait 240 1");
        Assert.NotNull(GameObject.Find(Quest + "/HeroPrefab(Clone)/levelUpButtonPrefab(Clone)"));

        Game.Run("click " + Quest + "/HeroPrefab(Clone)/levelUpButtonPrefab(Clone) levelUpButtonScript.Click");
        Assert.Equal(2, hero.heroLevel.toDouble());
        Assert.Contains("textLevel: LVL 1", Game.Run("text MainGameCanvas/levelUpPopupPrefab(Clone)"));
        Game.Run("click levelUpPopupPrefab(Clone) LevelUpScript.Tap");
        // The popup counts up from the old level to the new one, one tap per step; the next tap
        // closes it.
        Assert.Contains("textLevel: LVL 2", Game.Run("text MainGameCanvas/levelUpPopupPrefab(Clone)"));
        Game.Run("click levelUpPopupPrefab(Clone) LevelUpScript.Tap");
        Assert.Null(GameObject.Find("levelUpPopupPrefab(Clone)"));
        Assert.Contains("textHeroLevel: 2", Game.Run("text " + Quest + "/HeroPrefab(Clone)"));
    }

    [Fact]
    public void ClickingAHeroWithEnoughXpLevelsItUp()
    {
        Game.New();
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Hire(1);
        HeroObject hero = GuildHallScript.bedroom1Hero;
        double strength = hero.baseStrength.toDouble();
        hero.Experience = new IdleNumber(hero.TotalXPToNextLevel());
        Game.Run("click bedroomPanel1/HeroPrefab(Clone) HeroObject.Click");
        Assert.Equal(2, hero.heroLevel.toDouble());
        // Clicking a hero in its bedroom with exactly enough experience levels it up directly,
        // adding strengthLevelRate to baseStrength.
        Assert.Equal(strength + hero.strengthLevelRate, hero.baseStrength.toDouble());
        Assert.Contains("textName: " + hero.Name, Game.Run("text MainGameCanvas/levelUpPopupPrefab(Clone)"));
        // The level-up popup replaces the usual hero popup for that click.
        Assert.Null(GameObject.Find("HeroPopupPrefab(Clone)"));
    }
}
