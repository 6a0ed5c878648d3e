using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
	/// <summary>
	/// Allows you to specify the camera mode
	/// </summary>
	public enum CameraMode
	{
		/// <summary>
		/// Uses the script Camera.current property, detects orthographic or perspective
		/// </summary>
		Auto,

		/// <summary>
		/// Forces perspective rendering mode
		/// </summary>
		Perspective,

		/// <summary>
		/// Forces orthographic rendering mode, with lightning rendering on the x/y plane
		/// </summary>
		OrthographicXY,

		/// <summary>
		/// Forces orthographic rendering mode, with lightning rendering on the x/z plane
		/// </summary>
		OrthographicXZ,

		/// <summary>
		/// Mode is unkown and will be set later
		/// </summary>
		Unknown
	}

    /// <summary>
    /// Allows a custom script to run when the lightning bolt hits a collider
    /// </summary>
    public interface ICollisionHandler
    {
        /// <summary>
        /// Handle collision
        /// </summary>
        /// <param name="obj">GameObject collided with</param>
        /// <param name="collision">Collision events</param>
        /// <param name="collisionCount">The number of collision events</param>
        void HandleCollision(GameObject obj, List<ParticleCollisionEvent> collision, int collisionCount);
    }

    /// <summary>
    /// Quality level
    /// </summary>
    public enum LightningBoltQualitySetting
	{
		/// <summary>
		/// Script determines the quality level
		/// </summary>
		UseScript,

		/// <summary>
		/// Limit to user's quality level
		/// </summary>
		LimitToQualitySetting
	}

    /// <summary>
    /// Determines which custom transform method was passed in by the user and tells them which state the notification is for
    /// </summary>
    public enum LightningCustomTransformState
	{
		/// <summary>
		/// Transform was started
		/// </summary>
		Started,

		/// <summary>
		/// Executing the transform
		/// </summary>
		Executing,

		/// <summary>
		/// Transform has ended
		/// </summary>
		Ended
	}
}
