/*
 * Runs the road and the race. The road is a chain of pooled pieces laid from the start point, each
 * starting at the end point of the one before: straights, and U-turns that alternate right and
 * left so the chain winds sideways without ever crossing itself. Before the race only the first
 * straights lie under the cars; from StartRace on, roadsAhead pieces are kept laid past the leading
 * car and pieces more than roadsBehind behind the last car still driving go back to the pool.
 * Every piece's index points are numbered in chain order as it is laid, so the score is the index
 * reached. Once a level has laid its SpawnCount pieces a scaler road is laid, and the player
 * entering it runs the level-up: the top bar's range moves on to the next level's PointToChange
 * (the last index of a level) and the next level's points take its text colour. In
 * multiplayer there are no scaler roads or rubies, and a finish road ends the chain at
 * raceRoadCount. Each car's turns come here: a perfect one raises its streak, the player's streak
 * of perfectsForFever brings fever mode, and a missed one (PerfectFail) ends both.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarnoNo;
using GarnoNo.ObstacleSystem;
using UnityEngine;

public class RacingManager : MonoSingleton<RacingManager>
{
    [SerializeField] private Transform startPoint;
    [SerializeField] private LevelChangerUIHandler levelChanger;
    [SerializeField] private TopPanel topPanel;
    [SerializeField] private PerfectText perfectText;
    [SerializeField] private PerfectLightHandler perfectLight;
    [SerializeField] private HighScoreLine highScoreLine;

    [Header("Road")]
    [SerializeField] private int startStraights = 2;
    [SerializeField] private int minStraights = 1;
    [SerializeField] private int maxStraights = 3;
    [SerializeField] private int roadsAhead = 8;
    [SerializeField] private int roadsBehind = 6;
    [SerializeField] private int raceRoadCount = 24;
    [SerializeField] private float rubyTurnChance = 0.5f;
    [SerializeField] private int rubiesPerTurn = 3;

    [Header("Perfect and fever")]
    [SerializeField] private int perfectsForFever = 3;
    [SerializeField] private float feverCarTrailLength = 0.5f;
    [SerializeField] private Color carTrailColor = Color.white;
    [SerializeField] private Color feverCarTrailColor = new Color(1f, 0.8f, 0.2f);
    [SerializeField] private Color feverTireTrailColor = new Color(1f, 0.5f, 0.1f, 0.8f);
    [SerializeField] private Vector3 driftingPointOffset = new Vector3(0f, 1.2f, 0f);

    private readonly List<RoadObject> roads = new List<RoadObject>();
    private readonly Dictionary<Car, int> perfectTurns = new Dictionary<Car, int>();
    private Vector3 nextPosition;
    private float nextAngle;
    private int roadCount;
    private int pointCount;
    private int layLevel;
    private int levelPieces;
    private int straightsBeforeTurn;
    private bool nextTurnFlipped;
    private bool isFinishLaid;
    private bool isRacing;
    private bool isInitialStreak;
    private RoadObject highScoreRoad;
    private DriftingPoint driftingPoint;

    public bool IsMultiplayer => GameModeController.IsMultiplayerSelected;
    public bool IsFeverMode { get; private set; }
    public bool AnyPerfectSuccess { get; private set; }
    public Car PlayerCar => CarFactory.Instance.PlayerCar;

    private List<RoadLevelDetails> levels => GameManager.Instance.GameSettings.RoadLevelColors.List;

    private void Start()
    {
        nextPosition = startPoint.position;
        nextAngle = startPoint.rotation.eulerAngles.z;
        straightsBeforeTurn = startStraights;
        nextTurnFlipped = Random.value < 0.5f;
        StartCoroutine(LayStartRoads());
    }

    /// <summary>
    /// Waits a frame, so that the object pool has filled its pools in its own Start.
    /// </summary>
    private IEnumerator LayStartRoads()
    {
        yield return null;
        levelChanger.SetBackgroundColor();
        while (roadCount < startStraights)
            LayNextRoad();
    }

    public void StartRace()
    {
        isRacing = true;
        isInitialStreak = true;
        AnyPerfectSuccess = false;
        IsFeverMode = false;

        while (roadCount < roadsAhead)
            LayNextRoad();

        foreach (var car in CarFactory.Instance.Cars)
            UpdateActivePin(car);
        UpdateFeverValues();
    }

    /// <summary>
    /// CarFactory hands every car it spawns to the race.
    /// </summary>
    public void AddCar(Car car)
    {
        car.OnTurn += OnCarTurn;
        if (isRacing)
            UpdateActivePin(car);
    }

    private void Update()
    {
        if (!isRacing || PlayerCar == null)
            return;

        // A dead AI car no longer holds the road back; the player's car does until the game ends.
        var driving = CarFactory.Instance.Cars.Where(c => c.IsPlayer || !c.IsDeath).ToList();
        int lead = driving.Max(ReachedRoad);
        int rear = driving.Min(ReachedRoad);

        while (!isFinishLaid && roadCount - lead < roadsAhead)
            LayNextRoad();
        while (roads.Count > 0 && roads[0].RoadCount < rear - roadsBehind)
            ReturnRoad(roads[0]);

        if (topPanel.CurrentPoint != GameManager.Instance.Score)
            topPanel.CurrentPoint = GameManager.Instance.Score;

        UpdateDriftingPoint();
    }

    private static int ReachedRoad(Car car)
    {
        return car.LastEnteredRoad != null ? car.LastEnteredRoad.RoadCount : 0;
    }

    private void LayNextRoad()
    {
        RoadObject road;
        if (IsMultiplayer && roadCount + 1 >= raceRoadCount)
        {
            road = ObjectPooler.Instance.GetPooledObject<FinishRoad>();
            isFinishLaid = true;
        }
        else if (!IsMultiplayer && IsLevelComplete())
        {
            road = ObjectPooler.Instance.GetPooledObject<ScalerRoad>();
            layLevel++;
            levelPieces = 0;
        }
        else if (straightsBeforeTurn > 0)
        {
            road = ObjectPooler.Instance.GetPooledObject<RoadStraight>();
            straightsBeforeTurn--;
        }
        else
        {
            var turn = ObjectPooler.Instance.GetPooledObject<FullTurnRoad>();
            turn.SetFlipped(nextTurnFlipped);
            nextTurnFlipped = !nextTurnFlipped;
            straightsBeforeTurn = Random.Range(minStraights, maxStraights + 1);
            road = turn;
        }

        road.transform.SetParent(transform);
        road.transform.position = nextPosition;
        road.transform.rotation = Quaternion.Euler(0f, 0f, nextAngle);
        road.RoadCount = ++roadCount;
        roads.Add(road);

        var level = levels[layLevel];
        if (!(road is ScalerRoad))
            levelPieces++;
        foreach (var point in road.IndexPoints)
        {
            point.Index = ++pointCount;
            point.SetColor(level.TextColor);
        }

        if (!IsMultiplayer)
        {
            if (road is RoadTurn turnRoad && Random.value < rubyTurnChance)
                turnRoad.ShowRubies(rubiesPerTurn);

            int highScore = (int)CarUserDataManager.Instance.HighScore;
            if (highScore > 0 && road.IndexPoints.Any(p => p.Index == highScore))
            {
                road.ShowHighScoreLine(highScoreLine);
                highScoreRoad = road;
            }
        }

        // The end point's own turn (180 on a U-turn) is added to the piece's; a mirrored piece
        // turns the same way. The angle is kept in [-180, 180): Car takes a turn whose angle reads
        // above 180 as facing the other way, and a piece set to -180 reads just below 180.
        nextPosition = road.GetEndPoint().position;
        nextAngle = Mathf.Repeat(Mathf.Round(nextAngle + road.GetEndPoint().localRotation.eulerAngles.z) + 180f, 360f) - 180f;
    }

    private bool IsLevelComplete()
    {
        var level = levels[layLevel];
        return level.SpawnCount > 0 && levelPieces >= level.SpawnCount && layLevel + 1 < levels.Count;
    }

    private void ReturnRoad(RoadObject road)
    {
        if (road == highScoreRoad)
        {
            highScoreLine.Hide();
            highScoreRoad = null;
        }
        // A car that died on the rope still hangs on the pin; it stays where it died.
        if (road.Pin != null)
            foreach (var car in CarFactory.Instance.Cars)
                road.Pin.DetachFromJoint(car.RaceIndex);
        roads.Remove(road);
        road.Deactivate();
    }

    public void OnCarEnteredRoad(Car car, RoadObject road)
    {
        if (car.LastEnteredRoad == null || road.RoadCount > car.LastEnteredRoad.RoadCount)
            car.LastEnteredRoad = road;

        // While the rope is held the turn is not over: the pin moves on only after the release.
        if (isRacing && !car.HasActiveRopeConnection)
            UpdateActivePin(car);
    }

    /// <summary>
    /// Gives the car the turn to throw its rope to: the turn it is in, else the first one ahead. The
    /// pin moves on once the car has left the turn with a perfect release or entered a road past it,
    /// so a rope let go too early and thrown again in the turn still reaches its pin.
    /// </summary>
    public void UpdateActivePin(Car car)
    {
        int reached = ReachedRoad(car);
        perfectTurns.TryGetValue(car, out int perfectTurn);
        RoadObject next = roads.FirstOrDefault(r => r is RoadTurn && r.RoadCount >= reached && r.RoadCount > perfectTurn);

        if (next != car.LastPinRoad)
        {
            if (car.HasActiveRopeConnection)
                car.PinChanged();
            if (car.IsPlayer && car.LastPinRoad != null)
                car.LastPinRoad.Pin.Disable();
            car.LastPinRoad = next;
        }

        if (car.IsPlayer && next != null)
            next.Pin.Enable();
    }

    /// <summary>
    /// The first straight after the given road, where a revived car is put back. A scaler road is a
    /// straight too, so a car revived on it still runs that level-up.
    /// </summary>
    public RoadObject GetNextStraightRoad(RoadObject road)
    {
        int after = road != null ? road.RoadCount : 0;
        return roads.First(r => r.RoadCount > after && r is RoadStraight);
    }

    private void OnCarTurn(Car car, bool isPerfect)
    {
        if (isPerfect)
        {
            perfectTurns[car] = car.LastPinRoad.RoadCount;
            Perfect(car);
        }
        else
            PerfectFail(car);
    }

    private void Perfect(Car car)
    {
        if (!car.IsPlayer)
        {
            car.OnPerfect();
            car.SetPerfectCar();
            return;
        }

        // PerfectText shows the streak this perfect makes, so it goes before OnPerfect.
        perfectText.ShowRoutine();
        car.OnPerfect();
        car.SetPerfectCar();
        AnyPerfectSuccess = true;

        int streak = car.PerfectStreak;
        ThrowCommentHandler.Instance.CommentThrow(streak >= 3 ? ThrowComment.Perfect : streak == 2 ? ThrowComment.Great : ThrowComment.Good);
        perfectLight.Light();

        MissionsManager.Instance.EventReport(MissionsType.TotalPerfects, 1);
        MissionsManager.Instance.EventReport(MissionsType.MaxConsecPerfectCount, streak);
        if (isInitialStreak)
            MissionsManager.Instance.EventReport(MissionsType.ConsecInitialPerfects, streak);

        if (!IsFeverMode && streak >= perfectsForFever)
        {
            IsFeverMode = true;
            MissionsManager.Instance.EventReport(MissionsType.TimesEnteredFever, 1);
        }
        UpdateFeverValues();
    }

    public void PerfectFail(Car car)
    {
        car.PerfectStreak = 0;
        car.SetNormalCar();
        if (!car.IsPlayer)
            return;

        isInitialStreak = false;
        IsFeverMode = false;
        perfectLight.Dim();
        UpdateFeverValues();
    }

    /// <summary>
    /// The player's car trail grows toward its fever length and its tyre marks toward the fever
    /// colour with the perfect streak; the car trail takes the fever colour in fever mode.
    /// </summary>
    public void UpdateFeverValues()
    {
        var car = PlayerCar;
        var settings = GameManager.Instance.GameSettings;
        float t = Mathf.Clamp01((float)car.PerfectStreak / perfectsForFever);

        car.UpdateCarTrailLength(Mathf.Lerp(settings.CarTrailMin, feverCarTrailLength, t));
        car.UpdateCarTrailColor(IsFeverMode ? feverCarTrailColor : carTrailColor);
        car.CurrentTrailColor = Color.Lerp(settings.TireTrailMin, feverTireTrailColor, t);
        car.UpdateTireTrailColors(car.CurrentTrailColor);
    }

    /// <summary>
    /// Called by a scaler road that the player's car entered.
    /// </summary>
    public void LevelUp(ScalerRoad road, Car car)
    {
        StartCoroutine(LevelTransition(road, car));
    }

    private IEnumerator LevelTransition(ScalerRoad road, Car car)
    {
        int level = levelChanger.CurrentColorLevel;
        car.TransitionStart(road);
        levelChanger.TransitionStart(road);
        topPanel.LevelUp(levels[level + 1].TextColor.ChangeAlpha(1f), levels[level].PointToChange, levels[level + 1].PointToChange);

        while (road.GetDistanceAlong(car.transform.position) < road.MidDistance)
            yield return null;
        car.TransitionMid();
        levelChanger.TransitionMid();

        while (road.GetDistanceAlong(car.transform.position) < road.EndDistance)
            yield return null;
        car.TransitionEnd();
        levelChanger.TransitionEnd();
    }

    /// <summary>
    /// A drifting point counts up over the player's car while its rope is held.
    /// </summary>
    private void UpdateDriftingPoint()
    {
        var car = PlayerCar;
        if (car.HasActiveRopeConnection && !car.IsDeath)
        {
            if (driftingPoint == null)
                driftingPoint = ObjectPooler.Instance.GetPooledObject<DriftingPoint>();
            driftingPoint.Step(car.transform.position + driftingPointOffset);
        }
        else if (driftingPoint != null)
        {
            driftingPoint.EndDrifting();
            driftingPoint = null;
        }
    }
}
