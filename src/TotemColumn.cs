/*
 * Fills one totem upgrade row with its level, ability text and cost. Init can run before Awake has
 * found the three Text children by name, so it looks them up itself when they are missing. The
 * ability text depends on myType: supply shows the level passed in, gold and diamond show a reward
 * interval and amount from DataManager's artifact levels, and each colour shows a race bonus from
 * Enums as a percentage.
 */
using UnityEngine;
using UnityEngine.UI;
public enum myTotemColumnType { SUPPLY, GOLD, DIA, RED_ATTACK, RED_HP, YELLOW_ATTACK, YELLOW_HP, GREEN_ATTACK, GREEN_HP, BROWN_ATTACK, BROWN_HP, PURPLE_ATTACK, PURPLE_HP, BLUE_ATTACK, BLUE_HP }
public class TotemColumn : MonoBehaviour
{
    public myTotemColumnType myType;   
    private Transform myTransform;
    public Text LevelText;
    public Text AbilityText;
    public Text CostText;
    public Image ButtonImage;
    string levelText = "Level Text";
    string abiText = "Ability Text";
    string costText = "Cost Text";
    /// <summary>
    /// Interval base in seconds; each artifact level after the first takes MinusPow seconds off,
    /// capped at MinusMax.
    /// </summary>
    private float DefaultMaxTime = 180;
    private float MinusMax = 150;    private float MinusPow = 10;


    private void Awake() {
        myTransform = this.transform;
        LevelText = myTransform.Find(levelText).GetComponent<Text>();
        AbilityText = myTransform.Find(abiText).GetComponent<Text>();
        CostText = myTransform.Find(costText).GetComponent<Text>();
    }

    public void Init(int lev, int Cost) {
        // Awake does not run on an object that has never been active, so each reference is
        // resolved here when still null.
        if(myTransform==null) { myTransform = this.transform; }
        if(LevelText==null) { LevelText = myTransform.Find(levelText).GetComponent<Text>(); }
        if(AbilityText==null) { AbilityText = myTransform.Find(abiText).GetComponent<Text>(); }
        if(CostText==null) { CostText = myTransform.Find(costText).GetComponent<Text>(); }        
        LevelText.text = string.Format("LV.{0}", lev);
        AbilityText.text = getAbilityText(lev);
        CostText.text = string.Format("{0}", Cost);
    }
        
    private string getAbilityText(int lev) {
        string temp = null;
        float t, f; int d;
        switch (myType) {
            case myTotemColumnType.SUPPLY:
                // Supply uses the level passed to Init; the gold and diamond cases below read
                // their level from DataManager instead.
                temp = string.Format("SUPPLY +{0}", lev);
                break;
            case myTotemColumnType.GOLD:
                d = DataManager.GoldArtiLevel;
                // Worked example at level 3: t = 30 - 10 = 20, f = 180 - 20 = 160, reward 3000,
                // shown as 160.0s and 3000 GOLD. From level 16 on t is capped at 150, so the
                // interval stays at 30 s.
                t = d * MinusPow - MinusPow;
                if (t >= MinusMax) { t = MinusMax; }
                f = DefaultMaxTime - t;
                d = d * 1000;
                // Level 0 shows an empty string instead of an interval.
                temp = (DataManager.GoldArtiLevel.Equals(0)) ? string.Empty : string.Format("{0}s\t\t{1} GOLD", f.ToString("N1"), d);
                break;
            case myTotemColumnType.DIA:
                d = DataManager.DiaArtiLevel;
                t = d * MinusPow - MinusPow;
                if (t >= MinusMax) { t = MinusMax; }
                f = DefaultMaxTime - t;
                // Same interval rule as gold, but the amount shown is the level itself, e.g. level
                // 3 shows 3 DIAMOND.
                temp = (d.Equals(0)) ? string.Empty : string.Format("{0}s\t\t{1} DIAMOND", f.ToString("N1"), d);
                break;
            case myTotemColumnType.RED_ATTACK:
                // Colour rows map to races in order: red human, yellow animal, green elf, brown
                // forest, purple dark, blue machine; the stored fraction is scaled by
                // DisplayPercentageMultiplePow for display.
                temp = string.Format("+{0}%", GameManager.GetFormatedFloat(Enums.RACE_DAMAGEBONUS[(int)MonsterRace.HUMAN] * Enums.DisplayPercentageMultiplePow));
                break;
            case myTotemColumnType.RED_HP:
                temp = string.Format("+{0}%", GameManager.GetFormatedFloat(Enums.RACE_HPBONUS[(int)MonsterRace.HUMAN] * Enums.DisplayPercentageMultiplePow));
                break;
            case myTotemColumnType.YELLOW_ATTACK:
                temp = string.Format("+{0}%", GameManager.GetFormatedFloat(Enums.RACE_DAMAGEBONUS[(int)MonsterRace.ANIMAL] * Enums.DisplayPercentageMultiplePow));
                break;
            case myTotemColumnType.YELLOW_HP:
                temp = string.Format("+{0}%", GameManager.GetFormatedFloat(Enums.RACE_HPBONUS[(int)MonsterRace.ANIMAL] * Enums.DisplayPercentageMultiplePow));
                break;
            case myTotemColumnType.GREEN_ATTACK:
                temp = string.Format("+{0}%", GameManager.GetFormatedFloat(Enums.RACE_DAMAGEBONUS[(int)MonsterRace.ELF] * Enums.DisplayPercentageMultiplePow));
                break;
            case myTotemColumnType.GREEN_HP:
                temp = string.Format("+{0}%", GameManager.GetFormatedFloat(Enums.RACE_HPBONUS[(int)MonsterRace.ELF] * Enums.DisplayPercentageMultiplePow));
                break;
            case myTotemColumnType.BROWN_ATTACK:
                temp = string.Format("+{0}%", GameManager.GetFormatedFloat(Enums.RACE_DAMAGEBONUS[(int)MonsterRace.FOREST] * Enums.DisplayPercentageMultiplePow));
                break;
            case myTotemColumnType.BROWN_HP:
                temp = string.Format("+{0}%", GameManager.GetFormatedFloat(Enums.RACE_HPBONUS[(int)MonsterRace.FOREST] * Enums.DisplayPercentageMultiplePow));
                break;
            case myTotemColumnType.PURPLE_ATTACK:
                temp = string.Format("+{0}%", GameManager.GetFormatedFloat(Enums.RACE_DAMAGEBONUS[(int)MonsterRace.DARK] * Enums.DisplayPercentageMultiplePow));
                break;
            case myTotemColumnType.PURPLE_HP:
                temp = string.Format("+{0}%", GameManager.GetFormatedFloat(Enums.RACE_HPBONUS[(int)MonsterRace.DARK] * Enums.DisplayPercentageMultiplePow));
                break;
            case myTotemColumnType.BLUE_ATTACK:
                temp = string.Format("+{0}%", GameManager.GetFormatedFloat(Enums.RACE_DAMAGEBONUS[(int)MonsterRace.MACHINE] * Enums.DisplayPercentageMultiplePow));
                break;
            case myTotemColumnType.BLUE_HP:
                temp = string.Format("+{0}%", GameManager.GetFormatedFloat(Enums.RACE_HPBONUS[(int)MonsterRace.MACHINE] * Enums.DisplayPercentageMultiplePow));
                break;
            default:
                break;
        }
        return temp;
    }
}
