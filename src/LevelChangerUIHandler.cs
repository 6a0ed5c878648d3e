/*
 * Drives the between-level transition: a camera zoom-out, a background colour step, then a zoom
 * back in. TransitionStart tweens the orthographic size to 10.5 and starts the speed particles.
 * TransitionMid advances CurrentColorLevel and recolours the background. TransitionEnd tweens the
 * size back to 8.5. Every tween writes the camera through OnCameraSizeUpdate, and
 * CurrentColorLevel must stay below the count of the road-level colour list.
 */
using System.Linq;
using GarnoNo;
using UnityEngine;

public class LevelChangerUIHandler : RGMonoBehaviour
{
   [SerializeField] private Camera currentCamera;
   [SerializeField] private SpeedParticle speedParticle;
   [SerializeField] private BackgroundHandler camBackground;

   public int CurrentColorLevel { get; set; }

   /// <summary>
   /// Read from the game settings on every access rather than cached.
   /// </summary>
   ReorderableListLevel roadLevels => GameManager.Instance.GameSettings.RoadLevelColors;

   public void SetBackgroundColor()
   {
      camBackground.ChangeBackgroundColor(roadLevels.List.ElementAt(CurrentColorLevel).BackgroundColor);
   }

   public Color GetCurrentLevelColor()
   {
      return roadLevels.List.ElementAt(CurrentColorLevel).BackgroundColor;
   }

   public void TransitionStart(RoadObject road)
   {
      if (currentCamera == null)
      {
         return;
      }

      if (speedParticle != null)
      {
         speedParticle.StartEmitting(road.transform);
      }
      iTween.ValueTo(gameObject, iTween.Hash("from", currentCamera.orthographicSize, "to", 10.5f, "time", 1f, "easetype", iTween.EaseType.easeOutSine, "onUpdate", "OnCameraSizeUpdate"));
      if (ThrowCommentHandler.Instance)
      {
         ThrowCommentHandler.Instance.CommentThrow(ThrowComment.Perfect, string.Empty);
      }
      RacingManager.Instance.UpdateFeverValues();
   }

   public void TransitionMid()
   {
      // Incremented before the colour lookup, so the background takes the next level's colour;
      // ElementAt throws once the index passes the end of the list.
      CurrentColorLevel++;
      if (speedParticle != null)
      {
         speedParticle.StopEmitting();
      }
      camBackground.ChangeBackgroundColor(GetCurrentLevelColor(), true);
   }

   public void TransitionEnd()
   {
      if (currentCamera == null)
      {
         return;
      }
      
      iTween.ValueTo(gameObject, iTween.Hash("from", currentCamera.orthographicSize, "to", 8.5f, "time", 1f, "easetype", iTween.EaseType.easeInSine, "onUpdate", "OnCameraSizeUpdate"));
   }

   public void AnimateToZoom(float size)
   {
      if (currentCamera == null)
      {
         return;
      }
      // Stops any running tween on this object first, so an earlier zoom cannot keep overwriting
      // the camera size.
      iTween.Stop(gameObject);
      iTween.ValueTo(gameObject, iTween.Hash("from", currentCamera.orthographicSize, "to", size, "time", 2f, "easetype", iTween.EaseType.easeOutSine, "onUpdate", "OnCameraSizeUpdate"));
   }

   void OnCameraSizeUpdate(float size)
   {
      if (currentCamera == null)
      {
         return;
      }
      
      currentCamera.orthographicSize = size;
   }
}
