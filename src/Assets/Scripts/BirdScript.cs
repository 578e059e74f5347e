/*
 * Animates one collectible bird that crosses the bird panel and pays out when the pointer passes
 * over it. SetBirdObjects fills the shared static prefab and panel references, and Init must run
 * on each new instance before use, since it picks speed, side, direction and reward. Each frame
 * Update moves the bird sideways until it leaves the ±5000 x range. Once touched, ClickBird shows
 * the reward effect, pays any gold, and switches Update to a falling, fading drift before the bird
 * is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BirdScript : MonoBehaviour, IPointerEnterHandler {

    // Bird Related stuff
    public static GameObject GemBirdObject;
    public static GameObject GoldBirdObject;
    public static GameObject BirdObject;
    public static Transform BirdPanel;

    float moveSpeed = 150;
    float moveDirection = 1; // 1 for right, -1 for left
    private bool falling = false;
    float fallSpeed = 250;
    private IdleNumber goldValue;
    private int gemValue = 0;
    private float fallingalpha = 1f;
    private float fallingAlphaRate = 1f;
    private Image fallingBirdImage;
    private bool goldBird = false;
    private int bottomY = 350;

    /// <summary>
    /// Needs an active scene object named "BirdPanel"; GameObject.Find returns null otherwise, and
    /// reading .transform then throws.
    /// </summary>
    public static void SetBirdObjects() {
        BirdObject = (GameObject)Resources.Load("BirdPrefab");
        GoldBirdObject = (GameObject) Resources.Load("GoldBirdPrefab");
        GemBirdObject = (GameObject) Resources.Load("GemBirdPrefab");
        BirdPanel = GameObject.Find("BirdPanel").transform;
    }

    public static float gemBirdChance() {
        // Gem birds cannot appear below tavern level 2.
        if (PlayerData.TavernLevel < 2) {
            return 0.0f;
        }
        return 0.028f;
    }

    public void OnPointerEnter(PointerEventData eventData) {
        // Hovering is enough to collect; no click is required.
        ClickBird();
    }
    
    public static float GoldBirdChance() {
        return 0.075f;
    }

    public void ClickBird() {
        // The falling flag makes collection happen once, so repeated pointer entries do nothing.
        if (!falling) {
			SoundEffects.PlayGetItem();
			gameObject.transform.GetComponent<Animator>().enabled = false;
			gameObject.transform.Find("Image").transform.GetComponent<Image>().color = new Color(1,1,1,0);
			gameObject.transform.Find("Image (1)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
			gameObject.transform.Find("Image (2)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
			fallingBirdImage = gameObject.transform.Find("Image (3)").transform.GetComponent<Image>();
			// Gem birds keep "Image" as the visible fading frame and hide every other frame,
			// including the "Image (3)" picked above.
			if (gemValue > 0) {
				gameObject.transform.Find("Image").transform.GetComponent<Image>().color = new Color(1,1,1,1);
				gameObject.transform.Find("Image (1)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
				gameObject.transform.Find("Image (2)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
				gameObject.transform.Find("Image (3)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
				gameObject.transform.Find("Image (4)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
				gameObject.transform.Find("Image (5)").transform.GetComponent<Image>().color = new Color(1,1,1,0);
				fallingBirdImage = gameObject.transform.Find("Image").transform.GetComponent<Image>();
			}
			fallingBirdImage.color = new Color(1,1,1,1);
			
			if (gemValue > 0) {
				GameObject gemPrefab = (GameObject)GameObject.Instantiate(Resources.Load("GemPrefab"));
				// The gem is parented to the bird's parent so it outlives the bird, while the coin
				// animation is a child and is destroyed after 2 seconds.
				gemPrefab.transform.SetParent(gameObject.transform.parent.transform, false);
				RectTransform gemRect = gemPrefab.GetComponent<RectTransform>();
				gemRect.transform.position = gameObject.transform.position;
                gemRect.transform.localScale = gameObject.transform.localScale * 0.75f;
			} else {
				GameObject coinAnim = (GameObject)GameObject.Instantiate(Resources.Load("goldCoinPrefab"));
				RectTransform rt = coinAnim.GetComponent<RectTransform>();
				coinAnim.transform.SetParent(gameObject.transform, false);
				rt.transform.localPosition = new Vector2(0,0);
				rt.transform.localScale = gameObject.transform.localScale * 0.75f;
				coinAnim.GetComponent<Animator>().SetTrigger("AnimateCoins");
                Destroy(coinAnim, 2f);
			}
						
			falling = true;
			if (gemValue > 0) {
				// gems are granted by the popup
			} else {
				// Relies on Init having set goldValue, since it is only assigned for non-gem
				// birds.
				PlayerData.AddGold(goldValue);
			}
			
			if (goldBird) {
				SoundEffects.PlayJingle();
			}
		}
    }

    public void Init(int level, bool gemBird, bool goldBird) {
        this.goldBird = goldBird;
        // NextDouble is in [0,1), so the factor is in [0.75,1.25); the base 150 becomes 112.5 up
        // to just under 187.5.
        moveSpeed *= (1 + (float)(-0.25 + (PlayerData.Rand.NextDouble() * 0.5f))); // +- 25%
        if (gemBird || goldBird) {
            moveSpeed *= 1.53f;
        }
        if (goldBird) {
            gameObject.transform.Find("Image").transform.GetComponent<Image>().color = new Color(1, 1, 0);
            gameObject.transform.Find("Image (1)").transform.GetComponent<Image>().color = new Color(1, 1, 0);
            gameObject.transform.Find("Image (2)").transform.GetComponent<Image>().color = new Color(1, 1, 0);
			// The falling frame gets the gold tint but stays transparent until ClickBird makes it
			// opaque.
			gameObject.transform.Find("Image (3)").transform.GetComponent<Image>().color = new Color(1, 1, 0, 0);
        }

        if (PlayerData.Rand.Next(2) == 0) {
            // Left
            RectTransform rect = (RectTransform)gameObject.transform;
            rect.anchorMin = new Vector2(0, 1);
            rect.anchorMax = new Vector2(0, 1);
            // Left spawns anchor to the top-left and start at x -3500; y is random in 0 to
            // bottomY-1.
            gameObject.transform.localPosition = new Vector3(-3500, PlayerData.Rand.Next(bottomY), 0);
        } else {
            // Right
            gameObject.transform.localPosition = new Vector3(4000, PlayerData.Rand.Next(bottomY), 0);
            moveDirection = -1;
            RectTransform rect = (RectTransform)gameObject.transform;
            // Right spawns start at x 4000, move in the negative direction and mirror the sprite
            // with a negative x scale.
            rect.localScale = new Vector2(-1, 1);
        }

        if (gemBird) {
            gemValue = 1;
        } else {
            // Starts from IdleNumber(level), multiplies by level twice, then once more for each
            // threshold passed (above 2, 4, 6, 7); level 5 passes two thresholds, giving two extra
            // multiplications by 5.
            goldValue = new IdleNumber(level);
            goldValue.MultiplyBy(level);
            goldValue.MultiplyBy(level);
            if (level > 2) {
                goldValue.MultiplyBy(level);
            }
            if (level > 4) {
                goldValue.MultiplyBy(level);
            }
            if (level > 6) {
                goldValue.MultiplyBy(level);
            }
            if (level > 7) {
                goldValue.MultiplyBy(level);
            }

            if (goldBird) {
                // Gold birds pay 20 times the normal amount.
                goldValue.MultiplyBy(20f);
            }
        }
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (!falling) {
            // Move the bird left or right
            Vector3 pos = gameObject.transform.localPosition;
            // Speed is in units per second; at 150, a bird from x -3500 takes about 57 seconds to
            // pass x 5000.
            gameObject.transform.localPosition = new Vector3(pos.x + (moveSpeed * Time.deltaTime * moveDirection), pos.y, pos.z);


            if (gameObject.transform.localPosition.x < -5000 || gameObject.transform.localPosition.x > 5000) {
                Destroy(gameObject);
            }
        } else {
            // Fade until falling is done.
            fallingalpha -= fallingAlphaRate * Time.deltaTime;
            fallingBirdImage.color = new Color(1, 1, 1, fallingalpha);
            Vector3 pos = gameObject.transform.localPosition;
            gameObject.transform.localPosition = new Vector3(pos.x + (moveSpeed * 0.66f * Time.deltaTime * moveDirection), 
                pos.y - (fallSpeed * Time.deltaTime), pos.z);
            // The bird is removed about two seconds after its fall begins.
            Destroy(gameObject, 2);
        }

    }
}
