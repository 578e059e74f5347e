/*
 * Runs the temple building: its level, construction state, the Piety currency, three timed
 * abilities bought with Piety, and the one hero who can be assigned to pray there. All of this
 * lives in static fields, so other scripts can read and change it without an instance. Building
 * and upgrading go through a gold check and a construction confirmation for Level+1, and
 * FinishBuilding later raises Level and redraws the building through SetBuilding. While a hero is
 * assigned and the temple is built, Update adds Piety every ten seconds through CollectResource,
 * and taps add a smaller amount. The upgrade popup is created by ClickLevelPanel and filled by
 * SetPopupValues, and it is closed and rebuilt after each ability purchase so its buttons show the
 * new state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using System;

public class TempleScript : MonoBehaviour {

	/// <summary>
	/// Temple level. 0 means not built, and every cost, bonus and piety rate below scales with it.
	/// </summary>
	public static int Level;
	public static bool UnderConstruction = false;
	/// <summary>
	/// Set when the popup opens. Update only refreshes the popup while this is true and popupObject
	/// exists.
	/// </summary>
	public static bool PopupOpen;
	public static IdleNumber Piety;
	private static Sprite pietySprite;
	private static GameObject templeObject;
	public static GameObject popupObject;
	/// <summary>
	/// Seconds left on each ability (boost, stats, piety). Zero or below means inactive, and Update
	/// counts them down.
	/// </summary>
	public static float abilityBoostTimeLeft;
	public static float abilityStatsTimeLeft;
	public static float abilityPietyTimeLeft;
	/// <summary>
	/// Accumulates frame time toward the next ten-second piety collection.
	/// </summary>
	private float timeSinceUpdate = 0f;
	/// <summary>
	/// The hero currently praying. Null stops collection and makes CollectAmount return 0.
	/// </summary>
	public static HeroObject assignedHero;

	/// <summary>
	/// Only handles the first build, at Level 0. It asks to confirm building to level 1 with its
	/// gold cost and time, or warns when gold is short.
	/// </summary>
	public void ClickBuild() {
		if (!UnderConstruction && Level == 0) {
			if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(Level+1))) {
				YesNoScript.GetConstructionYesNo("temple", "Temple", goldCost(Level+1), buildTime(Level+1));
			} else {
				MessageScript.ShowMessage("You do not have enough gold!", 1);
			}
		}
	}

	/// <summary>
	/// Creates a fresh popup under MainGameCanvas and hands it this instance so its buttons call
	/// back here. It then fills in the level, the upgrade cost and time for Level+1, and each
	/// ability's current effect and Piety cost.
	/// </summary>
	public void ClickLevelPanel() {
		if (!UnderConstruction && Level > 0) {
			popupObject = (GameObject)Instantiate(Resources.Load("TempleUpgradePrefab"));
			popupObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
			popupObject.transform.GetComponent<TempleUpgradeScript>().SetTempleScript(this);
			popupObject.transform.Find("textLevel").transform.GetComponent<Text>().text = "Temple, Level " + Level;
			//set the ability values
			SetPopupValues();
			popupObject.transform.Find("textGoldCost").transform.GetComponent<Text>().text = "Upgrade Cost: " + goldCost(Level+1).StringVersionC();
			popupObject.transform.Find("textBuildTime").transform.GetComponent<Text>().text = QuestScript.FormatTime(buildTime(Level+1));
			popupObject.transform.Find("Image").transform.Find("textDescription").transform.GetComponent<Text>().text = "+" + statBonus() + " to Wits to all Heroes for 6 hours.";
			popupObject.transform.Find("Image").transform.Find("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityPietyCost(1).StringVersionC() + " Piety";
			popupObject.transform.Find("Image (1)").transform.Find("textDescription").transform.GetComponent<Text>().text = "+" + boostBonus() + "X Boost to all quests for 10 minutes.";
			popupObject.transform.Find("Image (1)").transform.Find("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityPietyCost(2).StringVersionC() + " Piety";
			popupObject.transform.Find("Image (2)").transform.Find("textDescription").transform.GetComponent<Text>().text = "+" + (pietyBoost()*100f) + "% bonus to all Prestige gained for 6 hours.";
			popupObject.transform.Find("Image (2)").transform.Find("textCost").transform.GetComponent<Text>().text = "Cost: " + AbilityPietyCost(3).StringVersionC() + " Piety";
			SoundEffects.PlayOpenThing();
			PopupOpen = true;
		}
	}

	/// <summary>
	/// Index 1 is the Wits bonus, 2 the quest boost and 3 the prestige bonus. Piety is checked
	/// before the index, so an index outside 1-3 costs 0 and does nothing.
	/// </summary>
	public void ClickActivate(int index) {
		if (Piety.IsGreaterThanOrEqualTo(AbilityPietyCost(index))) {
			if (index == 1) {
				if (abilityStatsTimeLeft <= 0) {
					Piety.SubtractNumber(AbilityPietyCost(index));
					abilityStatsTimeLeft = HeroObject.SIX_HOURS;
					PlayerData.SetEffectImages();
					// Closing the popup and reopening it through ClickLevelPanel redraws it with
					// the new timer and Piety. popupObject must be open when this runs.
					popupObject.transform.GetComponent<DestroyMe>().FinishTemplePanel();
					ClickLevelPanel();
				} else {
					MessageScript.ShowMessage("This ability is already active.", 2);
				}
			} else if (index == 2) {
				if (abilityBoostTimeLeft <= 0) {
					Piety.SubtractNumber(AbilityPietyCost(index));
					abilityBoostTimeLeft = HeroObject.TEN_MINUTES;
					PlayerData.SetEffectImages();
					popupObject.transform.GetComponent<DestroyMe>().FinishTemplePanel();
					ClickLevelPanel();
				} else {
					MessageScript.ShowMessage("This ability is already active.", 2);
				}
			} else if (index == 3) {
				if (abilityPietyTimeLeft <= 0) {
					Piety.SubtractNumber(AbilityPietyCost(index));
					abilityPietyTimeLeft = HeroObject.SIX_HOURS;
					PlayerData.SetEffectImages();
					popupObject.transform.GetComponent<DestroyMe>().FinishTemplePanel();
					ClickLevelPanel();
				} else {
					MessageScript.ShowMessage("This ability is already active.", 2);
				}
			}	
		} else {
			MessageScript.ShowMessage("You do not yet have enough Piety!", 2);
		}
	}

	/// <summary>
	/// Cost is base × Level², with bases 120, 100 and 90 for abilities 1-3. At Level 3, ability 1
	/// costs 120 × 9 = 1080. Any other index gives 0.
	/// </summary>
	private static IdleNumber AbilityPietyCost(int index) {
		if (index == 1) {
			IdleNumber hold = new IdleNumber(120);
			hold.MultiplyBy(Level);
			hold.MultiplyBy(Level);
			return hold;
		} else if (index == 2) {
			IdleNumber hold = new IdleNumber(100);
			hold.MultiplyBy(Level);
			hold.MultiplyBy(Level);
			return hold;
		} else if (index == 3) {
			IdleNumber hold = new IdleNumber(90);
			hold.MultiplyBy(Level);
			hold.MultiplyBy(Level);
			return hold;
		}
		return new IdleNumber(0);
	}

	/// <summary>
	/// While an ability is active, its button shows the remaining time on yellow. Otherwise it
	/// shows "Activate" on green when affordable, or on white when not. Image, Image (1) and Image
	/// (2) hold abilities 1, 2 and 3.
	/// </summary>
	void SetPopupValues() {
		if (popupObject != null) {
			if (abilityStatsTimeLeft > 0) {
				popupObject.transform.Find("Image").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = QuestScript.FormatTime(abilityStatsTimeLeft) + " Left";
				popupObject.transform.Find("Image").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1, 1, 0, 1);
			} else {
				popupObject.transform.Find("Image").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = "Activate";
				if (Piety.IsGreaterThanOrEqualTo(AbilityPietyCost(1))) {
					popupObject.transform.Find("Image").transform.Find("Button").transform.GetComponent<Image>().color = new Color(0, 1, 0, 1);
				} else {
					popupObject.transform.Find("Image").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
				}
			}
			if (abilityBoostTimeLeft > 0) {
				popupObject.transform.Find("Image (1)").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = QuestScript.FormatTime(abilityBoostTimeLeft) + " Left";
				popupObject.transform.Find("Image (1)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1, 1, 0, 1);
			} else {
				popupObject.transform.Find("Image (1)").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = "Activate";
				if (Piety.IsGreaterThanOrEqualTo(AbilityPietyCost(2))) {
					popupObject.transform.Find("Image (1)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(0, 1, 0, 1);
				} else {
					popupObject.transform.Find("Image (1)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
				}
			}
			if (abilityPietyTimeLeft > 0) {
				popupObject.transform.Find("Image (2)").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = QuestScript.FormatTime(abilityPietyTimeLeft) + " Left";
				popupObject.transform.Find("Image (2)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1, 1, 0, 1);
			} else {
				popupObject.transform.Find("Image (2)").transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = "Activate";
				if (Piety.IsGreaterThanOrEqualTo(AbilityPietyCost(3))) {
					popupObject.transform.Find("Image (2)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(0, 1, 0, 1);
				} else {
					popupObject.transform.Find("Image (2)").transform.Find("Button").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
				}
			}
			// Piety is collected once per ten seconds, so the per-second rate is the ten-second
			// amount divided by 10.
			popupObject.transform.Find("textProductionRate").transform.GetComponent<Text>().text = "Current Production: " + (CollectAmount(false)/10f) + "/s";
			popupObject.transform.Find("PietyImage").transform.Find("Text").transform.GetComponent<Text>().text = Piety.StringVersionC();
		}
	}

	/// <summary>
	/// Redraws the temple in the town view, and does nothing before the first build. During
	/// construction the level button goes transparent and the add-hero button is hidden. Afterwards
	/// the level number shows, and the add-hero button appears only when no hero is assigned.
	/// </summary>
	public static void SetBuilding() {
		if (Level > 0) {
			GameObject templeImage = GameObject.Find("templeImage").gameObject;
			if (templeImage.transform.Find("buttonUpgrade") != null) {
				templeImage.transform.Find("buttonUpgrade").gameObject.SetActive(false);
			}
			if (Level > 0) {
				templeImage.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
			}
			if (!UnderConstruction) {
				templeImage.transform.Find("levelPanel").transform.Find("levelButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
				templeImage.transform.Find("levelPanel").transform.Find("levelButton").transform.Find("Text").transform.GetComponent<Text>().text = Level.ToString();
				if(assignedHero == null) {
					templeImage.transform.Find("addHeroButton").gameObject.SetActive(true);
				}else{
					templeImage.transform.Find("addHeroButton").gameObject.SetActive(false);
				}
			} else {
				templeImage.transform.Find("addHeroButton").gameObject.SetActive(false);
				templeImage.transform.Find("levelPanel").transform.Find("levelButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
			}
		}
	}

	public void ClickHelp() {
		MessageScript.ShowOKMessage("Assign your heroes here to accumulate the gods' favor for various effects.  You can also TAP the temple to speed up this process.  Upgrade to increase the effect levels, as well as the piety accumuluated.", -1);
	}

	/// <summary>
	/// Linear in the target level: 7200 per level plus 7200, so level 1 gives 14400 and level 2
	/// gives 21600, in the units QuestScript.FormatTime takes.
	/// </summary>
	public static float buildTime(int toLevel) {
		return ((float)toLevel * 1800f * 4f + 7200);
	}

	/// <summary>
	/// toLevel / 4 is integer division, so the multiplier steps up every four levels. From level 3
	/// on, it is also scaled by 10^(toLevel-2). Level 1: 1 × 100000 = 100000. Level 3: 9 × 100000 ×
	/// 10 = 9000000. Level 4: 16 × 100000 × 200 = 320000000.
	/// </summary>
	public static IdleNumber goldCost(int toLevel) {
		double multi = 1 + toLevel / 4;
		if (toLevel >= 3) {
			multi = multi * System.Math.Pow(10, toLevel - 2);
		}
		return new IdleNumber(toLevel*toLevel*100000 * multi);
	}

	/// <summary>
	/// Same confirmation as ClickBuild, but for any level, as long as no construction is running.
	/// </summary>
	public void ClickUpgrade() {
		if (!UnderConstruction) {
			if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(Level+1))) {
				YesNoScript.GetConstructionYesNo("temple", "Temple", goldCost(Level+1), buildTime(Level+1));
			} else {
				MessageScript.ShowMessage("Not enough gold!", 1.2f);
			}
		}
	}

	/// <summary>
	/// Called when construction ends. Level must be raised before SetBuilding so the redraw shows
	/// the new level.
	/// </summary>
	public static void FinishBuilding() {
		Level++;
		UnderConstruction = false;
		SetBuilding();
	}

	/// <summary>
	/// Opens the hero picker in temple mode only when no hero is assigned and neither the picker
	/// nor a hero popup is already open. The picker's open flag is set first so a second click
	/// cannot open another.
	/// </summary>
	public void AddHeroClick() {
		if (assignedHero == null && !QuestHeroSelectorScript.QuestHeroSelectorPopupOpen && !HeroObject.popupOpen) {
			QuestHeroSelectorScript.QuestHeroSelectorPopupOpen = true;
			GameObject questHeroSelector = (GameObject)(Instantiate(Resources.Load("QuestHeroSelectorPrefab")));
			questHeroSelector.tag = "QuestHeroSelector";
			questHeroSelector.transform.Find("textQuestName").transform.GetComponent<Text>().text = "Temple";
			questHeroSelector.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
			QuestHeroSelectorScript qhps = questHeroSelector.GetComponent<QuestHeroSelectorScript>();
			qhps.forTemple = true;
			qhps.Init();
		}
	}

	/// <summary>
	/// Sends the hero home on a three-second trip. It moves the hero out of the temple panel back
	/// to the canvas at (10000, 10000), hides the work animation and re-enables hero assignment.
	/// </summary>
	public static void ReturnHero() {
		if (assignedHero != null) {
			assignedHero.timeToTravel = HeroObject.THREE_SECONDS;
			assignedHero.timeTravelledHome = 0;
			assignedHero.gameObject.transform.position = new Vector2(10000, 10000);
			assignedHero.gameObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
			assignedHero.setLocation("Travelling home...");
			GameObject.Find("templeImage").transform.Find("pickaxeAnimation").gameObject.SetActive(false);
			assignedHero = null;
			GameObject.Find("templeImage").transform.Find("addHeroButton").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Puts the hero into the temple's heroPanel at its origin, sized 120×120 and scaled like the
	/// temple. The hero's image is shown on its bedroomPanel at 45% alpha.
	/// </summary>
	public static void SetHero(HeroObject hero) {
		GameObject templeImage = GameObject.Find("templeImage").gameObject;
		GameObject.Find("templeImage").transform.Find("addHeroButton").gameObject.SetActive(false);
		assignedHero = hero;
		hero.setLocation("Praying to the Gods");
		hero.transform.SetParent(templeImage.transform.Find("heroPanel").transform, false);
		hero.transform.localScale = templeImage.transform.localScale;
		hero.bedroomPanel.GetComponent<Image>().sprite = hero.heroImage;
		hero.bedroomPanel.GetComponent<Image>().color = new Color (255, 255, 255, 0.45f);
		hero.transform.localPosition = new Vector2(0f, 0f);
		hero.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 120);
	}

	/// <summary>
	/// Adds the truncated CollectAmount to Piety and spawns a floating "+amount" label at a random
	/// x from -250 to 179, destroyed after 1.5 seconds. templeObject must already have been set by
	/// Start.
	/// </summary>
	public static void CollectResource(bool tapping) {
		if (pietySprite == null) {
			pietySprite = Resources.Load<Sprite>("Sprites/Piety");
		}
		double ran = PlayerData.Rand.NextDouble();
		int amount = (int)CollectAmount(tapping);
		Piety.AddNumber(amount);
		GameObject resourceAnimation = (GameObject)Instantiate(Resources.Load("ResourceAnimation"));
		RectTransform rt = resourceAnimation.GetComponent<RectTransform>();
		resourceAnimation.transform.SetParent(templeObject.transform, false);
		rt.transform.localPosition = new Vector2(-250 + PlayerData.Rand.Next(430), 160);
		resourceAnimation.transform.Find("Text").transform.GetComponent<Text>().text = "+" + amount;
		resourceAnimation.transform.Find("IngotImage").transform.GetComponent<Image>().sprite = pietySprite;
		Destroy(resourceAnimation, 1.5f);
	}

	/// <summary>
	/// Taps only pay out while a hero is praying.
	/// </summary>
	public void Tap() {
		if (assignedHero != null) {
			CollectResource(true);
		}
	}

	/// <summary>
	/// Scales with roughly the cube root of the hero's Intelligence over 50, times Level, with a
	/// floor of 1. For example, Intelligence 400 at Level 2 gives 8^0.33 ≈ 1.99, times 2 ≈ 3.97,
	/// truncated to 3. A tap divides by another 50 before the floor, so the same hero gives 1 per
	/// tap.
	/// </summary>
	public static float CollectAmount(bool tapping) {
		if (assignedHero != null ) {
			if (!tapping) {
				return (int)Math.Max(Math.Pow((assignedHero.Intelligence().toDouble())/50.0, .33)*Level, 1);
			} else {
				return (int)Math.Max(Math.Pow((assignedHero.Intelligence().toDouble())/50.0, .33)/50.0*Level, 1);
			}
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Wits bonus of 5 + 5 × Level²: 10 at Level 1, 25 at Level 2.
	/// </summary>
	public static int statBonus() {
		return 5 + Level*Level*5;
	}

	/// <summary>
	/// Quest boost bonus of Level/20 + 0.05: 0.1 at Level 1, 0.15 at Level 2.
	/// </summary>
	public static float boostBonus() {
		return (((float)Level)/20f) + .05f;
	}

	/// <summary>
	/// Prestige bonus fraction of Level/10, shown in the popup as 10% per level.
	/// </summary>
	public static float pietyBoost() {
		return ((float)Level/10f);
	}

	// Use this for initialization
	void Start () {
		// Used by CollectResource as the parent for its floating labels. Piety starts at zero
		// here.
		templeObject = this.gameObject;
		Piety = new IdleNumber(0);
	}
	
	// Update is called once per frame
	void Update () {
		// Ability timers and piety collection pause while the skill game runs. Effect icons
		// refresh only on the frame a timer reaches zero.
		if (!SkillScript.skillGameActive) {
			if (abilityStatsTimeLeft > 0) {
				abilityStatsTimeLeft -= Time.deltaTime;
				if (abilityStatsTimeLeft <= 0) {
					PlayerData.SetEffectImages();
				}
			}
			if (abilityBoostTimeLeft > 0) {
				abilityBoostTimeLeft -= Time.deltaTime;
				if (abilityBoostTimeLeft <= 0) {
					PlayerData.SetEffectImages();
				}
			}
			if (abilityPietyTimeLeft > 0) {
				abilityPietyTimeLeft -= Time.deltaTime;
				if (abilityPietyTimeLeft <= 0) {
					PlayerData.SetEffectImages();
				}
			}
			if (Level > 0 && !UnderConstruction) {
				if (assignedHero != null) {
					timeSinceUpdate += Time.deltaTime;
					// Subtracting 10 rather than resetting keeps the leftover time, so collections
					// stay on a ten-second rhythm. At most one collection happens per frame.
					if (timeSinceUpdate >= 10) {
						timeSinceUpdate -= 10;
						CollectResource(false);
						//update popup values if popup is open
						if (PopupOpen && popupObject != null) {
							SetPopupValues();
						}
					}
				}
			}
		}
	}
}
