/*
 * Makes a collectible plant pickup. SetType1 or SetType2 picks a random plant type and shows the
 * matching sprite. Click hands the type to ApothecaryScript once, triggers the pickup animation
 * and destroys the object one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlantScript : MonoBehaviour
{
	public static int TYPE_1 = 1;
	public static int TYPE_2 = 2;
	public static int TYPE_3 = 3;
	public static int TYPE_4 = 4;
	public int plantType = TYPE_1;
	private bool collected = false;

	// Use this for initialization
	void Start()
	{

	}
	public void SetType1()
	{
		plantType = PlayerData.Rand.Next(4)+1;
		gameObject.transform.Find("Image").GetComponent<Image>().sprite = image();
	}
	public void SetType2()
	{
		// The offset of 5 keeps these types apart from the low range that SetType1 produces.
		plantType = PlayerData.Rand.Next(4) + 5;
		gameObject.transform.Find("Image").GetComponent<Image>().sprite = image();
	}

	// Update is called once per frame
	void Update()
	{

	}

	public Sprite image()
	{
		// The sprite path is built from the type number, so type 6 loads Sprites/plant6.
		return Resources.Load<Sprite>("Sprites/plant" + plantType);
	}
	public static Sprite plantimage(int type)
	{
		return Resources.Load<Sprite>("Sprites/plant" + type);
	}

	public void Click()
	{
		// Guards against further clicks during the one-second delay before Destroy, which would
		// otherwise collect the same plant again.
		if (collected)
		{
			return;
		}
		collected = true;
		SoundEffects.PlayGetItem();
		ApothecaryScript.CollectPlant(plantType);
		GetComponent<Animator>().SetTrigger("GetPlant");
		Destroy(gameObject, 1);
	}
}
