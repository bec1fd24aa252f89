/*
 * Declares the game's shared enums and two plain data structs: quest progress and quest lists,
 * characters, gun and gun-part abilities, game modes, music and sounds, items, effects, menu
 * choices, boss and attack kinds, message boxes, cash items, ranks and gifts. Most enums take
 * values counting from 0 in declaration order, so their integer forms, such as the cast
 * (int)eShopItem.Grenade used by the HUD, shift if entries are inserted or reordered.
 */
using UnityEngine;

/// <summary>
/// Values run 0 to 3 in the listed order, so any stored integer form depends on this order.
/// </summary>
public enum eQuestStep
{
    NoClear,   // 클리어 못한 상태
    ClearNoCompensate,   // 클리어했지만 보상을 받지 못한상태
    Complete,   // 클리어 완료
    Fail,  // 퀘스트의 실패(서브 퀘스트 전용)
};

public enum eMainQuest
{
    Story1Clear_Boss,
    Story2Clear_Boss,
    Story3Clear_Boss,
    Story4Clear_Boss,
    Story5Clear_Boss,
    Story6Clear_Boss,
    HellGateWave_5,
    HellGateWave_10,
    HellGateWave_15,
    NormalChar1_Lv20,
    NormalChar1_Lv50,
    NormalChar2_LvEmploy,
    NormalChar2_Lv50,
    NormalChar3_LvEmploy,
    NormalChar3_Lv50,
    NormalChar4_LvEmploy,
    NormalChar4_Lv50,
    NormalPartsMount_Lv2,
    NormalPartsMount_Lv5,
};

/// <summary>
/// Three clear counts (5, 10, 15) for each of stories 1 to 6, so story n starts at index 3*(n-1);
/// for example, Story3Clear_5 is 6 and Story6Clear_15 is 17.
/// </summary>
public enum eSubQuest
{
    Story1Clear_5,
    Story1Clear_10,
    Story1Clear_15,
    Story2Clear_5,
    Story2Clear_10,
    Story2Clear_15,
    Story3Clear_5,
    Story3Clear_10,
    Story3Clear_15,
    Story4Clear_5,
    Story4Clear_10,
    Story4Clear_15,
    Story5Clear_5,
    Story5Clear_10,
    Story5Clear_15,
    Story6Clear_5,
    Story6Clear_10,
    Story6Clear_15,
};


public enum eCharacterKind
{
    Valery,
    Bety,
    Peper,
    Selletia,
};

/// <summary>
/// A value type, so it is copied on assignment and every field defaults to 0.
/// </summary>
public struct stGunAbility
{
    public int iLevel;
    public int iPower;
    public int iCritical;
    public int iSpeed;
    public int iReload;
}

public enum eGunPartsAbility
{
    None,
    FireBullet, // 불탄알
    IceBullet, // 얼음탄
    ElectricityBullet, // 전기탄
    ScoreBouns,
    CoinBouns,
    HPRecovery, // 장전시 HP 회복
    BulletCreate, // 장전시 AMMO 회복
    AttBuff, // 공격력 버프
    ReloadBuff, // 장전 속도 버프
    MonsterAttDown, // 몬스터 공격력 감소
    TotalAmmoUp, // 전체 탄알 수
    MountAmmoUp, // 장착 탄알 수
    TwoFire,
    ElectricityRelfect,
    AttackUp,
    CriticalUp,
    CriticalDmgUp,
    HeadShootDmgUp
};

/// <summary>
/// iType is a plain int and not eGunPartsAbility, so callers cast it themselves; as a value type,
/// every field starts at 0 or false.
/// </summary>
public struct stPartsMountAbility
{
    public int iType;
    public bool bOccurrence;  // 발동 여부
    public float fChance;  // 확률
    public float fTime;  // 버프 시간
    public int iPower;  // 버프 효과 증가
    public float fTemp;  // 임시 
    public float fChancePer; // 확률 획득 퍼센트
    public int iAddPower; // 증가 파워
}

