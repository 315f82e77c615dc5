/*
 * A falling, spinning candy on a UI canvas that reports a press to the callback given in Setup. If
 * the press is accepted, it runs the subclass hook, plays a scale animation from AnimCurve, then
 * destroys itself. It also destroys itself once it falls below a local y of -542. Setup must run
 * before any press, since OnPointerDown invokes the stored callback directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace CandyCatch
{
	public class CandyPiece : MonoBehaviour, IPointerDownHandler
	{
		public CandyType Type;
		public float Speed;
		public float RotateSpeed;
		public AnimationCurve AnimCurve;
		public Image image;
		public float ClickAnimationTime = .75f;

		private UnityAction<CandyType, UnityAction<bool>> OnClickAction;
		protected bool canMove = true;
		private bool clicked;

		public void Setup(UnityAction<CandyType, UnityAction<bool>> callBack)
		{
			OnClickAction = callBack;
		}

		void Update()
		{
			if (canMove)
			{
				transform.position += Vector3.down * Speed * Time.deltaTime;
				// RotateSpeed is applied per frame, not per second.
				transform.Rotate(Vector3.back * RotateSpeed);
			}
			if (transform.localPosition.y < -542)
			{
				GameObject.Destroy(this.gameObject);
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			// Only the first press counts. Movement stops at that press whether the mediator
			// accepts it or not.
			if (clicked)
			{
				return;
			}
			clicked = true;
			canMove = false;
			OnClickAction(Type, (bool val) =>
			{
				if (val)
				{
					ObjectClicked();
					StartCoroutine(ClickRoutine());
				}
			});
		}

		IEnumerator ClickRoutine()
		{
			float timer = 0;
			while (timer < ClickAnimationTime)
			{
				// The curve is sampled at progress 0 to 1: with ClickAnimationTime 0.75, at 0.375
				// s it reads the value at 0.5.
				float scale = AnimCurve.Evaluate(timer / ClickAnimationTime);
				this.transform.localScale = new Vector3(scale, scale, scale);
				timer += Time.deltaTime;
				yield return null;
			}

			GameObject.Destroy(this.gameObject);
		}
		
		protected virtual void ObjectClicked()
		{
		}
	}
}
