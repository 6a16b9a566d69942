/*
 * Swaps the hand image between two sprites every 0.05 s of real time while enabled, so it animates
 * even when timeScale is 0; disabling stops the loop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class TutoHand : MonoBehaviour {
    bool isZero = false;
    public Image myImage;
    public Sprite[] HandSprites;
    private void OnEnable() {
        StartCoroutine("Do");
    }

    private void OnDisable() {
        StopCoroutine("Do");
    }

    IEnumerator Do() {
        isZero = false;
        while (true) {
            myImage.sprite = isZero ? HandSprites[0] : HandSprites[1];
            isZero = !isZero;
            yield return new WaitForSecondsRealtime(0.05f);
        }
    }
}
