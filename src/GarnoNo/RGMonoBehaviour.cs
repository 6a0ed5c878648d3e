/*
 * Base MonoBehaviour offering cached lookups of common components and iTween scale-in and
 * scale-out helpers. Each accessor calls GetComponent on first use and stores the result in its
 * backing field, so later reads reuse it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo
{
	public class RGMonoBehaviour : MonoBehaviour
	{
		private Rigidbody2D _rigidbody2d;
		protected Rigidbody2D rigidbody2d
		{
			get
			{
				// The ?? operator tests plain C# null, so once a component reference is stored it
				// is returned without a further lookup.
				return _rigidbody2d ?? ( _rigidbody2d = this.GetComponent<Rigidbody2D>( ) );
			}
		}

		private Rigidbody _rigidbody;
		protected Rigidbody rigidbody
		{
			get
			{
				return _rigidbody ?? ( _rigidbody = this.GetComponent<Rigidbody>( ) );
			}
		}

		private SpriteRenderer _spriteRenderer;
		protected SpriteRenderer spriteRenderer
		{
			get
			{
				return _spriteRenderer ?? ( _spriteRenderer = this.GetComponent<SpriteRenderer>( ) );
			}
		}

		private MeshRenderer _meshRenderer;
		protected MeshRenderer meshRenderer
		{
			get
			{
				return _meshRenderer ?? ( _meshRenderer = this.GetComponent<MeshRenderer>( ) );
			}
		}

		private MeshFilter _meshFilter;
		protected MeshFilter meshFilter
		{
			get
			{
				return _meshFilter ?? ( _meshFilter = this.GetComponent<MeshFilter>( ) );
			}
		}

		private TrailRenderer _trailRenderer;
		protected TrailRenderer trailRenderer
		{
			get
			{
				return _trailRenderer ?? ( _trailRenderer = this.GetComponent<TrailRenderer>( ) );
			}
		}

		private ParticleSystem _particleSystem;
		protected ParticleSystem particleSystem
		{
			get
			{
				return _particleSystem ?? ( _particleSystem = this.GetComponent<ParticleSystem>( ) );
			}
		}

		private Animator _animator;
		protected Animator animator
		{
			get
			{
				return _animator ?? ( _animator = this.GetComponent<Animator>( ) );
			}
		}


		private Image _image;
		protected Image image
		{
			get
			{
				return _image ?? ( _image = this.GetComponent<Image>( ) );
			}
		}

		private RectTransform _rectTransform;
		public RectTransform rectTransform
		{
			get
			{
				return _rectTransform ?? ( _rectTransform = this.GetComponent<RectTransform>( ) );
			}
		}

		/// <summary>
		/// Ease types passed to the tweens; they keep the enum default unless a subclass assigns
		/// them.
		/// </summary>
		protected iTween.EaseType scaleInEase;
		protected iTween.EaseType scaleOutEase;

		/// <summary>
		/// Scales up to Vector3.one.
		/// </summary>
		public void ScaleIn( float time )
		{
			ScaleIn(time, Vector3.one);
		}

		public void ScaleIn( float time, Vector3 scale )
		{
			// Stops any named ScaleOut tween first so the two tweens do not fight over scale;
			// ScaleOut stops ScaleIn the same way.
			iTween.StopByName(gameObject, "ScaleOut");
            iTween.ScaleTo(gameObject, iTween.Hash("name", "ScaleIn", "scale", scale, "time", time, "easetype", scaleInEase));
        }

        public void ScaleOut( float time )
		{
			iTween.StopByName(gameObject, "ScaleIn");
            iTween.ScaleTo(gameObject, iTween.Hash("name", "ScaleOut", "scale", Vector3.zero, "time", time, "easetype", scaleOutEase));
        }
	}
}
