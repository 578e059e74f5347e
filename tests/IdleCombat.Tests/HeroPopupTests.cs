/*
 * Checks the hero popup opened from the tavern and Guildhall panels. Hiring moves a tavern hero
 * into the first free Guildhall bedroom for its gold cost. Each refusal, for gold, prestige, gems
 * or no free room, leaves the hero, the gold and the rooms as they were. A Guildhall hero's popup
 * shows Fire instead of Hire, and while any hero popup is open, other hero clicks open nothing.
 */
using UnityEngine;
using Xunit;

public class HeroPopupTests
{
    /// <summary>
    /// Opens the hero popup of tavern panel 1 or 2 and presses Hire.
    /// </summary>
    static void Hire(int panel)
    {
        Game.Run("click tavernImage/heroPanel" + panel + "/HeroPrefab(Clone) HeroObject.Click");
        Game.Run("click HeroPopupPrefab(Clone) HeroPopupScript.ClickHire");
    }

    [Fact]
    public void HiringATavernHeroMovesItToTheFirstRoomForItsPrice()
    {
        Game.New();
        HeroObject hero = TavernScript.tavern1Hero;
        double gold = PlayerData.GoldPieces.toDouble();
        Game.Run("click tavernImage/heroPanel1/HeroPrefab(Clone) HeroObject.Click");
        // The popup prices the hire in the same StringVersionC form used elsewhere on the HUD.
        Assert.Contains("MainGameCanvas/HeroPopupPrefab(Clone)/textGoldCost: " + hero.HireGoldCost.StringVersionC(), Game.Run("text HeroPopupPrefab(Clone)"));
        Game.Run("click HeroPopupPrefab(Clone) HeroPopupScript.ClickHire");

        Assert.Same(hero, GuildHallScript.bedroom1Hero);
        Assert.Equal("Location: Guildhall 1", hero.location);
        Assert.Equal(gold - hero.HireGoldCost.toDouble(), PlayerData.GoldPieces.toDouble());
        Assert.Null(TavernScript.tavern1Hero);
        // A hire empties the tavern slot, updates the hero's location, takes exactly HireGoldCost
        // and closes the popup.
        Assert.Null(GameObject.Find("HeroPopupPrefab(Clone)"));

        PlayerData.GoldPieces = new IdleNumber(10);
        HeroObject second = TavernScript.tavern2Hero;
        Hire(2);
        Assert.Contains("MainGameCanvas/PopupMessage(Clone): You do not have enough gold!", Game.Run("text MainGameCanvas"));
        // The refused hire leaves the second hero in Tavern 2 and the 10 gold untouched.
        Assert.Null(GuildHallScript.bedroom2Hero);
        Assert.Same(second, TavernScript.tavern2Hero);
        Assert.Equal("Location: Tavern 2", second.location);
        Assert.Equal(10, PlayerData.GoldPieces.toDouble());
    }

    [Fact]
    public void HiringAsksForPrestigeGemsAndAFreeRoom()
    {
        Game.New();
        PlayerData.GoldPieces = new IdleNumber(1000);
        TavernScript.tavern1Hero.HireMinimumPrestige = new IdleNumber(5);
        Hire(1);
        // The prestige check rejects the hire and the popup stays open, so the next lines press
        // Hire on that same popup again.
        Assert.Contains("You do not have enough prestige!", Game.Run("text MainGameCanvas"));
        Assert.Equal(0, GuildHallScript.HeroCount());

        PlayerData.Prestige = new IdleNumber(5);
        // The new game's 10 gems are one short of 11.
        TavernScript.tavern1Hero.HireGemCost = 11;
        Game.Run("click HeroPopupPrefab(Clone) HeroPopupScript.ClickHire");
        Assert.Contains("You do not have enough gems!", Game.Run("text MainGameCanvas"));
        Assert.Equal(0, GuildHallScript.HeroCount());

        TavernScript.tavern1Hero.HireGemCost = 4;
        Game.Run("click HeroPopupPrefab(Clone) HeroPopupScript.ClickHire");
        // The gem cost of 4 is taken from 10, leaving 6.
        Assert.Equal(6, PlayerData.Gems.toDouble());
        Hire(2);
        Assert.Equal("Location: Guildhall 2", GuildHallScript.bedroom2Hero.location);
        // Both rooms are now taken, shown as 2 / 2.
        Assert.Equal("2 / 2", Game.Find<UnityEngine.UI.Text>("textRoomCount").text);

        // After these waits the first tavern panel holds a hero again, ready for a hire that has
        // no room to go to.
        Game.Run("wait 900 60");
        Game.Run("wait 1");
        double gold = PlayerData.GoldPieces.toDouble();
        Hire(1);
        Assert.Contains("There is no free room in the Guildhall!", Game.Run("text MainGameCanvas"));
        Assert.Equal(2, GuildHallScript.HeroCount());
        Assert.NotNull(TavernScript.tavern1Hero);
        // A refusal for lack of room costs no gold.
        Assert.Equal(gold, PlayerData.GoldPieces.toDouble());
    }

