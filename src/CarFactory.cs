/*
 * Spawns and ranks the cars. The player's car, of the selected car setup and driven by
 * PlayerControlInput, waits at the first spawn point from the scene's start and is replaced when
 * another car is selected in the market. In multiplayer OnGameStart adds aiCarCount AI cars of
 * random setups on the next spawn points, the first smartAICount of them smart, with generated
 * names; their skill follows the player's multiplayer rank. Cars come from the object pool: one
 * pool item per car type, keyed by the CarTypes name. UpdateRacingStats ranks the cars by their
 * RacingStats (road reached, trigger of that road, then who got there first) and, until the
 * player's race has ended, shows the player's place on the ranking indicator.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using UnityEngine;

public class CarFactory : MonoSingleton<CarFactory>
{
    [SerializeField] private Transform[] spawnPoints;
    [SerializeField] private PlayerRankingIndicatorHandler rankingIndicator;
    [SerializeField] private int aiCarCount = 3;
    [SerializeField] private int smartAICount = 2;

    public List<Car> Cars { get; } = new List<Car>();
    public Car PlayerCar { get; private set; }

    private void Start()
    {
        StartCoroutine(SpawnPlayerCarNextFrame());
    }

    /// <summary>
    /// Waits a frame, so that the object pool has filled its pools in its own Start.
    /// </summary>
    private IEnumerator SpawnPlayerCarNextFrame()
    {
        yield return null;
        SpawnPlayerCar();
    }

    private void SpawnPlayerCar()
    {
        var setup = CarUserDataManager.Instance.carDetails.List.First(c => c.Id == CarUserDataManager.Instance.SelectedCarId);
        PlayerCar = SpawnCar(setup, new PlayerControlInput(), 0, string.Empty);
    }

    private Car SpawnCar(CarSetup setup, BaseControlInput driver, int raceIndex, string driverName)
    {
        string key = setup.Type.ToString();
        var item = ObjectPooler.Instance.ItemsToPool.First(o => o.Key == key);
        var car = (Car)ObjectPooler.Instance.GetPooledObject(item.ObjectToPool.GetType().FullName, key);

        car.transform.position = spawnPoints[raceIndex].position;
        car.transform.rotation = spawnPoints[raceIndex].rotation;
        car.RaceIndex = raceIndex;
        car.DriverName = driverName;
        car.ChangeSelectedCar(setup);
        car.Driver = driver;
        car.SetNameAndPointer();

        Cars.Add(car);
        RacingManager.Instance.AddCar(car);
        return car;
    }

    /// <summary>
    /// The market selected another car: the player's car is swapped for one of that setup.
    /// </summary>
    public void UpdatePlayerCar()
    {
        Cars.Remove(PlayerCar);
        PlayerCar.Deactivate();
        SpawnPlayerCar();
    }

    public void OnGameStart()
    {
        // The mode may have changed in the menu since the player's car was spawned.
        PlayerCar.Init();
        PlayerCar.SetNameAndPointer();

        if (!RacingManager.Instance.IsMultiplayer)
        {
            rankingIndicator.gameObject.SetActive(false);
            return;
        }

        float difficulty = Mathf.InverseLerp(0, GameManager.Instance.GameSettings.MaximumRankForMaximumDifficulty,
            CarUserDataManager.Instance.CurrentRank);
        var names = new List<string>();
        for (int i = 0; i < aiCarCount; i++)
        {
            bool isSmart = i < smartAICount;
            var driver = new AIControlInput { IsSmart = isSmart, IsAffectedByEarlyReleases = isSmart, Difficulty = difficulty };
            string driverName = NameHelper.GetNameExcept(names);
            names.Add(driverName);
            SpawnCar(CarUserDataManager.Instance.carDetails.List.GetRandom(), driver, i + 1, driverName);
        }

        rankingIndicator.SetDetails(PlayerCar.CarSprite, 0);
        UpdateRacingStats();
    }

    public IEnumerable<Car> GetCurrentRanking()
    {
        return Cars.OrderByDescending(c => c.RacingStats.RoadIndex)
            .ThenByDescending(c => c.RacingStats.RoadTriggerCount)
            .ThenBy(c => c.RacingStats.EnterTime);
    }

    public void UpdateRacingStats()
    {
        int rank = 0;
        foreach (var car in GetCurrentRanking().ToList())
            car.CurrentRank = rank++;

        if (!GameManager.Instance.IsFinished)
            rankingIndicator.UpdateRanking(PlayerCar.CurrentRank);
    }

    public void OnRaceFinish()
    {
        foreach (var car in Cars)
            car.FadeOutNameAndPointer();
        rankingIndicator.gameObject.SetActive(false);
    }

    public void ClearCars()
    {
        foreach (var car in Cars)
            car.Deactivate();
        Cars.Clear();
        PlayerCar = null;
    }
}
