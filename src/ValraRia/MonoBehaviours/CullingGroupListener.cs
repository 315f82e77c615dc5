/*
 * Component that registers itself with a CullingGroupData asset while enabled and relays the
 * culling events it receives as UnityEvents. OnEnable and OnDisable call AddSphere and
 * RemoveSphere, while hierarchy and transform changes call UpdateSphere. WhenStateChanges raises
 * the visibility events, plus a distance-band event when the band differs from the last one seen.
 */
using UnityEngine;
using ValraRia.API;
using ValraRia.Events;
using ValraRia.Models;

namespace ValraRia.MonoBehaviours {
    [AddComponentMenu("ValraRia/Behaviours/Culling Group")]

    public class CullingGroupListener : MonoBehaviour, ICullingGroupListener
    {
        public CullingGroupData CullingGroup;

        public float radius;
        /// <summary>
        /// Starts at -1 so the first event reports its band, which Unity gives as 0 or more.
        /// </summary>
        protected int currentBand = -1;

        public IntEvent OnDistanceBandChange = new IntEvent();
        public ActionEvent OnVisible = new ActionEvent();
        public ActionEvent OnInvisible = new ActionEvent();

        public virtual BoundingSphere BoundingSphere {
            get {
                // Built fresh on each read from the current position and radius; the transform's
                // scale is not applied.
                return new BoundingSphere(transform.position, radius);
            }
        }

        public virtual void WhenStateChanges(CullingGroupEvent sphere) {

            if (sphere.hasBecomeVisible) {
                OnVisible.Invoke();
            }

            if (sphere.hasBecomeInvisible) {
                OnInvisible.Invoke();
            }

            if (sphere.currentDistance != currentBand) {
                OnDistanceBandChange.Invoke(sphere.currentDistance);
            }

            currentBand = sphere.currentDistance;
        }

        protected virtual void OnEnable() {
            if (!CullingGroup) {
                return;
            }

            CullingGroup.AddSphere(this);
        }

        protected virtual void OnDisable() {
            if (!CullingGroup) {
                return;
            }

            CullingGroup.RemoveSphere(this);
        }

        protected virtual void OnTransformParentChanged() {
            if (!CullingGroup) {
                return;
            }

            CullingGroup.UpdateSphere(this);
        }

        protected virtual void OnTransformChildrenChanged() {
            if (!CullingGroup) {
                return;
            }

            CullingGroup.UpdateSphere(this);
        }

        protected virtual void Update() {
            // hasChanged is a Transform flag that other scripts may also read or clear; here it is
            // cleared only after UpdateSphere runs, and left set when no CullingGroup is assigned.
            if (!transform.hasChanged) {
                return;
            }

            if (!CullingGroup) {
                return;
            }

            CullingGroup.UpdateSphere(this);

            transform.hasChanged = false;
        }
    }
}
