/*
 * Applies the hero picked in a selector. The first set for-flag (mine, forest, temple, then dojo)
 * sends the hero there, and the dojo first charges its training gold cost. With no flag set, the
 * hero joins questObject's quest. Each completed path saves and closes the selector.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroSelectorScript : MonoBehaviour {

	public GameObject questObject;
	public GameObject questHeroSelectorObject;
	public HeroObject heroObject;
	public bool forMine = false;
	public bool forForest = false;
	public bool forTemple = false;
	public bool forDojo = false;

	public void Click() {
		if (forMine) {
			MineScript.SetHero(heroObject);
		} else if (forForest) {
			ForestScript.SetHero(heroObject);
		} else if (forTemple) {
			TempleScript.SetHero(heroObject);
		} else if (forDojo) {
			if (!PlayerData.GoldPieces.IsGreaterThanOrEqualTo(DojoScript.TrainGoldCost())) {
				MessageScript.ShowMessage("You do not have enough gold!", 1f);
				// Returning here skips the save and the close, so the selector stays open.
				return;
			}
			PlayerData.GoldPieces.SubtractNumber(DojoScript.TrainGoldCost());
			DojoScript.SetHero(heroObject);
		} else {
			QuestScript quest = questObject.transform.GetComponent<QuestScript>();
			Color color = questObject.transform.Find("adventurerImage").GetComponent<Image>().color;
			// Alpha 0 hides the quest's placeholder image but keeps its colour.
			questObject.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
			heroObject.currentQuest = questObject;
			heroObject.setLocation("On a Quest");
			heroObject.gameObject.transform.SetParent(questObject.transform, false);
			heroObject.bedroomPanel.GetComponent<Image>().sprite = heroObject.heroImage;
			// Alpha 0.45 shows the hero's image faded on its bedroom panel while the hero is away.
			heroObject.bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0.45f);
			quest.heroObject = heroObject;
			quest.SetHero(false, false);
			if (PlayerData.tutorialID == 9) {
				PopupOkScript.ShowTutorial();
			}
		}
		PlayerData.SaveData();
		questHeroSelectorObject.GetComponent<QuestHeroSelectorScript>().Close();
	}
}
