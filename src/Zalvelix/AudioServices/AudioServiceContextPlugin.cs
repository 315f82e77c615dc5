/*
 * Makes one scene AudioService available to injection and plays configured clips at launch.
 * BindComponents rejects its promise when the service reference is missing or destroyed; otherwise
 * it binds the same instance under its concrete type and each of its six audio interfaces.
 * UnbindComponents removes those seven bindings. Launch then walks the static, pooled and queued
 * clip lists in that order and starts each entry through the service.
 */
using UnityEngine;
using UnityEngine.Events;
using ValraRia.Extensions;
using ValraRia.Utilities;
using ValraRia.Events;
using ValraRia.Attributes;
using ValraRia.Collections;
using Zalvelix.Extensions.Services.Unity;
using Zalvelix.Seed.Context;
using strange.extensions.context.impl;
using RSG;
using ValraRia.Targets;
using ValraRia.Demystify;

namespace Zalvelix.AudioServices
{
	public class AudioServiceContextPlugin : ContextPlugin
	{
        [System.Serializable]
        public class ClipsToPlayOnStart
        {
            public ClipPlayData[] staticClipsToPlay;
            public ClipPlayData[] pooledClipsToPlay;
            public ClipPlayData[] queuedClipsToPlay;

            /// <summary>
            /// Static entries on one channel replace each other, so only the last static entry per
            /// channel keeps playing, while pooled entries each get their own source.
            /// </summary>
            public void Start(AudioService service)
            {
                for(int i = 0; i < staticClipsToPlay.Length; i++)
                {
                    var clipData = staticClipsToPlay[i];
                    service.PlayStaticClip(clipData.channelId, clipData.clipID);
                }

                for (int i = 0; i < pooledClipsToPlay.Length; i++)
                {
                    var clipData = pooledClipsToPlay[i];
                    service.PlayPooledClip(clipData.channelId, clipData.clipID);
                }

                for (int i = 0; i < queuedClipsToPlay.Length; i++)
                {
                    var clipData = queuedClipsToPlay[i];
                    // Every queued entry is enqueued; the queue is started only when that
                    // channel's queue source does not report playing, otherwise the clip just
                    // waits in line.
                    service.EnqueueClip(clipData.channelId, clipData.clipID);

                    if (!service.IsClipQueuePlaying(clipData.channelId))
                    {
                        service.PlayClipQueue(clipData.channelId);
                    }
                }
            }
        }

        [System.Serializable]
        public class ClipPlayData
        {
            /// <summary>
            /// These ids must match keys in the service's channel dictionary and clip asset;
            /// entries that match nothing are skipped without error.
            /// </summary>
            public string channelId;
            public string clipID;
        }

        [SerializeField]
        public AudioService audioService;
        [SerializeField]
        public ClipsToPlayOnStart clipsToPlayOnLaunch;

        public override IPromise BindComponents(StandardContext ctx)
        {
            var promise = new Promise();

            if (!audioService)
            {
                // Unity's null check also catches a destroyed component, so the context sees a
                // rejected promise instead of a bound null.
                promise.Reject(new System.NullReferenceException("AudioService was null or destroys before binding"));
                return promise;
            }

            ctx.InjectionBinder.Bind<AudioService>().ToValue(audioService);

            ctx.InjectionBinder.Bind<IAudioService>().ToValue(audioService);

            ctx.InjectionBinder.Bind<IStaticAudioService>().ToValue(audioService);

            ctx.InjectionBinder.Bind<IPooledAudioService>().ToValue(audioService);

            ctx.InjectionBinder.Bind<IQueuedAudioService>().ToValue(audioService);

            ctx.InjectionBinder.Bind<IAudioData>().ToValue(audioService);

            ctx.InjectionBinder.Bind<IAudioChannel>().ToValue(audioService);

            // Resolved synchronously, because all bindings are complete by this point.
            promise.Resolve();
            return promise;
        }

        public override void UnbindComponents(StandardContext ctx)
        {
            ctx.InjectionBinder.Unbind<AudioService>();

            ctx.InjectionBinder.Unbind<IAudioService>();

            ctx.InjectionBinder.Unbind<IStaticAudioService>();

            ctx.InjectionBinder.Unbind<IPooledAudioService>();

            ctx.InjectionBinder.Unbind<IQueuedAudioService>();

            ctx.InjectionBinder.Unbind<IAudioData>();

            ctx.InjectionBinder.Unbind<IAudioChannel>();

            base.UnbindComponents(ctx);
        }

        public override void Launch(StandardContext ctx)
        {
            // Runs at launch, after BindComponents has bound the same service.
            clipsToPlayOnLaunch.Start(audioService);
            base.Launch(ctx);
        }
    }
}
