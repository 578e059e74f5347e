/*
 * Runs the tavern screens of two towns: it generates heroes for hire, posts tavern quests, and
 * keeps tavern art, level signs and refresh countdowns in step with player progress. Each instance
 * in the scene drives tavern 1 or 2 through TavernNumber. Its Update counts down shared static
 * timers and, when one runs out, calls SetHeroes or SetQuests, which clear their panels and
 * instantiate fresh prefabs. SetHeroes fills each panel through BuildHero and records the heroes
 * in static slot fields, which BuildHero in turn scans so a unique hero isn't offered twice.
 * SetQuests only creates the quest prefabs; Update links their QuestScript objects afterwards,
 * numbers them 1 to 6 and removes duplicate names, while static flags for bought slots,
 * construction and boss progress drive SetSign, SetTavern2 and SetBackground.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Most state here is static, so it is shared by the tavern 1 and tavern 2 instances and read by
/// other scripts without a reference.
/// </summary>
public class TavernScript : MonoBehaviour {

	/// <summary>
	/// Set while tavern 2 is being built. It blocks the tavern 2 upgrade popup and, together with
	/// tavern2Level, decides whether SetTavern2 hides the build button.
	/// </summary>
	public static bool Tavern2UnderConstruction = false;
	/// <summary>
	/// Chooses which tavern this instance drives: 1 or 2 selects the timer labels cached in Start
	/// and the countdown branch in Update, and any other value leaves both idle.
	/// </summary>
	public int TavernNumber;

	/// <summary>
	/// Seconds until tavern 1's next hero and quest refresh. They start at 1, so the first batch
	/// appears about a second after Update starts running, and are then reset to the maximums
	/// below.
	/// </summary>
	public static float secondsToHeroUpdate = 1f;
	public static float secondsToQuestUpdate = 1f;

	/// <summary>
	/// Tavern 2's countdowns start at 15 seconds and only tick while tavern2Level is above 0.
	/// </summary>
	public static float secondsToHeroUpdate2 = 15f;
	public static float secondsToQuestUpdate2 = 15f;
	/// <summary>
	/// Interval restored after each refresh, for both taverns: 900 s is 15 minutes between hero
	/// batches and 600 s is 10 minutes between quest batches.
	/// </summary>
	private static float maxSecondsToHeroUpdate = 900f;
	private static float maxSecondsToQuestUpdate = 600f;

	/// <summary>
	/// True from ShowAnimation until StopAnimation; upgradeAnimation holds the single instance
	/// being shown.
	/// </summary>
	public static bool animating = false;
	private static GameObject upgradeAnimation;

	/// <summary>
	/// Written by SetQuests just before it instantiates the quest prefabs, so anything reading them
	/// while those prefabs start up sees the tavern number and level being refreshed.
	/// </summary>
	public static int nextTavernIndex = 1;
	public static int nextTavernLevel = 1;

	/// <summary>
	/// Countdown labels cached in Start. Update writes tavern 1's pair or tavern 2's pair depending
	/// on TavernNumber, so Start must have run on an instance with the same TavernNumber.
	/// </summary>
	private static Text heroTimerText;
	private static Text questTimerText;
    private static Text heroTimerText2;
	private static Text questTimerText2;

	/// <summary>
	/// Heroes currently offered per slot: 1 to 4 for tavern 1, 2_1 and 2_2 for tavern 2. SetHeroes
	/// assigns them, and BuildHero checks their names before offering a unique hero.
	/// </summary>
	public static HeroObject tavern1Hero;
	public static HeroObject tavern2Hero;
	public static HeroObject tavern3Hero;
	public static HeroObject tavern4Hero;
	public static HeroObject tavern2_1Hero;
	public static HeroObject tavern2_2Hero;

	/// <summary>
	/// Quest components linked by Update from the TavernQuestScript fields. Slots 1 to 4 get
	/// tavernIndex 1 to 4 and tavern 2's slots get 5 and 6, the same ranges SetQuests uses to clear
	/// loose quest objects.
	/// </summary>
	public static QuestScript tavern1Quest;
	public static QuestScript tavern2Quest;
	public static QuestScript tavern3Quest;
	public static QuestScript tavern4Quest;
	public static QuestScript tavern2_1Quest;
	public static QuestScript tavern2_2Quest;

    /// <summary>
    /// Pending link state: while tQuestsUpdated is false, Update counts secondsToTQuestUpdate down
    /// and then links, numbers and deduplicates the quests once. SetQuests clears the flag and
    /// zeroes the delay to request a new link.
    /// </summary>
    private bool tQuestsUpdated = false;
	private float secondsToTQuestUpdate = 0.1f;

	/// <summary>
	/// Boss progress per town. SetBackground shows the boss sky at tavern level 8 while
	/// BossLevelBeaten is below 8.
	/// </summary>
	public static int BossLevelBeaten = 0;
	public static int BossLevelBeaten2 = 0;

	/// <summary>
	/// The TavernQuestScript of each quest prefab SetQuests created, one per panel; each stays null
	/// until SetQuests first fills that panel, and Update reads its questScript.
	/// </summary>
	private TavernQuestScript tavernQuestScript1;
    private TavernQuestScript tavernQuestScript2;
    private TavernQuestScript tavernQuestScript3;
    private TavernQuestScript tavernQuestScript4;
    private TavernQuestScript tavernQuestScript2_1;
    private TavernQuestScript tavernQuestScript2_2;

	/// <summary>
	/// Bought extra slots. Quest3Unlocked lets SetQuests fill quest panels 3 and 4, Hero3Unlocked
	/// lets SetHeroes fill hero panels 3 and 4, and together they pick the tavern sprite in
	/// SetBackground.
	/// </summary>
	public static bool Quest3Unlocked = false;
	public static bool Hero3Unlocked = false;

	/// <summary>
	/// Starts the build of tavern 2 when the player holds at least 100,000,000 gold. No gold is
	/// taken here: the cost and a build time of 24 × 60 × 60 = 86,400 seconds (30 when testing) are
	/// handed to the construction confirmation dialog. Any index other than 2 does nothing.
	/// </summary>
	public void ClickBuild (int tavernIndex) {
		if (tavernIndex == 2) {
			IdleNumber cost = new IdleNumber (100000000d);
			float timer = 24 * 60 * 60;
			if (PlayerData.TESTING == true) { timer = 30; }
			if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(cost))
            {
				YesNoScript.GetConstructionYesNo ("Tavern 2", "Tavern", cost, timer);
			}
			else {
				MessageScript.ShowMessage ("You do not have enough gold!", 1f);
			}
		}
	}




	/// <summary>
	/// Places the upgrade animation over tavern 1's level panel. StopAnimation runs first and
	/// destroys any earlier instance, so repeated calls leave only one animation referenced.
	/// </summary>
	public static void ShowAnimation () {
		StopAnimation ();
		upgradeAnimation = (GameObject)(Instantiate (Resources.Load ("AchievementAnimationPrefab")));
		// Passing false to SetParent keeps the prefab's local position and scale, so it is laid
		// out relative to the panel instead of keeping its world position.
		upgradeAnimation.transform.SetParent (GameObject.Find ("tavernImage").transform.Find ("tavernLevelPanel").transform, false);
		animating = true;
	}
	/// <summary>
	/// Can be called when nothing is playing: it destroys only when a reference exists, and clears
	/// animating either way.
	/// </summary>
	public static void StopAnimation () {
		if (upgradeAnimation != null) {
			Destroy (upgradeAnimation);
			upgradeAnimation = null;
		}
		animating = false;
	}

	/// <summary>
	/// Opens the upgrade popup for tavern 1 or 2 on the main canvas, unless that tavern is under
	/// construction, in which case the click does nothing. Each tavern uses its own prefab; the
	/// popup's tavernIndex tells it which tavern it upgrades, and PopupOpen marks that a popup is
	/// showing.
	/// </summary>
	public void tavernLevelButtonClick (int tavernIndex)
	{
		if (tavernIndex == 1) {
			if (!TavernUpgradeScript.UnderConstruction) {
				GameObject newPopup = (GameObject)(Instantiate (Resources.Load ("TavernUpgradePopupPrefab")));
				newPopup.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);


				TavernUpgradeScript.PopupOpen = true;
				newPopup.transform.GetComponent<TavernUpgradeScript> ().tavernIndex = 1;

				SoundEffects.PlayOpenThing ();
			}
		} else if (tavernIndex == 2) {
			if (!TavernScript.Tavern2UnderConstruction) {
				GameObject newPopup = (GameObject)(Instantiate (Resources.Load ("TavernUpgradePopupPrefab2")));
				newPopup.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
				newPopup.transform.GetComponent<TavernUpgradeScript> ().tavernIndex = 2;
			
				TavernUpgradeScript.PopupOpen = true;
				SoundEffects.PlayOpenThing ();
			}
		}
	}

	/// <summary>
	/// Refreshes the level numbers on both tavern signs, then the sky and tavern art, the slot
	/// unlock buttons and tavern 2's visibility. The unlock buttons appear from tavern level 3;
	/// SetBackground runs first and hides buttons for slots already bought, and the checks here
	/// only show buttons for slots not yet bought, so they don't undo that.
	/// </summary>
	public static void SetSign ()
	{
		GameObject.Find ("tavernLevelButton").transform.Find ("Text").transform.GetComponent<Text> ().text = PlayerData.TavernLevel.ToString ();
		GameObject.Find ("tavernLevelButton2").transform.Find ("Text").transform.GetComponent<Text> ().text = PlayerData.tavern2Level.ToString ();
		SetBackground ();
		if (Quest3Unlocked == false && PlayerData.TavernLevel > 2) {
			GameObject.Find ("tavernImage").transform.Find ("buttonQuestUnlock").gameObject.SetActive (true);
		}
		if (Hero3Unlocked == false && PlayerData.TavernLevel > 2) {
			GameObject.Find ("tavernImage").transform.Find ("buttonHeroUnlock").gameObject.SetActive (true);
		}
		SetTavern2 ();
	}

	/// <summary>
	/// Shows or hides tavern 2's art, level sign and refresh panels. Hiding sets each colour's
	/// alpha to 0 instead of deactivating, so the objects stay active and GameObject.Find, which
	/// skips inactive objects, still finds them on later calls.
	/// </summary>
	public static void SetTavern2 ()
	{
		if (Tavern2UnderConstruction || PlayerData.tavern2Level > 0){
			// The build button is deactivated here, after which GameObject.Find returns null for
			// it; the null check lets this run again once the button is gone.
			if (GameObject.Find ("buttonBuildTavern2") != null) {
				GameObject.Find ("buttonBuildTavern2").gameObject.SetActive (false);
			}
		}
		if (PlayerData.tavern2Level < 1) {
			GameObject.Find ("tavernImage2").transform.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0f);
			GameObject.Find ("tavernLevelPanel2").transform.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0f);
			GameObject.Find ("tavernLevelButton2").transform.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0f);
			GameObject.Find ("tavernLevelButton2").transform.Find ("Text").transform.GetComponent<Text> ().color = new Color (0f, 0f, 0f, 0f);

			GameObject.Find ("heroRefresh2").transform.Find ("txtHeroRefresh2").transform.GetComponent<Text> ().color = new Color (0f, 0f, 0f, 0f);
			GameObject.Find ("heroRefresh2").transform.Find ("Image").transform.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0f);
			GameObject.Find ("heroRefresh2").transform.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0f);
			GameObject.Find ("questRefresh2").transform.Find ("txtQuestRefresh2").transform.GetComponent<Text> ().color = new Color (0f, 0f, 0f, 0f);
			GameObject.Find ("questRefresh2").transform.Find ("Image").transform.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0f);
			GameObject.Find ("questRefresh2").transform.GetComponent<Image> ().color = new Color (0f, 0f, 0f, 0f);

		} else {
			GameObject.Find ("tavernImage2").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			GameObject.Find ("tavernLevelPanel2").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			GameObject.Find ("tavernLevelButton2").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			GameObject.Find ("tavernLevelButton2").transform.Find ("Text").transform.GetComponent<Text> ().color = new Color (1f, 1f, 1f, 1f);

			GameObject.Find ("heroRefresh2").transform.Find ("txtHeroRefresh2").transform.GetComponent<Text> ().color = new Color (1f, 1f, 1f, 1f);
			GameObject.Find ("heroRefresh2").transform.Find ("Image").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			// The refresh panel backgrounds come back as translucent grey rather than white,
			// matching tavern 1's panels only if those use the same colour in the scene.
			GameObject.Find ("heroRefresh2").transform.GetComponent<Image> ().color = new Color (0.33f, 0.33f, 0.33f, 0.7f);
			GameObject.Find ("questRefresh2").transform.Find ("txtQuestRefresh2").transform.GetComponent<Text> ().color = new Color (1f, 1f, 1f, 1f);
			GameObject.Find ("questRefresh2").transform.Find ("Image").transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			GameObject.Find ("questRefresh2").transform.GetComponent<Image> ().color = new Color (0.33f, 0.33f, 0.33f, 0.7f);
		}
	}

	/// <summary>
	/// Creates a hero prefab with a class, name, stats, gear, portrait and hire prices, at a level
	/// from minLevel to maxLevel inclusive. A staticIndex of 0 or more forces the class (0 to 4
	/// common, 100 monk, 5 to 9 unique) and rules out the unique roll; -1 leaves it random. The
	/// caller parents the object and sets its final location.
	/// </summary>
	static GameObject BuildHero (int minLevel, int maxLevel, int staticIndex) {
		GameObject g = (GameObject)(Instantiate (Resources.Load ("HeroPrefab")));
		HeroObject ho = g.transform.GetComponent<HeroObject> ();
		// Default location only; SetHeroes overwrites it with the real slot.
		ho.setLocation ("Tavern 1");
		g.transform.position = new Vector2 (0, 0);

		// The shared generator is created on first use, seeded from a new GUID's hash code.
		if (PlayerData.Rand == null) {
			PlayerData.Rand = new System.Random (System.Guid.NewGuid ().GetHashCode ());
		}
		// Next(n) returns 0 to n − 1, so the level spans min to max inclusive: with min 1 and max
		// 13, Next(13) yields 0 to 12 and the level 1 to 13.
		ho.heroLevel = new IdleNumber(minLevel + PlayerData.Rand.Next(1 + maxLevel - minLevel));
		g.transform.Find ("textHeroLevel").transform.GetComponent<Text> ().text = ho.heroLevel.StringVersionA();

		// Default class is one of the five common kinds 0 to 4; the monk and the uniques are
		// reached only through staticIndex or the unique roll below.
		int r = PlayerData.Rand.Next(5);
		if (staticIndex >= 0) {
			r = staticIndex;
		}

		// Per-class factors set in each branch: damagerate scales the gold price and gemchance the
		// minimum prestige. These defaults remain only for an r value that no branch handles.
		float damagerate = 1f;
		float gemchance = 0.1f;
		float AlwaysPlayableChance = 0.00f;

		// From tavern level 2, a hero with a random class has a 3% chance to be one of the unique
		// heroes.
		if (PlayerData.TavernLevel >= 2) {
			AlwaysPlayableChance = 0.03f;
		}

		if (PlayerData.Rand.NextDouble () < AlwaysPlayableChance && staticIndex < 0) {
			// Uniques 5 to 8 are always in the pool and 9 joins at tavern level 5, so uniqueIndex
			// is 5 + Next(4), giving 5 to 8, or 5 + Next(5), giving 5 to 9.
			int uniqueCount = 4;
			if (PlayerData.TavernLevel >= 5) {
				uniqueCount += 1;
			}
			int uniqueIndex = 5 + PlayerData.Rand.Next (uniqueCount);
			bool alreadyPresent = false;
			// A unique is skipped if a hero whose name contains its key is already in the guild
			// hall list or in any tavern slot. Substring matching lets "Hanzo" match "Hattori
			// Hanzo" and "Renewer" match "Ikarius the Renewer".
			foreach (HeroObject h in GuildHallScript.HeroList ()) {
				if (uniqueIndex == 5) {
					if (h.Name.Contains ("Vigo")) { alreadyPresent = true; }
				} else if (uniqueIndex == 6) {
					if (h.Name.Contains ("The Baron")) { alreadyPresent = true; }
				} else if (uniqueIndex == 7) {
					if (h.Name.Contains ("Kittiara")) { alreadyPresent = true; }
				} else if (uniqueIndex == 8) {
					if (h.Name.Contains ("Hanzo")) { alreadyPresent = true; }
				} else if (uniqueIndex == 9) {
					if (h.Name.Contains ("Renewer")) { alreadyPresent = true; }
				}
			}
			if (uniqueIndex == 5 && ((tavern1Hero != null && tavern1Hero.Name.Contains ("Vigo")) || (tavern2Hero != null && tavern2Hero.Name.Contains ("Vigo")) || (tavern3Hero != null && tavern3Hero.Name.Contains ("Vigo")) || (tavern4Hero != null && tavern4Hero.Name.Contains ("Vigo")) || (tavern2_1Hero != null && tavern2_1Hero.Name.Contains ("Vigo")) || (tavern2_2Hero != null && tavern2_2Hero.Name.Contains ("Vigo")))) { alreadyPresent = true; }
			if (uniqueIndex == 6 && ((tavern1Hero != null && tavern1Hero.Name.Contains ("The Baron")) || (tavern2Hero != null && tavern2Hero.Name.Contains ("The Baron")) || (tavern3Hero != null && tavern3Hero.Name.Contains ("The Baron")) || (tavern4Hero != null && tavern4Hero.Name.Contains ("The Baron")) || (tavern2_1Hero != null && tavern2_1Hero.Name.Contains ("The Baron")) || (tavern2_2Hero != null && tavern2_2Hero.Name.Contains ("The Baron")))) { alreadyPresent = true; }
			if (uniqueIndex == 7 && ((tavern1Hero != null && tavern1Hero.Name.Contains ("Kittiara")) || (tavern2Hero != null && tavern2Hero.Name.Contains ("Kittiara")) || (tavern3Hero != null && tavern3Hero.Name.Contains ("Kittiara")) || (tavern4Hero != null && tavern4Hero.Name.Contains ("Kittiara")) || (tavern2_1Hero != null && tavern2_1Hero.Name.Contains ("Kittiara")) || (tavern2_2Hero != null && tavern2_2Hero.Name.Contains ("Kittiara")))) { alreadyPresent = true; }
			if (uniqueIndex == 8 && ((tavern1Hero != null && tavern1Hero.Name.Contains ("Hanzo")) || (tavern2Hero != null && tavern2Hero.Name.Contains ("Hanzo")) || (tavern3Hero != null && tavern3Hero.Name.Contains ("Hanzo")) || (tavern4Hero != null && tavern4Hero.Name.Contains ("Hanzo")) || (tavern2_1Hero != null && tavern2_1Hero.Name.Contains ("Hanzo")) || (tavern2_2Hero != null && tavern2_2Hero.Name.Contains ("Hanzo")))) { alreadyPresent = true; }
			if (uniqueIndex == 9 && ((tavern1Hero != null && tavern1Hero.Name.Contains ("Renewer")) || (tavern2Hero != null && tavern2Hero.Name.Contains ("Renewer")) || (tavern3Hero != null && tavern3Hero.Name.Contains ("Renewer")) || (tavern4Hero != null && tavern4Hero.Name.Contains ("Renewer")) || (tavern2_1Hero != null && tavern2_1Hero.Name.Contains ("Renewer")) || (tavern2_2Hero != null && tavern2_2Hero.Name.Contains ("Renewer")))) { alreadyPresent = true; }
			// If the chosen unique already exists, r keeps the common class rolled earlier; no
			// second unique is tried.
			if (!alreadyPresent) {
				r = uniqueIndex;
			}
		}




		// Each common branch builds a name from indexed lists, then sets class, rarity, per-level
		// growth rates, gear names, base stats, the two pricing factors, one of three quotes and a
		// portrait. The knight draws from 11 first names and 11 epithets, so its Next calls use 11
		// where the other classes use 10.
		if (r == 0) {
			ho.Name = string.Empty;
			int firstNameIndex = PlayerData.Rand.Next (11);
			int lastNameIndex = PlayerData.Rand.Next (11);
			switch (firstNameIndex) {
			case 0:
				ho.Name += "Francis";
				break;
			case 1:
				ho.Name += "Humphrey";
				break;
			case 2:
				ho.Name += "Ulric";
				break;
			case 3:
				ho.Name += "Rowland";
				break;
			case 4:
				ho.Name += "Jaques";
				break;
			case 5:
				ho.Name += "Gaylord";
				break;
			case 6:
				ho.Name += "Allan";
				break;
			case 7:
				ho.Name += "Thomas";
				break;
			case 8:
				ho.Name += "Nicolas";
				break;
			case 9:
				ho.Name += "Bertran";
				break;
			case 10:
				ho.Name += "Gerard";
				break;
			}
			switch (lastNameIndex) {
			case 0:
				ho.Name += " the Hero";
				break;
			case 1:
				ho.Name += " the Bold";
				break;
			case 2:
				ho.Name += " the Valiant";
				break;
			case 3:
				ho.Name += " the Confident";
				break;
			case 4:
				ho.Name += " the Gracious";
				break;
			case 5:
				ho.Name += " the Noble";
				break;
			case 6:
				ho.Name += " the Loyal";
				break;
			case 7:
				ho.Name += " the Trusted";
				break;
			case 8:
				ho.Name += " the Honorable";
				break;
			case 9:
				ho.Name += " the Blue";
				break;
			case 10:
				ho.Name += " the Vigilant";
				break;
			}
			ho.Class = "Knight";
			ho.Rarity = "Common";
			ho.healthLevelRate = 5;
			ho.strengthLevelRate = 5;
			ho.speedLevelRate = 4;
			ho.witsLevelRate = 3; 
			ho.weaponName = "Copper Broadsword";
			ho.armourName = "Leather Armour";
			ho.maxBaseHealth = new IdleNumber(18);
			ho.baseStrength = new IdleNumber(12);
			ho.baseSpeed = new IdleNumber(9);
			ho.baseIntelligence = new IdleNumber(7);
			damagerate = 0.4f;
			gemchance = 0.3f;

			int quoteIndex = PlayerData.Rand.Next (3);
			if (quoteIndex == 0) {
				ho.quote = "\"My former liege was corrupt and without honour.  Now, I preserve justice in isolation.\"";
			} else if (quoteIndex == 1) {
				ho.quote = "\"A knight has no honour without a master.  Perhaps you should be that master...\"";
			} else if (quoteIndex == 2) {
				ho.quote = "\"I have little need for gold.  I need only to slay the enemies of the realm.\"";
			}

			ho.heroImage = Resources.Load<Sprite> ("HeroImages/KnightPortrait");
			ho.SpriteName = "KnightPortrait";
		} else if (r == 1) {
			ho.Name = string.Empty;
			int firstNameIndex = PlayerData.Rand.Next (10);
			int lastNameIndex = PlayerData.Rand.Next (10);
			switch (firstNameIndex) {
			case 0:
				ho.Name += "Snakgrag";
				break;
			case 1:
				ho.Name += "Dhustulim";
				break;
			case 2:
				ho.Name += "Krognock";
				break;
			case 3:
				ho.Name += "Firgel";
				break;
			case 4:
				ho.Name += "Safrak";
				break;
			case 5:
				ho.Name += "Forruil";
				break;
			case 6:
				ho.Name += "Gordig";
				break;
			case 7:
				ho.Name += "Thonan";
				break;
			case 8:
				ho.Name += "Bromouc";
				break;
			case 9:
				ho.Name += "Thordream";
				break;
			}
			switch (lastNameIndex) {
			case 0:
				ho.Name += " Broadhelm";
				break;
			case 1:
				ho.Name += " Earthguard";
				break;
			case 2:
				ho.Name += " Nightshield";
				break;
			case 3:
				ho.Name += " Cragmaker";
				break;
			case 4:
				ho.Name += " Goldsunder";
				break;
			case 5:
				ho.Name += " Flintspine";
				break;
			case 6:
				ho.Name += " Greatshoulder";
				break;
			case 7:
				ho.Name += " Barrelsword";
				break;
			case 8:
				ho.Name += " Flatbraid";
				break;
			case 9:
				ho.Name += " Frostbender";
				break;
			}
			ho.Class = "Dwarven Fighter";
			ho.Rarity = "Common";
			ho.healthLevelRate = 6;
			ho.strengthLevelRate = 6;
			ho.speedLevelRate = 3;
			ho.witsLevelRate = 2;
			ho.weaponName = "Hand Axe";
			ho.armourName = "Leather Armour";
			ho.maxBaseHealth = new IdleNumber(20);
			ho.baseStrength = new IdleNumber(14);
			ho.baseSpeed = new IdleNumber(8);
			ho.baseIntelligence = new IdleNumber(6);
			damagerate = 1.2f;
			gemchance = 0.1f;

			int quoteIndex = PlayerData.Rand.Next (3);
			if (quoteIndex == 0) {
				ho.quote = "\"The mines are dry.  Now, I battle for gold.\"";
			} else if (quoteIndex == 1) {
				ho.quote = "\"Orcs and elves can all suckle on the dragon's burp!\"";
			} else if (quoteIndex == 2) {
				ho.quote = "\"Coin for an axe - that is my family's way.\"";
			}
			ho.heroImage = Resources.Load<Sprite> ("HeroImages/DwarfPortrait");
			ho.SpriteName = "DwarfPortrait";
		} else if (r == 2) {
			ho.Name = string.Empty;
			int firstNameIndex = PlayerData.Rand.Next (10);
			int lastNameIndex = PlayerData.Rand.Next (10);
			switch (firstNameIndex) {
			case 0:
				ho.Name += "Kali";
				break;
			case 1:
				ho.Name += "Seldanna";
				break;
			case 2:
				ho.Name += "Shalana";
				break;
			case 3:
				ho.Name += "Pyria";
				break;
			case 4:
				ho.Name += "Eletha";
				break;
			case 5:
				ho.Name += "Alenia";
				break;
			case 6:
				ho.Name += "Shalana";
				break;
			case 7:
				ho.Name += "Talila";
				break;
			case 8:
				ho.Name += "Lieren";
				break;
			case 9:
				ho.Name += "Wynnter";
				break;
			}
			switch (lastNameIndex) {
			case 0:
				ho.Name += " Valtoris";
				break;
			case 1:
				ho.Name += " Miravaris";
				break;
			case 2:
				ho.Name += " Bryrel";
				break;
			case 3:
				ho.Name += " Genrieth";
				break;
			case 4:
				ho.Name += " Jonala";
				break;
			case 5:
				ho.Name += " Iligwyn";
				break;
			case 6:
				ho.Name += " Ralosys";
				break;
			case 7:
				ho.Name += " Brygella";
				break;
			case 8:
				ho.Name += " Leoxina";
				break;
			case 9:
				ho.Name += " Raloqen";
				break;
			}
			ho.Class = "Elven Shaman";
			ho.Rarity = "Common";
			ho.healthLevelRate = 4;
			ho.strengthLevelRate = 2;
			ho.speedLevelRate = 5;
			ho.witsLevelRate = 6;
			ho.weaponName = "Small Staff";
			ho.armourName = "Cloth Tunic";
			ho.maxBaseHealth = new IdleNumber(14);
			ho.baseStrength = new IdleNumber(6);
			ho.baseSpeed = new IdleNumber(12);
			ho.baseIntelligence = new IdleNumber(14);
			damagerate = 1.2f;
			gemchance = 0.12f;

			int quoteIndex = PlayerData.Rand.Next (3);
			if (quoteIndex == 0) {
				ho.quote = "\"A blight grows upon the land.  I must cure it!\"";
			} else if (quoteIndex == 1) {
				ho.quote = "\"A sickness has taken my forest.  I shall do all I must to help.\"";
			} else if (quoteIndex == 2) {
				ho.quote = "\"How foul a stench the dwarves here create...\"";
			}

			ho.heroImage = Resources.Load<Sprite> ("HeroImages/FemaleElfPortrat");
			ho.SpriteName = "FemaleElfPortrat";
		} else if (r == 3) {
			ho.Name = string.Empty;
			int firstNameIndex = PlayerData.Rand.Next (10);
			int lastNameIndex = PlayerData.Rand.Next (10);
			switch (firstNameIndex) {
			case 0:
				ho.Name += "Lilliana";
				break;
			case 1:
				ho.Name += "Allison";
				break;
			case 2:
				ho.Name += "Helena";
				break;
			case 3:
				ho.Name += "Amara";
				break;
			case 4:
				ho.Name += "Ida";
				break;
			case 5:
				ho.Name += "Tilly";
				break;
			case 6:
				ho.Name += "Breanna";
				break;
			case 7:
				ho.Name += "Jenny";
				break;
			case 8:
				ho.Name += "Linette";
				break;
			case 9:
				ho.Name += "Simona";
				break;
			}
			switch (lastNameIndex) {
			case 0:
				ho.Name += " Scarface";
				break;
			case 1:
				ho.Name += " the Pickpocket";
				break;
			case 2:
				ho.Name += " the Nightmare";
				break;
			case 3:
				ho.Name += " the Thief";
				break;
			case 4:
				ho.Name += " the Snake";
				break;
			case 5:
				ho.Name += " Eyepatch";
				break;
			case 6:
				ho.Name += " Smokes";
				break;
			case 7:
				ho.Name += " Coins";
				break;
			case 8:
				ho.Name += " Danger";
				break;
			case 9:
				ho.Name += " the Swindler";
				break;
			}
			ho.Class = "Rogue";
			ho.Rarity = "Common";
			ho.healthLevelRate = 4;
			ho.strengthLevelRate = 3;
			ho.speedLevelRate = 6;
			ho.witsLevelRate = 4;
			ho.weaponName = "Dagger";
			ho.armourName = "Cloth Tunic";
			ho.maxBaseHealth = new IdleNumber(15);
			ho.baseStrength = new IdleNumber(7);
			ho.baseSpeed = new IdleNumber(14);
			ho.baseIntelligence = new IdleNumber(11);
			damagerate = 1.5f;
			gemchance = 0.075f;

			int quoteIndex = PlayerData.Rand.Next (3);
			if (quoteIndex == 0) {
				ho.quote = "\"...\"";
			} else if (quoteIndex == 1) {
				ho.quote = "\"A coin stolen is a coin earned.\"";
			} else if (quoteIndex == 2) {
				ho.quote = "\"Must we venture out during the day?  The night does loosen the coinpurse so...\"";
			}

			ho.heroImage = Resources.Load<Sprite> ("HeroImages/FemaleRoguePortrait");
			ho.SpriteName = "FemaleRoguePortrait";
		} else if (r == 4) {
			// The mage gets a first name only, with no second part.
			ho.Name = string.Empty;
			int firstNameIndex = PlayerData.Rand.Next (10);
			switch (firstNameIndex) {
			case 0:
				ho.Name += "Justrum";
				break;
			case 1:
				ho.Name += "Zathar";
				break;
			case 2:
				ho.Name += "Veharis";
				break;
			case 3:
				ho.Name += "Zuruharis";
				break;
			case 4:
				ho.Name += "Fizban";
				break;
			case 5:
				ho.Name += "Plubin";
				break;
			case 6:
				ho.Name += "Idras";
				break;
			case 7:
				ho.Name += "Dexius";
				break;
			case 8:
				ho.Name += "Jeviar";
				break;
			case 9:
				ho.Name += "Omazz";
				break;
			}
			ho.Class = "Mage";
			ho.Rarity = "Common";
			ho.healthLevelRate = 3;
			ho.strengthLevelRate = 3;
			ho.speedLevelRate = 4;
			ho.witsLevelRate = 9;
			ho.weaponName = "Simple Wand";
			ho.armourName = "Cloth Tunic";
			ho.maxBaseHealth = new IdleNumber(13);
			ho.baseStrength = new IdleNumber(4);
			ho.baseSpeed = new IdleNumber(6);
			ho.baseIntelligence = new IdleNumber(17);
			damagerate = 1.65f;
			gemchance = 0.2f;

			int quoteIndex = PlayerData.Rand.Next (3);
			if (quoteIndex == 0) {
				ho.quote = "\"Vas Flam Hur!\"";
			} else if (quoteIndex == 1) {
				ho.quote = "\"The knowledge of the ancients awaits us.  Let us seek it!\"";
			} else if (quoteIndex == 2) {
				ho.quote = "\"I am old, but there is great power in these bones.\"";
			}
			ho.heroImage = Resources.Load<Sprite> ("HeroImages/MagePortrait");
			ho.SpriteName = "MagePortrait";

		} else if (r == 100) {
			ho.Name = string.Empty;
			int firstNameIndex = PlayerData.Rand.Next (10);
			int lastNameIndex = PlayerData.Rand.Next (10);
			switch (firstNameIndex) {
			case 0:
				ho.Name += "Toshio";
				break;
			case 1:
				ho.Name += "Toshi";
				break;
			case 2:
				ho.Name += "Yoshiro";
				break;
			case 3:
				ho.Name += "Isamu";
				break;
			case 4:
				ho.Name += "Ryo";
				break;
			case 5:
				ho.Name += "Eiju";
				break;
			case 6:
				ho.Name += "Junichi";
				break;
			case 7:
				ho.Name += "Kenshin";
				break;
			case 8:
				ho.Name += "Masahiko";
				break;
			case 9:
				ho.Name += "Takumi";
				break;
			}
			switch (lastNameIndex) {
			case 0:
				ho.Name += " Kunichika";
				break;
			case 1:
				ho.Name += " Mitsuharu";
				break;
			case 2:
				ho.Name += " Fujitaka";
				break;
			case 3:
				ho.Name += " Yoshimichi";
				break;
			case 4:
				ho.Name += " Tadaoki";
				break;
			case 5:
				ho.Name += " Gensai";
				break;
			case 6:
				ho.Name += " Teru";
				break;
			case 7:
				ho.Name += " Toshiie";
				break;
			case 8:
				ho.Name += " Hiroie";
				break;
			case 9:
				ho.Name += " Keiji";
				break;
			}
			ho.Class = "Monk";
			ho.Rarity = "Common";
			ho.healthLevelRate = 4;
			ho.strengthLevelRate = 3;
			ho.speedLevelRate = 3;
			ho.witsLevelRate = 3;
			ho.weaponName = "Small Staff";
			ho.armourName = "Cloth Tunic";
			ho.maxBaseHealth = new IdleNumber(15);
			ho.baseStrength = new IdleNumber(9);
			ho.baseSpeed = new IdleNumber(9);
			ho.baseIntelligence = new IdleNumber(9);
			damagerate = 0.5f;
			gemchance = 0.1f;

			int quoteIndex = PlayerData.Rand.Next (3);
			if (quoteIndex == 0) {
				ho.quote = "\"I hear and I forget.  I see and I remember.  I do and I understand.\"";
			} else if (quoteIndex == 1) {
				ho.quote = "\"Train equally the mind and body.\"";
			} else if (quoteIndex == 2) {
				ho.quote = "\"That which is benevolent is invincible.\"";
			}
			ho.heroImage = Resources.Load<Sprite> ("HeroImages/MonkHero");
			ho.SpriteName = "MonkHero";

		} else if (r == 5) {
			ho.Name = "Vigo";
			ho.Class = "Wolfman";
			ho.Rarity = "Unique";
			ho.healthLevelRate = 7;
			ho.strengthLevelRate = 5;
			ho.speedLevelRate = 7;
			ho.witsLevelRate = 3;
			ho.weaponName = "Hand Axe";
			ho.armourName = "Cloth Tunic";
			ho.maxBaseHealth = new IdleNumber(22);
			ho.baseStrength = new IdleNumber(20);
			ho.baseSpeed = new IdleNumber(2);
			ho.baseIntelligence = new IdleNumber(3);
			damagerate = 1.65f;
			gemchance = 0.2f;
			ho.HireGemCost = 50;


			ho.quote = "\"Grrr...\"";
			ho.heroImage = Resources.Load<Sprite> ("HeroImages/WerewolfPortrait");
			ho.SpriteName = "WerewolfPortrait";

		} else if (r == 6) {
			ho.Name = "The Baron";
			ho.Class = "Red Champion";
			ho.Rarity = "Unique";
			ho.healthLevelRate = 9;
			ho.strengthLevelRate = 8;
			ho.speedLevelRate = 1;
			ho.witsLevelRate = 2;
			ho.weaponName = "Hand Axe";
			ho.armourName = "Cloth Tunic";
			ho.maxBaseHealth = new IdleNumber(22);
			ho.baseStrength = new IdleNumber(20);
			ho.baseSpeed = new IdleNumber(2);
			ho.baseIntelligence = new IdleNumber(3);
			damagerate = 1.65f;
			gemchance = 0.2f;
			ho.HireGemCost = 50;


			ho.quote = "\"I slay mine enemies...  and then I eat them.\"";
			ho.heroImage = Resources.Load<Sprite> ("HeroImages/ChunkPortrait");
			ho.SpriteName = "ChunkPortrait";

		} else if (r == 7) {
			ho.Name = "Kittiara";
			ho.Class = "Feline Sneak";
			ho.Rarity = "Unique";
			ho.healthLevelRate = 5;
			ho.strengthLevelRate = 4;
			ho.speedLevelRate = 10;
			ho.witsLevelRate = 3;
			ho.weaponName = "Stiletto";
			ho.armourName = "Cloth Tunic";
			ho.maxBaseHealth = new IdleNumber(17);
			ho.baseStrength = new IdleNumber(8);
			ho.baseSpeed = new IdleNumber(19);
			ho.baseIntelligence = new IdleNumber(9);
			damagerate = 1.65f;
			gemchance = 0.2f;
			ho.HireGemCost = 50;

			ho.quote = "\"*prrrrr*  I'm sleepy...\"";
			ho.heroImage = Resources.Load<Sprite> ("HeroImages/KittiaraPortrait");
			ho.SpriteName = "KittiaraPortrait";
		} else if (r == 8) {
			ho.Name = "Hattori Hanzo";
			ho.Class = "Ninja";
			ho.Rarity = "Unique";
			ho.healthLevelRate = 6;
			ho.strengthLevelRate = 6;
			ho.speedLevelRate = 8;
			ho.witsLevelRate = 5;
			ho.weaponName = "Stiletto";
			ho.armourName = "Quicksilver Cloak";
			ho.maxBaseHealth = new IdleNumber(19);
			ho.baseStrength = new IdleNumber(12);
			ho.baseSpeed = new IdleNumber(16);
			ho.baseIntelligence = new IdleNumber(11);
			damagerate = 1.65f;
			gemchance = 0.2f;
			ho.HireGemCost = 75;

			ho.quote = "\"I come to slay evil, so that I may return to a peaceful Iga.\"";
			ho.heroImage = Resources.Load<Sprite> ("HeroImages/Hanzo");
			ho.SpriteName = "Hanzo";
		} else if (r == 9) {
			ho.Name = "Ikarius the Renewer";
			ho.Class = "Warlock";
			ho.Rarity = "Unique";
			ho.healthLevelRate = 5;
			ho.strengthLevelRate = 4;
			ho.speedLevelRate = 4;
			ho.witsLevelRate = 11;
			ho.weaponName = "+10 Small Staff";
			ho.armourName = "Cloak of Regeneration";
			ho.maxBaseHealth = new IdleNumber(17);
			ho.baseStrength = new IdleNumber(5);
			ho.baseSpeed = new IdleNumber(6);
			ho.baseIntelligence = new IdleNumber(19);
			damagerate = 1.65f;
			gemchance = 0.2f;
			ho.HireGemCost = 100;

			ho.quote = "\"Fools are those who do not use the powers of their enemies against them!\"";
			ho.heroImage = Resources.Load<Sprite> ("HeroImages/NecroPortrait");
			ho.SpriteName = "NecroPortrait";
		}


		// Each base stat gets its class growth rate times IdleNumber.TriNum of (level − 1) added,
		// so the final stats depend on both the class rates set above and the rolled level.
		ho.maxBaseHealth.AddNumber(new IdleNumber(new IdleNumber(ho.healthLevelRate).GetMultipliedBy(new IdleNumber(IdleNumber.TriNum(ho.heroLevel.GetThreeDigitInt() - 1)))));
		ho.baseStrength.AddNumber(new IdleNumber(new IdleNumber(ho.strengthLevelRate).GetMultipliedBy(new IdleNumber(IdleNumber.TriNum(ho.heroLevel.GetThreeDigitInt() - 1)))));
		ho.baseSpeed.AddNumber(new IdleNumber(new IdleNumber(ho.speedLevelRate).GetMultipliedBy(new IdleNumber(IdleNumber.TriNum(ho.heroLevel.GetThreeDigitInt() - 1)))));
		ho.baseIntelligence.AddNumber(new IdleNumber(new IdleNumber(ho.witsLevelRate).GetMultipliedBy(new IdleNumber(IdleNumber.TriNum(ho.heroLevel.GetThreeDigitInt() - 1)))));
		// Gear is built from the names set in the branch, and health starts full at MaxHealth,
		// which is read only after stats and gear are in place.
		ho.weapon = new EquipmentObject (ho.weaponName);
		ho.armour = new EquipmentObject (ho.armourName);
		ho.currentBaseHealth = ho.MaxHealth ();

		// Each division truncates before being added to 1, so level 10 gives 1 + 2 + 1 + 1 = 5.
		// The gold price is level × level × level × (int)(50 × damagerate × that factor): a level
		// 10 knight (damagerate 0.4) has (int)(50 × 0.4 × 5) = 100, giving 100,000 before the
		// tiers below.
		float levelGoldCost = 1f + (int)ho.heroLevel.toDouble() / 4 + (int)ho.heroLevel.toDouble() / 7 + (int)ho.heroLevel.toDouble() / 10;
		ho.HireGoldCost = new IdleNumber(ho.heroLevel.GetMultipliedBy(ho.heroLevel.GetMultipliedBy(ho.heroLevel.GetMultipliedBy(new IdleNumber((int)(50 * damagerate * levelGoldCost))))));
		// Level 1 heroes need no prestige. From level 2 the minimum is level³ × (int)(50 ×
		// gemchance): a level 2 mage (gemchance 0.2) needs 8 × 10 = 80, doubled to 160 by the step
		// below.
		if (!ho.heroLevel.IsGreaterThanOrEqualTo(2))
		{
			ho.HireMinimumPrestige = new IdleNumber(0);
		}
		else
		{
			ho.HireMinimumPrestige = new IdleNumber(ho.heroLevel.GetMultipliedBy(ho.heroLevel.GetMultipliedBy(ho.heroLevel.GetMultipliedBy(new IdleNumber((int)(50f * gemchance))))));
		}

		// Price tiers: gold ×3 from level 6 and another ×7 from level 9, so ×21 in all; prestige
		// is doubled for every hero and ×5 more from level 9. A level 10 knight thus costs 100,000
		// × 21 = 2,100,000 gold.
		if (ho.heroLevel.IsGreaterThanOrEqualTo(new IdleNumber(6)))
		{
			ho.HireGoldCost.MultiplyBy(new IdleNumber(3));
		}
		ho.HireMinimumPrestige.MultiplyBy(new IdleNumber(2));
		if (ho.heroLevel.IsGreaterThanOrEqualTo(new IdleNumber(9)))
		{
			ho.HireGoldCost.MultiplyBy(new IdleNumber(7));
			ho.HireMinimumPrestige.MultiplyBy(new IdleNumber(5));
		}

		// IDs come from the shared HighHeroID counter, one higher for each hero built.
		ho.heroID = HeroObject.HighHeroID + 1;
		HeroObject.HighHeroID++;
		// The portrait also becomes the prefab's own Image sprite so the hero card displays it.
		g.gameObject.transform.GetComponent<Image> ().sprite = ho.heroImage;
		return g;
	}

	/// <summary>
	/// Buys quest slots 3 and 4 for 50 gems and saves. Only the tavern art changes here; panels 3
	/// and 4 get quests at the next SetQuests(1).
	/// </summary>
	public void ClickQuestSlotButton () {
		if (PlayerData.Gems.IsGreaterThanOrEqualTo (50)) {
			Quest3Unlocked = true;
			PlayerData.Gems.SubtractNumber(new IdleNumber(50));
			SetBackground ();
			PlayerData.SaveData ();
		} else {
			MessageScript.ShowMessage ("You do not have enough gems!", 1.5f);
		}
	}

	/// <summary>
	/// Buys hero slots 3 and 4 for 50 gems and saves. Panels 3 and 4 get heroes at the next
	/// SetHeroes(1).
	/// </summary>
	public void ClickHeroSlotButton () {
		if (PlayerData.Gems.IsGreaterThanOrEqualTo (50)) {
			Hero3Unlocked = true;
			PlayerData.Gems.SubtractNumber(new IdleNumber(50));
			SetBackground ();
			PlayerData.SaveData ();
		} else {
			MessageScript.ShowMessage ("You do not have enough gems!", 1.5f);
		}
	}

	/// <summary>
	/// Picks the sky for tavern 1's level: night at 3 and 6, the second day sky at 2, 5 and 8, and
	/// the boss sky at 8 until BossLevelBeaten reaches 8. Other levels leave the current sky sprite
	/// in place.
	/// </summary>
	public static void SetBackground ()
	{
		Image sky = GameObject.Find ("SkyBackground").transform.GetComponent<Image> ();
		if (PlayerData.TavernLevel == 3 || PlayerData.TavernLevel == 6) {
			sky.sprite = Resources.Load<Sprite> ("nightskybackground");
		} else if(PlayerData.TavernLevel == 2 || PlayerData.TavernLevel == 5 || PlayerData.TavernLevel == 8) {
			if (PlayerData.TavernLevel == 8 && BossLevelBeaten < 8) {
				sky.sprite = Resources.Load<Sprite> ("bossSkyBackground");
			} else {
				sky.sprite = Resources.Load<Sprite> ("skybackground2");
			}
		}

		// The tavern sprite shows which extra slots are bought (quest only, hero only, or both)
		// and hides the matching unlock buttons; with neither bought, nothing changes. tavernImage
		// is looked up as a child of the sky object.
		if (Quest3Unlocked == true && Hero3Unlocked == false) {
			sky.transform.Find ("tavernImage").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Tavern2");
			sky.transform.Find ("tavernImage").transform.Find ("buttonQuestUnlock").gameObject.SetActive (false);
		} else if (Quest3Unlocked == true && Hero3Unlocked == true) {
			sky.transform.Find ("tavernImage").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Tavern4");
			sky.transform.Find ("tavernImage").transform.Find ("buttonHeroUnlock").gameObject.SetActive (false);
			sky.transform.Find ("tavernImage").transform.Find ("buttonQuestUnlock").gameObject.SetActive (false);
		} else if (Quest3Unlocked == false && Hero3Unlocked == true) {
			sky.transform.Find ("tavernImage").transform.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Tavern3");
			sky.transform.Find ("tavernImage").transform.Find ("buttonHeroUnlock").gameObject.SetActive (false);
		}

	}

	public void SetHero (HeroObject ho, int panelNumber)
	{

	}

	/// <summary>
	/// Refreshes the quest list through QuestScript.SetQuestList before reading the counts, then
	/// shows current and maximum quests for whichever town the player is in.
	/// </summary>
	public static void SetQuestCount ()
	{
		QuestScript.SetQuestList ();
		if (PlayerData.InTown2) {
			GameObject.Find ("questCount").transform.Find("textQuestCount").transform.GetComponent<Text>().text = "Quests: " + PlayerData.NumberOfQuests2 + " / " + PlayerData.MaxQuests2;
		} else {
			GameObject.Find ("questCount").transform.Find("textQuestCount").transform.GetComponent<Text>().text = "Quests: " + PlayerData.NumberOfQuests + " / " + PlayerData.MaxQuests;
		}
	}

	/// <summary>
	/// Replaces a tavern's quest offers: clears questPanel1 to 4 for tNumber 1 or questPanel21 and
	/// 22 for tNumber 2, destroys loose quest objects of that tavern, and instantiates one
	/// TavernQuestScript prefab per panel. The quest components are linked later by Update, which
	/// this method re-arms by clearing tQuestsUpdated and zeroing its delay.
	/// </summary>
	public void SetQuests (int tNumber)
	{
		tQuestsUpdated = false;
		secondsToTQuestUpdate = 0.0f;
		if (tNumber == 1) {
			List<string> questsAlreadyPresent = new List<string> ();
			// Destroy takes effect at the end of the frame, so removing children while iterating
			// the panel doesn't disturb the loop.
			foreach (Transform child in gameObject.transform.Find("questPanel1")) {
				if (child.GetComponent<QuestScript>() != null) {
					questsAlreadyPresent.Add (child.GetComponent<QuestScript>().QuestName);
				}
				Destroy (child.gameObject);
			}
			foreach (Transform child in gameObject.transform.Find("questPanel2")) {
				if (child.GetComponent<QuestScript>() != null) {
					questsAlreadyPresent.Add (child.GetComponent<QuestScript>().QuestName);
				}
				Destroy (child.gameObject);
			}
			foreach (Transform child in gameObject.transform.Find("questPanel3")) {
				if (child.GetComponent<QuestScript>() != null) {
					questsAlreadyPresent.Add (child.GetComponent<QuestScript>().QuestName);
				}
				Destroy (child.gameObject);
			}
			foreach (Transform child in gameObject.transform.Find("questPanel4")) {
				if (child.GetComponent<QuestScript>() != null) {
					questsAlreadyPresent.Add (child.GetComponent<QuestScript>().QuestName);
				}
				Destroy (child.gameObject);
			}


			// Resources.FindObjectsOfTypeAll also returns inactive objects. Quest clones with no
			// parent and tavernIndex 1 to 4 belong to tavern 1 and are destroyed with the refresh.
			var goList = Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.name == "QuestPrefab(Clone)");
			for (int i = 0; i < goList.Count(); i ++) {
				if (goList.ElementAt (i).transform.parent == null) {
					if (goList.ElementAt (i).transform.GetComponent<QuestScript> ().tavernIndex > 0 && goList.ElementAt (i).transform.GetComponent<QuestScript> ().tavernIndex < 5) {
						Destroy (goList.ElementAt (i));
					}
				}
			}

			// Set before the prefabs are instantiated, so these values are already in place when
			// the new quest objects start.
			nextTavernIndex = 1;
			nextTavernLevel = PlayerData.TavernLevel;

            GameObject newQuest1 = (GameObject)(Instantiate(Resources.Load("TavernQuestPrefab")));
            newQuest1.transform.SetParent(gameObject.transform.Find("questPanel1"), false);
            tavernQuestScript1 = newQuest1.transform.GetComponent<TavernQuestScript>();
            GameObject newQuest2 = (GameObject)(Instantiate(Resources.Load("TavernQuestPrefab")));
            newQuest2.transform.SetParent(gameObject.transform.Find("questPanel2"), false);
            tavernQuestScript2 = newQuest2.transform.GetComponent<TavernQuestScript>();
            // Panels 3 and 4 get quests only after the extra quest slots are bought.
            if (Quest3Unlocked == true)
            {
                GameObject newQuest3 = (GameObject)(Instantiate(Resources.Load("TavernQuestPrefab")));
                newQuest3.transform.SetParent(gameObject.transform.Find("questPanel3"), false);
                tavernQuestScript3 = newQuest3.transform.GetComponent<TavernQuestScript>();
                GameObject newQuest4 = (GameObject)(Instantiate(Resources.Load("TavernQuestPrefab")));
                newQuest4.transform.SetParent(gameObject.transform.Find("questPanel4"), false);
                tavernQuestScript4 = newQuest4.transform.GetComponent<TavernQuestScript>();
			}

		} else if (tNumber == 2) {

			List<string> questsAlreadyPresent = new List<string> ();
			foreach (Transform child in gameObject.transform.Find("questPanel21")) {
				if (child.GetComponent<QuestScript>() != null) {
					questsAlreadyPresent.Add (child.transform.GetComponent<QuestScript>().QuestName);
				}
				Destroy (child.gameObject);
			}
			foreach (Transform child in gameObject.transform.Find("questPanel22")) {
				if (child.GetComponent<QuestScript>() != null) {
					questsAlreadyPresent.Add (child.transform.GetComponent<QuestScript>().QuestName);
				}
				Destroy (child.gameObject);
			}





			// Same cleanup for tavern 2, whose quests carry tavernIndex 5 and 6.
			var goList = Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.name == "QuestPrefab(Clone)");
			for (int i = 0; i < goList.Count(); i ++) {
				if (goList.ElementAt (i).transform.parent == null) {
					if (goList.ElementAt (i).transform.GetComponent<QuestScript> ().tavernIndex > 4 && goList.ElementAt (i).transform.GetComponent<QuestScript> ().tavernIndex < 7) {
						Destroy (goList.ElementAt (i));
					}
				}
			}

			nextTavernIndex = 2;
			nextTavernLevel = PlayerData.tavern2Level;

            GameObject newQuest1 = (GameObject)(Instantiate(Resources.Load("TavernQuestPrefab")));
            newQuest1.transform.SetParent(gameObject.transform.Find("questPanel21"), false);
            tavernQuestScript2_1 = newQuest1.transform.GetComponent<TavernQuestScript>();
            GameObject newQuest2 = (GameObject)(Instantiate(Resources.Load("TavernQuestPrefab")));
            newQuest2.transform.SetParent(gameObject.transform.Find("questPanel22"), false);
            tavernQuestScript2_2 = newQuest2.transform.GetComponent<TavernQuestScript>();
		}
		PlayerData.ShowBigText ("New Quests Posted!");
	}

	/// <summary>
	/// Replaces the heroes for hire in tavern 1 (panels 1 to 4) or tavern 2 (panels 21 and 22). The
	/// top level is the tavern level plus its truncated half, third, quarter and fifth: level 6
	/// gives 6 + 3 + 2 + 1 + 1 = 13, so heroes range from level 1 to 13. Each hero is scaled like
	/// this object, given its slot location and stored in its static slot field.
	/// </summary>
	public void SetHeroes (int tNumber)
	{
		if (tNumber == 1) {
			foreach (Transform child in gameObject.transform.Find("heroPanel1")) {
				Destroy (child.gameObject);
			}
			foreach (Transform child in gameObject.transform.Find("heroPanel2")) {
				Destroy (child.gameObject);
			}
			foreach (Transform child in gameObject.transform.Find("heroPanel3")) {
				Destroy (child.gameObject);
			}
			foreach (Transform child in gameObject.transform.Find("heroPanel4")) {
				Destroy (child.gameObject);
			}
			// On first load the first two slots are forced to a dwarven fighter (class 1) and a
			// rogue (class 3); otherwise both stay random at -1.
			int staticRandom = -1;
			if (PlayerData.firstLoad == true) {
				staticRandom = 1;
			} 
			GameObject ho1 = BuildHero (1, PlayerData.TavernLevel + PlayerData.TavernLevel / 2 + PlayerData.TavernLevel / 3 + PlayerData.TavernLevel / 4 + PlayerData.TavernLevel / 5, staticRandom);
			ho1.transform.SetParent (GameObject.Find ("heroPanel1").transform, false);
			ho1.transform.localScale = gameObject.transform.localScale;
			HeroObject newHero1 = ho1.transform.GetComponent<HeroObject> ();
			newHero1.setLocation ("Tavern 1");
			tavern1Hero = newHero1;
			if (PlayerData.firstLoad == true) {
				staticRandom = 3;
			} 

			GameObject ho2 = BuildHero (1, PlayerData.TavernLevel + PlayerData.TavernLevel / 2 + PlayerData.TavernLevel / 3 + PlayerData.TavernLevel / 4 + PlayerData.TavernLevel / 5, staticRandom);
			ho2.transform.SetParent (GameObject.Find ("heroPanel2").transform, false);
			ho2.transform.localScale = gameObject.transform.localScale;
			HeroObject newHero2 = ho2.transform.GetComponent<HeroObject> ();
			newHero2.setLocation ("Tavern 2");
			tavern2Hero = newHero2;

			// Slots 3 and 4 are filled only after the hero slots are bought, and always with a
			// random class.
			if (Hero3Unlocked == true) {
				GameObject ho3 = BuildHero (1, PlayerData.TavernLevel + PlayerData.TavernLevel / 2 + PlayerData.TavernLevel / 3 + PlayerData.TavernLevel / 4 + PlayerData.TavernLevel / 5, -1);
				ho3.transform.SetParent (GameObject.Find ("heroPanel3").transform, false);
				ho3.transform.localScale = gameObject.transform.localScale;
				HeroObject newHero3 = ho3.transform.GetComponent<HeroObject> ();
				newHero3.setLocation ("Tavern 3");
				tavern3Hero = newHero3;
				GameObject ho4 = BuildHero (1, PlayerData.TavernLevel + PlayerData.TavernLevel / 2 + PlayerData.TavernLevel / 3 + PlayerData.TavernLevel / 4 + PlayerData.TavernLevel / 5, -1);
				ho4.transform.SetParent (GameObject.Find ("heroPanel4").transform, false);
				ho4.transform.localScale = gameObject.transform.localScale;
				HeroObject newHero4 = ho4.transform.GetComponent<HeroObject> ();
				newHero4.setLocation ("Tavern 4");
				tavern4Hero = newHero4;
			}
		} else if (tNumber == 2) {
			foreach (Transform child in gameObject.transform.Find("heroPanel21")) {
				Destroy (child.gameObject);
			}
			foreach (Transform child in gameObject.transform.Find("heroPanel22")) {
				Destroy (child.gameObject);
			}

			// In tavern 2 the first slot has a 25% chance of being a monk, a class a random roll
			// can't produce; staticRandom is reset so the second slot is random.
			int staticRandom = -1;
			bool unlocking = false;
			if (PlayerData.Rand.NextDouble () < 0.25) {
				staticRandom = 100;
			}

			GameObject ho1 = BuildHero (1, PlayerData.tavern2Level + PlayerData.tavern2Level / 2 + PlayerData.tavern2Level / 3 + PlayerData.tavern2Level / 4 + PlayerData.tavern2Level / 5, staticRandom);
			ho1.transform.SetParent (GameObject.Find ("heroPanel21").transform, false);
			ho1.transform.localScale = gameObject.transform.localScale;
			HeroObject newHero1 = ho1.transform.GetComponent<HeroObject> ();
			newHero1.setLocation ("Tavern2 1");
			tavern2_1Hero = newHero1;
			staticRandom = -1;

			GameObject ho2 = BuildHero (1, PlayerData.tavern2Level + PlayerData.tavern2Level / 2 + PlayerData.tavern2Level / 3 + PlayerData.tavern2Level / 4 + PlayerData.tavern2Level / 5, staticRandom);
			ho2.transform.SetParent (GameObject.Find ("heroPanel22").transform, false);
			ho2.transform.localScale = gameObject.transform.localScale;
			HeroObject newHero2 = ho2.transform.GetComponent<HeroObject> ();
			newHero2.setLocation ("Tavern2 2");
			tavern2_2Hero = newHero2;
		}
		PlayerData.ShowBigText ("New Heroes Arrived!");
	}


	// Use this for initialization
	void Start ()
	{
		// Caches the countdown labels for the tavern this instance drives; Update writes to them
		// from its first frame, which Unity runs after Start.
		if (TavernNumber == 1) {
			heroTimerText = gameObject.transform.Find ("heroRefresh").transform.Find ("txtHeroRefresh").transform.GetComponent<Text> ();
			questTimerText = gameObject.transform.Find ("questRefresh").transform.Find ("txtQuestRefresh").transform.GetComponent<Text> ();
		} else if (TavernNumber == 2) {
            heroTimerText2 = gameObject.transform.Find("heroRefresh2").transform.Find("txtHeroRefresh2").transform.GetComponent<Text>();
            questTimerText2 = gameObject.transform.Find("questRefresh2").transform.Find("txtQuestRefresh2").transform.GetComponent<Text>();
        }



	}

	void Update ()
	{
		// Everything pauses while the skill game is active, including the refresh countdowns.
		// Otherwise any pending quest link from SetQuests is finished first, then this tavern's
		// countdowns run.
		if (SkillScript.skillGameActive == false)
		{
			if (tQuestsUpdated == false)
			{
				secondsToTQuestUpdate -= Time.deltaTime;
				if (secondsToTQuestUpdate <= 0f)
				{
					// The flag makes the link run once per SetQuests call, until the next refresh
					// clears it again.
					tQuestsUpdated = true;
					// Each slot takes the QuestScript its TavernQuestScript holds and is numbered
					// 1 to 6; tavern 2's two quests are also flagged as town 2 quests.
					if (tavernQuestScript1 != null) {
						tavern1Quest = tavernQuestScript1.questScript;
                        tavern1Quest.tavernIndex = 1;
                    }
					if (tavernQuestScript2 != null) {
						tavern2Quest = tavernQuestScript2.questScript;
                        tavern2Quest.tavernIndex = 2;
                    }
					if (tavernQuestScript3 != null) {
						tavern3Quest = tavernQuestScript3.questScript;
                        tavern3Quest.tavernIndex = 3;
                    }
					if (tavernQuestScript4 != null) {
						tavern4Quest = tavernQuestScript4.questScript;
                        tavern4Quest.tavernIndex = 4;
                    }
					if (tavernQuestScript2_1 != null) {
						tavern2_1Quest = tavernQuestScript2_1.questScript;
                        tavern2_1Quest.tavernIndex = 5;
                        tavern2_1Quest.town2Quest = true;
                    }
					if (tavernQuestScript2_2 != null) {
						tavern2_2Quest = tavernQuestScript2_2.questScript;
                        tavern2_2Quest.tavernIndex = 6;
                        tavern2_2Quest.town2Quest = true;
                    }
					// The numbering is applied again to every non-null slot, including static
					// slots set by an earlier link whose TavernQuestScript wasn't replaced this
					// time.
					if (tavern1Quest != null || tavern2Quest != null || tavern3Quest != null || tavern4Quest != null
						|| tavern2_1Quest != null || tavern2_2Quest != null) {

						if (tavern1Quest != null) { tavern1Quest.tavernIndex = 1; }
						if (tavern2Quest != null) { tavern2Quest.tavernIndex = 2; }
						if (tavern3Quest != null) { tavern3Quest.tavernIndex = 3; }
						if (tavern4Quest != null) { tavern4Quest.tavernIndex = 4; }
						if (tavern2_1Quest != null) { tavern2_1Quest.tavernIndex = 5; tavern2_1Quest.town2Quest = true; }
						if (tavern2_2Quest != null) { tavern2_2Quest.tavernIndex = 6; tavern2_2Quest.town2Quest = true; }

						// Duplicate names are resolved in slot order: slot 1 wins over 2, 3 and 4,
						// slot 2 over 3 and 4, slot 3 over 4, and tavern 2's first slot over its
						// second. The losing panel's children are destroyed.
						if (tavern1Quest != null) {
							if (tavern2Quest != null)
							if (tavern2Quest.QuestName == tavern1Quest.QuestName) {
								foreach (Transform child in GameObject.Find("questPanel2").transform) {
									Destroy (child.gameObject);
								}
							}
							if (tavern3Quest != null)
							if (tavern3Quest.QuestName == tavern1Quest.QuestName) {
								foreach (Transform child in GameObject.Find("questPanel3").transform) {
									Destroy (child.gameObject);
								}
							}
							if (tavern4Quest != null)
							if (tavern4Quest.QuestName == tavern1Quest.QuestName) {
								foreach (Transform child in GameObject.Find("questPanel4").transform) {
									Destroy (child.gameObject);
								}
							}
						}
						if (tavern2Quest != null) {
							if (tavern3Quest != null)
							if (tavern3Quest.QuestName == tavern2Quest.QuestName) {
								foreach (Transform child in GameObject.Find("questPanel3").transform) {
									Destroy (child.gameObject);
								}
							}
							if (tavern4Quest != null)
							if (tavern4Quest.QuestName == tavern2Quest.QuestName) {
								foreach (Transform child in GameObject.Find("questPanel4").transform) {
									Destroy (child.gameObject);
								}
							}
						}
						if (tavern3Quest != null)
						if (tavern4Quest != null)
						if (tavern4Quest.QuestName == tavern3Quest.QuestName) {
							foreach (Transform child in GameObject.Find("questPanel4").transform) {
								Destroy (child.gameObject);
							}
						}
						if (tavern2_1Quest != null)
						if (tavern2_2Quest != null)
						if (tavern2_2Quest.QuestName == tavern2_1Quest.QuestName) {
							foreach (Transform child in GameObject.Find("questPanel22").transform) {
								Destroy (child.gameObject);
							}
						}

					}
				}
			}



			// Each countdown fires its refresh on reaching zero and then restarts at the full
			// interval; the label shows the remaining time as formatted by QuestScript.FormatTime.
			if (TavernNumber == 1) {
				secondsToHeroUpdate -= Time.deltaTime;
				heroTimerText.text = "New: " + QuestScript.FormatTime (secondsToHeroUpdate);
				if (secondsToHeroUpdate <= 0f) {
					SetHeroes (1);
					secondsToHeroUpdate = maxSecondsToHeroUpdate;
				}

				secondsToQuestUpdate -= Time.deltaTime;
				questTimerText.text = "New: " + QuestScript.FormatTime (secondsToQuestUpdate);
				if (secondsToQuestUpdate <= 0f) {
					SetQuests (1);
					secondsToQuestUpdate = maxSecondsToQuestUpdate;
				}
			} else if (TavernNumber == 2 && PlayerData.tavern2Level > 0) {
				secondsToHeroUpdate2 -= Time.deltaTime;
				heroTimerText2.text = "New: " + QuestScript.FormatTime (secondsToHeroUpdate2);
				if (secondsToHeroUpdate2 <= 0f) {
					SetHeroes (2);
					secondsToHeroUpdate2 = maxSecondsToHeroUpdate;
				}

				secondsToQuestUpdate2 -= Time.deltaTime;
				questTimerText2.text = "New: " + QuestScript.FormatTime (secondsToQuestUpdate2);
				if (secondsToQuestUpdate2 <= 0f) {
					SetQuests (2);
					secondsToQuestUpdate2 = maxSecondsToQuestUpdate;
				}
			}
		}
	}

}
