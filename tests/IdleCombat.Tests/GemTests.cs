/*
 * Checks gem spending and gem income. This covers too few gems sending the player to the store,
 * declining an offer, watching ads, and the birds that fly by and drop gems or gold. FixedRandom
 * replaces PlayerData.Rand so a bird's appearance and kind follow from a chosen value. Each bird
 * test sets a low value for one second to bring a bird in, then sets 0.99 before tapping it.
 */
using UnityEngine;
using Xunit;

public class GemTests
{
    // PlayerData.Rand giving always the same value: whether a bird flies by, and which, is then known.
    class FixedRandom : System.Random
    {
        readonly double value;
        public FixedRandom(double value) { this.value = value; }
        /// <summary>
        /// Random's methods that read Sample, such as NextDouble, then return this value on every
        /// call.
        /// </summary>
        protected override double Sample() { return value; }
    }

    static double Gems() { return PlayerData.Gems.toDouble(); }

    [Fact]
    public void TooFewGemsOpenTheStoreNoPaysNothingAndAnOpenPopupBlocksAnother()
    {
        Game.New();
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        PlayerData.Gems = new IdleNumber(4);
        Game.Run("click tavernImage/questRefresh GemScript.ClickObjectButton QuestRefresh");
        // The quest refresh offer is still open, so the hero refresh click opens no second offer.
        Game.Run("click tavernImage/heroRefresh GemScript.ClickObjectButton HeroRefresh");
        Assert.DoesNotContain("Refresh the Tavern Heroes now?", Game.Run("text MainGameCanvas"));
        // With 4 gems the offer cannot be paid. It closes, a message shows, the store opens and no
        // gems are spent.
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickUseGems");
        Assert.Null(GameObject.Find("GemUsePrefab(Clone)"));
        Assert.Contains("You don't have enough gems!", Game.Run("text PopupMessage(Clone)"));
        Assert.NotNull(GameObject.Find("GemStorePrefab(Clone)"));
        Assert.Equal(4d, Gems());

        PlayerData.Gems = new IdleNumber(10);
        // The countdown is read before the offer so the check below can show that declining did
        // not lower it by a second or more.
        float secondsToQuests = TavernScript.secondsToQuestUpdate;
        Game.Run("click tavernImage/questRefresh GemScript.ClickObjectButton QuestRefresh");
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickNo");
        Assert.Null(GameObject.Find("GemUsePrefab(Clone)"));
        Assert.Equal(10d, Gems());
        Assert.True(TavernScript.secondsToQuestUpdate > secondsToQuests - 1);
    }

    [Fact]
    public void AWatchedAdRenewsQuestsForFreeAndFreeGemAdsGiveFiveGems()
    {
        Game.New();
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        QuestScript offered = TavernScript.tavern1Quest;
        Game.Run("click tavernImage/questRefresh GemScript.ClickObjectButton QuestRefresh");
        // Watching the ad pays for the refresh: the 10 starting gems stay at 10, and a different
        // quest object takes the first tavern slot.
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickAd");
        Game.Run("wait 1");
        Assert.Equal(10d, Gems());
        Assert.NotNull(TavernScript.tavern1Quest);
        Assert.False(ReferenceEquals(offered, TavernScript.tavern1Quest));

        // After 70 more seconds the gems panel offers Free Gems. Taking it adds 5, from 10 to 15.
        Game.Run("wait 70");
        Game.Run("click MainGameCanvas/GemsPanel GemScript.ClickObjectButton GemsPanel");
        Assert.Contains("GemUsePrefab(Clone)/okButton/Text: Free Gems", Game.Run("text GemUsePrefab(Clone)"));
        Game.Run("click GemUsePrefab(Clone) GemScript.ClickUseGems");
        Assert.Contains("Thank you!  Reward: +5 Gems.", Game.Run("text PopupOKDialog(Clone)"));
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Assert.Equal(15d, Gems());

        Game.Run("click MainGameCanvas/GemsPanel GemScript.ClickGetGems");
        // The store's own ad adds another 5, from 15 to 20, which is checked after its thank-you
        // popup is closed.
        Game.Run("click GemStorePrefab(Clone) GemScript.ClickObjectButton StoreAd");
        Game.Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
        Assert.Equal(20d, Gems());
    }

    [Fact]
    public void AGemBirdsGemGivesAGemWhenClickedOrAfterThirtySeconds()
    {
        Game.New();
        PlayerData.TavernLevel = 2;
        // A value of 0.02, with the tavern at level 2, brings a gem bird within the next second.
        PlayerData.Rand = new FixedRandom(0.02);
        Game.Run("wait 1");
        PlayerData.Rand = new FixedRandom(0.99);
        // Tapping the bird drops a gem but pays nothing yet. The gem pays once it is clicked or
        // once it has waited long enough.
        Game.Run("tap BirdPanel/GemBirdPrefab(Clone)");
        Assert.Equal(10d, Gems());
        Game.Run("click BirdPanel/GemPrefab(Clone) GemButtonScript.ClickGemButton");
        Assert.Equal(11d, Gems());

        Game.Run("wait 3");
        PlayerData.Rand = new FixedRandom(0.02);
        Game.Run("wait 1");
        PlayerData.Rand = new FixedRandom(0.99);
        Game.Run("tap BirdPanel/GemBirdPrefab(Clone)");
        // Left unclicked, the gem still pays nothing after 29 seconds. By 31 seconds it has paid
        // its one gem and is gone.
        Game.Run("wait 29");
        Assert.Equal(11d, Gems());
        Game.Run("wait 2");
        Assert.Equal(12d, Gems());
        Assert.Null(GameObject.Find("BirdPanel/GemPrefab(Clone)"));
    }

    [Fact]
    public void TappingABirdGivesItsGoldOnce()
    {
        Game.New();
        // A value of 0.079 brings an ordinary bird; the 0.05 below brings a gold bird.
        PlayerData.Rand = new FixedRandom(0.079);
        Game.Run("wait 1");
        PlayerData.Rand = new FixedRandom(0.99);
        Game.Run("tap BirdPanel/BirdPrefab(Clone)");
        // The bird's gold brings the total to 201, and a second tap on the same bird pays nothing.
        Assert.Equal(201d, PlayerData.GoldPieces.toDouble());
        Game.Run("tap BirdPanel/BirdPrefab(Clone)");
        Assert.Equal(201d, PlayerData.GoldPieces.toDouble());

        PlayerData.Rand = new FixedRandom(0.05);
        Game.Run("wait 1");
        PlayerData.Rand = new FixedRandom(0.99);
        Game.Run("tap BirdPanel/GoldBirdPrefab(Clone)");
        // The gold bird adds 20, from 201 to 221.
        Assert.Equal(221d, PlayerData.GoldPieces.toDouble());
    }
}
