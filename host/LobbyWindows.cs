// The Lobby scene's window service, dialogs, audio service data and music toggle.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.AudioServices;
using Zalvelix.Extensions.Context;
using Zalvelix.ZalneZo.Views;

namespace Host
{
    public static partial class Scenes
    {
        static partial void LobbyWindows(GameObject root, InspectorContextPlugin inspector)
        {

            // Buttons anywhere open and close windows by name through the window service.
            var service = Child(root, "WindowService").AddComponent<WindowServiceAPIView>();
            service.StoreButton = Child(service.gameObject, "OpenStoreButton").AddComponent<Button>();
            service.StoreButton.onClick.AddPersistentListener(service, "OpenWindow", "StoreWindow");

            // The three dialogs: hidden content under an active root, as the other windows.
            Dialog<DialogWindowView>(root, "DialogWindow", service);
            var modal = Dialog<ModalDialogWindowView>(root, "ModalDialogWindow", service);
            modal.ModalGameObject = Child(modal.InnerContent, "Modal");
            modal.ModalGameObject.SetActive(false);
            // The progress dialog is a dialog with a progress part (ShowDialogCommand fills both views).
            var progressDialog = Dialog<DialogWindowView>(root, "ProgressWindow", service);
            var progress = progressDialog.gameObject.AddComponent<ProgressWindowView>();
            progress.InnerContent = progressDialog.InnerContent;
            (progress.HeaderText, progress.MessageBodyText, progress.DismissButton) = (progressDialog.HeaderText, progressDialog.MessageBodyText, progressDialog.DismissButton);
            progress.ProgressSlider = Child(progress.InnerContent, "ProgressSlider").AddComponent<Slider>();

            // Audio: the clips the lobby plays.
            Audio(root.GetComponent<AudioServiceContextPlugin>().audioService, ("LOBBY_MUSIC", 60, true), ("BUTTON_PRESS", 1, false), ("SLOTS_START", 2, false));

            // The music toggle (on = muted); login's part may move it into a window (the top bar).
            var toggle = Child(root, "MusicToggle").AddComponent<MusicToggleView>();
            toggle.muteToggle = toggle.gameObject.AddComponent<Toggle>();
        }

        /// <summary>An audio service's data: the channels with their sources, the given clips (blank), the stored preferences.</summary>
        static void Audio(AudioService audio, params (string id, int seconds, bool loop)[] clipList)
        {
            var channels = ScriptableObject.CreateInstance<AudioServiceChannelData>();
            var clips = ScriptableObject.CreateInstance<AudioServiceAudioData>();
            var preferences = ScriptableObject.CreateInstance<AudioServicePreferencesData>();
            var channelMap = Get<AudioServiceChannelData.AudioChannelDictionary>(channels, "AudioChannels");
            var sources = Get<AudioService.ChannelSourceDictionary>(audio, "m_sourceChannels");
            foreach (var id in new[] { "Music", "Noise", "Crowd" })
            {
                var channel = new AudioChannelData { ChannelVolume = 1 };
                channelMap.Add(id, channel);
                foreach (var key in new[] { id + "_Volume", id + "_Mute" })
                {
                    var preference = new AudioServicePreferencesData.AudioPreference();
                    Set(preference, "m_defaultValue", key.EndsWith("_Volume") ? 1f : 0f);
                    preferences.audioPreferences.Add(key, preference);
                }
                if (id == "Crowd") continue; // nothing plays on it; the settings window mutes it
                var source = new AudioService.ChannelSource();
                Set(source, "m_staticAudiosource", Child(audio.gameObject, id + "Static").AddComponent<AudioSource>());
                Set(source, "m_queueAudiosource", Child(audio.gameObject, id + "Queue").AddComponent<AudioSource>());
                sources.Add(id, source);
            }
            var clipMap = Get<AudioServiceAudioData.AudioClipDictionary>(clips, "audioClipData");
            foreach (var (id, seconds, loop) in clipList)
            {
                var clip = new AudioClipSettings { loop = loop };
                Set(clip, "audio", new[] { AudioClip.Create(id, seconds * 44100, 2, 44100, false) });
                clipMap.Add(id, clip);
            }
            // The asset is enabled with its data in place (CreateInstance enabled it while it was empty).
            typeof(AudioServicePreferencesData).GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(preferences, null);
            Set(audio, "m_channels", channels);
            Set(audio, "m_audioClips", clips);
            Set(audio, "m_audioPreferences", preferences);
            Set(audio, "m_audioPoolTransform", Child(audio.gameObject, "Pool").transform);
        }

        /// <summary>A dialog window: header, message and a dismiss button that closes it through the window service.</summary>
        static T Dialog<T>(GameObject root, string name, WindowServiceAPIView service) where T : WindowView
        {
            var view = Child(root, name).AddComponent<T>();
            view.InnerContent = Child(view.gameObject, "Content");
            view.InnerContent.SetActive(false);
            var dismiss = Child(view.InnerContent, "DismissButton").AddComponent<Button>();
            dismiss.onClick.AddPersistentListener(service, "CloseWindow", name);
            if (view is DialogWindowView dialog)
                (dialog.HeaderText, dialog.MessageBodyText, dialog.DismissButton) = (Child(view.InnerContent, "Header").AddComponent<Text>(), Child(view.InnerContent, "Message").AddComponent<Text>(), dismiss);
            if (view is ModalDialogWindowView modal)
                (modal.HeaderText, modal.MessageBodyText, modal.DismissButton) = (Child(view.InnerContent, "Header").AddComponent<Text>(), Child(view.InnerContent, "Message").AddComponent<Text>(), dismiss);
            return view;
        }
    }
}
