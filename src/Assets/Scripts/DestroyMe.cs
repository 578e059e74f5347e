/*
 * Close handlers for popup panels, meant to be bound to UI buttons. Most of them clear the static
 * open flag, and where present the stored popup reference, that the owning building script keeps.
 * They then route through FinishMeOff, which plays the open sound and destroys this GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DestroyMe : MonoBehaviour {

	public float secondsRemaining = 8f;

	public void FinishIdlePopup() {
		// Pending idle rewards are credited before being reset to zero; swapping these steps would
		// throw them away.
		PlayerData.AddGold (PlayerData.idleGold);
		PlayerData.AddPrestige (PlayerData.idlePrestige);
		PlayerData.idleGold = new IdleNumber (0);
		PlayerData.idlePrestige = new IdleNumber (0);
		PlayerData.IdlePopupOpen = false;
		SoundEffects.PlayOpenThing ();
		Destroy (this.gameObject);
	}

	public void FinishMeOff () {
		SoundEffects.PlayOpenThing ();
		Destroy (this.gameObject);
	}

	public void FinishPopupPanel () {
		HeroObject.popupOpen = false;
		FinishMeOff ();
	}

	public void FinishMinePanel () {
		MineScript.popupObject = null;
		MineScript.PopupOpen = false;
		FinishMeOff ();
	}

	public void FinishForestPanel () {
		ForestScript.popupObject = null;
		ForestScript.PopupOpen = false;
		FinishMeOff ();
	}

	public void FinishTemplePanel () {
		TempleScript.popupObject = null;
		TempleScript.PopupOpen = false;
		FinishMeOff ();
	}

	public void FinishApothecaryPanel () {
		ApothecaryScript.popupObject = null;
		ApothecaryScript.PopupOpen = false;
		FinishMeOff ();
	}

	public void FinishInventoryPopup () {
		// This handler does not destroy the object itself; closing is left to ChestScript.CloseMe.
		ChestScript.CloseMe ();
	}

	public void FinishBlacksmithPopup () {
		BlacksmithScript.PopupOpen = false;
		FinishMeOff ();
	}

	public void FinishBuildersPopup () {
		BuildersScript.PopupOpen = false;
		FinishMeOff ();
	}

	public void FinishMarketPopup () {
		MarketScript.PopupOpen = false;
		FinishMeOff ();
	}

	public void FinishAfterXSeconds (float seconds) {
		// Invoke finds the method by its name string, so renaming FinishMeOff silently breaks this
		// delayed close.
		Invoke ("FinishMeOff", seconds);
	}
}
