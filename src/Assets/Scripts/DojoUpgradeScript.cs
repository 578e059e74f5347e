/*
 * Popup showing the Dojo's upgrade cost, build time, level and per-hour training gains. It lets
 * the player pick the stat to train or start an upgrade. Init reads every figure from DojoScript's
 * statics, and tapStat reruns it so the display follows the new choice.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
 
public class DojoUpgradeScript : MonoBehaviour {
	void Start () {
 
	}
 
	void Update () {
		
	}

	public void Init () {
		gameObject.transform.Find ("textGoldCost").transform.GetComponent<Text> ().text = "Upgrade Cost: " + DojoScript.BuildGoldCost ().StringVersionC ();
		gameObject.transform.Find ("textBuildTime").transform.GetComponent<Text> ().text = "Upgrade Time: " + QuestScript.FormatTime (DojoScript.BuildTimeCost ());
		gameObject.transform.Find ("textLevel").transform.GetComponent<Text> ().text = "Dojo, Level " + DojoScript.level;

		gameObject.transform.Find ("textHealthRate").transform.GetComponent<Text> ().text = "+" + DojoScript.healthPerTrain ().StringVersionC () + " Health / Hour";
		gameObject.transform.Find ("textStrengthRate").transform.GetComponent<Text> ().text = "+" + DojoScript.statPerTrain ().StringVersionC () + " Strength / Hour";
		gameObject.transform.Find ("textSpeedRate").transform.GetComponent<Text> ().text = "+" + DojoScript.statPerTrain ().StringVersionC () + " Speed / Hour";
		gameObject.transform.Find ("textWitsRate").transform.GetComponent<Text> ().text = "+" + DojoScript.statPerTrain ().StringVersionC () + " Wits / Hour";

		gameObject.transform.Find ("textCurrentlyTraining").transform.GetComponent<Text> ().text = "Currently Training: " + DojoScript.trainingType;
	}

	/// <summary>
	/// Asks for confirmation only when nothing is being built and gold covers the cost. The popup
	/// then clears DojoScript.PopupOpen and destroys itself.
	/// </summary>
	public void ClickUpgrade () {
		if (!DojoScript.UnderConstruction && PlayerData.GoldPieces.IsGreaterThanOrEqualTo (DojoScript.BuildGoldCost ())) {
			YesNoScript.GetConstructionYesNo ("Dojo", "Dojo", DojoScript.BuildGoldCost (), DojoScript.BuildTimeCost ());
			DojoScript.PopupOpen = false;
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// type should be one of the names DojoScript.Update matches: Health, Strength, Speed or Wits.
	/// </summary>
	public void tapStat (string type) {
		DojoScript.trainingType = type;
		Init ();
	}

	public void ClickClose () {
		DojoScript.PopupOpen = false;
		Destroy (gameObject);
	}

	public void ClickHelp () {
		MessageScript.ShowOKMessage ("Send your Heroes here to train.  Training costs both time and money, but the rewards are permanent.",-1);
	}

}
