/*
 * The race's touch input: the screen is touched while the left mouse button is held, which is also
 * how Unity reports the first finger on a touch screen.
 */
using UnityEngine;

public static class InputManager
{
    public static bool ScreenTouching => Input.GetMouseButton(0);
}
