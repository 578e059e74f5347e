/*
 * A town statue that is built up level by level for gold. ClickBuild fixes the statue's type on
 * the first build and asks for confirmation. FinishConstruction raises the level, and SetBuilding
 * recomputes boostPerTick and the level label. Gold and prestige statues at level 1 or above pay
 * boostPerTick every 5 seconds of frame time while the skill game is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatueScript : MonoBehaviour {

	public static int TYPE_GOLD = 1, TYPE_PRESTIGE = 2, TYPE_STATS = 3;

	public int type;
	public int level;
	public bool UnderConstruction;
	public IdleNumber boostPerTick = new IdleNumber(0);

	private float timeSinceTick;

	// The statues' costs, build times and boosts are not in the game's code: these formulas were chosen here.
	public static IdleNumber goldCost(int toLevel) {
		// For example, building level 2 costs 2 * 2 * 50000 = 200000 gold and takes 7200 seconds.
		return new IdleNumber(toLevel * toLevel * 50000);
	}

	public static float buildTime(int toLevel) {
		return toLevel * 3600.0f;
	}

	public static IdleNumber boost(int level, int type) {
		// A level 3 gold statue gives 3 * 3 * 10 = 90 per tick; any other type gives 3 * 2 = 6.
		return new IdleNumber(type == TYPE_GOLD ? level * level * 10 : level * 2);
	}

	public void SetBuilding() {
		boostPerTick = level > 0 ? boost(level, type) : new IdleNumber(0);
		transform.Find("levelPanel").transform.Find("levelButton").transform.Find("Text").transform.GetComponent<Text>().text = level.ToString();
	}

	public void FinishConstruction() {
		level++;
		UnderConstruction = false;
		SetBuilding();
	}

	public void ClickBuild(int type) {
		if (!UnderConstruction) {
			if (level == 0) {
				// The type is taken only while the level is 0, so later builds keep the first
				// choice.
				this.type = type;
			}
			if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(level + 1))) {
				YesNoScript.GetConstructionYesNo(gameObject.name == "statueImage1" ? "Statue 0" : "Statue 1", "Statue", goldCost(level + 1), buildTime(level + 1));
			} else {
				MessageScript.ShowMessage("You do not have enough gold!", 1f);
			}
		}
	}

	void Update () {
		if (!SkillScript.skillGameActive && level > 0 && (type == TYPE_GOLD || type == TYPE_PRESTIGE)) {
			timeSinceTick += Time.deltaTime;
			// A while loop rather than an if, so a long frame pays for every 5 seconds it covers:
			// a 12-second frame pays twice and carries 2 seconds over.
			while (timeSinceTick >= 5) {
				timeSinceTick -= 5;
				if (type == TYPE_GOLD) {
					PlayerData.AddGold(boostPerTick);
				} else {
					PlayerData.AddPrestige(boostPerTick);
				}
			}
		}
	}
}
