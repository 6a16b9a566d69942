/*
 * Shows a reveal panel for one newly gained character. SetEnable shows the entry at the given
 * index in GetNewChrList, fills the name, stars and race-coloured lights from MixManager, and
 * fades in the background, label and WhiteAnimations graphics while the character scales up.
 * DelayOff then waits two seconds and calls SetDisable, which fades everything out quickly and
 * deactivates the panel when the background fade ends. The isEnable flag is shared between them:
 * SetDisable clears it, so a DelayOff still waiting ends without closing again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EZ_Pooling;

public class GetNewCharacterPanel : MonoBehaviour
{
    Image BGImage;
    public Transform CharacterHead;
    public StarBox myStarBox;
    public Text NameText;
    public Text NewText;
    public Graphic[] WhiteAnimations;
    public Button[] buttons;
    public Color[] BGLightColors;
    public Image BrightLight_Front;
    public Image BrightLight_Back;
    public Transform[] GetNewChrList;

    Color RedClear = new Color(0.8f, 0f, 0f, 0f);
    Color WhiteClear = new Color(1f, 1f, 1f,0f);
    Color EnableColor = new Color(0f, 0f, 0f, 0.4f);
    Color RedEnable = new Color(0.8f, 0, 0f, 1f);
    Vector3 DefaultSize = new Vector3(150, 150, 1f);
    Vector3 ScaleSize = new Vector3(120, 120, 1f);
    float durationTime = 0.7f;
    float DisableDurationTime = 0.15f;
    Transform TargetMob;

    public bool isEnable; 

    private void Awake()
    {
        // The panel caches its own Image as the background and starts hidden; SetEnable must
        // activate it before anything shows.
        BGImage= GetComponent<Image>();
        gameObject.SetActive(false);
    }

    public void SetEnable(int index)
    {
        gameObject.SetActive(true);
        StopCoroutine("DelayOff");
        // A close still fading out is cut short, so its completion cannot hide the panel again.
        BGImage.DOKill(false);
        NewText.DOKill(false);
        BrightLight_Front.DOKill(false);
        BrightLight_Back.DOKill(false);
        isEnable = true;
        SetGraphics(true);
        NameText.color = WhiteClear;
        BGImage.color = WhiteClear;
        NewText.color = RedClear;
        // Only the entry at index stays shown and every other entry is switched off. Mob data is
        // read only when that entry was inactive, so showing an index that is already visible
        // keeps the earlier name, stars, colours and TargetMob.
        for (int i = 0; i < GetNewChrList.Length; i++)
        {
            if (i.Equals(index))
            {
                if (!GetNewChrList[i].gameObject.activeInHierarchy)
                {
                    GetNewChrList[i].gameObject.SetActive(true);
                    Monster tempM = MixManager.Instance.ReturnCorrectMob(index);
                    NameText.text = tempM.myName;
                    int raceIndex = tempM.GetMyRaceIndex();
                    // The race index selects the light colour, so BGLightColors needs an entry for
                    // every race index ReturnCorrectMob's mobs can return.
                    BrightLight_Front.color = BGLightColors[raceIndex];
                    BrightLight_Back.color = BGLightColors[raceIndex];
                    myStarBox.SetStars(tempM.myStarLevel);
                    TargetMob = GetNewChrList[i].transform;
                }
                continue;
            }
            if (GetNewChrList[i].gameObject.activeInHierarchy)
            {
                GetNewChrList[i].gameObject.SetActive(false);
            }
        }
        //set Animation
        TargetMob.localScale = ScaleSize;
        TargetMob.DOScale(DefaultSize, durationTime);
        BGImage.DOColor(EnableColor, durationTime);
        NewText.DOColor(RedEnable, durationTime);
        StartCoroutine("DelayOff");
    }

    /// <summary>
    /// Adds scaled frame time each frame until it reaches two seconds, then closes the panel. If
    /// isEnable is cleared first, it exits without calling SetDisable.
    /// </summary>
    IEnumerator DelayOff()
    {
        float t = 0;
        float MaxTime = 2f;
        while (t < MaxTime)
        {
            t += Time.deltaTime*1f;
            if (!isEnable)
            {
                yield break;
            }
            yield return null;
        }
        SetDisable();
    }


    /// <summary>
    /// All running tweens are killed before the 0.15-second fade-outs start, so an unfinished
    /// opening cannot keep changing colours. Only the background fade's completion deactivates the
    /// panel object.
    /// </summary>
    public void SetDisable()
    {
        isEnable = false;
        BGImage.DOKill(false);
        NewText.DOKill(false);
        BrightLight_Front.DOKill(false);
        BrightLight_Back.DOKill(false);
        if(TargetMob != null)
        {
            TargetMob.DOKill(false);
        }
       
        SetGraphics(false);
        BGImage.DOColor(Color.clear, DisableDurationTime).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
        NewText.DOColor(RedClear, DisableDurationTime);
        BrightLight_Front.DOFade(0f, DisableDurationTime);
        BrightLight_Back.DOFade(0f, DisableDurationTime);
        // Stops at the first active entry, because SetEnable leaves at most one entry shown.
        for (int i = 0; i < GetNewChrList.Length; i++)
        {
            if (GetNewChrList[i].gameObject.activeInHierarchy)
            {
                GetNewChrList[i].gameObject.SetActive(false);
                break;
            }
        }
        // Covers a manual close while the two-second timer is still running.
        StopCoroutine("DelayOff");
    }


    /// <summary>
    /// Opening restarts each graphic at transparent white and fades it to opaque white over 0.7 s.
    /// Closing fades from whatever colour it holds to transparent over 0.15 s.
    /// </summary>
    private void SetGraphics(bool tru)
    {
        for (int i = 0; i < WhiteAnimations.Length; i++)
        {
            WhiteAnimations[i].DOKill(false);
            if (tru)
            {
                WhiteAnimations[i].color = WhiteClear;
            }
            WhiteAnimations[i].DOColor(tru ? Color.white : WhiteClear, tru ? durationTime : DisableDurationTime);
        }
    }
}
