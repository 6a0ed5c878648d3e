/*
 * Runs one racing car in a 2D track game. Each frame, Update lets the assigned Driver decide
 * whether the car is flinging. While it flings, the car hooks onto the pin of LastPinRoad and
 * swings around it with drift trails and smoke; on release it scores the turn and nudges its
 * velocity. FixedUpdate steers the rigidbody toward the car's facing, or during a level-up pulls
 * it onto the ray set by TransitionStart, with TransitionMid and TransitionEnd following in that
 * order. Trigger contacts update score, difficulty, sorting layer and multiplayer stats, and kill
 * the car on walls; Init and CleanUp reset it between pool uses.
 */
using System;
using System.Collections;
using System.Linq;
using GarnoNo;
using GarnoNo.Haptic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Player'ın GameObject niteliğindeki halini anlatan class.
/// </summary>
public class Car : PoolableObject
{
    /// <summary>
    /// World position where SpawnTrails places the left pooled wheel trail; the right one uses
    /// rightWeelPosition.
    /// </summary>
    [SerializeField]
    Transform leftWheelPosition;
    [SerializeField]
    Transform rightWeelPosition;
    /// <summary>
    /// Shown through CalculateForPin while the car holds a pin and hidden on every release, revive,
    /// transition or pin change; the Driver setter keeps its IsPlayer in step.
    /// </summary>
    [SerializeField] Rope rope;
    /// <summary>
    /// Moved each Update by UpdateShadow and given the car's normal image in ChangeSelectedCar.
    /// </summary>
    [SerializeField]
    SpriteRenderer shadow;
    /// <summary>
    /// Drift smoke; code only changes its rateOverDistance. During a swing, either this or
    /// perfectSmokeParticle runs at 2.5 and the other at 0; every reset path sets both to 0.
    /// </summary>
    [SerializeField]
    ParticleSystem smokeParticle;
    [SerializeField]
    ParticleSystem perfectSmokeParticle;
    [SerializeField]
    ParticleSystem perfectParticle;
    [SerializeField]
    protected ParticleSystem dustParticle;
    /// <summary>
    /// Burning effects started by KillCar and stopped with clearing by ReviveCar and CleanUp.
    /// </summary>
    [SerializeField]
    ParticleSystem burningSmokeParticle;
    [SerializeField]
    ParticleSystem burningParticle;
    /// <summary>
    /// Colour and lifetime come from UpdateCarTrailColor and UpdateCarTrailLength.
    /// </summary>
    [SerializeField]
    TrailRenderer carTrail;
    /// <summary>
    /// The pointer marks the player and the name text marks other drivers; both are shown only in
    /// multiplayer by SetNameAndPointer.
    /// </summary>
    [SerializeField] SpriteRenderer playerPointer;
    [SerializeField] TextMeshPro driverNameText;

    /// <summary>
    /// Scales the per-step Lerp toward the target velocity. With a fixed step of 0.02 and a value
    /// of 5, each physics step closes 10% of the gap.
    /// </summary>
    [SerializeField]
    float turnValue = 5f;
    /// <summary>
    /// Base cruising speed, multiplied by gameMultiplier in ControlWithRope and returned unchanged
    /// by GetSpeed.
    /// </summary>
    [SerializeField]
    float defaultVelocity = 5f;

    /// <summary>
    /// Multipliers used only in the transition branch of FixedUpdate. TransitionStart sets velocity
    /// to 4, TransitionMid sets it back to 1 and turn to 2, and TransitionEnd sets turn back to 1.
    /// </summary>
    float additionalVelocity = 1f;
    float additionalTurn = 1f;
    /// <summary>
    /// Line from the transition road's position along its up axis; FixedUpdate pulls the car toward
    /// its nearest point.
    /// </summary>
    Ray transitionDirection;
    /// <summary>
    /// Spawned and removed as a pair. Code across the class treats leftActiveTrail being non-null
    /// as "trails are active".
    /// </summary>
    WheelTrail leftActiveTrail; WheelTrail rightActiveTrail;
    /// <summary>
    /// Exit direction stored by HandlePushback; while IsDrifting, Update turns the car until its
    /// velocity lines up with it.
    /// </summary>
    Vector2 driftCorrectionDirection;

    /// <summary>
    /// Last Road trigger entered. Used for transitions, the tutorial end-point test, gizmos and the
    /// AI drift-point queries.
    /// </summary>
    RoadObject currentRoad;

    /// <summary>
    /// Starts at 1. Init sets it from the saved rank in multiplayer (1 to 1.2); single-player index
    /// points set it from global difficulty (1 to 1.4).
    /// </summary>
    float difficultyMultiplier = 1f;

    Pin activePin;

    Sprite carSprite;
    Sprite carPerfectSprite;
    /// <summary>
    /// The tutorial coroutine sets isTutorialInProgress. Update sets isTutorialReleaseTime once the
    /// car is near the road end, which ends the hold phase.
    /// </summary>
    bool isTutorialInProgress, isTutorialReleaseTime;
    /// <summary>
    /// False whenever no Driver is assigned, so a driverless car never flings.
    /// </summary>
    bool isFlinging => Driver != null && Driver.IsFlinging;
    bool isInTransition;
    bool IsRotationStarted;
    /// <summary>
    /// isRaceOver is set by CarStopRoutine and cleared only by Init; while set, Update and
    /// FixedUpdate return early and trigger stats are not written.
    /// </summary>
    bool waitingForRevive, isRaceOver;
    public Sprite CarSprite => carSprite;
    public int PerfectStreak { get; set; }
    public bool HasActiveRopeConnection { get; set; }
    public bool IsDrifting { get; set; }
    public bool IsDeath;
    public bool IsPlayer => Driver != null && Driver.IsPlayer;
    public RacingStatDetails RacingStats { get; private set; }
    [ReadOnly] public int RaceIndex;

    public Color CurrentTrailColor { get; set; }
    /// <summary>
    /// Invoked on every rope release with whether both perfect-distance tests in CheckForPerfect
    /// passed; cleared in CleanUp.
    /// </summary>
    public UnityAction<Car, bool> OnTurn;
    int currentPointIndex;
    public virtual CarTypes CarType => CarTypes.NormalCar;

