/*
 * Runs a one-hero training building whose state lives in static fields, so the building, its
 * popups and other scripts share the same values. SetHero places a hero in the building. Update
 * then counts timeTrained while a hero is assigned. After 3600 seconds it adds one session's gain
 * to the stat named by trainingType and sends the hero home through ReturnHero. SetBuilding
 * redraws the building from level, UnderConstruction and assignedHero, and needs rerunning after
 * any of them changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DojoScript : MonoBehaviour {
	public static int level = 0;
	public static string trainingType = "Strength";
	public static HeroObject assignedHero;
	public static bool UnderConstruction = false;
	public static bool PopupOpen = false;
	/// <summary>
	/// Seconds trained by the current hero; reset when a hero is added and when a session finishes.
	/// </summary>
	public static float timeTrained = 0f;
	Text timerText;

	void Start () {

	}

	/// <summary>
	/// Parks the hero far off-screen at (10000, 10000) under the main canvas and starts its trip
	/// home. assignedHero must be non-null here. It is cleared before SetBuilding so that the
	/// add-hero button reappears.
	/// </summary>
	public static void ReturnHero () {
		assignedHero.timeToTravel = HeroObject.THREE_SECONDS;
		assignedHero.timeTravelledHome = 0f;
		assignedHero.gameObject.transform.position = new Vector2 (10000, 10000);
		assignedHero.gameObject.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
		assignedHero.setLocation ("Travelling home...");
		assignedHero = null;
		DojoScript.SetBuilding ();
	}

	void Update () {
		if (assignedHero != null) {
			timeTrained += Time.deltaTime;
			if (timerText == null) {
				timerText = GameObject.Find ("trainingGrounds").transform.Find ("timerText").GetComponent<Text> ();
			}
			// Shows the time left in the one-hour session, matching the "/ Hour" rates in the
			// upgrade popup.
			timerText.text = QuestScript.FormatTime (3600f - timeTrained);
			if (timeTrained >= 3600f) {
				// A trainingType matching no case grants nothing but still ends the session. At
				// level 2, Strength gains 4 + 12 + 5 = 21.
				switch (trainingType) {
				case "Health":
					assignedHero.maxBaseHealth.AddNumber (healthPerTrain ());
					break;
				case "Strength":
					assignedHero.baseStrength.AddNumber (statPerTrain ());
					break;
				case "Speed":
					assignedHero.baseSpeed.AddNumber (statPerTrain ());
					break;
				case "Wits":
					assignedHero.baseIntelligence.AddNumber (statPerTrain ());
					break;
				}
				DojoScript.ReturnHero ();
				DojoScript.SetBuilding ();
				PlayerData.ShowBigText ("Hero Training Completed!");
				// Reset last; assignedHero is already null, so the next frame takes the else
				// branch and blanks the timer.
				timeTrained = 0f;
			}
		} else {
			if (timerText == null) {
				timerText = GameObject.Find ("trainingGrounds").transform.Find ("timerText").GetComponent<Text> ();
			}
			timerText.text = string.Empty;
		}
	}
		
	/// <summary>
	/// Reparents the hero into heroPanel, copies the building's scale and centres it. It also shows
	/// the hero's image semi-transparently on its bedroom panel.
	/// </summary>
	public static void SetHero (HeroObject hero) {
		GameObject Dojo = GameObject.Find ("trainingGrounds").gameObject;
		Dojo.transform.Find ("addHeroButton").gameObject.SetActive (false);
		DojoScript.assignedHero = hero;

		hero.setLocation ("Training at the Dojo");
		hero.transform.SetParent (Dojo.transform.Find ("heroPanel").transform, false);
		hero.transform.localScale = Dojo.transform.localScale;

		hero.bedroomPanel.GetComponent<Image> ().sprite = hero.heroImage;
		hero.bedroomPanel.GetComponent<Image> ().color = new Color (255f, 255f, 255f, 0.45f);

		hero.transform.localPosition = new Vector2 (0f, 0f);

		if (DojoScript.assignedHero != null) {
			Dojo.transform.Find ("timerText").transform.Find ("Image").GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			Dojo.transform.Find ("timerText").transform.Find ("Button").gameObject.SetActive (true);
		}
	}

	public void AddHeroClick () {
		DojoScript.timeTrained = 0f;
		// Opens the selector only when the building is free and no selector or hero popup is open.
		// The flag is raised before instantiating, so a repeated click fails this check.
		if (DojoScript.assignedHero == null && 
			    !QuestHeroSelectorScript.QuestHeroSelectorPopupOpen &&
			    !HeroObject.popupOpen) {
			QuestHeroSelectorScript.QuestHeroSelectorPopupOpen = true;
			GameObject QuestPopupInstance = (GameObject)Instantiate (Resources.Load ("QuestHeroSelectorPrefab"));
			QuestPopupInstance.tag = "QuestHeroSelector";
			QuestPopupInstance.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
			QuestHeroSelectorScript script = QuestPopupInstance.GetComponent<QuestHeroSelectorScript> ();
			script.forDojo = true;
			script.Init ();
		}
	}

	/// <summary>
	/// level² + 6·level + 5: 5 at level 0, 12 at level 1, 21 at level 2. healthPerTrain uses the
	/// same formula.
	/// </summary>
	public static IdleNumber statPerTrain () {
		return new IdleNumber (DojoScript.level * DojoScript.level + DojoScript.level * 6 + 5);
	}

	public static IdleNumber statPerMinute () {
		return new IdleNumber (DojoScript.level * DojoScript.level + DojoScript.level * 5);
	}

	public static IdleNumber healthPerTrain () {
		return new IdleNumber (DojoScript.level * DojoScript.level + DojoScript.level * 6 + 5);
	}

	public static IdleNumber healthPerMinute () {
		return new IdleNumber (DojoScript.level * DojoScript.level + DojoScript.level * 5);
	}

	public void ClickLevelButton () {
		if (!UnderConstruction && level > 0) {
			GameObject popup = (GameObject)Instantiate (Resources.Load ("DojoUpgradePrefab"));
			popup.transform.SetParent (GameObject.Find ("MainGameCanvas").transform, false);
			popup.transform.GetComponent<DojoUpgradeScript> ().Init ();
			SoundEffects.PlayOpenThing ();
			PopupOpen = true;
		}
	}

	public void ClickBuild () {
		if (!UnderConstruction && level == 0) {
			if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo (BuildGoldCost ())) {
				YesNoScript.GetConstructionYesNo ("Dojo", "Training Grounds", DojoScript.BuildGoldCost (), DojoScript.BuildTimeCost ());
			} else {
				MessageScript.ShowMessage ("You do not have enough gold!",1f);
			}
		}
	}

	/// <summary>
	/// Starts at 50000 and multiplies it, level times, by (level + 1) and by (level / 3 + 1) using
	/// integer division. Level 2 gives 50000·3·3 = 450000; level 3 multiplies by 8 three times,
	/// giving 25600000.
	/// </summary>
	public static IdleNumber TrainGoldCost() {
		IdleNumber cost = new IdleNumber (50000);
		for (int i = 0; i < level; i++) {
			cost.MultiplyBy (level + 1);
			cost.MultiplyBy ((level / 3) + 1);
		}
		return cost;
	}
	/// <summary>
	/// Equals 500000·(level + 1)^(2·level): 500000 at level 0, 2000000 at level 1 and 40500000 at
	/// level 2. It serves both the first build and each upgrade.
	/// </summary>
	public static IdleNumber BuildGoldCost () {
		IdleNumber cost = new IdleNumber (500000);
		for (var i = 0; i < level; i++) {
			cost.MultiplyBy (level + 1);
			cost.MultiplyBy (level + 1);
		}
		return cost;
	}

	/// <summary>
	/// 28800 plus 7200 per level: 28800 for the first build and 36000 at level 1.
	/// </summary>
	public static float BuildTimeCost () {
		return 28800 + (7200 * level);
	}
		
	/// <summary>
	/// Does nothing at level 0. While under construction, the add-hero button is hidden and the
	/// level button turned transparent. Otherwise the level number is shown, and the add-hero
	/// button appears only when no hero is assigned.
	/// </summary>
	public static void SetBuilding () {
		if (level > 0) {
			GameObject Dojo = GameObject.Find ("trainingGrounds").transform.gameObject;
			Dojo.transform.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			if (Dojo.transform.Find ("buttonUpgrade") != null) {
				Dojo.transform.Find ("buttonUpgrade").gameObject.SetActive (false);
			}
			if (!UnderConstruction) {
				Dojo.transform.Find ("levelPanel").transform.Find ("levelButton").transform.GetComponent<Image> ().color = new Color(1f,1f,1f,1f);
				Dojo.transform.Find ("levelPanel").transform.Find ("levelButton").transform.Find ("Text").transform.GetComponent<Text> ().text = level.ToString ();
				if (assignedHero == null) {
					Dojo.transform.Find ("addHeroButton").gameObject.SetActive (true);
				} else {
					Dojo.transform.Find ("addHeroButton").gameObject.SetActive (false);
				}
			} else {
				Dojo.transform.Find ("addHeroButton").gameObject.SetActive (false);
				Dojo.transform.Find ("levelPanel").transform.Find ("levelButton").transform.GetComponent<Image> ().color = new Color(1f,1f,1f,0f);
			}
			if (assignedHero != null) {
				Dojo.transform.Find ("timerText").transform.Find ("Image").GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				Dojo.transform.Find ("timerText").transform.Find ("Button").gameObject.SetActive (true);
			} else {
				Dojo.transform.Find ("timerText").transform.Find ("Image").GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
				Dojo.transform.Find ("timerText").transform.Find ("Button").gameObject.SetActive (false);
			}
			// Falls back to Health so the training switch in Update has a name to match.
			if (DojoScript.trainingType == null || DojoScript.trainingType == string.Empty) {
				DojoScript.trainingType = "Health";
			}

		}
	}
}
