using UnityEngine;
using UnityEngine.UI;

public class HeroEquipScript : MonoBehaviour {

	public HeroObject heroObject;
	public EquipmentObject equipObject;
	public GameObject equipmentPopup;

	public void Equip(){
		// Items still flagged as in the shop cannot be equipped; the call then does nothing.
		if (equipObject.InShop==false){
			heroObject.AnimatePop();
			if (equipObject.type==ItemScript.TYPE_WEAPON){
				// An empty name means the slot is empty; otherwise the old weapon goes back to the
				// chest before being replaced.
				if (heroObject.weaponName!=string.Empty){
					ChestScript.AddItem(heroObject.weaponName);
				}
				heroObject.weaponName=equipObject.itemName;
				heroObject.weapon=equipObject;
			}
			else{
				// Any type other than weapon is treated as armour.
				if (heroObject.armourName!=string.Empty){
					ChestScript.AddItem(heroObject.armourName);
				}
				heroObject.armourName=equipObject.itemName;
				heroObject.armour=equipObject;
			}
		// Removes only the first matching name, so duplicate copies stay in the chest.
		for(int i=0;i<ChestScript.Equipment.Count;i++){
		if (ChestScript.Equipment[i]==equipObject.itemName){
			ChestScript.Equipment.RemoveAt(i);
			break;
		}}
			Destroy(equipmentPopup);
			MessageScript.ShowMessage("Your item is equipped.",0.5f);
			// Saves after both the hero and chest lists are updated.
			PlayerData.SaveData();
			ChestScript.CloseAndReopen();
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
