/*
 * Tests the window system and its neighbours through the signals and services bound in the running
 * context. Covered are showing and hiding windows by name, filling and dismissing dialogs, audio
 * channels with volume and mute kept across a restart, the music toggle, and theme sprite
 * swapping. Lobby starts the program, after TestWorld.Fresh unless told otherwise, and runs 4 s of
 * game time. Get resolves bindings from the SeedContextView's injection binder, so it needs a
 * context in the scene. Commands run through Host.Program.Execute with their output discarded.
 */
using System.IO;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalvelix.AudioServices;
using Zalvelix.Extensions.Context;
using Zalvelix.Seed.Context;

/// <summary>Windows by name, dialogs, the audio service and its music toggle, theme swapping.</summary>
public class WindowsTests
{
    /// <summary>From a fresh start (PlayerPrefs and back ends cleared) to the lobby's ready context.</summary>
    static void Lobby(bool fresh = true)
    {
        if (fresh) TestWorld.Fresh();
        Host.Program.Start();
        Run("wait 4");
    }

    static void Run(params string[] lines) { foreach (var line in lines) Host.Program.Execute(line, TextWriter.Null); }
    /// <summary>
    /// Resolves from the running context's InjectionBinder; called before any SeedContextView
    /// exists, the context lookup fails.
    /// </summary>
    static T Get<T>() => ((StandardContext)Object.FindObjectOfType<SeedContextView>().context).InjectionBinder.GetInstance<T>();
    /// <summary>
    /// Reads IsShowing from the WindowView on the object found by name or path.
    /// </summary>
    static bool Showing(string name) => Host.Program.Find(name).GetComponent<WindowView>().IsShowing;
    static AudioSource Music => Host.Program.Find("MusicStatic").GetComponent<AudioSource>();

    [Fact]
    public void AWindowIsShownAndHiddenByNameByItsButtonAndClosedByEscape()
    {
        Lobby();
        Get<ShowWindowSignal>().Dispatch("SettingsWindow");
        Assert.True(Showing("SettingsWindow"));
        // The short waits let the key press land on a frame after the window opened.
        Run("wait 0.1", "key Escape", "wait 0.1");
        Assert.False(Showing("SettingsWindow"));

        Run("click OpenStoreButton");
        Assert.True(Showing("StoreWindow"));
        Get<HideWindowSignal>().Dispatch("StoreWindow");
        Assert.False(Showing("StoreWindow"));
    }

    [Fact]
    public void OnlyTheWindowOfThatExactNameSwitchesAndAnUnknownNameChangesNothing()
    {
        Lobby();
        // The registered windows, compared as the set showing before and after the dispatches.
        var windows = Get<GameSettings>().Windows;
        var showing = windows.FindAll(w => w.IsShowing);
        // Names match case-sensitively, so the lower-case name opens nothing, and an unknown name
        // is ignored by both show and hide.
        Get<ShowWindowSignal>().Dispatch("settingswindow");
        Get<ShowWindowSignal>().Dispatch("NoSuchWindow");
        Get<HideWindowSignal>().Dispatch("NoSuchWindow");
        Assert.Equal(showing, windows.FindAll(w => w.IsShowing));
    }

    /// <summary>
    /// A bare view and a mediator that counts OnShow calls, bound together below.
    /// </summary>
    public class QueuedWindowView : WindowView { }
    public class QueuedWindowMediator : WindowMediator
    {
        public int Shown;
        public override void OnShow() => Shown++;
    }

    [Fact]
    public void OnShowWaitsForTheMediatorToRegister()
    {
        Lobby();
        ((StandardContext)Object.FindObjectOfType<SeedContextView>().context).MediationBinder.Bind<QueuedWindowView>().To<QueuedWindowMediator>();
        // Root and content start inactive, so the mediator is not created when the window is
        // shown.
        var go = new GameObject("QueuedWindow");
        go.SetActive(false);
        var view = go.AddComponent<QueuedWindowView>();
        view.InnerContent = new GameObject("Content");
        view.InnerContent.transform.SetParent(go.transform);
        view.InnerContent.SetActive(false);
        go.transform.SetParent(Object.FindObjectOfType<SeedContextView>().transform);
        // Registered in Windows so ShowWindowSignal can find it by the object's name.
        Get<GameSettings>().Windows.Add(view);

        Get<ShowWindowSignal>().Dispatch("QueuedWindow"); // shows the content; the root (and its mediator) still sleeps
        Assert.True(view.IsShowing);
        Assert.Null(go.GetComponent<QueuedWindowMediator>());
        // Activating the root creates the mediator, which runs the pending OnShow exactly once.
        go.SetActive(true);
        Assert.Equal(1, go.GetComponent<QueuedWindowMediator>().Shown);
    }

