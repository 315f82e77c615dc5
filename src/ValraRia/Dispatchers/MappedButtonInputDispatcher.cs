/*
 * Lets a named input drive the UI Button on the same GameObject by feeding it synthetic
 * left-button pointer events. Each frame, if the Button exists and is interactable, a down from
 * the input sends OnPointerDown. An up sends OnPointerUp and then OnPointerClick if
 * eligibleForClick is still set afterwards. One PointerEventData is built lazily from the current
 * EventSystem and reused for every call.
 */
using UnityEngine;
using UnityEngine.UI;
using ValraRia.Events;
using ValraRia.Utilities;
using ValraRia.Models;
using UnityEngine.EventSystems;
using Button = UnityEngine.UI.Button;

namespace ValraRia.Dispatchers
{
    [AddComponentMenu("ValraRia/Dispatchers/MonoBehaviour/Mapped Button Input")]
    [RequireComponent(typeof(Button))]
    public class MappedButtonInputDispatcher : MonoBehaviour
    {
        /// <summary>
        /// The input whose TryDown and TryUp results are mapped onto the Button's pointer handlers.
        /// </summary>
        public NamedInputData mappedInputButton;
        PointerEventData m_fauxEventData;

        Button m_mappedButton;
        
        /// <summary>
        /// Built once and then cached. When no EventSystem exists, it logs an error and returns
        /// null, and the next access tries again.
        /// </summary>
        PointerEventData eventData {
            get {
                if (m_fauxEventData != null) {
                    return m_fauxEventData;
                }

                var eventSytem = EventSystem.current;

                if (!eventSytem) {
                    Debug.LogError("no active EventSystem in the scene, Mapped Button Input Dispatcher (and buttons in general) needs an EventSystem to work", this);
                    m_fauxEventData = null;
                    return null;
                }

                m_fauxEventData = new PointerEventData(eventSytem);
                m_fauxEventData.button = PointerEventData.InputButton.Left;

                return m_fauxEventData;
            }
        }

        Button mappedButton { get { return this.GetComponent(ref m_mappedButton); } }

        void Update()
        {
            if (mappedButton == null) {
                return;
            }

            // A non-interactable Button receives no synthetic events at all, matching how real
            // pointer input treats it.
            if (!mappedButton.interactable) {
                return;
            }

            // The down and up checks are independent, so both can fire in the same frame.
            if (mappedInputButton.TryDown()) {
                mappedButton.OnPointerDown(eventData);
            }

            if (mappedInputButton.TryUp()) {
                // The flag is set before OnPointerUp and read after it. A handler that clears the
                // flag during OnPointerUp therefore suppresses the click.
                eventData.eligibleForClick = true;
                mappedButton.OnPointerUp(eventData);
                if (eventData.eligibleForClick)
                {
                    mappedButton.OnPointerClick(eventData);
                }
            }
        }
    }
}
