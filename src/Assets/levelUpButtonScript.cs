/*
 * Button that levels up the hero given earlier through SetHeroObject, opens a level-up popup for
 * that hero on MainGameCanvas, then removes itself.
 */
using UnityEngine;

public class levelUpButtonScript : MonoBehaviour {

    GameObject heroObject;
    HeroObject heroScript;

    public void SetHeroObject( GameObject h, HeroObject ho )
    {
        heroObject = h;
        heroScript = ho;
    }

    public void Click()
    {
        // This requires SetHeroObject first; LevelUp runs before the popup is built.
        heroScript.LevelUp(); 

        GameObject obj = (GameObject)Instantiate(Resources.Load("levelUpPopupPrefab"));
        LevelUpScript script = obj.transform.GetComponent(typeof(LevelUpScript)) as LevelUpScript;
        script.SetHero(heroScript);

        obj.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

        Destroy(gameObject);
    }

	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
}
