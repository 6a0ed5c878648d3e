/*
 * Makes the camera follow the player's car once it has crossed the start line (StartFollowing):
 * from then on it keeps the offset it had to the car at that moment.
 */
using UnityEngine;

public class Camera2DFollow : MonoBehaviour
{
    private Transform target;
    private Vector3 offset;

    public void StartFollowing()
    {
        target = RacingManager.Instance.PlayerCar.transform;
        offset = transform.position - target.position;
    }

    private void LateUpdate()
    {
        if (target == null)
            return;

        transform.position = target.position + offset;
    }
}