    [Fact]
    public void DialogsAreFilledShownMovedAndDismissed()
    {
        Lobby();
        Get<ShowDialogSignal>().Dispatch("DialogWindow", new WindowData { HeaderText = "Hello", MessageBody = "A message" });
        Assert.True(Showing("DialogWindow"));
        Assert.Equal("A message", Host.Program.Find("DialogWindow/Content/Message").GetComponent<Text>().text);

        Get<ShowModalDialogSignal>().Dispatch("ModalDialogWindow", new WindowData { HeaderText = "Wait", IsModel = true });
        Assert.Equal("Wait", Host.Program.Find("ModalDialogWindow/Content/Header").GetComponent<Text>().text);
        // IsModel switches on the Modal child.
        Assert.True(Host.Program.Find("ModalDialogWindow/Content/Modal").activeSelf);

        var slider = Host.Program.Find("ProgressSlider").GetComponent<Slider>();
        slider.value = 0.7f;
        Get<ShowProgressDialogSignal>().Dispatch("ProgressWindow", new WindowData { HeaderText = "Loading", ShowProgress = true });
        // Showing a progress dialog resets the slider to zero.
        Assert.Equal(0f, slider.value);
        Get<ProgressDialogUpdateSignal>().Dispatch("ProgressWindow", 0.5f);
        // An update for another window name leaves the progress slider alone.
        Get<ProgressDialogUpdateSignal>().Dispatch("DialogWindow", 0.9f);
        Assert.Equal(0.5f, slider.value);

        Run("click DialogWindow/Content/DismissButton");
        Assert.False(Showing("DialogWindow"));
        Get<ShowDialogSignal>().Dispatch("DialogWindow", new WindowData { MessageBody = "Again" });
        Assert.True(Showing("DialogWindow"));
    }

    [Fact]
    public void ClipsPlayOnTheirChannelWithItsVolumeAndMute()
    {
        Lobby();
        var audio = Get<IAudioService>();
        Assert.True(Music.isPlaying); // the main menu's LOBBY_MUSIC
        Assert.Equal("LOBBY_MUSIC", Music.clip.name);
        audio.SetVolume("Music", 0.5f);
        audio.SetMute("Music", true);
        Run("wait 0.1");
        // After a frame the music source takes the channel's volume and mute.
        Assert.InRange(Music.volume, 0.45f, 0.55f);
        Assert.True(Music.mute);

        var press = Get<IPooledAudioService>().PlayPooledClip("Noise", "BUTTON_PRESS");
        Run("wait 0.1");
        Assert.True(press.isPlaying);
        // Muting Music does not mute the Noise channel.
        Assert.False(press.mute);
        // An unknown clip or an unknown channel returns null instead of a source.
        Assert.Null(Get<IPooledAudioService>().PlayPooledClip("Noise", "NO_SUCH_CLIP"));
        Assert.Null(Get<IPooledAudioService>().PlayPooledClip("NoSuchChannel", "BUTTON_PRESS"));
    }

    [Fact]
    public void VolumeAndMuteOutliveARestart()
    {
        Lobby();
        Get<IAudioService>().SetVolume("Music", 0.25f);
        Get<IAudioService>().SetMute("Music", true);
        Get<IAudioService>().SetVolume(0.4f);
        Get<IAudioService>().SetMute(true);
        // Restarts without clearing, so the stored audio settings are loaded back.
        Lobby(fresh: false);
        // The master volume and mute are applied to AudioListener.
        Assert.Equal((0.4f, true), (AudioListener.volume, AudioListener.pause)); // the master volume and mute too
        Assert.Equal(0.25f, Get<IAudioService>().GetVolume("Music"));
        Assert.True(Get<IAudioService>().GetMute("Music"));
        Assert.True(Host.Program.Find("MusicToggle").GetComponent<Toggle>().isOn);
        Assert.True(Music.mute);
    }

    [Fact]
    public void TheMusicToggleMutesItsChannelAndFollowsIt()
    {
        Lobby();
        var toggle = Host.Program.Find("MusicToggle").GetComponent<Toggle>();
        // Off means the Music channel starts unmuted.
        Assert.False(toggle.isOn);
        Run("click MusicToggle");
        Assert.True(Get<IAudioService>().GetMute("Music"));
        Assert.True(Music.mute);
        Get<IAudioService>().SetMute("Music", false);
        // The toggle follows the Music channel's mute only; muting Noise leaves it unchanged.
        Assert.False(toggle.isOn);
        Get<IAudioService>().SetMute("Noise", true);
        Assert.False(toggle.isOn);
    }

    [Fact]
    public void ACheckerAppliesTheBoundThemeToItsImage()
    {
        // Builds its own minimal scene instead of the lobby.
        TestWorld.Fresh();
        var theme = ScriptableObject.CreateInstance<SlotGameTheme>();
        theme.ThemeName = "Night";
        // The theme maps "bg" to the Night sprite that the checker should apply.
        theme.spriteMap.Add("bg", Resources.Load<Sprite>("Night/bg"));
        Image image = null;
        PlayerLoop.Build(() =>
        {
            var root = new GameObject("Context");
            root.AddComponent<SeedContextView>();
            // The theme is injected under the name "SlotGameTheme".
            Host.Scenes.Inject(root.AddComponent<InspectorContextPlugin>(), "SlotGameTheme", theme);
            var go = Host.Scenes.Child(root, "Background");
            image = go.AddComponent<Image>();
            image.sprite = Resources.Load<Sprite>("Day/bg");
            go.AddComponent<SpriteSwapCheck>().reference.Path = "Assets/#!/Packages/_Themes/Day/{bg.png";
        });
        PlayerLoop.Run(0.1f);
        // After one short run the image shows the theme's sprite and the checker has removed
        // itself.
        Assert.Same(theme.spriteMap["bg"], image.sprite);
        Assert.Null(image.GetComponent<SpriteSwapCheck>());
    }
}
