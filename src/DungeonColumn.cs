/*
 * One row of the dungeon menu. Init records the tamed level, fills the name, damage and time
 * labels from DungeonManager, and shows or hides the matching pet. It then enables the taming
 * button only if the player's best stage has come far enough.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DungeonColumn : MonoBehaviour
{
    public int myIndex;
    
    public string myName;
    public string myInfo;

    public Text LevelText;
    public Text FightOrText;

    public Text DamageText; 
    public Text TimeText; 

    public Graphic ButtonImage;
    public Button myButton;

    public int myLevel;

    public void Init(bool isInDungeon , int level)
    {
        myLevel = level;

        // Level 0 means untamed and is shown as "LV.-".
        bool isTamed = myLevel >= 1;

        LevelText.text = isTamed ? string.Format("LV.{0}  {1}", myLevel, myName) : string.Format("LV.-  {0}", myName);

        DamageText.text = DungeonManager.Instance.GetDamageText(myIndex,myLevel);
        TimeText.text = DungeonManager.Instance.GetTimeText(myIndex, myLevel);

        DungeonPet DP = DungeonManager.Instance.PetArray[myIndex];

        // Inside a dungeon the pet stays hidden and its stats are not reinitialized.
        if (isInDungeon)
        {
            DP.gameObject.SetActive(false);
        }
        else
        {
            DP.gameObject.SetActive(isTamed);
            DP.InitStats(myLevel);
        }
        CheckMyButtonAndText();
    }

    public void CheckMyButtonAndText()
    {
        var t = Enums.GetDungeonTargetStage(myLevel,myIndex);

        // The button opens one stage early: for column 0 at level 0 the target is 100, so a best
        // stage of 99 is enough.
        bool isEnough = DataManager.MaxStageData >= t - 1;

        myButton.enabled = isEnough;
        ButtonImage.color = isEnough ? DungeonManager.Instance.ButtonEnableColor : DungeonManager.Instance.ButtonDisableColor;
        FightOrText.fontSize = isEnough ? 50 : 40;

        FightOrText.DOFade(isEnough ? 1 : 0.2f, 0);
        FightOrText.text = isEnough ? string.Format("LV.{0}\nTAMING", myLevel+1) : string.Format("AFTER\n{0} STAGE", t);
    }

}
