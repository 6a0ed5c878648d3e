// The data assets of the game scene in their plainest working form: the game settings with the
// road level colours, the car setups (every unlock type) and the missions.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static SceneKit;

public static partial class GameScene
{
    /// <summary>
    /// Built by Cars at the start of Build and read later by Managers and the daily rewards setup.
    /// </summary>
    static List<CarSetup> cars;

    static GameSettings Settings()
    {
        // The point limits are running totals of the pieces laid: 10, then 10 + 10 = 20, then 20 +
        // 15 = 35. The last level, with 0 and 0, never ends. The text colour's 0.35 alpha matches
        // the index point texts the road prefabs make.
        var settings = Asset<GameSettings>();
        // PointToChange: the last index point of the level; SpawnCount: the road pieces it lays (one point each; 0: endless).
        foreach (var (point, spawn, background) in new[] { (10, 10, new Color(0.16f, 0.2f, 0.3f)), (20, 10, new Color(0.3f, 0.16f, 0.25f)),
            (35, 15, new Color(0.12f, 0.28f, 0.2f)), (0, 0, new Color(0.28f, 0.22f, 0.1f)) })
            settings.RoadLevelColors.Add(new RoadLevelDetails { PointToChange = point, SpawnCount = spawn, BackgroundColor = background,
                TextColor = new Color(1, 1, 1, 0.35f) });
        return settings;
    }

    /// <summary>
    /// Each row gives the key, car type, unlock type and the number passed unchanged to
    /// ValueToUnlock. The DailyReward rows carry 1 to 4 in order.
    /// </summary>
    static List<CarSetup> Cars()
    {
        var list = new[]
        {
            ("CarDefault", CarTypes.NormalCar, CarUnlockType.Default, 0),
            ("CarRuby", CarTypes.NormalCar, CarUnlockType.WithRubies, 200),
            ("CarLightning", CarTypes.LightningCar, CarUnlockType.WithRubies, 500),
            ("CarPink", CarTypes.PinkCar, CarUnlockType.WithRubies, 800),
            ("CarRetro", CarTypes.RetroCar, CarUnlockType.VideoWatch, 5),
            ("CarDaily1", CarTypes.NormalCar, CarUnlockType.DailyReward, 1),
            ("CarDaily2", CarTypes.PinkCar, CarUnlockType.DailyReward, 2),
            ("CarDaily3", CarTypes.LightningCar, CarUnlockType.DailyReward, 3),
            ("CarDaily4", CarTypes.RetroCar, CarUnlockType.DailyReward, 4),
            ("CarInstagram", CarTypes.NormalCar, CarUnlockType.LikeSocial, 0),
            ("CarInstagramRuby", CarTypes.PinkCar, CarUnlockType.LikeSocial, 0),
            ("CarNeon", CarTypes.NeonCar, CarUnlockType.VIP, 0),
            ("CarRainbow", CarTypes.RainbowCar, CarUnlockType.VIP, 0),
        };
        return list.Select((c, i) =>
        {
            var setup = Asset<CarSetup>();
            // Asset name and key are the same string.
            setup.name = setup.Key = c.Item1;
            setup.Id = i + 1; // ids run 1..N in list order
            setup.Type = c.Item2;
            setup.UnlockType = c.Item3;
            setup.ValueToUnlock = c.Item4;
            return setup;
        }).ToList();
    }

    static ReorderableListBaseMission Missions()
    {
        var missions = new ReorderableListBaseMission();
        // Makes a mission asset with its unset fields filled and appends it to the list.
        void Add<T>(MissionsType type, int target, int reward, string text) where T : BaseMission
        {
            var m = Asset<T>();
            // Numbering uses the count before the append, so the first mission is "Mission1", the
            // second "Mission2", and so on.
            m.name = m.Key = "Mission" + (missions.List.Count + 1);
            m.Type = type;
            m.Target = target;
            m.Reward = reward;
            m.Description = text;
            missions.Add(m);
        }
        // Twelve missions, Mission1 to Mission12, in this order. The Add type argument picks the
        // mission class for each one.
        Add<EventAmountMission>(MissionsType.Score, 10, 25, "Pass 10 points");
        Add<EventAmountMission>(MissionsType.Crashes, 3, 25, "Crash 3 times");
        Add<BaseMission>(MissionsType.ReachScoreWOPerfects, 5, 30, "Score 5 without a perfect");
        Add<EventAmountMission>(MissionsType.RubiesCollected, 5, 30, "Collect 5 gems");
        Add<EventAmountMission>(MissionsType.LevelUp, 1, 40, "Reach the second level");
        Add<EventAmountMission>(MissionsType.Score, 50, 40, "Pass 50 points");
        Add<ExactValueMission>(MissionsType.ReachScoreWOPerfects, 12, 50, "Score exactly 12 without a perfect");
        Add<EventAmountMission>(MissionsType.RubiesCollected, 20, 50, "Collect 20 gems");
        Add<EventAmountMission>(MissionsType.LevelUp, 3, 60, "Level up 3 times");
        Add<EventAmountMission>(MissionsType.Crashes, 10, 60, "Crash 10 times");
        Add<BaseMission>(MissionsType.ReachScoreWOPerfects, 30, 80, "Score 30 without a perfect");
        Add<ExactValueMission>(MissionsType.MultiplayerCompleteRace, 1, 100, "Win a multiplayer race");
        return missions;
    }
}
