/*
 * The long straight laid between two levels. When the player's car enters it, RacingManager runs
 * the level-up transition: it starts at once, reaches its middle once the car is MidDistance along
 * the road and ends at EndDistance.
 */
using UnityEngine;

public class ScalerRoad : RoadStraight
{
    [SerializeField] private float midDistance = 12f;
    [SerializeField] private float endDistance = 22f;

    public float MidDistance => midDistance;
    public float EndDistance => endDistance;

    public override RoadTypes GetRoadType()
    {
        return RoadTypes.ScalerRoad;
    }

    /// <summary>
    /// How far along the road, from its start, a position lies.
    /// </summary>
    public float GetDistanceAlong(Vector3 position)
    {
        return Vector3.Dot(position - transform.position, transform.up);
    }

    protected override void OnCarEntered(Car car)
    {
        base.OnCarEntered(car);
        if (car.IsPlayer)
            RacingManager.Instance.LevelUp(this, car);
    }
}
