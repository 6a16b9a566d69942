/*
 * Lets the player go back to stage 1 for a potion reward once the current stage has reached
 * Enums.Rebirth_MinStage. DoRebirth passes the potion count to DataManager, sets the stage to 1
 * and raises GameManager.OnRebirth, which other managers such as SkillManager subscribe to. It
 * then refreshes the label, which now shows that the stage is needed again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rebirth: from the minimum stage, potions for going back to stage 1.
/// </summary>
public class RebirthManager : MonoBehaviour
{
    public static RebirthManager Instance;

    public Text CostText;

    private void Awake()
    {
        Instance = this;
    }

    public void SetMainPanelCostText()
    {
        // This is the same test as in DoRebirth, so the label offers the potions exactly when a
        // rebirth would go through.
        CostText.text = DataManager.CurrentStage >= Enums.Rebirth_MinStage
            ? string.Format("+{0} POTION", Enums.Rebirth_PotionCount)
            : string.Format("STAGE {0} NEEDED", Enums.Rebirth_MinStage);
    }

    public void DoRebirth()
    {
        if (DataManager.CurrentStage < Enums.Rebirth_MinStage)
        {
            Debug.Log(string.Format("Rebirth needs stage {0}", Enums.Rebirth_MinStage));
            return;
        }
        DataManager.SetPotion(true, Enums.Rebirth_PotionCount);
        DataManager.SetStage(1);
        GameManager.OnRebirth();
        SetMainPanelCostText();
    }
}
