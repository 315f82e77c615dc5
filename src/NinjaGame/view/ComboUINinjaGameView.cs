using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace NinjaGame.view
{
	using Object = UnityEngine.Object;

	/// <summary>
	/// A floating combo label: text "x&lt;n&gt;" colored by combo size. It is pushed upward at
	/// Start, slowed each frame and faded out, then destroyed.
	/// </summary>
	public class ComboUINinjaGameView : View
	{
		public Text text;
		public Rigidbody2D rigid;
		public CanvasGroup group;
		public float FadeDuration;
		public int MinCombo, MaxCombo;
		public Color MinColor, MaxColor;

		public float VelocityCoarseDampener = 5f;
		public float VelocityFineDampener = 0.5f;
		public int ComboValue
		{
			get
			{
				int i;
				int.TryParse(text.text, out i);
				return i;
			}
			set
			{
				text.text = string.Format("x{0}", value);
				// InverseLerp clamps to 0–1. With MinCombo 2 and MaxCombo 10, a value of 6 gives
				// the colour halfway between, and anything at or above 10 gives MaxColor.
				text.color = Color.Lerp(MinColor, MaxColor, Mathf.InverseLerp(MinCombo, MaxCombo, value));
			}
		}
		void Start()
		{
			rigid.AddForce(Vector2.up * 100f);
		}
		void Update()
		{
			// The speed is first capped at the coarse limit, then reduced by the fine amount each
			// frame until the label stops.
			rigid.velocity = Vector2.ClampMagnitude(rigid.velocity, VelocityCoarseDampener);
			rigid.velocity = Vector2.MoveTowards(rigid.velocity, Vector2.zero, VelocityFineDampener);
			// A FadeDuration of zero destroys the label at once, which also avoids dividing by
			// zero.
			if (FadeDuration == 0f || group.alpha <= 0f)
				Destroy(this.gameObject);
			else
				group.alpha = Mathf.MoveTowards(group.alpha, 0f, Time.deltaTime / FadeDuration);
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
