/*
 * Runs a timer totem that is active only when the dia artifact level is above zero. It fills a
 * progress bar over a level-dependent period, then grants dia equal to the level and shows a
 * floating reward label. Init must run first to compute the period and enable the timer; until
 * then Update does nothing. Reward labels are used in turn, so rewards that come close together
 * animate on separate texts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DiaTotem : MonoBehaviour
{

    private float CurrentTime;
    private float MaxTime;

    public Image ProgressBar;
    public Image ProgressBarBG;

    public Text[] RewardTexts;

    public Image[] RewardTextsCoinImages;

    private RectTransform myRect;

    private int RewardDia = 1;

    private bool isEnable;

    private int index;

    /// <summary>
    /// The base period is 180 seconds. The reduction is capped at 150, so the period never drops
    /// below 30 seconds.
    /// </summary>
    float DefaultMaxTime = 60 * 3;
    float MinusMax = 60 * 2.5f;
    float MinusPow = 10;

    float aniTime = 1f;

    private void Awake()
    {
        myRect = GetComponent<RectTransform>();

        for (int i = 0; i < RewardTexts.Length; i++)
        {
            RewardTexts[i].gameObject.SetActive(false);
        }
    }

    public void Init()
    {
        index = 0;

        int Level = DataManager.DiaArtiLevel;

        isEnable = Level > 0;

        ProgressBar.enabled = isEnable;
        ProgressBarBG.enabled = isEnable;

        if (isEnable)
        {
            // Level 1 removes nothing and each level after it removes 10 seconds: level 5 gives 40
            // and a 140-second period. From level 16 the cap of 150 applies.
            float minusTime = (Level * MinusPow) - MinusPow;

            if(minusTime >= MinusMax)
            {
                minusTime = MinusMax;
            }

            MaxTime = DefaultMaxTime - minusTime;

            RewardDia = Level;

            

            CurrentTime = 0f;
            DoPunchRot();
        }
        else
        {
            SetOffAll();
        }
    }

    private void Update()
    {
        if (!isEnable)
            return;

        if(CurrentTime < MaxTime)
        {
            CurrentTime += Time.deltaTime * 1f;
            ProgressBar.fillAmount = CurrentTime / MaxTime;
        }
        else
        {
            // When the bar completes, it resets and pays out, so the next cycle starts from zero.
            CurrentTime = 0f;
            ProgressBar.fillAmount = 0;
            GetReward();
        }
    }

    private void SetOffAll()
    {
        for (int i = 0; i < RewardTexts.Length; i++)
        {
            RewardTexts[i].gameObject.SetActive(false);
        }
    }

    private void GetReward()
    {
        DataManager.SetDia(true, RewardDia);

        RewardTexts[index].rectTransform.DOKill();
        RewardTexts[index].DOKill();
        RewardTextsCoinImages[index].DOKill();
        RewardTexts[index].gameObject.SetActive(true);
        // Zero-duration tweens snap alpha and position back before the fade starts, because a
        // reused label may still be mid-fade.
        RewardTexts[index].DOFade(1,0);
        RewardTextsCoinImages[index].DOFade(1, 0);
        RewardTexts[index].rectTransform.DOAnchorPosY(0,0);
        // The index is captured here because index is advanced before the tween completes.
        int shown = index;
        RewardTexts[index].rectTransform.DOAnchorPosY(30,aniTime).SetEase(Ease.OutSine).OnComplete(delegate 
        {
            RewardTexts[shown].gameObject.SetActive(false);
        });

        RewardTexts[index].DOFade(0, aniTime);
        RewardTextsCoinImages[index].DOFade(0, aniTime);
        index++;

        if(index >= RewardTexts.Length)
        {
            index = 0;
        }
    }

    private void DoPunchRot()
    {
        SoundManager.Instacne.OnTotemShake();
        RectTransform obj = myRect;
        obj.DOKill();

        obj.localScale = Vector3.one * 1.5f;
        // OnKill restores scale and rotation whenever a tween ends or is killed, for example by
        // DOKill on a later Init, so the totem is not left skewed.
        obj.DOScale(Vector3.one, 2.5f).OnKill(() =>
        {
            obj.localScale = Vector3.one;
        });

        obj.DOPunchRotation(Vector3.one * 10,5,10,1).OnKill(() =>
        {
            obj.rotation = Quaternion.Euler(0,0,0);
        });
    }
}
