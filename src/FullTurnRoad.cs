/*
 * A turn road that curves through 180 degrees. It reports a left or right type depending on
 * isFlipped, places the high-score line at a fixed angle around its pivot, and lays out rubies
 * along an arc whose radius matches GetBaseRadius.
 */
using GarnoNo.ObstacleSystem;
using UnityEngine;

/// <summary>
/// type of turn-road that holds cars 180-degree
/// </summary>
public class FullTurnRoad : RoadTurn
{
    public override RoadTypes GetRoadType()
    {
        if (isFlipped)
            return RoadTypes.LeftFullTurn;
        else
            return RoadTypes.RightFullTurn;
    }

    public override void ShowHighScoreLine(HighScoreLine line)
    {
        line.gameObject.SetActive(true);
        line.transform.rotation = transform.rotation;
        line.transform.position = transform.position;

        // The line is turned 70 degrees about the pivot on the Z axis: by -70 when the x scale is
        // zero or positive, and by +70 when the road is mirrored.
        line.transform.RotateAround(GetPivotPoint().position, Vector3.forward, 70 * (transform.localScale.x >= 0 ? -1 : 1));
    }

    public override void ShowRubies(int count)
    {
        float baseDistance = 10f;

        float radius = 3.305f;
        // The lower bound (count - 1) × 10 keeps the last ruby from going past -90 degrees. For
        // example, with 3 rubies and a start of 20, the angles are -70, -80 and -90.
        float angle = Random.Range((count - 1) * baseDistance, 170f);
        angle = Mathf.Max(angle, 5) - 90;
        for (int i = 0; i < count; i++)
        {
            // The points lie on a circle of radius 3.305 centred at (radius, 0). At -70 degrees
            // this gives x ≈ 6.41 and y ≈ 1.13, and at -90 degrees it gives (6.61, 0).
            float x = radius - radius * Mathf.Sin(Mathf.Deg2Rad * angle);
            float y = radius * Mathf.Cos(Mathf.Deg2Rad * angle);

            SpawnRuby(new Vector3(x, y, 0));
            angle -= baseDistance;
        }
    }

    public override float GetBaseRadius()
    {
        return 3.305f;
    }
}
