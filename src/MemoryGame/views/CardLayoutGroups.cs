/*
 * Places dealt card RectTransforms under a container: the base parents and sizes them and can
 * remove them all, the grid variant leaves sizing to its GridLayoutGroup, and the spiral variant
 * repositions every child each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MemoryGame.views {
	public abstract class CardLayoutGroup : strange.extensions.mediation.impl.View {
		public LayoutGroup LayoutGroup;
		public Vector2 cardSize = new Vector2(100, 100);

		public virtual void AddCard (RectTransform card) {
			card.SetParent (transform);
			card.localScale = Vector3.one;	// while LayoutGroup is off
			card.sizeDelta = cardSize;
		}

		public virtual void ClearCards() {
			// Destroy is deferred to the end of the frame, so unparenting is what lowers
			// childCount and lets this loop end.
			while (transform.childCount > 0) {
				GameObject child = transform.GetChild (0).gameObject;
				child.transform.SetParent (null);	// set null before destroying
				GameObject.Destroy (child);
			}
		}
	}

	[RequireComponent(typeof(GridLayoutGroup))]
	public class GridLayoutMemoryGameView : CardLayoutGroup {
		public override void AddCard (RectTransform card) {
			card.SetParent (transform);	// Auto-centering, let grid layout do it's thing
			card.localScale = Vector3.one;	// while LayoutGroup is off
		}
	}

	public class SpiralLayoutMemoryGameView : CardLayoutGroup {
		public float startOffset = 100;
		public Vector2 cardSpread = new Vector2 (60, 60);
		public float DegreesPerSecond = 10;

		void Update() {
			float radiiSums = 0;
			for (int i = 0; i < transform.childCount; i++) {
				RectTransform r = transform.GetChild(i) as RectTransform;
				// Child i sits at radius startOffset + (i+2)·cardSpread.y and adds
				// asin(cardSpread.x / radius) degrees; with defaults child 0 is at 220 with about
				// 15.8°, child 1 at 280 adding about 12.4°. Min keeps the ratio at most 1 so Asin
				// stays defined.
				Vector2 ratios = new Vector2 (cardSpread.x, (i+2) * cardSpread.y);
				float halfHyp = startOffset + ratios.y;
				float halfBase = Mathf.Min (ratios.x, halfHyp);
				radiiSums += Mathf.Rad2Deg * Mathf.Asin (halfBase/halfHyp);
				r.localPosition =
					Quaternion.Euler(0, 0, radiiSums - DegreesPerSecond * Time.time) *
					Vector3.up * halfHyp;
			}
		}
	}
}