public enum ePartsRandom
{
    None,
    Low,
    High
};

public enum eGameMode
{
    Stage,
    HellGate
};

public enum eBGM
{
    Basic,
    InGame,
    TitleBack
};

public enum eSound
{
    Explosive,
    Button,
    PutStone,
    SwordDamage,
    PunchDamage1,
    PunchDamage2,
    HeartBeat,
    Boss1Growl,
    Boss1AttackDamage,
    LevelUp,
    EspStart,
    EspMode,
    Result,
    Target,
    BossWarning,
    BossTarget,
    BossDie,
    MachineClose,
    NpcDie1,
    NpcDie2,
    NpcDie3,
    NpcDie4,
    XpProgressBar,
    HeadShot,
    CharacterStep,
    RockBroken,
    Char1Damage,
    Char2Damage,
    Char3Damage,
    TakeItem,
    Char1Dead,
    Char2Dead,
    Char3Dead,
    ExplosionAttack,
    Char4Damage,
    Char4Dead,

    /// <summary>
    /// Max equals the number of sounds above, 36, which makes it usable as a count or loop bound.
    /// </summary>
    Max
};

public enum eRandomItem
{
    AtkUp,
    LifeUp,
    BulletLimit,
    ReloadNoTime,
    ScoreBonus,
    CoinBonus,
    
    /// <summary>
    /// Max is 6; the HUD compares saveData.random_item with BulletLimit, which is 2.
    /// </summary>
    Max
};

public enum eShopItem
{
    Grenade,
    AtkUp,
    Armor,
    Revival,
    Magazine,
    
    /// <summary>
    /// Max is 5; these values are passed as ints to SaveData.GetShopItem, with Grenade as 0.
    /// </summary>
    Max
};

public enum eGameEf
{
    DangerText,
    KillBox,
    HeadShotBox,
    GrenadeExplo,
    UserDamagePunch,
    UserDamageSword,
    UserDeath,
    Revial,
    AmmoUpUI,
    LifeUpUI,
    FireExplosion,
    FireContinue,
    ElectricityBall,
    AttUp,
    ReloadSpeedUp,
    MonsterAttDown,
    MonsterExplosion,
    Blood,
    DestoryDust
};

public enum eChoiceKind
{
    Story,
    HellGate,
    WorldMap
};

public enum eCharAniState
{
  normal,
  damage,
  danger,
};

public enum ePos
{
    Left,
    Right
};

public enum eBoxKind
{
    AmmoBox,
    HealthBox
};

public enum eAttackType
{
    Punch,
    Sword
};

public enum eBossType
{
    Stand,
    Move,
    Warp,
    Shot,
};

public enum eBossPos
{
    Center,
    Left,
    Right
}

public enum eEspMode
{
	None,
	NpcSlow,
	ReloadSpeed,
	OnePointShot,
	BloodHeal
}

public enum eOneBtnMsgBox
{
	None,
	CoinPurchase,
	TicketPurchase,
	CoinPurchaseBox,
	JewelPurchaseBox,
	TicketPurchaseBox,
	NormalMessage,
	ClientUpgrade,
	GameExit,
	GunLockAbility,
	CharacterEmploy,
	CharSkinChange
};

public enum eCashItem
{
  None,
  Ticket,
  RedStone_Jewel,
  RedStone_Coin,
	Jewel,
  Coin,
  RandomParts
};

/// <summary>
/// S is 0 and F is 4, so the numeric order runs opposite to the letter order.
/// </summary>
public enum eRANK
{
    S,
    A,
    B,
    C,
    F
};

/// <summary>
/// First is given explicitly as 100.
/// </summary>
public enum eGiftDay
{
    First = 100
};

/// <summary>
/// Bullet is 0 and Jewel is 4; 1 to 3 have no name, though a cast can still produce them.
/// </summary>
public enum eGiftKind
{
    Bullet,
    Jewel = 4
};

public enum eQUEST
{
    Main
};

public enum eQUEST_REV_STATE
{
    END,
    CAN_USE
};
