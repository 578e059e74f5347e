/*
 * Runs two apothecary buildings, numbered 1 and 2, whose state is held almost entirely in static
 * fields. Building 1 uses the plain-named fields and building 2 uses the fields ending in 2.
 * SetBuilding and FinishBuilding refresh the scene UI from Level and UnderConstruction. The Click
 * methods open build and upgrade confirmations, or a popup that collects a finished item. SetItem
 * starts a mixing countdown. Each MonoBehaviour instance's Update advances only the building
 * chosen by its index field: it grows plants on a timer, counts down the current item and, when
 * queued, moves the result to the chest and calls ApothecaryUpgradeScript.Mix to start the same
 * recipe again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ApothecaryScript : MonoBehaviour {
	/// <summary>
	/// Chooses which building's static state Update drives; only the values 1 and 2 are handled.
	/// </summary>
	public int index;

	/// <summary>
	/// Zero means the building has not been built yet, and most methods treat Level &gt; 0 as
	/// built.
	/// </summary>
	public static int Level = 0;
	public static int Level2 = 0;
	public static bool UnderConstruction = false;
	public static bool UnderConstruction2 = false;
	private static Text timerText;
	private static Text timerText2;
	private static bool timerEnabled = false;
	private static bool timerEnabled2 = false;

	public static string itemName = string.Empty;
	public  static string itemName2 = string.Empty;

	/// <summary>
	/// Seconds left on the current item. Update subtracts Time.deltaTime while the timer is
	/// enabled, and zero or less means the item is finished.
	/// </summary>
	public static float secondsToFinishItem = 10f;
	public static float secondsToFinishItem2 = 10f;

	public static bool PopupOpen = false;
	public static GameObject popupObject;

	/// <summary>
	/// Per-instance seconds since the last plant spawned, reset to zero on each spawn.
	/// </summary>
	public float timeSincePlantAdd = 0f;
	public float timeSincePlantAdd2 = 0f;

	private static int maxPlants = 3;
	private static int maxPlants2 = 2;

	public static float timePerPlant = 23f;
	public static float timePerPlant2 = 33f;

	/// <summary>
	/// Plants currently spawned on each building's panel. AddPlant raises the count, CollectPlant
	/// lowers it, and Update spawns no more once maxPlants is reached.
	/// </summary>
	public static int numPlants = 0;
	public static int numPlants2 = 0;

	/// <summary>
	/// Collected plant stock by type: types 1–4 belong to building 1 and types 5–8 to building 2,
	/// matching the values Update accepts in lastplant1x and lastplant2x.
	/// </summary>
	public static int numPlant1 = 0;
	public static int numPlant2 = 0;
	public static int numPlant3 = 0;
	public static int numPlant4 = 0;
	public static int numPlant5 = 0;
	public static int numPlant6 = 0;
	public static int numPlant7 = 0;
	public static int numPlant8 = 0;

	public static int MaxLevel = 5;
	public static bool[] knownRecipes;
	public static bool[] knownRecipes2;

	/// <summary>
	/// Ingredient types of the last recipe mixed in each building, used to repeat it when queued;
	/// -1 marks no recipe.
	/// </summary>
	public static int lastplant11 = -1;
	public static int lastplant12 = -1;
	public static int lastplant13 = -1;
	public static int lastplant21 = -1;
	public static int lastplant22 = -1;
	public static int lastplant23 = -1;
	public static bool queued = false;
	public static bool queued2 = false;

	/// <summary>
	/// The button and image lookups use GameObject.Find by name, so this must run while the named
	/// objects are active in the scene. Both buildings are refreshed on every call.
	/// </summary>
	public static void SetBuilding() {
		// ENSURE THE TIMERTEXT OBJECT IS SET & UPDATED
		timerText = GameObject.Find("apothecaryImage").transform.Find("itemTimerText").transform.GetComponent<Text>();

		// An unbuilt building that is not under construction shows its build button with the name
		// and cost. The label "10k" matches goldCost(0), which traces to 10000.
		if (Level < 1) {
			if (!UnderConstruction) {
				GameObject button = GameObject.Find("apothecaryImage").transform.Find("buttonUpgrade").gameObject;
				button.transform.Find("Text").transform.GetComponent<Text>().text = "Apothecary";
				button.transform.Find("Text (1)").transform.GetComponent<Text>().text = "Cost: 10k Gold";
			}
		} else {
			// NOT A SAFE METHOD OR SCALABLE, BUT SICE ITS ONLY 20 BUILDINGS
			foreach(Transform t in GameObject.Find("apothecaryImage").transform.GetComponentsInChildren<Transform>()) {
				if (t.name == "buttonUpgrade") {
					Destroy(t.gameObject);
				}
			}
			GameObject.Find("apothecaryImage").transform.GetComponent<Image>().color = new Color (1, 1, 1, 1);
			GameObject.Find("apothecaryImage").transform.Find("levelPanel").transform.Find("levelButton").transform.GetComponent<Image>().color = new Color (1, 1, 1, 1);
			// Enabling the timer here makes Update count down the default 10 seconds even with no
			// item. When it reaches zero with an empty itemName, the text is simply cleared.
			timerEnabled = true;
			SetSign(1);
		}

		// ENSURE THE TIMERTEXT OBJECT IS SET & UPDATED
		timerText2 = GameObject.Find("apothecaryImage2").transform.Find("itemTimerText").transform.GetComponent<Text>();

		if (Level2 < 1) {
			if (!UnderConstruction2) {
				GameObject button = GameObject.Find("apothecaryImage2").transform.Find("buttonUpgrade").gameObject;
				button.transform.Find("Text").transform.GetComponent<Text>().text = "Apothecary";
				button.transform.Find("Text (1)").transform.GetComponent<Text>().text = "Cost: 10m Gold";
			}
		} else {
			foreach(Transform t in GameObject.Find("apothecaryImage2").transform.GetComponentsInChildren<Transform>()) {
				if (t.name == "buttonUpgrade") {
					Destroy(t.gameObject);
				}
			}
			GameObject.Find("apothecaryImage2").transform.GetComponent<Image>().color = new Color (1, 1, 1, 1);
			GameObject.Find("apothecaryImage2").transform.Find("levelPanel").transform.Find("levelButton").transform.GetComponent<Image>().color = new Color (1, 1, 1, 1);
			timerEnabled2 = true;
			SetSign(2);
		}
	}

	/// <summary>
	/// Any index other than 1 is treated as building 2. SetBuilding then rebuilds the UI for both
	/// buildings.
	/// </summary>
	public static void FinishBuilding(int index) {
		if (index == 1) {
			Level += 1;
			UnderConstruction = false;
		} else {
			Level2 += 1;
			UnderConstruction2 = false;
		}

		SetBuilding();
	}

	/// <summary>
	/// Opens the upgrade popup only for a built building that is not under construction. At
	/// MaxLevel the cost and time are blanked and the upgrade button is hidden, so
	/// ClickUpgradeButton has no other level cap.
	/// </summary>
	public void ClickLevelPanel(int index) {
		if (index == 1) {
			if (!UnderConstruction && Level > 0) {
				GameObject go = (GameObject) Instantiate(Resources.Load("ApothecaryUpgradePrefab"));
				go.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

				go.transform.Find("textLevel").transform.GetComponent<Text>().text = "Apothecary, Level " + Level;
				if (Level < MaxLevel) {
					// Cost is priced from the current level, while build time is looked up for the
					// level being reached.
					go.transform.Find("textGoldCost").transform.GetComponent<Text>().text = "Gold Cost: " + goldCost(Level).StringVersionC();
					go.transform.Find("textBuildTime").transform.GetComponent<Text>().text = "Build Time: " + QuestScript.FormatTime(buildTime(Level + 1));
				} else {
					go.transform.Find("textGoldCost").transform.GetComponent<Text>().text = string.Empty;
					go.transform.Find("textBuildTime").transform.GetComponent<Text>().text = string.Empty;
					go.transform.Find("upgradeButton").gameObject.SetActive(false);
				}
				go.transform.GetComponent<ApothecaryUpgradeScript>().SetToType1();
				PopupOpen = true;
				SoundEffects.PlayOpenThing();
			}
		} else if (index == 2) {
			if (!UnderConstruction2 && Level2 > 0) {
				GameObject go = (GameObject) Instantiate(Resources.Load("ApothecaryUpgradePrefab"));
				go.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

				go.transform.Find("textLevel").transform.GetComponent<Text>().text = "Apothecary, Level " + Level2;
				if (Level2 < MaxLevel) {
					go.transform.Find("textGoldCost").transform.GetComponent<Text>().text = "Gold Cost: " + goldCost2(Level2).StringVersionC();
					go.transform.Find("textBuildTime").transform.GetComponent<Text>().text = "Build Time: " + QuestScript.FormatTime(buildTime2(Level2 + 1));
				} else {
					go.transform.Find("textGoldCost").transform.GetComponent<Text>().text = string.Empty;
					go.transform.Find("textBuildTime").transform.GetComponent<Text>().text = string.Empty;
					go.transform.Find("upgradeButton").gameObject.SetActive(false);
				}
				go.transform.GetComponent<ApothecaryUpgradeScript>().SetToType2();
				PopupOpen = true;
				SoundEffects.PlayOpenThing();
			}
		}
	}

	/// <summary>
	/// The first matching branch wins, so the order matters. The exact "Experience Potion" check
	/// comes first, so "Super Experience Potion" falls through to its own Contains branch. Names
	/// matching nothing get 30 seconds, and the testing flag overrides everything with 5.
	/// </summary>
	public static float timeToBuild(string iName) {
		if (PlayerData.TESTING_APOTHECARY) {
			return 5f;
		}

		if (iName == "Experience Potion") {
			return 300f;
		} else if (iName.Contains("Pep Potion")) {
			return 50f;
		} else if (iName.Contains("Fire Water")) {
			return 150f;
		} else if (iName.Contains("Tonic")) {
			return 45f;
		} else if (iName.Contains("Minor Elixer")) {
			return 60f;
		} else if (iName.Contains("Major Elixer")) {
			return 150f;
		} else if (iName.Contains("Shielding")) {
			return 150f;
		} else if (iName.Contains("Super Experience Potion")) {
			return 300f;
		} else {
			return 30f;
		}
	}

	/// <summary>
	/// Shows the item sprite at full alpha and starts the countdown from the given time. Update
	/// then ticks it and ClickItem collects the item once it reaches zero.
	/// </summary>
	public static void SetItem(string iName, float time, int index) {
		if (index == 1) {
			itemName = iName;
			GameObject itemPanel = GameObject.Find("apothecaryImage").transform.Find("itemPanel1").gameObject;
			itemPanel.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			itemPanel.transform.GetComponent<Image>().sprite = ItemScript.Sprite(iName);
			secondsToFinishItem = time;
			timerEnabled = true;
		} else if (index == 2) {
			itemName2 = iName;
			GameObject itemPanel = GameObject.Find("apothecaryImage2").transform.Find("itemPanel1").gameObject;
			itemPanel.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
			itemPanel.transform.GetComponent<Image>().sprite = ItemScript.Sprite(iName);
			secondsToFinishItem2 = time;
			timerEnabled2 = true;
		}
	}

	/// <summary>
	/// Returns true only when the confirmation dialog was opened, and clears PopupOpen at that
	/// point. The "apothecary" and "apothecary2" keys tell the confirmation which building to
	/// upgrade.
	/// </summary>
	public static bool ClickUpgradeButton(int index) {
		if (index == 1) {
			if (!UnderConstruction && Level > 0) {
				if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(Level))) {
					YesNoScript.GetConstructionYesNo("apothecary", "Apothecary", goldCost(Level), buildTime(Level + 1));
					PopupOpen = false;
					return true;
				} else {
					MessageScript.ShowMessage("You do not have enough gold!", 1f);
				}
			}
		} else if (index == 2) {
			if (!UnderConstruction2 && Level2 > 0) {
				if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost2(Level2))) {
					YesNoScript.GetConstructionYesNo("apothecary2", "Apothecary", goldCost2(Level2), buildTime2(Level2 + 1));
					PopupOpen = false;
					return true;
				} else {
					MessageScript.ShowMessage("You do not have enough gold!", 1f);
				}
			}
		}

		return false;
	}

	/// <summary>
	/// First construction from level 0 uses buildTime(0), unlike upgrades, which use
	/// buildTime(Level + 1). Nothing happens once the building exists.
	/// </summary>
	public void ClickBuild(int index) {
		if (index == 1) {
			if (Level < 1) {
				IdleNumber goldCost = ApothecaryScript.goldCost(Level);
				float buildTime = ApothecaryScript.buildTime(Level);
		
				// FOR TESTING PURPOSES
				if (PlayerData.TESTING) {
					buildTime = 30;
				}
		
				if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost)) {
					YesNoScript.GetConstructionYesNo("apothecary", "Apothecary", goldCost, buildTime);
				} else {
					MessageScript.ShowMessage("You do not have enough gold!", 1f);
				} 
			}
		} else if (index == 2) {
			if (Level2 < 1) {
				IdleNumber goldCost = ApothecaryScript.goldCost2(Level2);
				float buildTime = ApothecaryScript.buildTime2(Level2);
		
				// FOR TESTING PURPOSES
				if (PlayerData.TESTING) {
					buildTime = 30;
				}
		
				if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost)) {
					YesNoScript.GetConstructionYesNo("apothecary2", "Apothecary", goldCost, buildTime);
				} else {
					MessageScript.ShowMessage("You do not have enough gold!", 1f);
				} 
			}
		}
	}

	/// <summary>
	/// For level n above zero this computes (5000·n⁵ + 1000) · 10 · n², assuming ordinary
	/// IdleNumber arithmetic. For n = 1: 1 → 100 → 5000 → 6000 → 60000 → 60000. For n = 2: 32 →
	/// 160000 → 161000 → 1610000 → 6440000. For n = 0 the n² step is skipped, giving 1000 · 10 =
	/// 10000.
	/// </summary>
	public static IdleNumber goldCost(int fromlevel) {
		int baseCost = 1000;
		IdleNumber returnme = new IdleNumber(0);
		returnme.AddNumber(fromlevel);
		returnme.MultiplyBy(new IdleNumber(fromlevel));
		returnme.MultiplyBy(new IdleNumber(fromlevel));
		returnme.MultiplyBy(new IdleNumber(fromlevel));
		returnme.MultiplyBy(new IdleNumber(fromlevel));
		returnme.MultiplyBy(new IdleNumber(100));
		returnme.MultiplyBy(new IdleNumber(50));
		// Adding baseCost - 1 and then 1 adds baseCost, which is 1000, in total.
		returnme.AddNumber(baseCost - 1);
		returnme.AddNumber(1);
		returnme.MultiplyBy(10f);
		if (fromlevel > 0) {
			returnme.MultiplyBy((float)(fromlevel * fromlevel));
		}
		return returnme;
	}

	/// <summary>
	/// Level 0 gives exactly 10000000. Otherwise the cost is (10000000 + n) · n⁴, so level 1 gives
	/// 10000001 and level 2 gives 160000032.
	/// </summary>
	public static IdleNumber goldCost2(int fromlevel) {
		IdleNumber returnMe = new IdleNumber(10000000);

		if (fromlevel > 0) {
			returnMe.AddNumber(fromlevel);
			returnMe.MultiplyBy(new IdleNumber(fromlevel));
			returnMe.MultiplyBy(new IdleNumber(fromlevel));
			returnMe.MultiplyBy(new IdleNumber(fromlevel));
			returnMe.MultiplyBy(new IdleNumber(fromlevel));
		}

		return returnMe;
	}

	/// <summary>
	/// Levels 0–5 come from a fixed table. Higher levels use 86400 · level / 2, so level 6 gives
	/// 259200. The testing flag returns 60 for every level.
	/// </summary>
	private static float buildTime2(int level) {
		if (PlayerData.TESTING) {
			return 60f;
		}

		if (level == 0) {
			return 14400f;
		} else if (level == 1) {
			return 28800f;
		} else if (level == 2) {
			return 57600f;
		} else if (level == 3) {
			return 108000f;
		} else if (level == 4) {
			return 172800f;
		} else if (level == 5) {
			return 259200f;
		} else {
			return 86400f * ((float)level / 2f);
		}
	}

	private static float buildTime(int level) {
		if (PlayerData.TESTING) {
			return 60f;
		}

		if (level == 0) {
			return 7200f;
		} else if (level == 1) {
			return 14400f;
		} else if (level == 2) {
			return 43200f;
		} else if (level == 3) {
			return 86400f;
		} else if (level == 4) {
			return 129600f;
		} else if (level == 5) {
			return 172800f;
		} else {
			return 86400f * ((float)level / 2f);
		}
	}

	/// <summary>
	/// Writes the level number onto the building's level button. Any index other than 1 updates
	/// building 2.
	/// </summary>
	public static void SetSign(int buildingIndex) {
		if (buildingIndex == 1) {
			GameObject.Find("apothecaryImage").transform.Find("levelPanel").transform.Find("levelButton").transform.Find("Text").transform.GetComponent<Text>().text = Level.ToString();
		} else {
			GameObject.Find("apothecaryImage2").transform.Find("levelPanel").transform.Find("levelButton").transform.Find("Text").transform.GetComponent<Text>().text = Level2.ToString();
		}
	}

	/// <summary>
	/// Collection happens only when an item exists and its countdown has reached zero. The popup is
	/// filled with the item, the name is cleared and the item panel is made transparent. An empty
	/// itemName means nothing is waiting.
	/// </summary>
	public void ClickItem(int index) {
		if (index == 1) {
			if (itemName == string.Empty) {
				// Nothing
			} else {
				if (secondsToFinishItem <= 0) {
					TreasureChestScript.POPUP_OPEN = true;

					GameObject go = (GameObject) Instantiate(Resources.Load("TreasureChestPopupPrefab"));

					go.transform.GetComponent<TreasureChestScript>().SetStaticItem(itemName);

					go.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

					itemName = string.Empty;
					GameObject itemPanel = GameObject.Find("apothecaryImage").transform.Find("itemPanel1").gameObject;
					itemPanel.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

					timerText.text = string.Empty;
				}
			}
		} else if (index == 2) {
			if (itemName2 == string.Empty) {
				// Nothing
			} else {
				if (secondsToFinishItem2 <= 0) {
					TreasureChestScript.POPUP_OPEN = true;

					GameObject go = (GameObject) Instantiate(Resources.Load("TreasureChestPopupPrefab"));

					go.transform.GetComponent<TreasureChestScript>().SetStaticItem(itemName2);

					go.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

					itemName2 = string.Empty;
					GameObject itemPanel = GameObject.Find("apothecaryImage2").transform.Find("itemPanel1").gameObject;
					itemPanel.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

					timerText2.text = string.Empty;
				}
			}
		}
	}

	/// <summary>
	/// Plant types below 5 lower building 1's spawned count, and all others lower building 2's. A
	/// type outside 1–8 still lowers a count but adds to no stock.
	/// </summary>
	public static void CollectPlant(int type) {
		if (type < 5) {
			numPlants -= 1;
		} else {
			numPlants2 -= 1;
		}

		switch(type) {
			case 1:
				numPlant1 += 1;
				break;
			case 2:
				numPlant2 += 1;
				break;
			case 3:
				numPlant3 += 1;
				break;
			case 4:
				numPlant4 += 1;
				break;
			case 5:
				numPlant5 += 1;
				break;
			case 6:
				numPlant6 += 1;
				break;
			case 7:
				numPlant7 += 1;
				break;
			case 8:
				numPlant8 += 1;
				break;
		}
	}

	/// <summary>
	/// Spawns the plant at x = -3000 + Rand.Next(6000) and a fixed y of 150 on plantPanel, then
	/// counts it toward maxPlants.
	/// </summary>
	public static void AddPlant() {
		GameObject go = (GameObject) Instantiate(Resources.Load("PlantPrefab"));
		go.transform.GetComponent<PlantScript>().SetType1();
		go.transform.SetParent(GameObject.Find("plantPanel").transform, false);
		go.transform.localPosition = new Vector2(-3000 + PlayerData.Rand.Next(6000), 150);
		numPlants += 1;
	}

	/// <summary>
	/// Same as AddPlant but for building 2, using SetType2 and plantPanel2.
	/// </summary>
	public static void AddPlant2() {
		GameObject go = (GameObject) Instantiate(Resources.Load("PlantPrefab"));
		go.transform.GetComponent<PlantScript>().SetType2();
		go.transform.SetParent(GameObject.Find("plantPanel2").transform, false);
		go.transform.localPosition = new Vector2(-3000 + PlayerData.Rand.Next(6000), 150);
		numPlants2 += 1;
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// ID 1
		if (index == 1) {
			// Plants spawn one at a time: at most one spawn per frame, and only after timePerPlant
			// seconds below maxPlants. With maxPlants 3 and timePerPlant 23, a building with no
			// plants fills up after about 69 seconds.
			if (Level > 0) {
				timeSincePlantAdd += Time.deltaTime;

				if (numPlants < maxPlants && timeSincePlantAdd >= timePerPlant) {
					AddPlant();
					timeSincePlantAdd = 0;
				}

				if (timerEnabled) {
					secondsToFinishItem -= Time.deltaTime;
					if (timerText != null) {
						timerText.text = QuestScript.FormatTime(secondsToFinishItem);
					}

					// This block runs once per finished item because timerEnabled is turned off
					// inside it, and SetItem turns it back on.
					if (secondsToFinishItem <= 0) {
						if (timerText != null) {
							if (itemName == string.Empty) {
								timerText.text = string.Empty;
							} else {
								timerText.text = "Ready!";
								PlayerData.ShowBigText("Potion Mixture Complete!");
							}
						}
						timerEnabled = false;

						// With a queue, the finished item goes straight to the chest instead of
						// waiting for ClickItem. The same recipe is then checked against stock and
						// mixed again.
						if (queued) {
							ChestScript.AddItem(itemName);
							itemName = string.Empty;
							GameObject itemPanel = GameObject.Find("apothecaryImage").transform.Find("itemPanel1").gameObject;
							itemPanel.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

							// Counts how many of each plant type 1–4 the last recipe used, so a
							// recipe of 1, 1, 3 gives num1 = 2 and num3 = 1.
							int num1 = 0;
							int num2 = 0;
							int num3 = 0;
							int num4 = 0;

							if (lastplant11 == 1) {
								num1 += 1;
							} else if (lastplant11 == 2) {
								num2 += 1;
							} else if (lastplant11 == 3) {
								num3 += 1;
							} else if (lastplant11 == 4) {
								num4 += 1;
							}

							if (lastplant12 == 1) {
								num1 += 1;
							} else if (lastplant12 == 2) {
								num2 += 1;
							} else if (lastplant12 == 3) {
								num3 += 1;
							} else if (lastplant12 == 4) {
								num4 += 1;
							}

							if (lastplant13 == 1) {
								num1 += 1;
							} else if (lastplant13 == 2) {
								num2 += 1;
							} else if (lastplant13 == 3) {
								num3 += 1;
							} else if (lastplant13 == 4) {
								num4 += 1;
							}

							// The && short-circuits, so Mix is called only when every stock covers
							// the recipe. A false result from Mix also stops the queue.
							if ((numPlant1 >= num1) && (numPlant2 >= num2) &&
								(numPlant3 >= num3) && (numPlant4 >= num4) && ApothecaryUpgradeScript.Mix(1, lastplant11, lastplant12, lastplant13)) {
								// STILL HAVE PLANTS!
							} else {
								PlayerData.ShowBigText("You are out of ingredients!");
								// Only the first ingredient slot is reset here, alongside turning
								// the queue off.
								lastplant11 = -1;
								queued = false;
								if (timerText != null) {
									timerText.text = string.Empty;
								}
							}
						}
					}
				}
			}
		// ID 2
		} else if (index == 2) {
			// Mirrors building 1 with its own timers and limits: maxPlants2 is 2 and timePerPlant2
			// is 33.
			if (Level2 > 0) {
				timeSincePlantAdd2 += Time.deltaTime;

				if (numPlants2 < maxPlants2 && timeSincePlantAdd2 >= timePerPlant2) {
					AddPlant2();
					timeSincePlantAdd2 = 0;
				}

				if (timerEnabled2) {
					secondsToFinishItem2 -= Time.deltaTime;
					if (timerText2 != null) {
						timerText2.text = QuestScript.FormatTime(secondsToFinishItem2);
					}

					if (secondsToFinishItem2 <= 0) {
						if (timerText2 != null) {
							if (itemName2 == string.Empty) {
								timerText2.text = string.Empty;
							} else {
								timerText2.text = "Ready!";
								PlayerData.ShowBigText("Potion Mixture Complete!");
							}
						}
						timerEnabled2 = false;

						if (queued2) {
							ChestScript.AddItem(itemName2);
							itemName2 = string.Empty;
							GameObject itemPanel = GameObject.Find("apothecaryImage2").transform.Find("itemPanel1").gameObject;
							itemPanel.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

							int num1 = 0;
							int num2 = 0;
							int num3 = 0;
							int num4 = 0;

							// Building 2 recipes use plant types 5–8, which are counted into
							// num1–num4 and checked against numPlant5–numPlant8.
							if (lastplant21 == 5) {
								num1 += 1;
							} else if (lastplant21 == 6) {
								num2 += 1;
							} else if (lastplant21 == 7) {
								num3 += 1;
							} else if (lastplant21 == 8) {
								num4 += 1;
							}

							if (lastplant22 == 5) {
								num1 += 1;
							} else if (lastplant22 == 6) {
								num2 += 1;
							} else if (lastplant22 == 7) {
								num3 += 1;
							} else if (lastplant22 == 8) {
								num4 += 1;
							}

							if (lastplant23 == 5) {
								num1 += 1;
							} else if (lastplant23 == 6) {
								num2 += 1;
							} else if (lastplant23 == 7) {
								num3 += 1;
							} else if (lastplant23 == 8) {
								num4 += 1;
							}

							if ((numPlant5 >= num1) && (numPlant6 >= num2) &&
								(numPlant7 >= num3) && (numPlant8 >= num4) && ApothecaryUpgradeScript.Mix(2, lastplant21, lastplant22, lastplant23)) {
								// STILL HAVE PLANTS!
							} else {
								PlayerData.ShowBigText("You are out of ingredients!");
								lastplant21 = -1;
								queued2 = false;
								if (timerText2 != null) {
									timerText2.text = string.Empty;
								}
							}
						}
					}
				}
			}
		}
	}
}
