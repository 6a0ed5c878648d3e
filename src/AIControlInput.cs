/*
 * Decides each frame whether a computer-controlled car is flinging, by setting the inherited
 * IsFlinging flag from Drive. With IsSmart off it toggles on a fixed wait/press rhythm. With it
 * on, it runs a four-state cycle, Driving to Flinging to Drifting to Releasing and back, where
 * guide detections on the car move it forward and random waits scaled by Difficulty delay each
 * press and release. One timer field is shared by every state, and stateStart marks the first
 * frame of a state so its wait is drawn only once.
 */
using GarnoNo;
using UnityEngine;

public class AIControlInput : BaseControlInput
{
    public bool IsSmart;
    public bool IsAffectedByEarlyReleases;

    [Header("Idiot AI Controls")]
    public float WaitTime = 0.1f;
    public float PressTime = 0.1f;

    [Header("Smart AI Controls")]
    [Range(0, 1)]
    public float Difficulty;
    [SerializeField, ReadOnly]
    private AIStates currentState;

    [SerializeField]
    private float minWaitRelease;
    [SerializeField]
    private float minWaitFling;
    [SerializeField]
    private float maxWaitRelease = 0.5f;
    [SerializeField]
    private float maxWaitFling = 0.2f;

    /// <summary>
    /// Shared by the idiot rhythm and every smart state; DetectReleasingTime resets it to 0 on
    /// returning to Driving, so the fling cooldown counts from the last release.
    /// </summary>
    private float timer;
    /// <summary>
    /// Set on each transition into Flinging or Releasing so the timing method draws its random wait
    /// on its first frame in that state only.
    /// </summary>
    private bool stateStart;
    private bool isFirstFling = true;
    private float releaseWaitTime;
    /// <summary>
    /// Drawn per fling with a 50% chance when IsAffectedByEarlyReleases is set; it selects which
    /// release guide Drifting watches and flips the Difficulty scaling of the release wait.
    /// </summary>
    private bool isEarlyReleasing;

    private float flingCooldown = 0.5f;

    public enum AIStates
    {
        Driving,
        Flinging,
        Drifting,
        Releasing
    }

    public override bool IsPlayer
    {
        get
        {
            return false;
        }
    }

    public override void Drive(Car car)
    {
        if (IsSmart)
        {
            SmartAI(car);
        }
        else
        {
            IdiotAI();
        }
    }

    void IdiotAI()
    {
        timer += TimeManager.DeltaTime;

        // Repeat wraps the timer into one cycle of WaitTime + PressTime; with both at 0.1, a timer
        // of 0.25 wraps to 0.05 and the car coasts, while 0.35 wraps to 0.15 and it flings.
        if (Mathf.Repeat(timer, WaitTime + PressTime) < WaitTime)
        {
            IsFlinging = false;
        }
        else
        {
            IsFlinging = true;
        }
    }

    void SmartAI(Car car)
    {
        switch (currentState)
        {
            case AIStates.Driving:
                {
                    DetectFlingGuide(car);
                }
                break;
            case AIStates.Flinging:
                {
                    DetectFlingTime(car);
                }
                break;
            case AIStates.Drifting:
                {
                    DetectReleaseGuide(car);
                }
                break;
            case AIStates.Releasing:
                {
                    DetectReleasingTime(car);
                }
                break;

            default:
                break;
        }
    }

    void DetectTurningPoint(Car car)
    {
        Vector3 point = Vector3.zero;
        if (car.DriftStartPoint(out point))
        {
            if (Vector3.Distance(point, car.transform.position) < 2)
            {
                currentState = AIStates.Flinging;

                isEarlyReleasing = IsAffectedByEarlyReleases && UnityEngine.Random.value < 0.5f;

                stateStart = true;
            }
            else
            {
                IsFlinging = false;
            }
        }
        else
        {
            IsFlinging = false;
        }
    }

    void DetectFlingGuide(Car car)
    {
        // Only this branch advances the timer in Driving, so the guide check is skipped until 0.5
        // s have accumulated since the timer was last zeroed.
        if (timer < flingCooldown)
        {
            timer += TimeManager.DeltaTime;
            IsFlinging = false;
            return;
        }

        if (car.DetectAIFlingGuide())
        {
            currentState = AIStates.Flinging;
            isEarlyReleasing = IsAffectedByEarlyReleases && UnityEngine.Random.value < 0.5f;
            IsFlinging = false;
            stateStart = true;
        }
        else
        {
            IsFlinging = false;
        }
    }

    void DetectReleaseGuide(Car car)
    {
        bool detected = isEarlyReleasing ? car.DetectAIEarlyReleaseGuide() : car.DetectAIReleaseGuide();

        if (detected)
        {
            currentState = AIStates.Releasing;
            IsFlinging = true;
            stateStart = true;
        }
        else
        {
            IsFlinging = true;
        }
    }

    void DetectFlingTime(Car car)
    {
        if (stateStart)
        {
            stateStart = false;
            timer = 0;

            // Higher Difficulty moves the cap toward minWaitFling; with the defaults 0.2 and 0 and
            // Difficulty 0.5 the cap is 0.1, and a random value of 0.4 gives a 0.04 s wait.
            var maxWait = Mathf.Lerp(maxWaitFling, minWaitFling, Difficulty);
            releaseWaitTime = Mathf.Lerp(0, maxWait, UnityEngine.Random.value);

            // Less timeout, since AI starts from fresh
            if (isFirstFling)
            {
                releaseWaitTime *= 0.1f;
                isFirstFling = false;
            }
        }

        timer += TimeManager.DeltaTime;

        // Once the wait passes the press starts, and it stays held through Drifting until the
        // release wait ends.
        if (timer >= releaseWaitTime)
        {
            timer = 0;
            IsFlinging = true;
            currentState = AIStates.Drifting;
        }
    }

    void DetectReleasingPoint(Car car)
    {
        if (stateStart)
        {
            stateStart = false;
            timer = 0;
        }

        Vector3 point = Vector3.zero;
        if (car.DriftEndPoint(out point))
        {
            if (Vector3.Distance(point, car.transform.position) < 2)
            {
                IsFlinging = true;
                currentState = AIStates.Releasing;
                stateStart = true;
                timer = 0;
            }
            else
            {
                IsFlinging = true;
            }
        }
        else
        {
            IsFlinging = true;
        }
    }

    void DetectReleasingTime(Car car)
    {
        if (stateStart)
        {
            stateStart = false;
            timer = 0;

            // Normal releases lerp by 1 - Difficulty, so harder AI waits longer toward
            // maxWaitRelease, while early releases lerp by Difficulty; with Difficulty 0.8 and
            // defaults 0.5 and 0, the normal cap is 0.4 and the early cap 0.1.
            var maxWait = Mathf.Lerp(maxWaitRelease, minWaitRelease, isEarlyReleasing ? Difficulty : (1 - Difficulty));
            releaseWaitTime = Mathf.Lerp(0, maxWait, UnityEngine.Random.value);
        }

        timer += TimeManager.DeltaTime;

        if (timer >= releaseWaitTime)
        {
            timer = 0;
            IsFlinging = false;
            currentState = AIStates.Driving;

            // Cleared here so the next fling draws its early-release chance fresh.
            isEarlyReleasing = false;
        }
    }

}