    /// <summary>
    /// Also read by CheckForPerfect, where ranks above 0 get an exit boost, and by CarStopRoutine
    /// for the stop delay.
    /// </summary>
    public int CurrentRank; // İlerleme sırasındaki rankı

    public string DriverName;

    public RoadObject LastEnteredRoad { get; set; }
    public RoadObject LastPinRoad { get; set; }
    public BaseControlInput driver { get; set; }
    /// <summary>
    /// Besides storing the driver, the setter makes the car sprite opaque, sets the shadow alpha
    /// and copies IsPlayer into the rope, so assigning null also turns the rope's player flag off.
    /// </summary>
    public BaseControlInput Driver { get { return driver; } 
        set 
        { 
            driver = value;
            spriteRenderer.color = spriteRenderer.color.ChangeAlpha(1f);
            shadow.color = shadow.color.ChangeAlpha(0.17254902f);
            rope.IsPlayer = IsPlayer;
        }
    }

    /// <summary>
    /// Always 1, so gameMultiplier currently equals difficultyMultiplier.
    /// </summary>
    float rankingSpeedMultiplier
    {
        get
        {
            return 1f;
        }
    }

    float gameMultiplier => difficultyMultiplier * rankingSpeedMultiplier;

    #region Dependecies
    public CarSetup CarDetails { get; private set; }

    /// <summary>
    /// Each renderer below is looked up with GetComponent the first time it is read and then
    /// cached, so ChangeSortingLayerOfCar avoids repeated lookups.
    /// </summary>
    Renderer _smokeParticleRenderer;
    Renderer smokeParticleRenderer => _smokeParticleRenderer ?? (_smokeParticleRenderer = smokeParticle.GetComponent<Renderer>());
    Renderer _perfectSmokeParticleRenderer;
    Renderer perfectSmokeParticleRenderer => _perfectSmokeParticleRenderer ?? (_perfectSmokeParticleRenderer = perfectSmokeParticle.GetComponent<Renderer>());
    Renderer _burningSmokeParticleRenderer;
    Renderer burningSmokeParticleRenderer => _burningSmokeParticleRenderer ?? (_burningSmokeParticleRenderer = burningSmokeParticle.GetComponent<Renderer>());
    Renderer _burningParticleRenderer;
    Renderer burningParticleRenderer => _burningParticleRenderer ?? (_burningParticleRenderer = burningParticle.GetComponent<Renderer>());
    Renderer _perfectParticleRenderer;
    Renderer perfectParticleRenderer => _perfectParticleRenderer ?? (_perfectParticleRenderer = perfectParticle.GetComponent<Renderer>());
    Renderer _dustParticleRenderer;
    Renderer dustParticleRenderer => _dustParticleRenderer ?? (_dustParticleRenderer = dustParticle.GetComponent<Renderer>());
    Renderer _carTrailRenderer;
    Renderer carTrailRenderer => _carTrailRenderer ?? (_carTrailRenderer = carTrail.GetComponent<Renderer>());
    #endregion

    /// <summary>
    /// Shows the sprite stored by ChangeSelectedCar; SetPerfectCar swaps in the perfect variant.
    /// </summary>
    public virtual void SetNormalCar()
    {
        spriteRenderer.sprite = carSprite;
    }

    public virtual void SetPerfectCar()
    {
        spriteRenderer.sprite = carPerfectSprite;
    }

    protected void FixedUpdate()
    {
        // All physics steering stops before the game starts, while awaiting revive, after the race
        // ends, and when dead.
        if (!GameManager.Instance.IsStarted) { return; }

        if (waitingForRevive) { return; }
        if (isRaceOver) { return; }
        if (IsDeath) { return; }
        if (isInTransition)
        {
            if (currentRoad)
            {
                // moveTo is the offset from the car to the closest point on the transition ray.
                // The first Lerp pulls velocity toward the boosted forward speed; the second adds
                // the offset, so the car drifts back onto the line as well as forward.
                var moveTo = RubyExtensionMethods.NearestPointOnLine(transform.position, transitionDirection) - transform.position;
                rigidbody2d.velocity = Vector2.Lerp(rigidbody2d.velocity, transform.up * defaultVelocity * additionalVelocity, Time.fixedDeltaTime * turnValue * additionalTurn);
                rigidbody2d.velocity = Vector2.Lerp(rigidbody2d.velocity, rigidbody2d.velocity + moveTo.xy(), TimeManager.DeltaTime * GameManager.Instance.GameSettings.LevelUpTransitionCorrectionSpeed);
            }
        }
        else
        {
            // Outside a transition, the rope controller decides velocity even when no pin is held.
            ControlWithRope();
        }
    }

