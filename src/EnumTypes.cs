public enum CurrentFightMode { NORMAL, DUNGEON }    //현재 게임모드
public enum RewardType { GOLD,DIA,POTION }          //보상 획득 아이템 타입
/// <summary>
/// This picks whether a video reward pays shop potions or the in-game reward type.
/// </summary>
public enum CalledPosition { INGAME, INAPP }        //보상 획득 아이템이 호출된 위치
public enum CurrentPopupBox { BOX_1,BOX_2,BOX_3,BOX_4,BOX_5}    //현재 팝업 상점 박스

public enum ButtonTypes { NotDefined, Previous, Next }  //이전/다음 버튼
/// <summary>
/// 스테이지에 등장하는 몬스터 닙
/// </summary>
public enum StageTypes { Normal, MiddleBoss, Boss, BigBoss }    
public enum InappItemTypes { NOADS_DOUBLECOIN, DIA_300,DIA_900,DIA_1500,DIA_3000,DIA_9000 }   //아이템 종류

/// <summary>
/// Iron소스 무료광고 위치 종류
/// </summary>
public enum IronSourceBannerPosition {
    /// <summary>
    /// The numbers are explicit, so keep them when reordering.
    /// </summary>
    TOP = 1,
    BOTTOM = 2
}

/// <summary>
/// Iron소스 배너광고 규모
/// </summary>
public enum IronSourceBannerSize {
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3,
    /// <summary>
    /// The obsolete value keeps 4, so SMART_BANNER stays at 5.
    /// </summary>
    [System.Obsolete] TABLET_BANNER = 4,
    SMART_BANNER = 5
}

public enum PetType { TYPE_1,TYPE_2,TYPE_3}

public enum PurchaseType { Gold,Dia}
///1. Boss Skill Enum 추가
public enum BossType { TYPE_1, TYPE_2, TYPE_3, TYPE_4, TYPE_5, TYPE_6, TYPE_7, TYPE_8, TYPE_9 }
public enum BossSkillType { NONE, HEAL, ATTACKALL, AGGRO, STURN, ATTACKTHREE, DUNGEON_ATKALL, DUNGEON_HEAL, DUNGEON_STURN }

public enum UserSkillType { ATKALL, HEAL, BUFF_ATK, BUFF_SPD }
/// <summary>
/// The numeric order matters: GachaManager treats values below 3 as a fixed tutorial card.
/// </summary>
public enum TutorialSteps { NONE, STEP_1, STEP_2, STEP_3, STEP_4, STEP_5 }
