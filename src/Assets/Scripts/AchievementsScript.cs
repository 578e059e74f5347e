/*
 * Shows the exclamation image under the achievements button and fires its Animate trigger; isOpen
 * is a static flag.
 */
using UnityEngine;

public class AchievementsScript : MonoBehaviour {

    public static bool isOpen = false;

    public static void AnimateExlam() {
        GameObject exlam = GameObject.Find("achievementsButton").transform.Find("exlamImage").gameObject;
        exlam.SetActive(true);
        exlam.GetComponent<Animator>().SetTrigger("Animate");
    }
}
