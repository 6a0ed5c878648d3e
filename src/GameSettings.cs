/*
 * The game's tuning values in one asset, read through GameManager.GameSettings: prices, timings,
 * thresholds, the mission list colours and sprites, the car market animation and the road level
 * colours. The field defaults are the working values; the sprites and RoadLevelColors are set
 * where the scene is built.
 */
using UnityEngine;

public class GameSettings : ScriptableObject
{
    [Header("Game")]
    public bool IsAdmin = false;
    public float PlayerTargetSeconds = 600f;
    public int PlayCountToShowReview = 5;
    public float RainbowMaterialChangeSpeed = 0.5f;
    public float IPhoneXUIPositionOffset = 60f;

    [Header("Driving")]
    public float PerfectEndPointDistance = 1.5f;
    public float LevelUpTransitionCorrectionSpeed = 2f;
    public int MaximumRankForMaximumDifficulty = 10;
    public float CarTrailMin = 0.1f;
    public Color TireTrailMin = new Color(0.1f, 0.1f, 0.1f, 0.5f);
    public ReorderableListLevel RoadLevelColors = new ReorderableListLevel();

    [Header("Continue")]
    public float ContinueTime = 5f;
    public float NoThanksRevealTime = 2f;
    public int MinimumScoreForContinue = 10;

    [Header("Rubies")]
    public int BonusRubyButtonIncrease = 25;
    public int BonusRubyButtonShowPlayAmount = 3;
    public int RandomUnlockPrice = 500;
    public long MarketRewardButtonResetSeconds = 86400;

    [Header("Car Market")]
    public AnimationCurve CarMarketAnimation = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
    public float CarMarketAnimationTime = 2f;
    public float MaxCarAnimationHeight = 15f;

    [Header("Missions")]
    public int BaseSkipPrice = 20;
    public int IncrementalSkipPrice = 10;
    public int MissionCountToUnlockMultiplayerMode = 5;
    public Color ActiveColor = new Color(1f, 0.76f, 0.2f);
    public Color InactiveColor = new Color(0.25f, 0.25f, 0.3f);
    public Color CompletedColor = new Color(0.3f, 0.8f, 0.4f);
    public Color SkippedColor = new Color(0.45f, 0.45f, 0.5f);
    public Color ActiveMissionProgressColor = new Color(1f, 1f, 1f);
    public Color NonActiveMissionProgressColor = new Color(0.7f, 0.7f, 0.75f);
    public Color ActiveMissionTextColor = new Color(0.15f, 0.15f, 0.2f);
    public Sprite ActiveMissionProgressBackground;
    public Sprite NonActiveMissionProgressBackground;
}
