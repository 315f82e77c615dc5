/*
 * Makes a Canvas poolable by treating its enabled flag as the active state. Activate and
 * Deactivate set that flag. CanActivate and CanDeactivate also require CanToggle, so when
 * CanToggle is false both return false. Each access first passes the canvas field through
 * RequireComponent.
 */
namespace Zalvelix.ZalneZo.Behaviours
{
	using UnityEngine;
	using ValraRia.API;
	using ValraRia.Events;
	using ValraRia.Utilities;

	public class PoolableCanvas : MonoBehaviour, IPoolable
	{
		public bool CanToggle = true;
		public Canvas canvas;
		[SerializeField]
		IPoolableEvent m_onActivation = new IPoolableEvent();
		[SerializeField]
		IPoolableEvent m_onDeactivation = new IPoolableEvent();

		public IPool Pool { get; set; }
		public IPoolableEvent OnActivation { get { return m_onActivation; } }
		public IPoolableEvent OnDeactivation { get { return m_onDeactivation; } }
		public bool Active
		{
			get {
				this.RequireComponent(ref canvas);
				return canvas.enabled;
			}
		}

		public bool CanActivate ()
		{ return CanToggle && !Active;}
		public bool CanDeactivate ()
		{ return CanToggle && Active;}
		public void Activate ()
		{ this.RequireComponent(ref canvas); canvas.enabled = true; }
		public void Deactivate ()
		{ this.RequireComponent(ref canvas); canvas.enabled = false; }
		/// <summary>
		/// Destroys only this component, not the GameObject it is on.
		/// </summary>
		public void Destroy ()
		{ Destroy(this);}
	}
}
