/*
 * Drives a quick-use item button whose state lives in static fields shared by every instance.
 * Start caches the button's image, quantity text and child next button, and the static setters
 * need that done first. Clicking uses the selected consumable and refreshes the button, while the
 * next button cycles through the distinct consumable names. Each setter rebuilds its list from
 * ChestScript.ConsumableItems before reading it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class quickItemScript : MonoBehaviour
 {
    static public string quickItemName = string.Empty;
    static public int quickItemIndex = 0;

    static GameObject buttonObject;
    static GameObject nextButtonObject;

    static Image buttonImage;
    static Text buttonText;

    /// <summary>
    /// Parallel lists: itemInts[k] is the first index in ConsumableItems of itemNames[k]; for
    /// example, a,b,a,c gives names a,b,c and indices 0,1,3.
    /// </summary>
    static List<string> itemNames = null;
    static List<int> itemInts = null;

    static int itemListIndex = 0;
    // Use this for initialization
    void Start () 
    {
        buttonObject = gameObject;
        buttonImage = (Image)buttonObject.transform.GetComponent(typeof(Image));
        buttonText = (Text)buttonObject.transform.Find("textQuantity").transform.GetComponent(typeof(Text));
        nextButtonObject = buttonObject.transform.Find("nextButton").gameObject;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void clickButton()
    {
        if (quickItemName != string.Empty)
        {
            ItemScript.UseQuickItem(quickItemName);
            // Re-selecting by name after use keeps the same item if any of it remains, even when
            // the indices have shifted, and shows its new quantity.
            setQuickItem(quickItemName);
        }
    }




    static void setItemList()
    {
        itemNames = new List<string>();
        itemInts = new List<int>();

        for (int i = 0; i < ChestScript.ConsumableItems.Count; i++)
        {
            if (!itemNames.Contains(ChestScript.ConsumableItems[i]))
            {
                itemNames.Add(ChestScript.ConsumableItems[i]);
                itemInts.Add(i);
            }
        }
    }

    public void clickNextButton()
    {
        setItemList();

        if (itemInts.Count > 0)
        {
            itemListIndex++;

            // Wraps around to the first distinct item.
            if (itemListIndex >= itemInts.Count)
            {
                itemListIndex = 0;
            }

            quickItemIndex = itemInts[itemListIndex];

            setQuickItem();
        }
    }

    static public void setQuickItem(string item)
    {
        setItemList();

        foreach (int itemIntInList in itemInts)
        {
            if (ChestScript.ConsumableItems[itemIntInList] == item)
            {
                // A stored first index is always in range, so the parameterless call takes its
                // first branch.
                quickItemIndex = itemIntInList;
                setQuickItem();
                return;
            }
        }

        setQuickItem();
    }

    static public void setQuickItem()
    {
        setItemList();

        if (ChestScript.ConsumableItems.Count > quickItemIndex)
        {
            quickItemName = ChestScript.ConsumableItems[quickItemIndex];
            // Looking up by name keeps itemListIndex aligned with the shown item, even when
            // quickItemIndex points at a later duplicate, so the next click advances from it.
            itemListIndex = itemNames.IndexOf(quickItemName);
            buttonImage.sprite = ItemScript.Sprite(quickItemName);
            buttonImage.color = new Color(1, 1, 1, 1);
            buttonText.text = "x" + ChestScript.consumableItemQuantity(quickItemName);
        }
        else if (ChestScript.ConsumableItems.Count > 0)
        {
            quickItemIndex = 0;
            // This recursion runs once, because index 0 is in range here.
            setQuickItem();
        }

        else
        {
            buttonImage.sprite = null;
            buttonImage.color = new Color(1, 1, 1, .5f);
            buttonText.text = string.Empty;
            quickItemName = string.Empty;
        }

        // The next button is only visible and clickable when there is another distinct item to
        // switch to.
        if (itemNames.Count > 1)
        {
            nextButtonObject.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            nextButtonObject.transform.GetComponent<Button>().enabled = true;
        }

        else
        {
            nextButtonObject.transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            nextButtonObject.transform.GetComponent<Button>().enabled = false;
        }
    }
}
