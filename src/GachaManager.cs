/*
 * Buys and animates a random card draw. DoGacha checks supply and gold, charges the cost, advances
 * the tutorial and calls DoAniAndSpawn, which picks a race index, flies a card copy up and then to
 * that race's target slot, and spawns the monster only when the card arrives. SpawnedCardObj and
 * SpawnedCardRaces hold cards still in flight, so supply checks count them before they land.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class GachaManager : MonoBehaviour
{
    public RectTransform GachaButton;

    public Color BridgeColor;
    public Color DisableColor;
    public Transform TempCardObj;
    public RectTransform TempCardStartHead;
    public RectTransform TempCardEndHead;
    public RectTransform[] targetPositions;
    /// <summary>
    /// Cards launched but not yet arrived; each is removed when its flight completes.
    /// </summary>
    public List<RectTransform> SpawnedCardObj = new List<RectTransform>();
    public List<int> SpawnedCardRaces = new List<int>();
    float startDuration = 0.25f;
    float endDuration = 0.7f;
    public void DoGacha() {

        // Example with max supply 10: 10 on the field is refused in red; after the gold check, 8
        // on the field with 2 cards in flight is refused in yellow, since 8 + 2 >= 10.
        if (DataManager.CurrentSupplyCount >= DataManager.MaxSupplyCount) {
            UIManager.Instance.SupplyDenied(Color.red);
            return;
        }
        if (DataManager.GOLD < Enums.DefaultGachaCost) {
            UIManager.Instance.CoinDenied();
            return;
        }
        if (DataManager.CurrentSupplyCount + SpawnedCardObj.Count >= DataManager.MaxSupplyCount) {
            Debug.Log("Supple Over");
            UIManager.Instance.SupplyDenied(Color.yellow);
            return;
        }

        DataManager.SetCoin(false, Enums.DefaultGachaCost);
        AnimationOnPurchase();
        if (TutorialManager.Instance.CompleteTutorial) {
            ///튜토리얼이 끝난 상태
        }
        else if (TutorialManager.Instance.CurrentSpawnedCount > 2) {

            if (TutorialManager.Instance.CurrentSteps.Equals(TutorialSteps.STEP_1)) {
                TutorialManager.Instance.DoTutorial(1);
            }

        }
        else {

            TutorialManager.Instance.Tuto_1_OnNextSteps();
        }

        DoAniAndSpawn();
    }
    
    void DoAniAndSpawn() {
        
        SoundManager.Instacne.OnPickCard();
        RectTransform CardObj = Instantiate(TempCardObj.gameObject, TempCardStartHead).GetComponent<RectTransform>();

        int ran = 0;
        int CurrentStepCount = (int)TutorialManager.Instance.CurrentSteps;
        if (TutorialManager.Instance.CompleteTutorial) {
            // Random.Range with int bounds excludes the maximum, so ran is 0 to 5 and indexes
            // targetPositions; during tutorial steps before STEP_3 it is fixed at 0.
            ran = Random.Range(0, 6);
        }        
        else if(CurrentStepCount < 3) {
            ran = 0;
        }else {
            ran = Random.Range(0, 6);
        }
        SetCardParent(CardObj, true);
        AddOnTempList(ran, CardObj);
        CardObj.anchoredPosition3D = Vector3.zero;
        // SetUpdate(true) runs the tweens on unscaled time, so the flight still finishes while
        // timeScale is 0.
        CardObj.DOAnchorPosY(CardObj.anchoredPosition.y + 750, startDuration).SetEase(Ease.OutCirc).SetUpdate(true).OnComplete(()=> {
            SetCardParent(CardObj, false);
            CardObj.DOAnchorPos(targetPositions[ran].anchoredPosition, endDuration).SetEase(Ease.InExpo).SetUpdate(true).OnComplete(()=> {
                SoundManager.Instacne.OnCardArrived();
                MixManager.Instance.SpawnByRandomGacha(ran);
                RemoveOnTempList(ran, CardObj);               
            });
            CardObj.DOScale(Vector3.one * 0.85f, endDuration);
        });
    }

    void SetCardParent(Transform cardObj,bool isFirst) {
        
        if (isFirst) {
            cardObj.SetParent(TempCardStartHead);
            cardObj.transform.SetAsFirstSibling();
        }else {
            cardObj.SetParent(TempCardEndHead);
            cardObj.SetAsLastSibling();
        }
    }

    void AddOnTempList(int ranCount,RectTransform tp) {
        SpawnedCardObj.Add(tp);
        SpawnedCardRaces.Add(ranCount);
    }
    void RemoveOnTempList(int ranCount,RectTransform tp) {
        SpawnedCardObj.Remove(tp);
        // Removes the first matching race value, not necessarily the one added with this card; the
        // list still keeps the right count of each race.
        SpawnedCardRaces.Remove(ranCount);
        Destroy(tp.gameObject);
    }

    void AnimationOnPurchase() {
        GachaButton.DOKill();
        GachaButton.localScale = Vector3.one;
        GachaButton.DOScale(Vector3.one * 1.1f, 0.1f).SetUpdate(true).SetLoops(2, LoopType.Yoyo);
    }
}
