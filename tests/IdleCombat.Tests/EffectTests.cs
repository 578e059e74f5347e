/*
 * Checks timed effects and HUD taps. These are Pep Potion quest boosts and their cap, the
 * shielding potion, the prestige and stats popups, the quest panel's expand and contract triggers,
 * and a prestige milestone turning on the achievements notice. Most tests use an item through the
 * quick slot, read PlayerData or the HUD, and then wait out the effect's duration.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests
{
    [Fact]
    public void APepPotionFromTheQuickSlotBoostsQuestsForAMinute()
    {
        Game.New();
        // A new game's quick slot shows three Pep Potions, so one use leaves x2.
        Game.Run("click MainGameCanvas/quickItemButton quickItemScript.clickButton");
        Assert.Equal(2f, PlayerData.QuestBoostAmount);
        Assert.Contains("effectImage/effectText: BOOST: 2X", Game.Run("text MainGameCanvas/effectImage"));
        Assert.Contains("quickItemButton/textQuantity: x2", Game.Run("text MainGameCanvas/quickItemButton"));
        // The boost lasts a minute: after 61 seconds it is back to 1 and its HUD image is gone.
        Game.Run("wait 61");
        Assert.Equal(1f, PlayerData.QuestBoostAmount);
        Assert.Null(GameObject.Find("MainGameCanvas/effectImage"));
    }

    [Fact]
    public void PepPotionsStackUpToTheMaxBoost()
    {
        Game.New();
        // A fourth Pep Potion makes four uses possible. One use gives 2x and four give 5x.
        ChestScript.ConsumableItems.Add("Pep Potion");
        for (int i = 0; i < 3; i++) Game.Run("click MainGameCanvas/quickItemButton quickItemScript.clickButton");
        // Three stacked uses stay below the cap and raise no message. The fourth reaches 5x, which
        // is marked Max and announced.
        Assert.Null(GameObject.Find("PopupMessage(Clone)"));
        Game.Run("click MainGameCanvas/quickItemButton quickItemScript.clickButton");
        Assert.Equal(5f, PlayerData.QuestBoostAmount);
        Assert.Contains("BOOST: 5X (Max)", Game.Run("text MainGameCanvas/effectImage"));
        Assert.Contains("MAX Boost Achieved!", Game.Run("text PopupMessage(Clone)"));
    }

    [Fact]
    public void AShieldingPotionShieldsTheHeroesForThirtySeconds()
    {
        Game.New();
        ChestScript.ConsumableItems.Add("Potion of Shielding");
        // Two steps move the slot from Pep Potion, past Health Potion, to the added shielding
        // potion.
        Game.Run("click MainGameCanvas/quickItemButton quickItemScript.clickNextButton");
        Game.Run("click MainGameCanvas/quickItemButton quickItemScript.clickNextButton");
        Game.Run("click MainGameCanvas/quickItemButton quickItemScript.clickButton");
        Assert.DoesNotContain("Potion of Shielding", ChestScript.ConsumableItems);
        // The only shielding potion is removed from the list. Shielding starts at about 30
        // seconds, with the armour image fully opaque.
        Assert.True(PlayerData.secondsOfShielding > 29);
        Assert.Equal(1f, Game.Find<Image>("ArmourEffectImage").color.a);
        // After 31 seconds the shielding has run out and the image is transparent again.
        Game.Run("wait 31");
        Assert.True(PlayerData.secondsOfShielding <= 0);
        Assert.Equal(0f, Game.Find<Image>("ArmourEffectImage").color.a);
    }

    [Fact]
    public void PrestigeAndStatsTapsShowTheMultipliers()
    {
        Game.New();
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Run("click MainGameCanvas PlayerData.TapPrestige");
        Assert.Contains("Prestige: 0\\n\\nHero Stat Multiplier: x1", Game.Run("text PopupOKDialog(Clone)"));
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");

        // Two million prestige shows as 2.0m, and the multiplier as x2.0k in the popup's short
        // form. The stats popup below shows the same multiplier in full, as x2001.
        PlayerData.Prestige = new IdleNumber(2000000);
        Game.Run("click MainGameCanvas PlayerData.TapPrestige");
        Assert.Contains("Prestige: 2.0m\\n\\nHero Stat Multiplier: x2.0k", Game.Run("text PopupOKDialog(Clone)"));
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");

        Game.Run("click MainGameCanvas PlayerData.ClickStats");
        string stats = Game.Run("text PopupStats(Clone)");
        Assert.Contains("Prestige: x2001", stats);
        Assert.Contains("Max Boost: 5x", stats);
    }

    [Fact]
    public void TheQuestPanelExpandsAndContracts()
    {
        Game.New();
        Game.Run("click MainGameCanvas PlayerData.ExpandQuestPanel");
        // A tenth of a second passes before the animator's last trigger and the grid position are
        // read.
        Game.Run("wait 0.1");
        Assert.Equal("Expand", Game.Find<Animator>("QuestList").lastTrigger);
        Assert.Equal(-502f, Game.Find<RectTransform>("QuestList/Grid").anchoredPosition.y);
        Game.Run("click MainGameCanvas PlayerData.ExpandQuestPanel");
        Game.Run("wait 0.1");
        // The second click fires Contract on the parent object and sets the second list's grid to
        // -240, where expanding had set QuestList's grid to -502.
        Assert.Equal("Contract", Game.Find<Animator>("QuestListParent").lastTrigger);
        Assert.Equal(-240f, Game.Find<RectTransform>("QuestList2/Grid").anchoredPosition.y);
    }

    [Fact]
    public void ReachingAPrestigeMilestoneShowsTheAchievementsNotice()
    {
        Game.New();
        // The notice is reached through its parent and hidden first, so the test can see it being
        // turned on.
        GameObject exlam = GameObject.Find("achievementsButton").transform.Find("exlamImage").gameObject;
        exlam.SetActive(false);
        PlayerData.statueScript1.type = StatueScript.TYPE_PRESTIGE;
        PlayerData.statueScript1.level = 1;
        PlayerData.statueScript1.SetBuilding();
        // The prestige statue adds prestige over time. Starting from 4999, six seconds take it
        // past 5000, which shows the notice, its animation and the Achievement Unlocked text.
        PlayerData.Prestige = new IdleNumber(4999);
        Game.Run("wait 6");
        Assert.True(PlayerData.Prestige.toDouble() > 5000);
        Assert.True(exlam.activeSelf);
        Assert.Equal("Animate", exlam.GetComponent<Animator>().lastTrigger);
        Assert.Contains("Achievement Unlocked!!!", Game.Run("text BigTextPrefab(Clone)"));
    }
}
