/*
 * Runs a reward creature that crosses the screen at random intervals, and the drop animation for
 * rewards. A timer counts toward a random delay of 180 to 300 seconds. When it expires, the
 * creature appears with a random reward type and amount, bobs across the screen for 12 seconds,
 * then hides, which re-arms the timer. Drop items are collected once in Awake from three child
 * groups, and coroutines scatter one group item by item. Ads go through an ADManager found by name
 * on first use.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardActionManager : MonoBehaviour
{
    public static RewardActionManager Instance;
    public RectTransform MobObject;

    private Vector2 MobStart = new Vector2(-700, -100);
    private Vector2 MobEnd = new Vector2(700, -150);

    private float RandomMaxTime;
    private float currentMaxTime;

    [HideInInspector]
    public RewardType currentRewardType;

    [HideInInspector]
    public CalledPosition currentRewardPosition;

    [HideInInspector]
    public int RewardCount;
    [HideInInspector]
    public bool MobObjisShowing;

    #region rewards

    public Transform RewardGoldHead;
    public Transform RewardDiaHead;
    public Transform RewardPotionHead;

    private RewardDropItems[] RewardGolds;
    private RewardDropItems[] RewardDias;
    private RewardDropItems[] RewardPotions;

    private List<RewardDropItems[]> rewardItemsList = new List<RewardDropItems[]>();


    #endregion

    ADManager AdManager;


    string ADManagerName = "ADManager";
    private void Awake()
    {
        Instance = this;
        SetRandom();
        SetMobObject(false);

        // The children of each head are the drop pool, so each child needs a RewardDropItems
        // component.
        RewardGolds = new RewardDropItems[RewardGoldHead.childCount];

        for(int i =0;i< RewardGolds.Length;i++)
        {
            RewardGolds[i] = RewardGoldHead.GetChild(i).GetComponent<RewardDropItems>();
        }

        RewardDias = new RewardDropItems[RewardDiaHead.childCount];

        for (int i = 0; i < RewardDias.Length; i++)
        {
            RewardDias[i] = RewardDiaHead.GetChild(i).GetComponent<RewardDropItems>();
        }

        RewardPotions = new RewardDropItems[RewardPotionHead.childCount];

        for (int i = 0; i < RewardPotions.Length; i++)
        {
            RewardPotions[i] = RewardPotionHead.GetChild(i).GetComponent<RewardDropItems>();
        }

        // A reward type's integer value indexes this list: 0 is the gold group, 1 the dia group
        // and 2 the potion group, so this order must stay fixed.
        rewardItemsList.Add(RewardGolds);
        rewardItemsList.Add(RewardDias);
        rewardItemsList.Add(RewardPotions);

        SetOffAllRewardItems();
    }


    private void Update()
    {
        // The timer is frozen while the creature shows; hiding it calls SetRandom, which restarts
        // the timer from zero.
        if (MobObjisShowing)
            return;

        if (currentMaxTime < RandomMaxTime)
        {
            currentMaxTime += Time.deltaTime * 1f;
        }
        else
        {
            // SetMobObject(true) sets MobObjisShowing, so this branch fires once per cycle.
            SetMobObject(true);
        }
    }

    public void ShowMonsterVideo()
    {
        if(AdManager == null)
        {
            // The lookup is cached after the first success; if no object named ADManager exists,
            // GetComponent on the null result throws.
            AdManager = GameObject.Find(ADManagerName).GetComponent<ADManager>();
        }
        AdManager.ShowRewardADS();
    }

    public void ShowInappShopVideo()
    {
        if (AdManager == null)
        {
            AdManager = GameObject.Find(ADManagerName).GetComponent<ADManager>();
        }
        AdManager.ShowRewardADSInInappShop();
    }
    public void DoShowRewardMob()
    {
        SetMobObject(true);
    }

    public void SetMobObject(bool tru)
    {
        MobObject.gameObject.SetActive(tru);
        // Killing the tweens stops the crossing and the bobbing when hiding, and stops tweens from
        // stacking on a new show.
        MobObject.DOKill();
        MobObjisShowing = tru;

        if (tru)
        {
            GetSetRandomReward();

            MobObject.anchoredPosition = MobStart;
            // The 12-second linear move from x -700 to 700 ends the cycle by hiding the creature.
            MobObject.DOAnchorPosX(MobEnd.x, 12, false).SetEase(Ease.Linear).OnComplete(delegate { SetMobObject(false); });
            
            MobObjDOMoveY();
        }
        else
        {
            SetRandom();
        }
    }

    private void MobObjDOMoveY()
    {
        // Bobs between y -200 and -100, one second each way, and repeats through its own
        // OnComplete until DOKill in SetMobObject stops it.
        MobObject.DOAnchorPosY(MobEnd.y - 50, 1, false).SetEase(Ease.InSine).OnComplete(delegate 
            {
                MobObject.DOAnchorPosY(MobEnd.y + 50, 1, false).SetEase(Ease.InSine).OnComplete(delegate 
                {

                    MobObjDOMoveY();

                });
            });
    }


    private void GetSetRandomReward()
    {
        // Integer Random.Range excludes its upper bound, so index is 0, 1 or 2. The counts are
        // 5000–7499, 200–299 and 2–3 respectively.
        int index = Random.Range(0,3);

        switch (index)
        {
            case 0:
                RewardCount = Random.Range(5000,7500);
                break;

            case 1:
                RewardCount = Random.Range(200,300);
                break;

            case 2:
                RewardCount = Random.Range(2,4);
                break;
        }
        currentRewardType = (RewardType)index;
    }


    /// <summary>
    /// Turns off every drop item, then enables the current type's group one item every 0.025
    /// seconds. Each item starts at x between -500 and 500 and y between 350 and 450, with a spin
    /// and a downward impulse.
    /// </summary>
    public IEnumerator SetRewarditems()
    {
        var index = (int)currentRewardType;

        SetOffAllRewardItems();
        var t = new WaitForSeconds(0.025f);

        for (int i = 0; i < rewardItemsList[index].Length; i++)
        {
            var CurrentDropItem = rewardItemsList[index][i];
            CurrentDropItem.gameObject.SetActive(true);
            CurrentDropItem.myRect.anchoredPosition = new Vector2(Random.Range(-500f, 500f), 350 + Random.Range(0f, 100f));
            CurrentDropItem.myRig.AddTorque(Random.Range(10,20f));
            CurrentDropItem.myRig.AddForce(new Vector2(0f, Random.Range(0f,-15f)),ForceMode2D.Impulse);

            yield return t;
        }


        
    }

    public void DoRewardDia()
    {
        StartCoroutine(RewardCoroutine(RewardType.DIA));
    }

    public void DoRewardPotions()
    {
        StartCoroutine(RewardCoroutine(RewardType.POTION));
    }

    /// <summary>
    /// Same scatter as SetRewarditems, but for a fixed type passed in by DoRewardDia or
    /// DoRewardPotions.
    /// </summary>
    IEnumerator RewardCoroutine(RewardType type)
    {
        var index = (int)type;
        
        SetOffAllRewardItems();
        var t = new WaitForSeconds(0.025f);

        for (int i = 0; i < rewardItemsList[index].Length; i++)
        {
            
            var CurrentDropItem = rewardItemsList[index][i];
            CurrentDropItem.gameObject.SetActive(true);
            CurrentDropItem.myRect.anchoredPosition = new Vector2(Random.Range(-500f, 500f), 350 + Random.Range(0f, 100f));
            CurrentDropItem.myRig.AddTorque(Random.Range(10, 20f));
            CurrentDropItem.myRig.AddForce(new Vector2(0f, Random.Range(0f, -15f)), ForceMode2D.Impulse);

            yield return t;
        }
    }

    private void SetOffAllRewardItems()
    {
        for (int i = 0; i < RewardGolds.Length; i++)
        {

            RewardGolds[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < RewardDias.Length; i++)
        {

            RewardDias[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < RewardPotions.Length; i++)
        {

            RewardPotions[i].gameObject.SetActive(false);
        }
    }

    private void SetRandom()
    {
        // The float range gives a delay between 180 and 300 seconds.
        RandomMaxTime = Random.Range(180,300f);
        currentMaxTime = 0f;
    }
    
}
