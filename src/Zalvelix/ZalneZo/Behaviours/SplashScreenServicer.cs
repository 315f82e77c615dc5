/*
 * Shows splash dialogs on a canvas with a tint, a title, two info texts and a row of pooled
 * buttons, scaling the dialog open and shut. Display shows one SplashScreenData, while
 * DisplayFlaggedScreens walks splashScreens in order and shows each entry whose Show flag is set.
 * Both routines start through the same handle field, and the scale animation runs through
 * interpHandle. A screen stays up until its Show flag goes false, through the dismiss button, a
 * splash button, CloseSplashScreen or its auto-close timer, or until CloseAll is called. Then the
 * dialog closes and OnSplashesClosed fires. The routines share current, screenLerp and the input
 * and close-all flags.
 */
namespace Zalvelix.ZalneZo.Behaviours
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Zalvelix.ZalneZo.Models;
    using ValraRia.API;
    using ValraRia.Collections;
    using ValraRia.Events;
    using ValraRia.Utilities;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using Random = UnityEngine.Random;

    public class SplashScreenServicer : MonoBehaviour
    {
        /// <summary>
        /// Wired in Awake to the parameterless CloseSplashScreen, so it closes only while input is
        /// being listened for.
        /// </summary>
        public Button DismissButon;
        public Image dialog;
        public TMP_Text title;
        public TMP_Text info;
        public TMP_Text info2;
        public GameObject buttonPrefab;
        public Color buttonTextColor;
        public Transform buttonsContainer;

        [SerializeField]
        private Canvas canvas;

        [System.Serializable]
        public class SplashList : WoofList<SplashScreenData>
        {
            public SplashList() : this(drawSelection: false) { }
            public SplashList(bool drawSelection) : base(drawSelection) { }

            public override bool CanAcceptDragAndDrop(UnityEngine.Object[] references)
            {
                return (references != null && references.Any(obj => obj as SplashScreenData));
            }

            public override void AddByDragAndDrop(UnityEngine.Object[] references)
            {
                if (references == null)
                {
                    return;
                }
                // Null or destroyed objects and other types are dropped; the rest are appended in
                // drop order, duplicates included.
                var validReferences = references.Where(obj => obj && obj as SplashScreenData).Select(obj => (SplashScreenData)obj);
                this.m_list.AddRange(validReferences);
            }
        }

        private class SplashButton
        {
            public Button button;
            public TMP_Text buttonText;

            private GameObject instance;

            public SplashButton(GameObject prefab, Transform parent, Color buttonTextColor)
            {
                instance = (GameObject)UnityEngine.Object.Instantiate(prefab, parent);
                buttonText = instance.GetComponentInChildren<TMP_Text>();
                button = instance.GetComponentInChildren<Button>();

                if (buttonText)
                {
                    buttonText.color = buttonTextColor;
                }

                instance.transform.localScale = Vector3.one;
            }

            public bool Active => instance.activeSelf;

            public void LoadButtonData(ButtonData data, UnityEngine.Events.UnityAction whenButtonClicked)
            {
                if (buttonText)
                {
                    buttonText.text = data.ButtonText;
                }

                if (button)
                {
                    // Clears runtime listeners left from the last splash that used this pooled
                    // button; inspector-set persistent listeners are not removed by this call.
                    button.onClick.RemoveAllListeners();

                    if (data.CallWhenClicked != null)
                    {
                        button.onClick.AddListener(data.CallWhenClicked);
                    }

                    if (whenButtonClicked != null)
                    {
                        button.onClick.AddListener(whenButtonClicked);
                    }
                }

                instance.SetActive(true);
            }

            public void UnloadButtonData()
            {
                if (button)
                {
                    button.onClick.RemoveAllListeners();
                }

                if (buttonText)
                {
                    buttonText.text = string.Empty;
                }

                instance.SetActive(false);
            }
        }

        /// <summary>
        /// Grows to the largest button count any splash has needed and never shrinks; index i
        /// always reuses the same instance.
        /// </summary>
        private List<SplashButton> buttonPool = new List<SplashButton>();
        public SplashList splashScreens;

        public ActionEvent OnSplashesClosed;

        private SplashScreenData current;
        /// <summary>
        /// Dialog openness from 0 (closeScale) to 1 (openScale), kept between splashes so the next
        /// animation starts from wherever the last one stopped.
        /// </summary>
        private float screenLerp;
        /// <summary>
        /// Gates non-forced closes; set from the splash's interactable flag while it is displayed
        /// and cleared before the close animation, so clicks during closing do nothing.
        /// </summary>
        private bool listenForInput;
        /// <summary>
        /// Polled by the display loops; each routine resets it when it starts, so a CloseAll issued
        /// earlier does not cut the next display.
        /// </summary>
        private bool closeAllScreens;

        private Coroutine handle;
        private Coroutine interpHandle;

        private void Awake()
        {
            this.GetComponent(ref canvas);
            DismissButon.onClick.RemoveAllListeners();
            DismissButon.onClick.AddListener(CloseSplashScreen);
        }

        public void Display(SplashScreenData splash)
        {
            if (!splash)
            {
                return;
            }

            this.RestartCoroutine(OpenSpecificSplashRoutine(splash), ref handle);
        }

        public void DisplayFlaggedScreens()
        {
            // A single splash that is showing closes by itself; restarting the shared handle would cut it.
            if (current && !AnySplashesInQueue) return;
            this.RestartCoroutine(DisplayFlaggedScreensRoutine(), ref handle);
        }

        public bool AnySplashesInQueue
        {
            get
            {
                for (int i = 0; i < splashScreens.Count; ++i)
                {
                    var splash = splashScreens[i];
                    if (!splash) continue;
                    if (splash.Show) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Clearing Show does not close anything itself; the running routine sees it on its next
        /// frame and starts the close animation.
        /// </summary>
        public void CloseSplashScreen(bool forceClose)
        {
            if (!forceClose && !listenForInput)
            {
                return;
            }

            if (!current)
            {
                return;
            }
            current.Show = false;
        }

        public void CloseSplashScreen()
        {
            this.CloseSplashScreen(false);
        }

        public void CloseAll()
        {
            // Only a flag: the shown screen ends on the next frame, and
            // DisplayFlaggedScreensRoutine clears Show on the remaining flagged entries without
            // showing them.
            closeAllScreens = true;
        }

        private IEnumerator OpenSpecificSplashRoutine(SplashScreenData splash)
        {
            // Show is set here so the wait loop below keeps the screen up; clearing it later is
            // what ends the display.
            splash.Show = true;
            closeAllScreens = false;

            if (splash.animationDelay > float.Epsilon)
            {
                yield return new WaitForSeconds(splash.animationDelay);
            }

            if (current != null)
            {
                // The splash being replaced gets its closed event without a close animation.
                current.OnSplashClosed.Invoke();
            }

            float splashAge = 0;

            current = splash;
            dialog.color = current.Tint;
            title.text      = current.Title;
            info.text       = current.Info1;
            info2.text      = current.Info2;
            LoadButtonData(current.buttons);
            listenForInput = current.interactable;

            if (canvas) canvas.enabled = true;

            this.RestartCoroutine(InterpolateRoutine(current, 1f, current.OnSplashOpened), ref interpHandle);
            // Yielding a Coroutine waits for it to finish, so the loop below starts only once the
            // dialog is fully open and OnSplashOpened has run.
            yield return interpHandle;

            while (current.Show && !closeAllScreens)
            {
                if (current.autoClose)
                {
                    splashAge += Time.deltaTime;
                    // With autoCloseDelay 3 and 0.02 s frames, Show turns false on about the 150th
                    // frame; the &= keeps a manual close from being undone.
                    current.Show &= splashAge < current.autoCloseDelay;
                }
                yield return null;
            }

            listenForInput = false;
            this.RestartCoroutine(InterpolateRoutine(current, 0f, current.OnSplashClosed), ref interpHandle);
            yield return interpHandle;

            if (canvas) canvas.enabled = false;
            OnSplashesClosed.Invoke();

            // Cleared so DisplayFlaggedScreens no longer sees a splash as showing.
            current = null;
        }

        private IEnumerator DisplayFlaggedScreensRoutine()
        {
            closeAllScreens = false;
            if (canvas) canvas.enabled = true;

            for (int i = 0; i < splashScreens.Count; ++i)
            {
                if (!splashScreens[i].Show) continue;

                // From the second flagged screen on, screenLerp is already 1, so the open
                // interpolation below finishes at once: the content swaps without a scale
                // animation and only the last screen animates closed.
                var previous = current;
                var next = splashScreens[i];

                if(closeAllScreens == false && next.animationDelay > float.Epsilon)
                {
                    yield return new WaitForSeconds(next.animationDelay);
                }

                if (closeAllScreens)
                {
                    next.Show = false;
                    continue;
                }
                else
                {
                    current = next;
                    listenForInput = current.interactable;
                }

                if(previous != null)
                {
                    previous.OnSplashClosed.Invoke();
                }

                float splashAge = 0;

                dialog.color = current.Tint;
                title.text = current.Title;
                info.text = current.Info1;
                info2.text = current.Info2;
                LoadButtonData(current.buttons);

                this.RestartCoroutine(InterpolateRoutine(current, 1f, current.OnSplashOpened), ref interpHandle);
                yield return interpHandle;

                while (current.Show && !closeAllScreens)
                {
                    if (current.autoClose)
                    {
                        splashAge += Time.deltaTime;
                        current.Show &= splashAge < current.autoCloseDelay;
                    }

                    yield return null;
                }

                listenForInput = false;
            }

            // The close animation runs once here, for the screen left in current.
            if (current)
            {
                this.RestartCoroutine(InterpolateRoutine(current, 0f, current.OnSplashClosed), ref interpHandle);
                yield return interpHandle;
            }

            if (canvas) canvas.enabled = false;
            OnSplashesClosed.Invoke();

            current = null;
        }

        /// <summary>
        /// Moves screenLerp toward lerpEnd at 1/duration per second, for example from 0 to 1 over
        /// about 0.5 s when the duration is 0.5, and stops after twice the duration at most. Then
        /// it snaps to lerpEnd and calls OnCompleted; a zero duration skips straight to the snap.
        /// </summary>
        IEnumerator InterpolateRoutine(SplashScreenData splashData, float lerpEnd, ActionEvent OnCompleted = null)
        {
            Vector3 closeState = splashData.closeScale;
            Vector3 openState = splashData.openScale;
            InterpelationType lerpType = splashData.animationMode;
            float duration = splashData.animationDuration;
            float timecap = duration * 2f;

            while (duration > float.Epsilon && Mathf.Abs(screenLerp - lerpEnd) > float.Epsilon && timecap > 0f)
            {
                timecap -= Time.deltaTime;
                screenLerp = Mathf.MoveTowards(screenLerp, lerpEnd, Time.deltaTime / duration);
                dialog.transform.localScale = Interpelation.Interpelate(closeState, openState, screenLerp, lerpType);
                yield return null;
            }

            screenLerp = lerpEnd;
            dialog.transform.localScale = Interpelation.Interpelate(closeState, openState, screenLerp, lerpType);

            OnCompleted?.Invoke();
        }


        private void LoadButtonData(ButtonData[] data)
        {
            for (int i = 0; i < buttonPool.Count; i++)
            {
                var pool = buttonPool[i];
                if (!pool.Active) continue;
                pool.UnloadButtonData();
            }

            // Without a container the pooled buttons stay hidden and no new ones are made.
            if (!buttonsContainer) return;

            if (data == null || data.Length < 1)
            {
                buttonsContainer.gameObject.SetActive(false);
                return;
            }

            for (int i = 0; i < data.Length; i++)
            {
                var info = data[i];
                // For example, three entries with two pooled buttons create one more; pooled
                // buttons past the data length stay inactive from the unload above.
                if (i >= buttonPool.Count)
                {
                    buttonPool.Add(new SplashButton(buttonPrefab, buttonsContainer, buttonTextColor));
                }

                var button = buttonPool[i];
                // Every splash button also requests a non-forced close, which takes effect only
                // while listenForInput is true.
                button.LoadButtonData(info, CloseSplashScreen);
            }

            buttonsContainer.gameObject.SetActive(true);
        }
    }
}
