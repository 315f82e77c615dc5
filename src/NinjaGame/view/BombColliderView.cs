/*
 * A bomb that responds only to colliders belonging to a slasher. The first hit plays its sound,
 * raises OnBombCollision and passes the trigger upward. Explode marks it as exploded and hands the
 * body to physics, after which later hits are ignored.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;

namespace NinjaGame.view
{
	using Object = UnityEngine.Object;

	public class BombColliderView : View
	{
		public CircleCollider2D collider2d;
		public SpriteRenderer bombImage;
		public Rigidbody2D body;
		public AudioSource AudioSource;
		bool exploded = false;
		[HideInInspector]
		public UnityEvent OnBombCollision = new UnityEvent();
		private GameObject explosionSprite;
		public GameObject ExplosionSprite
		{
			get { return explosionSprite; }
			set { explosionSprite = value; }
		}
		NinjaGame.model.ModelSlasherData slasherData;
		public NinjaGame.model.ModelSlasherData SlasherData
		{
			get { return slasherData; }
			set { slasherData = value; }
		}
		void OnTriggerEnter2D(Collider2D other)
		{
			var player = other.GetComponentInParent<SlasherMovementNinjaGameView>();
			if (player == null)
			{
				return;
			}
			if (exploded)
			{
				return;
			}
			if (AudioSource != null)
			{
				if (AudioSource.clip != null)
				{
					// The audio object is detached first so its sound keeps playing if the bomb is
					// destroyed, and it removes itself once the clip ends.
					AudioSource.transform.SetParent(null);
					AudioSource.Play();
					Destroy(AudioSource.gameObject, AudioSource.clip.length);
				}
			}
			OnBombCollision.Invoke();
			SendMessageUpwards("OnTriggerEnter2D", other);
		}
		public void Explode()
		{
			// IsNull also catches a destroyed GameObject, so a late call does nothing.
			if (ext.Utilities.IsNull(gameObject) || exploded)
				return;
			exploded = true;
			// A non-kinematic body is moved by gravity and forces.
			body.isKinematic = false;
		}
		/// <summary>
		/// DO NOT REMOVE OR RENAME THIS METHOD.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();

			//StrangeIOC context when injected
			if (strange.extensions.context.impl.Context.firstContext != null)
			{
				strange.extensions.context.impl.Context.firstContext.RemoveView(this);
				return;
			}
		}
	}
}
