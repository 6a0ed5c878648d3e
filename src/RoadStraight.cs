/*
 * A straight piece of road. A piece with HasForce pushes a car forward with Force as it enters.
 */
using UnityEngine;

public class RoadStraight : RoadObject
{
    [SerializeField] private bool hasForce;
    [SerializeField] private float force;

    public bool HasForce => hasForce;
    public float Force => force;

    public override RoadTypes GetRoadType()
    {
        return RoadTypes.Straight;
    }
}
