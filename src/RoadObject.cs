/*
 * One piece of the road chain, taken from the object pool and laid by RacingManager. The next piece
 * starts at its end point; a turn also has a pin, a pivot, and a perfect point with the radii and
 * distance that make a release perfect. RoadCount is the piece's place in the chain (0 once it is
 * back in the pool). The piece's own trigger, tagged "Road", reports every car that enters it to
 * RacingManager; its index points are numbered by RacingManager as it is laid.
 */
using GarnoNo;
using GarnoNo.ObstacleSystem;
using UnityEngine;

public abstract class RoadObject : PoolableObject
{
    [SerializeField] private Transform endPoint;
    [SerializeField] private Transform perfectPoint;
    [SerializeField] private Transform pivotPoint;
    [SerializeField] private float innerPerfectRadius;
    [SerializeField] private float outerPerfectRadius;
    [SerializeField] private float perfectEndPointDistance;
    [SerializeField] private Pin pin;
    [SerializeField] private string sortingLayerName = "Road";
    [SerializeField] private PointIndexText[] indexPoints = new PointIndexText[0];

    public Pin Pin => pin;
    public int RoadCount { get; set; }
    public PointIndexText[] IndexPoints => indexPoints;

    public Transform GetEndPoint() { return endPoint; }
    public Transform GetPerfectPoint() { return perfectPoint; }
    public Transform GetPivotPoint() { return pivotPoint; }
    public float GetInnerPerfectRadius() { return innerPerfectRadius; }
    public float GetOuterPerfectRadius() { return outerPerfectRadius; }
    public float GetPerfectEndPointDistance() { return perfectEndPointDistance; }
    public string GetSortingLayerName() { return sortingLayerName; }

    public abstract RoadTypes GetRoadType();

    /// <summary>
    /// Puts the high-score line across the road at the end of this piece.
    /// </summary>
    public virtual void ShowHighScoreLine(HighScoreLine line)
    {
        line.gameObject.SetActive(true);
        line.transform.rotation = endPoint.rotation;
        line.transform.position = endPoint.position;
    }

    public override void Init()
    {
        // Stops a number tween left over from the piece's last use.
        foreach (var point in indexPoints)
            point.Reset();
    }

    public override void CleanUp()
    {
        RoadCount = 0;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        var car = other.GetComponent<Car>();
        if (car != null)
            OnCarEntered(car);
    }

    protected virtual void OnCarEntered(Car car)
    {
        RacingManager.Instance.OnCarEnteredRoad(car, this);
    }
}
