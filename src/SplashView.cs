/*
 * Shows a splash dialog with a title, two optional info lines and optional buttons, and animates
 * the dialog's scale every frame. Show fills the fields, resets the timer and builds any buttons.
 * Update then grows the dialog toward full size until _ending is set, shrinks it after that, and
 * calls Hide once it is almost invisible. Without buttons, any key or the timeout starts the
 * ending; with buttons, only a click does. Hide deactivates the object and destroys the buttons,
 * and it dispatches the splash's ID through EndSplashScreenSignal only when the SplashScreenData
 * overload of Show was used.
 */
using BE;
using Zalvelix.AudioServices;
using strange.extensions.mediation.impl;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Obsolete("Use SplashScreenServicer instead")]
public class SplashView : View
{
    [SerializeField]
    public Image Dialog;

    [SerializeField]
    public Text Title;

    [SerializeField]
    public Text Info;

    [SerializeField]
    public Text Info2;

    [SerializeField]
    public GameObject ButtonsContainer;

    [SerializeField]
    public GameObject ButtonsPF;

    [SerializeField]
    public Color ButtonTextColor;


    float _age;
    bool _ending;
    /// <summary>
    /// Seconds before a splash without buttons ends by itself. Each Show overwrites it with its
    /// timeBased argument.
    /// </summary>
    float _visibleForSec = 1.6f;
    /// <summary>
    /// The Lerp factor is deltaTime times this value, so at 1 and 60 fps the scale closes about
    /// 1.7% of the remaining gap each frame.
    /// </summary>
    public float ScaleLerp = 1f;

    /// <summary>
    /// Only the SplashScreenData overload of Show sets this, and Hide needs it to know which ID to
    /// dispatch.
    /// </summary>
    SplashScreenData _mostRecentSplashScreenData;

    #region Signals

    [Inject] public EndSplashScreenSignal EndSplashScreenSignal { get; set; }

    #endregion

    #region Services

    [Inject] public AudioService AudioService { get; set; }

    #endregion

    #region Unity Events

    protected void Start()
    {
        // The object starts hidden, and Show activates it again.
        gameObject.SetActive(false);
    }

    void Update()
    {
        _age += Time.deltaTime;

        bool clickedIn = Input.anyKey || (_age > _visibleForSec);
        if (clickedIn == true)
        {
            // When buttons exist, the timeout and key presses are ignored and only OnClickHandler
            // can end the splash.
            if (_buttonGOs == null)
            {
                _ending = true;
            }
        }

        if (_ending == true)
        {
            Dialog.transform.localScale = Vector3.Lerp(Dialog.transform.localScale, Vector3.zero, Time.deltaTime * ScaleLerp);
            // A Lerp toward zero never reaches it exactly, so a small magnitude threshold decides
            // when to hide.
            if (Dialog.transform.localScale.magnitude < 0.001)
            {
                this.Hide();
            }
        }
        else
        {
            Dialog.transform.localScale = Vector3.Lerp(Dialog.transform.localScale, Vector3.one, Time.deltaTime * ScaleLerp);
        }
    }

    #endregion

    #region Hide/show splash screens

    public void Hide()
    {
        gameObject.SetActive(false);
        DestroyButtons();

        if (_mostRecentSplashScreenData != null)
        {
            EndSplashScreenSignal.Dispatch(_mostRecentSplashScreenData.ID);
        }
    }

    internal void Show(SplashScreenData splashScreenData)
    {
        Show(splashScreenData.TitleText, splashScreenData.Info1Str, splashScreenData.Info2Str, splashScreenData.TimeBased, splashScreenData.ButtonData);
        // This is set after the call because the string overload clears it first; in the other
        // order the ID would be lost and Hide would dispatch nothing.
        _mostRecentSplashScreenData = splashScreenData;
    }

    public void Show(string titleText, string info1Str, string info2Str, float timeBased, ButtonData[] buttonData)
    {
        _mostRecentSplashScreenData = null;

        gameObject.transform.localPosition = Vector3.zero;
        // Starting at zero scale lets Update grow the dialog in from nothing.
        Dialog.transform.localScale = Vector3.zero;

        gameObject.SetActive(true);
        _age = 0;

        // A null string hides its field, and a non-null one shows it again.
        if (titleText == null)
        {
            Title.gameObject.SetActive(false);
        }
        else
        {
            Title.text = titleText;
            Title.gameObject.SetActive(true);
        }

        if (info1Str == null)
        {
            Info.gameObject.SetActive(false);
        }
        else
        {
            Info.text = info1Str;
            Info.gameObject.SetActive(true);
        }

        if (info2Str == null)
        {
            Info2.gameObject.SetActive(false);
        }
        else
        {
            Info2.text = info2Str;
            Info2.gameObject.SetActive(true);
        }

        _visibleForSec = timeBased;
        _ending = false;

        if (buttonData != null)
        {
            this.ButtonsContainer.SetActive(true);

            // Removes buttons left from an earlier Show before building the new ones.
            DestroyButtons();
            _buttonGOs = new GameObject[buttonData.Length];
            for (int i = 0; i < buttonData.Length; i++)
            {
                var go = Instantiate(this.ButtonsPF);
                var text = go.GetComponentInChildren<Text>();
                text.text = buttonData[i].ButtonText;
                text.color = ButtonTextColor;
                // The action is copied into a per-iteration local, so each listener closure calls
                // its own button's action rather than one shared through i.
                var call = buttonData[i].CallWhenClicked;
                var button = go.GetComponentInChildren<Button>();
                button.onClick.AddListener(() =>
                {
                    OnClickHandler(call);
                });
                go.transform.SetParent(this.ButtonsContainer.transform);
                // SetParent keeps world scale by default, so local scale is reset to one after
                // parenting.
                go.transform.localScale = Vector3.one;
                _buttonGOs[i] = go;
            }
        }
        else
        {
            this.ButtonsContainer.SetActive(false);
            DestroyButtons();
        }
    }

    public GameObject[] _buttonGOs = null;
    public void DestroyButtons()
    {
        for (int i = 0; (_buttonGOs != null && i < _buttonGOs.Length); i++)
        {
            Destroy(_buttonGOs[i]);
        }
        // Setting the array to null lets Update's timeout and key check end later splashes.
        _buttonGOs = null;
    }
    /// <summary>
    /// A null action still ends the splash and plays the button sound.
    /// </summary>
    private void OnClickHandler(UnityAction call)
    {
        if (call != null)
        {
            call();
        }
        _ending = true;
        this.AudioService.PlayPooledClip("Noise", "BUTTON_PRESS");
    }

    #endregion
}
