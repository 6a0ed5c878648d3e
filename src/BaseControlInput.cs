/*
 * A car's driver. Car calls Drive every frame, and the driver tells through IsFlinging whether the
 * rope is held. PlayerControlInput reads the screen, AIControlInput drives by itself; CarFactory
 * gives each car a driver of its own.
 */
[System.Serializable]
public abstract class BaseControlInput
{
    public bool IsFlinging { get; set; }

    public abstract bool IsPlayer { get; }

    public abstract void Drive(Car car);
}