    [Fact]
    public void AGuildHallHeroShowsItsDetailsAndCanBeDismissed()
    {
        Game.New();
        Hire(1);
        Hire(2);
        HeroObject first = GuildHallScript.bedroom1Hero, second = GuildHallScript.bedroom2Hero;

        // Room 2's details open through the Guildhall's own handler.
        Game.Run("click guildHallImage GuildHallScript.ClickAwayHero 2");
        string popup = Game.Run("text HeroPopupPrefab(Clone)");
        Assert.Contains("MainGameCanvas/HeroPopupPrefab(Clone)/textName: " + second.Name, popup);
        Assert.Contains("MainGameCanvas/HeroPopupPrefab(Clone)/textLocation: Location: Guildhall 2", popup);
        // A hired hero's popup shows no gold cost, hides Hire and shows Fire.
        Assert.DoesNotContain("textGoldCost", popup);
        Assert.False(GameObject.Find("HeroPopupPrefab(Clone)").transform.Find("hireButton").gameObject.activeSelf);
        Assert.True(GameObject.Find("HeroPopupPrefab(Clone)").transform.Find("fireButton").gameObject.activeSelf);

        // A popup is already open: the other room's hero does not replace it.
        Game.Run("click guildHallImage GuildHallScript.ClickAwayHero 1");
        // Neither room 1's button nor the first hero's own panel replaces the open popup.
        Game.Run("click bedroomPanel1/HeroPrefab(Clone) HeroObject.Click");
        Assert.Contains("textName: " + second.Name, Game.Run("text HeroPopupPrefab(Clone)"));

        Game.Run("click HeroPopupPrefab(Clone) HeroPopupScript.ClickFire");

        Assert.Null(GuildHallScript.bedroom2Hero);
        // The second reference now compares equal to null, so the fired hero's object has been
        // destroyed, not just unlinked from its room.
        Assert.True(second == null);
        Assert.Same(first, GuildHallScript.bedroom1Hero);
        Assert.Equal("1 / 2", Game.Find<UnityEngine.UI.Text>("textRoomCount").text);
        Assert.Null(GameObject.Find("HeroPopupPrefab(Clone)"));
        // Firing also closes the popup and clears HeroObject.popupOpen, so later clicks can open
        // details again.
        Assert.False(HeroObject.popupOpen);

        // An empty room opens nothing; the remaining hero's own click opens its details.
        Game.Run("click guildHallImage GuildHallScript.ClickAwayHero 2");
        Assert.Null(GameObject.Find("HeroPopupPrefab(Clone)"));
        Game.Run("click bedroomPanel1/HeroPrefab(Clone) HeroObject.Click");
        Assert.Contains("textName: " + first.Name, Game.Run("text HeroPopupPrefab(Clone)"));
        Game.Run("click HeroPopupPrefab(Clone) HeroPopupScript.ClickClose");
        Assert.Null(GameObject.Find("HeroPopupPrefab(Clone)"));
        Assert.Same(first, GuildHallScript.bedroom1Hero);
    }
}
