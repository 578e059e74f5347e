/*
 * A collectable gem that slides down at 600 units per second until its anchored y reaches 55.
 * Clicking it, or letting 30 seconds pass, adds one gem and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemButtonScript : MonoBehaviour
{
    private RectTransform rect;
    private float fallRate = 600;
    private float secondsUntilAutoAdd = 30;

    void Start()
    {
        rect = transform.GetComponent<RectTransform>();
    }

    void Update()
    {
        if (rect.anchoredPosition.y > 55)
        {
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - Time.deltaTime * fallRate);
        }

        secondsUntilAutoAdd -= Time.deltaTime;
        if (secondsUntilAutoAdd <= 0)
        {
            PlayerData.Gems.AddNumber(1);
            Destroy(gameObject);
        }
    }

    public void ClickGemButton()
    {
        PlayerData.Gems.AddNumber(1);
        Destroy(gameObject);
    }
}
