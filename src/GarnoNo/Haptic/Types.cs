using UnityEngine;

namespace GarnoNo.Haptic
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact, None, };
}

/// <summary>
/// Name : ADSort
/// Desc: enum for ad listing types
/// </summary>
public enum ADSort { BANNER, IMAGE, REWARD, FULLSCREENVIDEO };

/// <summary>
/// Name : ADType
/// Desc: Types of ad supported
/// </summary>
public enum ADType { NORMAL_1, NORMAL_2, NATIVE_1, NATIVE_2, NATIVE_MUL, BANNER, BANNER_NATIVE, BANNER_TEMPLET, REWARD, FULLSCREENVIDEO };

/// <summary>
/// Name : SDKType
/// Desc: Types of release mode. if ad type exist then each build need 2 delievreables
/// </summary>
public enum SDKType { NORMAL, DEMO, AD, Debug };

public enum AudioTypes
{
    //Car Crashes
    Explosion,

    //Happy Success
    HappySuccess,

    //Pop Buttons
    MenuButtonDown,
    MenuButtonUp,
    MenuScroll,

    //Popups
    Popup,

    //General Gameplay
    RopeFling,
    RubyCollect,
    Tick,
    Tock,

    //Popup Messages
    LevelUp,
    DailyClaim,
    DailyCarUnlock,
    UnlockCar,
    RubyBonus,
    Error,

    SlideOpen,

    //Electricity
    LightningShock,

    //VIP
    VIPActivate,
    GameEnd
}

public enum RoadTypes
{
    RightHalfTurn,
    LeftHalfTurn,
    Straight,
    RightFullTurn,
    LeftFullTurn,
    LeftBackTurn,
    RightBackTurn,
    ScalerRoad,
    Finish,
}

public enum CarTypes
{
    NormalCar, LightningCar, PinkCar, RetroCar, RainbowCar, NeonCar
}

public enum DriverTypes
{
    Player, IdiotAI, NormalAI, SmartAI
}

public enum CarUnlockType
{
	VideoWatch,
	WithRubies,
	DailyReward,
	LikeSocial,
	Default,
	VIP,
}

public enum ThrowComment
{
	Normal, Good, Great, Perfect
}

public enum DailyRewardState
{
    Waiting,
    Ready,
    Claimed
}

public enum MissionsType
{
    Score,
    TotalPerfects,
    MaxConsecPerfectCount,
    ConsecInitialPerfects,
    TimesEnteredFever,
    Crashes,
    RubiesCollected,
    ReachScoreWOPerfects,
    MultiplayerCompleteRace,
    LevelUp
}

[System.Serializable]
public struct RoadLevelDetails
{
    public Color BackgroundColor;
    public Color TextColor;
    public int SpawnCount;

    public int PointToChange;
}

public static class GPGSIds
{
    public const string leaderboard_best_scores = "LEADERBOARD_ID_PLACEHOLDER";
}

public enum ControlTypes
{
    Slingshot, TouchDrift
}

