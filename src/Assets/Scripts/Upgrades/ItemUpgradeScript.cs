using UnityEngine;
using UnityEngine.UI;

public class ItemUpgradeScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ClickToUpgrade() {

        string itemstring = gameObject.transform.Find("itemName").transform.GetComponent<Text>().text;

        BlacksmithScript.SetItem(itemstring);
    }

}
