/*
 * Fills and controls a detail popup for one Monster. DoActive opens the panel and calls Init,
 * which writes the stats, sets up the active, passive and sub-passive skill slots, shows the model
 * and race colours for that monster, and sets the stars and the sell button. Init stores the
 * monster in the static CurrentConnectedMob, which SellCharacter reads, so a sell depends on Init
 * having run first. Selling removes a spawned monster of the same type, pays its resell cost and
 * closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterInformationPanel : MonoBehaviour
{
    public UIPanels myPanel;
    public SellTap sellTap;

    public Image CharacterBackGround;
    public Image CharacterRaceBG;
    public Color[] CBColors;
    public Color[] RaceBGColors;

    [Space(10)]
    public Sprite[] RaceBGSprites;

    public Sprite[] Skill_Active_Sprites;
    public Sprite[] Skill_Passive_Sprites;
    public Sprite[] Skill_SubPassive_Sprites;

    public Sprite DisableSprite;

    [Header("Actives Info")]
    public string[] Skill_Active_Info;
    public string[] Skill_Active_SkillDamage;
    public string[] Skill_Active_SkillCoolTime;
    [TextArea]
    public string[] Skill_Passive_Info;

    [Header("Sub Passive Info")]
    public string[] Skill_SubPassive_Info;


    /// <summary>
    /// Static, so all code shares the last monster passed to Init, and it stays set after the panel
    /// closes.
    /// </summary>
    public static Monster CurrentConnectedMob;
    public StarBox myStarBox;
    public Text NameText;
    public Text AtkText;
    public Text HPText;
    public Text SpdText;
    [Header("Skill_Active")]
    public Text Skill_1_InfoText;
    public Text Skill_1_SkillDamageText;
    public Text Skill_1_CoolText;
    public Image[] Skill_1_IconImages;
    [Header("Skill_Passive")]
    public Text Skill_2_InfoText;
    [Header("Skill_SubPassive")]
    public Text Skill_3_InfoText;
    [Space(20)]
    public Image Skill_1_Image;
    public Image Skill_2_Image;
    public Image Skill_3_Image;

    /// <summary>
    /// Indexed by monster type index: only the child at GetMyTypeIndex is shown, and an index
    /// outside the array leaves every child hidden.
    /// </summary>
    public Transform[] ChracterList;

    private void Start()
    {
        myPanel.DoDeactive();
    }

    public void DoActive(Monster mob)
    {
        myPanel.DoActive(true, false);
        Init(mob);
    }

    public void DoDeactive()
    {
        SetAllCharacterOff();
        myPanel.DoDeactive();
    }

    public void Init(Monster mob)
    {
        CurrentConnectedMob = mob;
        NameText.text = mob.myName;
        AtkText.text = string.Format("{0}", mob.startDamage);
        HPText.text = string.Format("{0}", mob.startHealth);
        SpdText.text = string.Format("{0}%", GameManager.GetFormatedFloat(mob.AttackSpeed * Enums.DisplayPercentageMultiplePow).ToString());
        bool skillIsValid = !mob.mySkillType.Equals(MobSkillType.NONE);
        bool passiveIsValid = !mob.myPassiveType.Equals(PassiveType.NONE);
        bool subPassiveIsValid = !mob.mySubPassiveType.Equals(SubPassiveType.NONE);
        // Each skill enum maps to its arrays by its value minus one, so a type whose integer value
        // is 3 reads entry 2 of the sprite and text arrays. A NONE type passes index 0, which the
        // setters never use because they show DisableSprite and skip the text.
        SetSkill1(skillIsValid, skillIsValid ? (int)mob.mySkillType - 1 : 0);
        SetSkill2(passiveIsValid, passiveIsValid ? (int)mob.myPassiveType - 1 : 0);
        SetSkill3(subPassiveIsValid, subPassiveIsValid ? (int)mob.mySubPassiveType - 1 : 0);
        // The race index picks entries from CBColors, RaceBGSprites and RaceBGColors, so all three
        // arrays need the same order and enough length.
        int RaceIndex = mob.GetMyRaceIndex();
        SetCharacterOn(mob.GetMyTypeIndex());
        CharacterBackGround.color = CBColors[RaceIndex];
        CharacterRaceBG.sprite = RaceBGSprites[RaceIndex];
        CharacterRaceBG.color = RaceBGColors[RaceIndex];
        CharacterRaceBG.SetNativeSize();
        myStarBox.SetStars(mob.myStarLevel);
        sellTap.SetSelltap(CheckSellTap(mob.GetMyTypeIndex()), mob.ResellCost);
        SoundManager.Instacne.OnCharacterPopup();
    }

    private void SetCharacterOn(int index)
    {
        for (int i = 0; i < ChracterList.Length; i++)
        {
            ChracterList[i].gameObject.SetActive(i.Equals(index));
        }
    }

    private void SetAllCharacterOff()
    {
        for (int i = 0; i < ChracterList.Length; i++)
        {
            ChracterList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When tru is false, the texts and icons are disabled and DisableSprite is shown, and none of
    /// the three text arrays are read.
    /// </summary>
    private void SetSkill1(bool tru, int index)
    {
        Skill_1_InfoText.enabled = tru;
        Skill_1_SkillDamageText.enabled = tru;
        Skill_1_CoolText.enabled = tru;
        Skill_1_Image.sprite = tru ? Skill_Active_Sprites[index] : DisableSprite;
        Skill_1_Image.SetNativeSize();
        for (int i = 0; i < Skill_1_IconImages.Length; i++)
        {
            Skill_1_IconImages[i].enabled = tru;
        }
        if (tru)
        {
            Skill_1_InfoText.text = Skill_Active_Info[index];
            Skill_1_SkillDamageText.text = Skill_Active_SkillDamage[index];
            Skill_1_CoolText.text = Skill_Active_SkillCoolTime[index];
        }
    }

    private void SetSkill2(bool tru, int index)
    {
        Skill_2_InfoText.enabled = tru;
        Skill_2_Image.sprite = tru ? Skill_Passive_Sprites[index] : DisableSprite;
        Skill_2_Image.SetNativeSize();
        if (tru) Skill_2_InfoText.text = Skill_Passive_Info[index];
    }

    private void SetSkill3(bool tru, int index)
    {
        Skill_3_InfoText.enabled = tru;
        Skill_3_Image.sprite = tru ? Skill_SubPassive_Sprites[index] : DisableSprite;
        Skill_3_Image.SetNativeSize();
        if(tru) Skill_3_InfoText.text = Skill_SubPassive_Info[index];
    }

    /// <summary>
    /// Sells one spawned monster of the shown type, not necessarily the instance that was clicked:
    /// the list is scanned from the end and the first match is removed. Nothing happens before the
    /// tutorial is complete or while only one monster is spawned, so this path never sells the last
    /// one.
    /// </summary>
    public void SellCharacter()
    {
        if (!TutorialManager.Instance.CompleteTutorial)
            return;
        if (MixManager.Instance.CurrentSpawnedMonster.Count.Equals(1))
            return;
        for (int i = MixManager.Instance.CurrentSpawnedMonster.Count - 1; i >= 0; i--)
        {
            if (MixManager.Instance.CurrentSpawnedMonster[i].GetMyTypeIndex().Equals(CurrentConnectedMob.GetMyTypeIndex()))
            {
                Transform t = MixManager.Instance.CurrentSpawnedMonster[i].myTransform;
                ParticleManager.Instance.SpawnSmokeParticle(t.position);
                DataManager.SetCoin(true, MixManager.Instance.CurrentSpawnedMonster[i].ResellCost);
                GameManager.SetDespawn(t);
                // The refresh calls below run after the despawn and the panel close, and the
                // return ends the scan at the first match.
                DoDeactive();
                MixDragHandler.Instance.SpawnGridBoxes();
                FightManager.Instance.CheckAndSetPlayerHPGage();
                MixManager.Instance.GetSetMonsterRaceCounts();
                DictionaryManager.Instance.SetSupplyText();
                return;
            }
        }
    }

    /// <summary>
    /// Uses the same single-monster guard as SellCharacter; otherwise the button is usable only if
    /// MobCounts holds at least one monster of this type index.
    /// </summary>
    private bool CheckSellTap(int index)
    {
        if (MixManager.Instance.CurrentSpawnedMonster.Count.Equals(1))
            return false;
        if (MixManager.Instance.MobCounts[index] > 0)
            return true;
        return false;
    }
}
