/*
 * Shows one race upgrade row, with level, cost and the damage and HP bonuses read from Enums at
 * this row's race index, and pulses the texts after an upgrade.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public enum UpgradeColumnType { RED, YELLOW, GREEN, BROWN, PURPLE, BLUE, }
public class UpgradeColumn : MonoBehaviour
{
    public UpgradeColumnType myType;
    public Text LevelText;
    public Text CostText;
    public Text DamageText;
    public Text HPText;
     
    public void Init(int lev, int Cost) {
        
        LevelText.text = string.Format("LV.{0}", lev);
        // The enum order RED to BLUE lines up with the race order HUMAN to MACHINE, so this index
        // reads the bonus arrays for the matching race.
        int t = (int)myType;
        DamageText.text = string.Format("+{0}%", (Enums.RACE_UPGRADE_DAMAGEBONUS[t] * Enums.DisplayPercentageMultiplePow).ToString("N0")) ;
        HPText.text = string.Format("+{0}%", (Enums.RACE_UPGRADE_HPBONUS[t] * Enums.DisplayPercentageMultiplePow).ToString("N0"));
        CostText.text = string.Format("{0}", Cost);
    }

    public void DoAnimation() {
        DoColor(LevelText, Color.green);
        DoColor(DamageText, Color.green);
        DoColor(HPText, Color.green);
        DoScale(DamageText);
        DoScale(HPText);
        DoScale(LevelText);

    }

    private void DoColor(Text txt, Color col) {
        // Killing the running tween and resetting to white first makes a repeated upgrade restart
        // the pulse from its base instead of stacking tweens.
        txt.DOKill();
        txt.color = Color.white;
        txt.DOColor(col, 0.2f).SetLoops(2,LoopType.Yoyo);
    }

    private void DoScale(Text txt) {
        txt.transform.DOKill();
        txt.transform.localScale = Vector3.one;
        txt.transform.DOScale(Vector3.one * 1.35f, 0.2f).SetLoops(2,LoopType.Yoyo);
    }
}
