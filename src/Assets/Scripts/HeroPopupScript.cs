/*
 * Fills and drives a popup about one hero, whose heroObject must be set before SetData runs.
 * SetData copies the hero's stats, location and, for a hero in a tavern, its hire costs into the
 * popup's Text children, and shows the hire or fire button by location. ClickHire checks prestige,
 * gold, gems and a free Guildhall room. It then pays, clears the tavern slot that holds the hero
 * and adds the hero to the Guildhall. ClickFire clears the hero's bedroom slot and destroys the
 * hero. Both save and then close, which clears HeroObject.popupOpen and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroPopupScript : MonoBehaviour {

	public HeroObject heroObject;

	public void SetData() {
		// Tavern and Guildhall status is a substring test on location; for any hero outside a
		// tavern, the three cost fields are left empty.
		bool inTavern = heroObject.location.Contains("Tavern");
		SetText("textName", heroObject.Name);
		SetText("textClass", heroObject.Class);
		SetText("textLevel", "Level " + heroObject.heroLevel.StringVersionA());
		SetText("textStrength", heroObject.Strength().StringVersionC());
		SetText("textSpeed", heroObject.Speed().StringVersionC());
		SetText("textWits", heroObject.Intelligence().StringVersionC());
		SetText("textHealth", heroObject.CurrentHealth().StringVersionC() + " / " + heroObject.MaxHealth().StringVersionC());
		SetText("textLocation", heroObject.location);
		SetText("textQuote", heroObject.quote);
		SetText("textWeapon", heroObject.weaponName);
		SetText("textArmour", heroObject.armourName);
		SetText("textGoldCost", inTavern ? heroObject.HireGoldCost.StringVersionC() : string.Empty);
		SetText("textPrestigeCost", inTavern ? heroObject.HireMinimumPrestige.StringVersionC() : string.Empty);
		// The gem cost is shown only when it is above zero; a hero costing 0 gems gets an empty
		// field.
		SetText("textGemCost", inTavern && heroObject.HireGemCost > 0 ? heroObject.HireGemCost.ToString() : string.Empty);
		gameObject.transform.Find("heroImage").transform.GetComponent<Image>().sprite = heroObject.heroImage;
		gameObject.transform.Find("hireButton").gameObject.SetActive(inTavern);
		gameObject.transform.Find("fireButton").gameObject.SetActive(heroObject.location.Contains("Guildhall"));
	}

	private void SetText(string child, string text) {
		gameObject.transform.Find(child).transform.GetComponent<Text>().text = text;
	}

	public void ClickHire() {
		// The checks stop at the first shortfall, so a player short of both prestige and gold sees
		// only the prestige message; nothing is taken until every check passes.
		if (!PlayerData.Prestige.IsGreaterThanOrEqualTo(heroObject.HireMinimumPrestige)) {
			MessageScript.ShowMessage("You do not have enough prestige!", 1f);
		} else if (!PlayerData.GoldPieces.IsGreaterThanOrEqualTo(heroObject.HireGoldCost)) {
			MessageScript.ShowMessage("You do not have enough gold!", 1f);
		} else if (!PlayerData.Gems.IsGreaterThanOrEqualTo(heroObject.HireGemCost)) {
			MessageScript.ShowMessage("You do not have enough gems!", 1f);
		} else if (!GameObject.Find("guildHallImage").transform.GetComponent<GuildHallScript>().RoomAvailable()) {
			MessageScript.ShowMessage("There is no free room in the Guildhall!", 1f);
		} else {
			// The minimum prestige is subtracted as well, so it is paid like a cost, not just
			// required.
			PlayerData.Prestige.SubtractNumber(heroObject.HireMinimumPrestige);
			PlayerData.GoldPieces.SubtractNumber(heroObject.HireGoldCost);
			PlayerData.Gems.SubtractNumber(heroObject.HireGemCost);
			// Clears whichever of the six tavern slots holds this hero; a hero found in none of
			// them is still hired.
			if (TavernScript.tavern1Hero == heroObject) {
				TavernScript.tavern1Hero = null;
			} else if (TavernScript.tavern2Hero == heroObject) {
				TavernScript.tavern2Hero = null;
			} else if (TavernScript.tavern3Hero == heroObject) {
				TavernScript.tavern3Hero = null;
			} else if (TavernScript.tavern4Hero == heroObject) {
				TavernScript.tavern4Hero = null;
			} else if (TavernScript.tavern2_1Hero == heroObject) {
				TavernScript.tavern2_1Hero = null;
			} else if (TavernScript.tavern2_2Hero == heroObject) {
				TavernScript.tavern2_2Hero = null;
			}
			GuildHallScript.AddHero(heroObject);
			if (PlayerData.tutorialID == 6) {
				PopupOkScript.ShowTutorial();
			}
			PlayerData.SaveData();
			ClickClose();
		}
	}

	public void ClickFire() {
		heroObject.Fire();
		// A bedroomNumber outside 1 to 10 clears no slot, but the hero is still fired and
		// destroyed.
		switch (heroObject.bedroomNumber) {
		case 1: GuildHallScript.bedroom1Hero = null; break;
		case 2: GuildHallScript.bedroom2Hero = null; break;
		case 3: GuildHallScript.bedroom3Hero = null; break;
		case 4: GuildHallScript.bedroom4Hero = null; break;
		case 5: GuildHallScript.bedroom5Hero = null; break;
		case 6: GuildHallScript.bedroom6Hero = null; break;
		case 7: GuildHallScript.bedroom7Hero = null; break;
		case 8: GuildHallScript.bedroom8Hero = null; break;
		case 9: GuildHallScript.bedroom9Hero = null; break;
		case 10: GuildHallScript.bedroom10Hero = null; break;
		}
		Destroy(heroObject.gameObject);
		GuildHallScript.setRoomCount();
		PlayerData.SaveData();
		ClickClose();
	}

	public void ClickClose() {
		HeroObject.popupOpen = false;
		Destroy(gameObject);
	}
}
