/*
 * Static UI helpers that keep at most one tutorial arrow alive through ShowTutorialArrow,
 * replacing any earlier one, and that find a named town building's image under Town/SkyBackground
 * and pass its RectTransform to CenterToItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFunctions : MonoBehaviour
 {

    static ScrollRect scroll;
    static RectTransform scrollTransform;

    /// <summary>
    /// The arrow currently shown, or null; static, so every caller shares and replaces the same
    /// instance.
    /// </summary>
    static GameObject ArrowObject;

    static public void ShowTutorialArrow(Transform t, Vector2 position)
    {
        // Removing the previous arrow first means a second call moves the hint rather than adding
        // another arrow.
        DestroyArrow();

        ArrowObject = (GameObject) Instantiate(Resources.Load("ArrowAnimationPrefab"));
        // The anchored position below is applied only after reparenting, so it is measured against
        // the new parent's anchors.
        ArrowObject.transform.SetParent(t);
        ArrowObject.transform.GetComponent<RectTransform>().anchoredPosition = position;
    }
    
    static public void DestroyArrow()
    {
        if (ArrowObject != null)
        {
            Destroy(ArrowObject);
            // Clearing the reference lets the next call see that no arrow exists.
            ArrowObject = null;
        }
    }

    static public void MoveToBuilding(string buildingName)
    {
        // While the player is in the second town, the method does nothing.
        if (!PlayerData.InTown2)
        {
            // The scroll references are looked up only on the first call and are then cached in
            // statics.
            if (scroll == null)
            {
                scroll = (ScrollRect)GameObject.Find("Town").transform.GetComponent(typeof(ScrollRect));
                scrollTransform = (RectTransform)GameObject.Find("Town").transform.Find("SkyBackground").transform.GetComponent(typeof(RectTransform));
            }

            // Only the three names "Tavern", "Guildhall" and "Workers" are matched, and they are
            // case-sensitive; any other name does nothing.
            if (buildingName == "Tavern")
            {
                UIFunctions.CenterToItem(GameObject.Find("Town").transform.Find("SkyBackground").transform.Find("tavernImage").gameObject.GetComponent<RectTransform>());
            }
            else if (buildingName == "Guildhall")
            {
                UIFunctions.CenterToItem(GameObject.Find("Town").transform.Find("SkyBackground").transform.Find("guildHallImage").gameObject.GetComponent<RectTransform>());
            }
            else if (buildingName == "Workers")
            {
                UIFunctions.CenterToItem(GameObject.Find("Town").transform.Find("SkyBackground").transform.Find("buildersImage").gameObject.GetComponent<RectTransform>());
            }
        }
    }

    static public void CenterToItem(RectTransform obj)
    {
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