    protected void Update()
    {
        if (!GameManager.Instance.IsStarted) { return; }

        if (waitingForRevive) { return; }
        if (isRaceOver) { return; }
        if (IsDeath) { return; }

        // The driver acts before the fling checks below, so they read this frame's
        // Driver.IsFlinging.
        if (Driver != null) Driver.Drive(this);

        UpdateShadow();

        if (isTutorialInProgress)
        {
            // The tutorial's hold phase ends once the car gets within PerfectEndPointDistance of
            // the current road's end point.
            var endPointDiff = (transform.position - currentRoad.GetEndPoint().position).xy().magnitude;

            if (endPointDiff < GameManager.Instance.GameSettings.PerfectEndPointDistance) { isTutorialReleaseTime = true; }
        }

        // During the tutorial, the player stays in the pin branch even when not flinging, so the
        // rope holds while time is paused.
        if (isFlinging || (isTutorialInProgress && IsPlayer))
        {
            activePin = GetPinConnection();

            if (activePin != null)
            {
                // pinFlip is 1 for a mirrored road (negative x scale). The target heading gains
                // 180 degrees in that case: a pin at 45 degrees gives 45 normally and 225 when
                // mirrored.
                var pinRoad = LastPinRoad.transform;
                int pinFlip = pinRoad.localScale.x < 0 ? 1 : 0;
                var angle = Helper.AngleBetweenVector2(transform.position.xy(), activePin.transform.position.xy());
                var target = 180 * pinFlip + angle;
                var current = pinRoad.localRotation.eulerAngles.z;

                // Pin Arkasına girerse force uygulanmaması için.
                bool perfect = false;

                // The swing is accepted only while the target lies in the half-turn below the
                // road's rotation. For a normal road at 90 degrees, any target from -90 to 90
                // passes, so 45 is accepted and 120 is not.
                if (pinRoad.localScale.x < 0)
                {
                    if (pinRoad.localRotation.eulerAngles.z > 180) { angle = Math.Abs(angle); }

                    perfect = angle > current - 180 && angle < current;
                }
                else
                {
                    // Rotations above 180 are turned negative before the range test, so 270
                    // becomes -90 and the accepted range becomes -270 to -90.
                    if (pinRoad.localRotation.eulerAngles.z > 180) { current = pinRoad.localRotation.eulerAngles.z - 360; }

                    perfect = target <= current && target >= current - 180;
                }

                if (perfect)
                {
                    var perfectEmission = perfectSmokeParticle.emission;
                    var emission = smokeParticle.emission;

                    // In fever mode the player emits the perfect smoke instead of the normal
                    // smoke; every other case uses normal smoke.
                    if (RacingManager.Instance.IsFeverMode && IsPlayer)
                    {
                        perfectEmission.rateOverDistance = 2.5f;
                        emission.rateOverDistance = 0;
                    }
                    else
                    {
                        emission.rateOverDistance = 2.5f;
                        perfectEmission.rateOverDistance = 0;
                    }

                    StartDriftTrails();

                    IsRotationStarted = true;

                    // The car is aimed 30 degrees off the pin direction, +30 on mirrored roads and
                    // -30 otherwise. It eases in at five times the frame delta per frame rather
                    // than snapping.
                    var sign = pinFlip != 0 ? 30 : -30;

                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, 0, target + sign), TimeManager.DeltaTime * 5);
                    // Attached every accepted frame under this car's RaceIndex, so several cars
                    // can share one pin.
                    activePin.AttachToJoint(RaceIndex, rigidbody2d);

                    // Clears drift correction so the rotation block at the end of Update does not
                    // fight the pin swing.
                    IsDrifting = false;
                }
                // The second argument is true only on the first frame of a connection; from then
                // on HasActiveRopeConnection is already set.
                rope.CalculateForPin(activePin, !HasActiveRopeConnection);
                HasActiveRopeConnection = true;
            }
        }
        else
        {
            if (HasActiveRopeConnection)
            {
                // Runs once, on the first non-flinging frame after a connection. Perfect scoring
                // and pushback read LastPinRoad before the pin is detached and the active pin is
                // handed back to RacingManager.
                CheckForPerfect();
                HandlePushback();

                activePin = GetPinConnection();
                activePin.DetachFromJoint(RaceIndex);
                rope.Hide();

                RacingManager.Instance.UpdateActivePin(this);
            }
            // Called every non-flinging frame; it does nothing when no trails are active.
            FinalizeDriftTrails();

            HasActiveRopeConnection = false;

            IsRotationStarted = false;
        }

        if (IsDrifting)
        {
            // AngleTo gives the turn from the current velocity to the stored exit direction. That
            // turn is applied on top of the car's rotation, easing at eight times the frame delta.
            var currentvelo = rigidbody2d.velocity.normalized;

            var target = driftCorrectionDirection;

            var angle = currentvelo.AngleTo(target);

            transform.rotation = Quaternion.Slerp(transform.rotation, transform.rotation * Quaternion.Euler(0, 0, angle), TimeManager.DeltaTime * 8);
        }
        else
        {
            if (!HasActiveRopeConnection) { FinalizeDriftTrails(); }
        }
    }

    void UpdateShadow()
    {
        // Fixed world offset of 0.17 units straight down, independent of the car's rotation.
        shadow.transform.position = transform.position + Vector3.down * 0.17f;
    }

    /// <summary>
    /// Trail spawn edilmemişse spawn et
    /// </summary>
    private void StartDriftTrails()
    {
        // Spawns only when no pair is active, so calling it every swing frame creates one pair per
        // drift.
        if (leftActiveTrail == null)
            SpawnTrails();
    }

    /// <summary>
    /// Trail remove edilmemişse remove et
    /// </summary>
    private void FinalizeDriftTrails()
    {
        // Besides fading the trails, it zeroes both smoke emissions. Both happen only if trails
        // existed.
        if (leftActiveTrail != null)
        {
            RemoveTrails();

            var emission = smokeParticle.emission;
            emission.rateOverDistance = 0;

            var perfectEmission = perfectSmokeParticle.emission;
            perfectEmission.rateOverDistance = 0;
        }
    }

    /// <summary>
    /// A turn is perfect when the car is within the road's perfect end distance of its perfect
    /// point and its distance from the pivot lies between the inner and outer perfect radii.
    /// Example: radii 2 and 3 with the car 2.5 from the pivot satisfies the second test.
    /// </summary>
    void CheckForPerfect()
    {
        var road = LastPinRoad;

        // With no pin road recorded, neither OnTurn nor the boost fires.
        if (road == null) { return; }

        var pivot = road.GetPivotPoint();

        var distanceBetweenPerfect = (road.GetPerfectPoint().position - transform.position).xy().magnitude;

        var distanceBetweenPivot = (transform.position - pivot.position).xy().magnitude;

        var isPerfectDistance = distanceBetweenPerfect < road.GetPerfectEndPointDistance();

        var isPerfectPivotDistance = distanceBetweenPivot.Between(
            road.GetInnerPerfectRadius(),
            road.GetOuterPerfectRadius());

        OnTurn?.Invoke(this, isPerfectDistance && isPerfectPivotDistance);

        // Cars ranked above 0 get an extra push along the road exit's up direction, 0.25 for the
        // player and 0.6 for AI drivers.
        if (CurrentRank > 0)
        {
            rigidbody2d.velocity += LastPinRoad.GetEndPoint().transform.up.xy() * (IsPlayer ? 0.25f : 0.6f);
        }
    }

    /// <summary>
    /// Compares the exit direction with the car's travel direction and, if they are close enough,
    /// starts drift correction with a small sideways push.
    /// </summary>
    void HandlePushback()
    {
        var point = LastPinRoad.GetEndPoint();

        var pointRotation = Helper.DirectionToDegree(point.up.xy());

        var velocityRotation = Helper.DirectionToDegree(rigidbody2d.velocity.normalized);

        // Signed heading error, negated on mirrored roads and wrapped into -180..180. Example:
        // exit at 90 and velocity at 60 gives 30, or -30 on a mirrored road.
        var result = pointRotation - velocityRotation;

        result = result * (LastPinRoad.transform.localScale.x < 0 ? -1 : 1);

        if (result < -180)
            result += 360;
        else if (result > 180)
            result -= 360;

        // The allowed error narrows from 45 degrees at difficulty 0 to 40 at difficulty 1; outside
        // it the car keeps its course with no correction.
        if (Mathf.Abs(result) <= Mathf.Lerp(45f, 40f, GameManager.Instance.GlobalDifficulty))
        {
            var angleCorrectionTreshold = 0f;

            var force = Vector2.zero;

            // Negative errors push toward local left and positive errors toward local right. An
            // error of exactly 0 leaves the force at zero, but drifting still starts.
            if (result < -angleCorrectionTreshold)
            {
                var lerp = Mathf.InverseLerp(-angleCorrectionTreshold, -40, result);

                force = Mathf.Lerp(0.1f, 0.1f, lerp) * Vector2.left;
            }
            else if (result > angleCorrectionTreshold)
            {
                var lerp = Mathf.InverseLerp(angleCorrectionTreshold, 40, result);

                force = Mathf.Lerp(0.1f, 0.1f, lerp) * Vector2.right;
            }

            // The base push is 0.1 whatever the error. After this scaling it is 0.015 at
            // difficulty 0 and 0.025 at difficulty 1.
            force *= Mathf.Lerp(0.15f, 0.25f, GameManager.Instance.GlobalDifficulty);

            IsDrifting = true;
            driftCorrectionDirection = point.up;

            // The TRS matrix rotates the local left or right push into world space using the car's
            // rotation.
            var matrix = new Matrix4x4();

            matrix.SetTRS(Vector3.zero, transform.rotation, Vector3.one);

            force = (matrix * force);

            rigidbody2d.velocity += force;
        }
    }

    /// <summary>
    /// Recolours only the pair already on the car; trails spawned later take CurrentTrailColor.
    /// </summary>
    public void UpdateTireTrailColors(Color color)
    {
        if (leftActiveTrail != null)
        {
            leftActiveTrail.ChangeTrailColor(color);
            rightActiveTrail.ChangeTrailColor(color);
        }
    }

    public void UpdateCarTrailColor(Color color)
    {
        carTrail.startColor = color;
        // The end alpha of 0 makes the trail fade toward its tail.
        carTrail.endColor = color.ChangeAlpha(0);
    }

    public void UpdateCarTrailLength(float val)
    {
        carTrail.time = val;
    }

    /// <summary>
    /// While swinging around a pin, velocity eases toward the pin-derived heading; otherwise it
    /// eases toward the car's own facing at base speed.
    /// </summary>
    protected void ControlWithRope()
    {
        if (IsRotationStarted)
        {
            var rotateTo = transform.up;

            activePin = GetPinConnection();

            if (activePin != null)
            {
                var pinRoad = LastPinRoad.transform;

                // A destroyed pin road stops steering for this step.
                if (pinRoad == null) { return; }

                int pinFlip = pinRoad.localScale.x < 0 ? 1 : 0;
                var angle = Helper.AngleBetweenVector2(transform.position.xy(), activePin.transform.position.xy());
                var target = 180 * pinFlip + angle;
                var matrix = new Matrix4x4();
                matrix.SetTRS(Vector3.zero, Quaternion.Euler(0, 0, target), Vector3.one);

                // Rotating world up by the target angle gives the direction to travel while
                // hooked.
                rotateTo = matrix * Vector3.up;
            }

            var distanceBetweenPerfect = (activePin.transform.position - transform.position).xy().magnitude;

            // Speed scales with distance to the pin, from 1x at 1.5 units or less to 1.5x at 4.5
            // or more. Example: 3 units gives t = 0.5 and a 1.25x multiplier.
            var t = Mathf.InverseLerp(1.5f, 4.5f, distanceBetweenPerfect);

            var speedMultiplier = Mathf.Lerp(1f, 1.5f, t);

            rigidbody2d.velocity = Vector2.Lerp(rigidbody2d.velocity, rotateTo * defaultVelocity * gameMultiplier * speedMultiplier, Time.fixedDeltaTime * turnValue);
        }
        else
        {
            rigidbody2d.velocity = Vector2.Lerp(rigidbody2d.velocity, transform.up * defaultVelocity * gameMultiplier, Time.fixedDeltaTime * turnValue);
        }
    }

    private void SpawnTrails()
    {
        // Both trails come from the pool, are placed on the wheels and parented to the car so they
        // follow it, and take the current colour and the car's sorting layer. The screech sound
        // plays only for the player.
        leftActiveTrail = ObjectPooler.Instance.GetPooledObject<WheelTrail>("");
        
        leftActiveTrail.transform.position = leftWheelPosition.position;
        leftActiveTrail.transform.SetParent(gameObject.transform);
        leftActiveTrail.ChangeTrailColor(CurrentTrailColor);

        rightActiveTrail = ObjectPooler.Instance.GetPooledObject<WheelTrail>("");
        
        rightActiveTrail.transform.position = rightWeelPosition.position;
        rightActiveTrail.transform.SetParent(gameObject.transform);
        rightActiveTrail.ChangeTrailColor(CurrentTrailColor);
        
        leftActiveTrail.ChangeSortingLayer(spriteRenderer.sortingLayerName);
        rightActiveTrail.ChangeSortingLayer(spriteRenderer.sortingLayerName);

        if (IsPlayer)
            SoundManager.PlayTireScreech(0.2f);
    }

    /// <summary>
    /// Each trail fades out and is reparented to the car's parent so its mark stays on the track.
    /// Nulling the fields clears the "active" flag.
    /// </summary>
    private void RemoveTrails()
    {
        if (leftActiveTrail != null)
        {
            leftActiveTrail.Fadeout();
            leftActiveTrail.transform.SetParent(transform.parent);
            leftActiveTrail = null;
        }

        if (rightActiveTrail != null)
        {
            rightActiveTrail.Fadeout();
            rightActiveTrail.transform.SetParent(transform.parent);
            rightActiveTrail = null;
        }

        if (IsPlayer)
            SoundManager.StopTireScreech(0.1f);
    }

    /// <summary>
    /// Tags decide the meaning of a trigger: IndexPoint for progress, Road for the current road,
    /// and RoadWall kills the car.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("IndexPoint"))
        {
            var point = other.GetComponent<PointCollider>();
            var pointIndex = point.PointIndex;
            currentPointIndex = pointIndex.Index;

            if (!RacingManager.Instance.IsMultiplayer)
            {
                pointIndex.LightText();
                MissionsManager.Instance.EventReport(MissionsType.Score, 1);
                // In single player the score is set to the point's index rather than incremented,
                // so re-entering a point does not add to it.
                GameManager.Instance.Score = pointIndex.Index;
            }

            if (!RacingManager.Instance.IsMultiplayer)
            {
                var t = GameManager.Instance.GlobalDifficulty;
                difficultyMultiplier = Mathf.Lerp(1f, 1.4f, t);
            }

            if (point.IsSortChanger)
            {
                // Toggles between the two layers: Car becomes OverCar, and any other layer becomes
                // Car.
                var currentSortingLayer = spriteRenderer.sortingLayerName != "Car" ? "Car" : "OverCar";
                ChangeSortingLayerOfCar(currentSortingLayer);
            }

            if (RacingManager.Instance.IsMultiplayer)
            {
				if (!isRaceOver)
				{
                    // Multiplayer progress records the road count with trigger kind 2 for index
                    // points; road triggers below use 1.
                    SetRacingStat(pointIndex.Road.RoadCount, 2);
                    CarFactory.Instance.UpdateRacingStats();
				}
            }
        }
        else if (other.gameObject.CompareTag("Road"))
        {
            currentRoad = other.GetComponent<RoadObject>();
            // Straight roads with HasForce push the car forward once on entry. Any other road
            // starts the tutorial coroutine while the saved tutorial flag is unset.
            if (currentRoad is RoadStraight)
            {
                RoadStraight straight = currentRoad as RoadStraight;
                if (straight.HasForce)
                {
                    rigidbody2d.AddForce(transform.up * straight.Force);
                }
            }
            else
            {
                if (!CarUserDataManager.Instance.IsTutorialShown)
                {
                    StartCoroutine(TutorialSequence());
                }
            }

            if (RacingManager.Instance.IsMultiplayer)
            {
                if (!isRaceOver)
                {
                    SetRacingStat(currentRoad.RoadCount, 1);
                    CarFactory.Instance.UpdateRacingStats();
                }
            }
        }
        else if (other.gameObject.CompareTag("RoadWall"))
        {
            // A wall kills the car only if it is alive and the race is still running.
            if (!IsDeath)
            {
				if (!isRaceOver)
				{
                    KillCar();
				}
            }
        }
    }

    /// <summary>
    /// Multiplayer only: replaces RacingStats with the road index, trigger kind and entry time in
    /// milliseconds of game time.
    /// </summary>
    void SetRacingStat(int roadIndex,int triggerIndex)
    {
        if (RacingManager.Instance.IsMultiplayer)
        {
            if (!isRaceOver)
            {
                RacingStats = new RacingStatDetails() { RoadIndex = roadIndex, RoadTriggerCount = triggerIndex, EnterTime = Time.time * 1000 };
            }
        }
    }

    /// <summary>
    /// Streak counter, reset by ReviveCar and CleanUp.
    /// </summary>
    public void OnPerfect()
    {
        PerfectStreak++;
    }

    /// <summary>
    /// Tutorial başlangıcı
    /// </summary>
    /// <returns></returns>
    IEnumerator TutorialSequence()
    {
        // Waits 0.15 s of scaled time before pausing. Every later wait yields per frame, which
        // still runs while timeScale is 0.
        yield return new WaitForSeconds(0.15f);

        // The physics step is halved here and doubled again at the end, so the coroutine must run
        // to completion to restore it.
        Time.fixedDeltaTime *= 0.5f;
        Time.timeScale = 0;

        isTutorialInProgress = true;

        ShowTapAndHoldTutorial();

        // Stage one: the game is frozen until the driver starts flinging.
        while (!isFlinging)
        {
            yield return null;
        }

        HideTapAndHoldTutorial();

        var isTutorialShowing = false;

        // Stage two: time runs only while the player holds, and each let-go pauses and shows the
        // hold prompt. The loop ends when the car nears the road end or dies.
        while (!isTutorialReleaseTime && !IsDeath)
        {
            if (!isFlinging)
            {
                Time.timeScale = 0;

                if (!isTutorialShowing)
                {
                    ShowHoldTutorial();
                    isTutorialShowing = true;
                }
            }
            else
            {
                Time.timeScale = 1;

                if (isTutorialShowing)
                {
                    HideHoldTutorial();
                    isTutorialShowing = false;
                }
            }

            yield return null;
        }

        // Stage three: the game freezes again until the player releases.
        Time.timeScale = 0;

        ShowReleaseTutorial();

        while (isFlinging)
        {
            yield return null;
        }

        HideReleaseTutorial();

        isTutorialInProgress = false;
        CarUserDataManager.Instance.IsTutorialShown = true;

        var timer = 0f;
        var resumeTime = 0.5f;

        // Scaled delta is 0 while paused, so unscaled time drives the ramp. timeScale rises
        // linearly over 0.5 s, reaching 0.5 at 0.25 s.
        while (timer < resumeTime)
        {
            timer += Time.unscaledDeltaTime;

            Time.timeScale = Mathf.Lerp(0, 1, timer / resumeTime);
            yield return null;
        }

        Time.timeScale = 1;
        Time.fixedDeltaTime *= 2;
    }

    /// <summary>
    /// The three prompts share the same Tutorial.Hide call to dismiss them.
    /// </summary>
    private void ShowTapAndHoldTutorial()
    {
        GameManager.Instance.Tutorial.ShowTapAndHold();
    }

    private void HideTapAndHoldTutorial()
    {
        GameManager.Instance.Tutorial.Hide();
    }
    private void ShowHoldTutorial()
    {
        GameManager.Instance.Tutorial.ShowHold();
    }

    private void HideHoldTutorial()
    {
        GameManager.Instance.Tutorial.Hide();
    }

    private void ShowReleaseTutorial()
    {
        GameManager.Instance.Tutorial.ShowRelease();
    }

    private void HideReleaseTutorial()
    {
        GameManager.Instance.Tutorial.Hide();
    }

    /// <summary>
    /// Stops the car in place, moves it to the DeathCar layer, drops its trails, starts the burning
    /// effects and blackens the sprite.
    /// </summary>
    public void KillCar()
    {
        IsDeath = true;

        rigidbody2d.velocity = Vector2.zero;
        rigidbody2d.angularVelocity = 0;

        gameObject.layer = LayerMask.NameToLayer("DeathCar");

        if (leftActiveTrail != null)
        {
            RemoveTrails();
        }

        burningSmokeParticle.Play();
        burningParticle.Play();

        spriteRenderer.color = Color.black;

        // Only the player's death reports a crash and records the score. Multiplayer then ends the
        // race as a loss; single player finishes the game with the high-score result.
        if (IsPlayer)
        {
            SoundManager.PlaySound(AudioTypes.Explosion);
            MissionsManager.Instance.EventReport(MissionsType.Crashes, 1);
            var newHighscore = CarUserDataManager.Instance.AddNewScore(GameManager.Instance.Score);
			
            if(RacingManager.Instance.IsMultiplayer)
            {
                GameManager.Instance.EndRace(false);
            }
            else
            {
            GameManager.Instance.CompleteEndGame(newHighscore); 
            }
        }
        
    }

    /// <summary>
    /// Places the car on the given road and clears the burning, smoke, rope, drift and streak state
    /// so driving can resume.
    /// </summary>
    public void ReviveCar(RoadObject roadToGenerate)
    {
        transform.position = roadToGenerate.transform.position;
        transform.rotation = roadToGenerate.transform.rotation;
        burningSmokeParticle.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        burningParticle.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

        var emission = smokeParticle.emission;
        emission.rateOverDistance = 0;

        var perfectEmission = perfectSmokeParticle.emission;
        perfectEmission.rateOverDistance = 0;

        spriteRenderer.color = new Color(1, 1, 1, spriteRenderer.color.a);

        // The pin is detached and handed back through UpdateActivePin, so other cars no longer see
        // this car holding it.
        if (HasActiveRopeConnection)
        {
            GetPinConnection().DetachFromJoint(RaceIndex);
            rope.Hide();
        }
        HasActiveRopeConnection = false;
        IsRotationStarted = false;
        IsDrifting = false;

        PerfectStreak = 0;

        RacingManager.Instance.UpdateActivePin(this);

        SetNormalCar();

        rigidbody2d.rotation = roadToGenerate.transform.rotation.eulerAngles.z;
        transform.rotation = roadToGenerate.transform.rotation;
        rigidbody2d.velocity = Vector2.zero;
        rigidbody2d.angularVelocity = 0f;

        // Roads on OverRoad put the car on OverCar; all others put it on Car.
        ChangeSortingLayerOfCar(roadToGenerate.GetSortingLayerName() == "OverRoad" ? "OverCar" : "Car");
        UpdateShadow();
    }

    public float GetSpeed()
    {
        return defaultVelocity;
    }

    /// <summary>
    /// Starts a level-up. The car drops any rope, gets a 4x speed boost and is snapped to the
    /// road's rotation. FixedUpdate then follows the transition branch until TransitionEnd.
    /// </summary>
    public void TransitionStart(RoadObject road)
    {
        var perfectEmission = perfectSmokeParticle.emission;
        perfectEmission.rateOverDistance = 0;

        var emission = smokeParticle.emission;
        emission.rateOverDistance = 0;

        transitionDirection = new Ray(road.transform.position, road.transform.up);

        if (HasActiveRopeConnection)
        {
            GetPinConnection().DetachFromJoint(RaceIndex);
            rope.Hide();
            RacingManager.Instance.UpdateActivePin(this);
        }
        HasActiveRopeConnection = false;
        IsRotationStarted = false;
        IsDrifting = false;

        perfectParticle.Play();
        dustParticle.Stop(true, ParticleSystemStopBehavior.StopEmitting);

        SoundManager.PlaySound(AudioTypes.LevelUp);

        additionalVelocity = 4f;
        isInTransition = true;

        rigidbody2d.rotation = road.transform.rotation.eulerAngles.z;
        transform.rotation = road.transform.rotation;
        // The new velocity points along the road angle plus 90 degrees and keeps only the absolute
        // y component as its speed; a velocity of (3, 4) becomes length 4.
        rigidbody2d.velocity =  Helper.DegreeToDirection(road.transform.rotation.eulerAngles.z + 90f) * Math.Abs(rigidbody2d.velocity.y);

        if (leftActiveTrail != null)
        {
            RemoveTrails();
        }

        MissionsManager.Instance.EventReport(MissionsType.LevelUp, 1);
    }

    /// <summary>
    /// The boost ends here but turning stays doubled, so the car settles onto the line faster.
    /// </summary>
    public void TransitionMid()
    {
        dustParticle.Play();
        perfectParticle.Stop(true, ParticleSystemStopBehavior.StopEmitting);

        additionalVelocity = 1f;
        additionalTurn = 2f;
    }

    public void TransitionEnd()
    {
        additionalTurn = 1f;
        isInTransition = false;
    }

    /// <summary>
    /// Uses the same name for the physics layer and the sorting layer, so each name passed in must
    /// exist in both lists. The change covers the car, its shadow, its effects, its trail, the rope
    /// and any active wheel trails.
    /// </summary>
    public virtual void ChangeSortingLayerOfCar(string sortingLayer)
    {
        gameObject.layer = LayerMask.NameToLayer(sortingLayer);
        
        spriteRenderer.sortingLayerName = sortingLayer;
        shadow.sortingLayerName = sortingLayer;

        smokeParticleRenderer.sortingLayerName = sortingLayer;
        perfectSmokeParticleRenderer.sortingLayerName = sortingLayer;
        burningSmokeParticleRenderer.sortingLayerName = sortingLayer;
        burningParticleRenderer.sortingLayerName = sortingLayer;
        perfectParticleRenderer.sortingLayerName = sortingLayer;
        dustParticleRenderer.sortingLayerName = sortingLayer;
        carTrailRenderer.sortingLayerName = sortingLayer;
        rope.ChangeSortingLayer(sortingLayer);

        if (leftActiveTrail != null)
        {
            leftActiveTrail.ChangeSortingLayer(sortingLayer);
            rightActiveTrail.ChangeSortingLayer(sortingLayer);
        }
    }

    /// <summary>
    /// Drops the rope only if one is held; drift state and trails are left as they are.
    /// </summary>
    public void PinChanged()
    {
        if (HasActiveRopeConnection)
        {
            var pin = GetPinConnection();
            if (pin != null) { pin.DetachFromJoint(RaceIndex); }
            if (rope != null) rope.Hide();
            HasActiveRopeConnection = false;
            IsRotationStarted = false;
        }
    }

    /// <summary>
    /// Stores the chosen setup and its two sprites, which SetNormalCar and SetPerfectCar switch
    /// between later.
    /// </summary>
    public void ChangeSelectedCar(CarSetup carDetails)
    {
        CarDetails = carDetails;

        carSprite = carDetails.Image;
        carPerfectSprite = carDetails.PerfectImage;

        spriteRenderer.sprite = carSprite;

        shadow.sprite = carDetails.Image;
    }

    /// <summary>
    /// Editor view: black marks the current road position and white its perfect point, both with
    /// radius 2.
    /// </summary>
    void OnDrawGizmos()
    {
        if (currentRoad != null)
        {
            Color color = Gizmos.color;
            Gizmos.color = Color.black;
            Gizmos.DrawWireSphere(currentRoad.transform.position, 2f);

            Gizmos.color = Color.white;
            Gizmos.DrawWireSphere(currentRoad.GetPerfectPoint().position, 2f);
            Gizmos.color = color;
        }
    }

    /// <summary>
    /// One-slot buffer shared by the three AI probes; only the returned count is read.
    /// </summary>
    Collider2D[] aiCheckResults = new Collider2D[1];

    public bool DetectAIFlingGuide()
    {
        // True when any collider on the guide layer lies within 0.5 units of the car.
        var size = Physics2D.OverlapCircleNonAlloc(transform.position.xy(), 0.5f, aiCheckResults, LayerMask.GetMask("AIFlingGuide"));

        return size != 0;
    }

    public bool DetectAIReleaseGuide()
    {
        var size = Physics2D.OverlapCircleNonAlloc(transform.position.xy(), 0.5f, aiCheckResults, LayerMask.GetMask("AIReleaseGuide"));

        return size != 0;
    }

    public bool DetectAIEarlyReleaseGuide()
    {
        // Early release also triggers on the normal release guide layer.
        var size = Physics2D.OverlapCircleNonAlloc(transform.position.xy(), 0.5f, aiCheckResults, LayerMask.GetMask("AIEarlyReleaseGuide", "AIReleaseGuide"));

        return size != 0;
    }

    /// <summary>
    /// Straight and scaler roads, or no road, have no drift start, and the out point is then zero.
    /// </summary>
    public bool DriftStartPoint(out Vector3 point)
    {
        if (currentRoad == null || currentRoad.GetRoadType() == RoadTypes.Straight || currentRoad.GetRoadType() == RoadTypes.ScalerRoad)
        {
            point = Vector3.zero; return false;
        }

        point = currentRoad.transform.position;
        return true;
    }

    public bool DriftEndPoint(out Vector3 point)
    {
        if (currentRoad == null)
        {
            point = Vector3.zero; return false;
        }

        point = currentRoad.GetPerfectPoint().position;
        return true;
    }

    public bool PivotPoint(out Vector3 point)
    {
        var pivot = GetPinConnection();

        if (pivot == null)
        {
            point = Vector3.zero; return false;
        }

        point = pivot.transform.position;
        return true;
    }

    /// <summary>
    /// Unity's bool conversion on LastPinRoad also treats a destroyed road as missing.
    /// </summary>
    Pin GetPinConnection()
    {
        return LastPinRoad ? LastPinRoad.Pin : null;
    }

    public void StopCar()
    {
        StartCoroutine(CarStopRoutine());
    }

    IEnumerator CarStopRoutine()
    {
        // Higher ranks stop sooner: rank 0 waits 0.275 s, rank 1 waits 0.15 s, rank 2 waits 0.025
        // s, and rank 3 or higher stops at once.
        yield return new WaitForSeconds(
            Mathf.Max(0f, 0.4f - (CurrentRank + 1) / 8f));

        var perfectEmission = perfectSmokeParticle.emission;
        var emission = smokeParticle.emission;

        if (RacingManager.Instance.IsFeverMode && IsPlayer)
        {
            perfectEmission.rateOverDistance = 2.5f;
            emission.rateOverDistance = 0;
        }
        else
        {
            emission.rateOverDistance = 2.5f;
            perfectEmission.rateOverDistance = 0;
        }

        // Setting isRaceOver freezes Update and FixedUpdate, so from here this coroutine alone
        // drives the rigidbody. Driver must be set at this point.
        IsDrifting = false;
        LastPinRoad = null;
        Driver.IsFlinging = false;
        isRaceOver = true;

        StartDriftTrails();

        var timer = 0f;
        var animTime = 1f;
        var angleMultiplier = Random.value < 0.5f ? 1f : -1f;

        // First second: speed decays slowly while spin quickly approaches 180 degrees per second
        // in a random direction.
        while (timer < animTime)
        {
            timer += TimeManager.DeltaTime;
            rigidbody2d.velocity = Vector2.Lerp(rigidbody2d.velocity, Vector3.zero.xy(), TimeManager.DeltaTime * 1);

            rigidbody2d.angularVelocity = Mathf.Lerp(rigidbody2d.angularVelocity, 180f * angleMultiplier, TimeManager.DeltaTime * 100);

            yield return null;
        }

        var startVelo = rigidbody2d.velocity;
        var startAngular = rigidbody2d.angularVelocity;
        timer = 0f;
        animTime = 0.5f;

        // Then both speed and spin ease from their captured values to zero over 0.5 s.
        while (timer < animTime)
        {
            timer += TimeManager.DeltaTime;
            var progress = timer / animTime;

            var t = Ease.EaseInOutSine(0, 1, progress);

            rigidbody2d.velocity = Vector2.Lerp(startVelo, Vector3.zero.xy(), t);

            t = Ease.EaseInOutSine(0, 1, progress);

            rigidbody2d.angularVelocity = Mathf.Lerp(startAngular, 0f, t);

            yield return null;
        }

        RemoveTrails();

        rigidbody2d.velocity = Vector3.zero;
        rigidbody2d.angularVelocity = 0f;
        // A static body stays fixed after the stop. Init makes it dynamic again.
        rigidbody2d.bodyType = RigidbodyType2D.Static;

        if (IsPlayer)
            GameManager.Instance.EndRace(true);
    }

    /// <summary>
    /// Updates name text and player pointer state according to race type.
    /// </summary>
    public void SetNameAndPointer()
    {
        if (RacingManager.Instance.IsMultiplayer)
        {
            if (IsPlayer)
            {
                playerPointer.gameObject.SetActive(true);
            }
            else
            {
                driverNameText.gameObject.SetActive(true);
                driverNameText.text = DriverName;
            }
        }
        else
        {
            HideNameAndPointer();
        }
    }

    public void HideNameAndPointer()
    {
        driverNameText.gameObject.SetActive(false);
        playerPointer.gameObject.SetActive(false);
    }

    public void FadeOutNameAndPointer()
    {
        StartCoroutine(NameAndPointerFadeOutRoutine());
    }

    IEnumerator NameAndPointerFadeOutRoutine()
    {
        var targetGraphic = IsPlayer ? playerPointer.transform : driverNameText.transform;
        // Fades only the graphic this car uses, and only if it is visible. The graphic is hidden
        // afterwards and its alpha reset to 1 for the next show.
        if (targetGraphic.gameObject.activeInHierarchy)
        {
            var timer = 0f;
            var animTime = 0.5f;

            while (timer < animTime)
            {
                timer += TimeManager.DeltaTime;
                var progress = timer / animTime;
                ChangeAlphaOfNameAndPointer(1f - progress);
                yield return null;
            }

            targetGraphic.gameObject.SetActive(false);
            ChangeAlphaOfNameAndPointer(1f);
        }
    }

    void ChangeAlphaOfNameAndPointer(float a)
    {
        if (IsPlayer)
        {
            playerPointer.color = playerPointer.color.ChangeAlpha(a);
        }
        else
        {
            driverNameText.color = driverNameText.color.ChangeAlpha(a);
        }
    }

    /// <summary>
    /// Prepares a pooled car for a race: alive, running, dynamic body on the Car layer, labels
    /// hidden.
    /// </summary>
    public override void Init()
    {
        IsDeath = false;
        isRaceOver = false;
        // The cleared stats record is written only in multiplayer, and only because isRaceOver was
        // cleared just above.
        SetRacingStat(0, 0);

        rigidbody2d.bodyType = RigidbodyType2D.Dynamic;
        gameObject.layer = LayerMask.NameToLayer("Car");

        HideNameAndPointer();

        if (RacingManager.Instance.IsMultiplayer)
        {
            // Saved rank maps to difficulty: rank 0 gives 1, and MaximumRankForMaximumDifficulty
            // or above gives 1.2.
            var t = Mathf.InverseLerp(0, GameManager.Instance.GameSettings.MaximumRankForMaximumDifficulty,
                                      CarUserDataManager.Instance.CurrentRank);

            difficultyMultiplier = Mathf.Lerp(1f, 1.2f, t);
        }
    }

    public override void CleanUp()
    {
        OnTurn = null;

        PerfectStreak = 0;
        CurrentRank = 0;
        currentPointIndex = 0;
        SetNormalCar();
        // The pin must be released before LastPinRoad is cleared below, since GetPinConnection
        // finds the pin through it.
        PinChanged();
        RemoveTrails();
        driftCorrectionDirection = Vector2.zero;
        burningSmokeParticle.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        burningParticle.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

        var emission = smokeParticle.emission;
        emission.rateOverDistance = 0;

        var perfectEmission = perfectSmokeParticle.emission;
        perfectEmission.rateOverDistance = 0;

        spriteRenderer.color = Color.white;
        IsDrifting = false;
        LastPinRoad = null;
        if (Driver != null)
        Driver.IsFlinging = false;Driver = null;
        
        if (activePin != null) activePin.DetachFromJoint(RaceIndex);
        activePin = null;

        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        rigidbody2d.angularVelocity = 0f;
        rigidbody2d.velocity = Vector2.zero;

        UpdateCarTrailLength(GameManager.Instance.GameSettings.CarTrailMin);
        // No wheel trails exist by this point, so the colour mainly matters for the next
        // SpawnTrails.
        var color = CurrentTrailColor = GameManager.Instance.GameSettings.TireTrailMin;
        UpdateTireTrailColors(color);

        ChangeSortingLayerOfCar("Car");

        UpdateShadow();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // A haptic tick plays only when the player's car hits another car.
        if (collision.gameObject.tag == "Car" && IsPlayer)
        {
            RubyHapticManager.Haptic(HapticTypes.Selection, false);
        }
    }
}
