using strange.extensions.mediation.impl;
using UnityEngine;
using ValraRia.Utilities;

namespace NinjaGame.view
{
	using Object = UnityEngine.Object;

	/// <summary>
	/// Creates combo labels at its own position for combos of two or more, puts them under the
	/// nearest canvas parent and starts them moving with the slasher's anchored velocity. Update
	/// records how far its rect moved since the last frame.
	/// </summary>
	public class ComboUISpawnerNinjaGameView : View
	{
		public GameObject ComboUIPrefab;

		Rigidbody2D _rigid2d;
		Rigidbody2D rigid2d
		{
			get
			{
				// Looked up once and cached. A destroyed component compares equal to null, so it
				// is looked up again.
				if (_rigid2d == null)
				{
					_rigid2d = GetComponentInChildren<Rigidbody2D>();
				}
				return _rigid2d;
			}
		}

		RectTransform _myRect;
		RectTransform myRect
		{
			get
			{
				if (_myRect == null)
				{
					_myRect = GetComponentInChildren<RectTransform>();
				}
				return _myRect;
			}
		}

		Vector2 lastPoint = Vector2.zero;
		Vector2 velocity = Vector2.zero;

		public void SpawnComboUI(int comboCount, NinjaGame.model.ModelSlasherData slasherData)
		{
			if (comboCount < 2)
				return;

			var spawn = Instantiate(ComboUIPrefab, transform.position, Quaternion.identity) as GameObject;
			var ui = spawn.GetComponent<ComboUINinjaGameView>();
			if (ui != null)
			{
				ui.ComboValue = comboCount;
			}
			var root = this.GetComponentInParent<CanvasRenderer>();
			if (root != null)
			{
				// Reparenting can alter the scale, so it is reset to one to keep the label at its
				// prefab size.
				spawn.transform.SetParent(root.transform);
				spawn.transform.localScale = Vector3.one;
			}
			spawn.SetActive(true);
			if (ui != null)
			{
				// The label's rigidbody takes the slasher's velocity, so the label drifts in the
				// direction of the slash.
				ui.rigid.velocity = slasherData.AnchoredVelocity;
			}
		}
		void Update()
		{
			// This is the displacement per frame, not per second.
			velocity = myRect.anchoredPosition - lastPoint;
			lastPoint = myRect.anchoredPosition;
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
