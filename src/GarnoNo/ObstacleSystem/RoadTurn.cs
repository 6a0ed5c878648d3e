/*
 * Base of the turn pieces. A turn curves right; SetFlipped mirrors it to the left with a negative x
 * scale. It can lay rubies on its curve (ShowRubies, through SpawnRuby), and they go back to the
 * pool with the piece.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarnoNo.ObstacleSystem
{
    public abstract class RoadTurn : RoadObject
    {
        protected bool isFlipped;

        private readonly List<RubyItem> rubies = new List<RubyItem>();

        public abstract void ShowRubies(int count);

        public abstract float GetBaseRadius();

        public void SetFlipped(bool flipped)
        {
            isFlipped = flipped;
            var scale = transform.localScale;
            scale.x = Mathf.Abs(scale.x) * (flipped ? -1 : 1);
            transform.localScale = scale;
        }

        /// <summary>
        /// Takes a ruby from the pool and puts it at a position in the piece's own space.
        /// </summary>
        protected void SpawnRuby(Vector3 localPosition)
        {
            var ruby = ObjectPooler.Instance.GetPooledObject<RubyItem>();
            ruby.transform.SetParent(transform);
            ruby.transform.localPosition = localPosition;
            // Undoes the mirror of a flipped piece, so the ruby is not drawn mirrored.
            ruby.transform.localScale = new Vector3(isFlipped ? -1 : 1, 1, 1);
            rubies.Add(ruby);
        }

        public override void CleanUp()
        {
            base.CleanUp();
            foreach (var ruby in rubies)
            {
                if (ruby.gameObject.activeSelf && ruby.transform.parent == transform)
                    ruby.Deactivate();
            }
            rubies.Clear();
        }
    }
}
