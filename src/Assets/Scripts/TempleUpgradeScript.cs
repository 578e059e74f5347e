/*
 * Handles the temple upgrade popup's buttons. It forwards activate, upgrade and help clicks to the
 * TempleScript given through SetTempleScript, and closes the panel after an upgrade click.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempleUpgradeScript : MonoBehaviour {

	public TempleScript tScript;

	public void SetTempleScript(TempleScript ts) {
		tScript = ts;
	}

	public void ClickActivate(int index) {
		tScript.ClickActivate(index);
	}

	public void ClickUpgrade() {
		tScript.ClickUpgrade();
		this.gameObject.transform.GetComponent<DestroyMe>().FinishTemplePanel();
	}

	public void ClickHelp() {
		tScript.ClickHelp();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
