/*
 * Floating on-screen joystick driven by the left mouse button. A press moves the base and head to
 * the pointer, dragging sets Horizontal and Vertical from the head offset, and release lets the
 * reading decay to zero. The base follows the pointer when it is dragged beyond MovementRange
 * times JoystickFollowRate, and both images show only while the stick is held.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo
{
    public class OnScreenJoystick : MonoBehaviour
    {
        public bool IsJoystickEnabled = true;
        public float MovementRange = 50;
        public Image JoystickHead;

        [Range(1, 5)]
		public float JoystickFollowRate = 1.5f;

		RectTransform _rt;
		RectTransform rt
		{
			get
			{
				if (_rt == null) {
					_rt = GetComponent<RectTransform> ();
				}
				return _rt;
			}
		}

        public Vector2 StartPosition;
        public bool IsJoystickActive;

        public Vector2 LastReading = Vector2.zero;

        public bool IsSmoothing;
        public float HorizontalRaw;
        public float VerticalRaw;
        public float Horizontal;
        public float Vertical;

        public float SmoothingSpeed = 1;

        private void Start()
        {
            
        }


        private void Update()
        {
            if (IsJoystickEnabled) {
                ProcessJoystick();
            }
        }


        void ProcessJoystick()
        {
            // handle mouse, only when left mouse down, to trigger joystick
            if (Input.GetMouseButtonDown(0)) {
                IsJoystickActive = true;
                HandleInput();
            }

            // mouse button is released
            if (!Input.GetMouseButton(0) && IsJoystickActive) {
                IsJoystickActive = false;
                IsSmoothing = true; // smoothing 

                // The last raw reading is saved before clearing so HandleSmoothing decays from it
                // instead of snapping to zero.
                LastReading = new Vector2(HorizontalRaw, VerticalRaw);
                HorizontalRaw = VerticalRaw = 0;
            }

            if (IsJoystickActive) {
                HandleJoystickHead();
            }
            else {
                HandleSmoothing();
            }

            Image joystickBase = GetComponent<Image>();
            joystickBase.enabled = IsJoystickActive;
            JoystickHead.enabled = IsJoystickActive;
        }

        void HandleSmoothing()
        {
            if (IsSmoothing) {
                // Each frame moves the reading toward zero by a fraction PlayerDeltaTime *
                // SmoothingSpeed; once both axes fall below 0.01 it snaps to zero and smoothing
                // stops.
                LastReading = Vector2.Lerp(LastReading, Vector2.zero, TimeManager.PlayerDeltaTime * SmoothingSpeed);

                if (Mathf.Abs(LastReading.x) < 0.01f && Mathf.Abs(LastReading.y) < 0.01f) {
                    IsSmoothing = false;
                    LastReading = Vector2.zero;
                }

                Horizontal = LastReading.x;
                Vertical = LastReading.y;
            }
        }

        void HandleJoystickHead()
        {
            float sqrMovementDistance = MovementRange * MovementRange;
            Vector2 direction = Input.mousePosition.xy() - StartPosition;
            Vector2 joystickHeadDir = direction.normalized;

            // Worked example with MovementRange 50 and JoystickFollowRate 1.5: a drag of 90
            // exceeds 75, so the base shifts 15 toward the pointer and the head is clamped at 50,
            // giving an output of length 1; a drag of 25 stays inside and gives length 0.5.
            if (direction.sqrMagnitude > sqrMovementDistance) {
                if (direction.sqrMagnitude > sqrMovementDistance * JoystickFollowRate * JoystickFollowRate) {
                    var amount = joystickHeadDir * (direction.magnitude - MovementRange * JoystickFollowRate);
					rt.position += amount.xy0();
					StartPosition = rt.position;
                }

                direction = joystickHeadDir * MovementRange;
            }
            else {
                joystickHeadDir *= direction.magnitude / MovementRange;
            }

            HorizontalRaw = Horizontal = joystickHeadDir.x;
            VerticalRaw = Vertical = joystickHeadDir.y;

            // move the tiny head
            JoystickHead.transform.localPosition = direction;
        }

        void HandleInput()
        {
            Vector3 pos = Input.mousePosition;
            // The press anchors StartPosition here; drag offsets in HandleJoystickHead are
            // measured from it.
            JoystickHead.transform.position = pos;

			Vector2 p = pos;
			rt.position = p;
			StartPosition = p;
        }
    }
}
