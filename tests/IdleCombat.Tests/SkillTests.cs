/*
 * Drives a hero's skill button through host commands and checks both paths it can take. With the
 * skill game on, a click opens a timed game whose taps apply the skill. With it off, the skill
 * acts at once. Each test starts from HireTwo and then reads static fields and the printed text of
 * scene objects.
 */
using UnityEngine;
using Xunit;

public class SkillTests
{
    /// <summary>
    /// Path of the first button spawned inside the skill game; the tests tap it, and one rewrites
    /// its sID before the tap.
    /// </summary>
    const string Node = "skillGamePrefab(Clone)/backgroundColor/skillGameButton(Clone)";

    // A new game with both tavern heroes hired: a Dwarven Fighter (rage) and a Rogue (treasure); chance made repeatable.
    static void HireTwo()
    {
        Game.New();
        // Game.New leaves the tutorial's welcome message open; it is clicked away here, and
        // CloseMessages clears whatever the two hires open.
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Hire(1);
        Game.Hire(2);
        Game.CloseMessages();
        // The shared random source is reseeded after the hires, so outcomes from here on repeat
        // from run to run.
        PlayerData.Rand = new System.Random(1);
    }

    [Fact]
    public void ASkillStartsTheSkillGameWhoseTapsGiveItsEffect()
    {
        HireTwo();
        HeroObject fighter = GuildHallScript.bedroom1Hero;
        // Puts the daily gem count at 10, the figure the gem test shows as the limit in "1/10".
        PlayerData.gemsCollectedToday = 10;
        Game.Run("click SkillPanel/Panel/SkillButtonPrefab(Clone) SkillScript.ClickSkillButton");
        Assert.True(SkillScript.skillGameActive);
        Game.Run("wait 2");
        // Two seconds in, the timer reads 12s, so the following 14-second wait is enough to end
        // the game.
        Assert.Contains("textTime: 12s", Game.Run("text MainGameCanvas/skillGamePrefab(Clone)"));
        Game.Run("tap " + Node);
        Assert.True(fighter.SelfBoostMultiplier() > 1);

        Game.Run("wait 14");
        Assert.False(SkillScript.skillGameActive);
        Assert.Contains("Skill Summary\\n\\nRage: 1 Collected", Game.Run("text MainGameCanvas/PopupOKDialog(Clone)"));
        // After the game the button shows a 4m cooldown, and a click during it opens no new game.
        Assert.Contains("SkillButtonPrefab(Clone)/Text: 4m", Game.Run("text SkillPanel"));
        Game.Run("click SkillPanel/Panel/SkillButtonPrefab(Clone) SkillScript.ClickSkillButton");
        Assert.False(SkillScript.skillGameActive);
    }

    [Fact]
    public void AGemInTheSkillGameGivesADailyGem()
    {
        HireTwo();
        Game.Run("click SkillPanel/Panel/SkillButtonPrefab(Clone) SkillScript.ClickSkillButton");
        Game.Run("wait 2");
        // The sID is rewritten before the tap; the asserts then expect total gems to go from a new
        // game's 10 to 11 and the daily count to read 1/10.
        Game.Find<SkillGameObjectScript>(Node).sID = 777;
        Game.Run("tap " + Node);
        Assert.Equal(11, PlayerData.Gems.toDouble());
        Assert.Contains("Daily Gems Collected: 1/10", Game.Run("text MainGameCanvas"));
    }

    [Fact]
    public void WithTheSkillGameOffASkillActsAtOnceAndNotForTheKnockedOut()
    {
        HireTwo();
        OptionsScript.SkillGameDisabled = true;
        HeroObject rogue = GuildHallScript.bedroom2Hero;
        double gold = PlayerData.GoldPieces.toDouble();
        // The rogue's treasure skill pays at once; with the seeded random source that is exactly
        // 12 gold.
        rogue.skill.ClickSkillButton();
        Assert.False(SkillScript.skillGameActive);
        Assert.Equal(gold + 12, PlayerData.GoldPieces.toDouble());

        HeroObject fighter = GuildHallScript.bedroom1Hero;
        // A fighter with zero base health gets no boost from the click, and the skill stays ready.
        fighter.currentBaseHealth = new IdleNumber(0);
        fighter.skill.ClickSkillButton();
        Assert.Equal(1, fighter.SelfBoostMultiplier());
        Assert.True(fighter.skill.skillReady);
    }

    [Fact]
    public void TheBoostSkillSpeedsTheQuestsForFortyFiveSeconds()
    {
        HireTwo();
        HeroObject fighter = GuildHallScript.bedroom1Hero, rogue = GuildHallScript.bedroom2Hero;
        // Both heroes get SKILL_BOOST, so either panel button starts the boost.
        fighter.skill.SetSkill(SkillScript.SKILL_BOOST, fighter);
        rogue.skill.SetSkill(SkillScript.SKILL_BOOST, rogue);

        OptionsScript.SkillGameDisabled = true;
        Game.Run("click SkillPanel/Panel/SkillButtonPrefab(Clone) SkillScript.ClickSkillButton");
        Game.Run("wait 2");
        Assert.True(PlayerData.QuestBoostAmount > 1);
        // Once these 45 seconds are up the boost has lapsed, and QuestBoostAmount is exactly 1
        // again.
        Game.Run("wait 45");
        Assert.Equal(1f, PlayerData.QuestBoostAmount);

        // With the skill game on, a hero of level 20 adds one more for the 45 seconds, before any tap.
        OptionsScript.SkillGameDisabled = false;
        rogue.heroLevel = new IdleNumber(20);
        // #2 picks the second button, the rogue's, whose skill is still ready after the first
        // click.
        Game.Run("click SkillPanel/Panel/SkillButtonPrefab(Clone)#2 SkillScript.ClickSkillButton");
        Assert.True(SkillScript.skillGameActive);
        Game.Run("wait 2");
        Assert.Equal(2f, PlayerData.QuestBoostAmount);
    }
}
