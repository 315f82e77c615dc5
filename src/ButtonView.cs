/*
 * Loads a target scene behind a loading scene when a UI button is clicked, then removes the
 * button's own scene and the loading scene. Loaded connects OnClick to the button. OnClick chains
 * the private steps as promises in a fixed order: add the loading scene, add the target scene,
 * wait on a dependency, dispose this scene, then dispose the loading scene. A static flag shared
 * by every instance stops a second transition from starting until the first one finishes or fails.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.Seed.Context.SceneService;
using Zalvelix.Extensions.Services.api;
using Zalvelix.Extensions.Services.Unity;
using RSG;
using strange.extensions.mediation.impl;
using System;

public class ButtonView : View
{
    public string loadingSceneName;
    public string targetScene;
    public DependencyFeatureData HideLoadingScreenWhen;

    [Inject] public ISceneService SceneService { get; set; }
    [Inject] public IDependencyService DependencyService { get; set; }

    [Inject] public AccountService AccountService { get; set; }
    [Inject] public ShowWindowSignal ShowWindowSignal { get; set; }

    public Button button;
    Scene loadingScene;

    /// <summary>
    /// Static, so one running transition blocks all ButtonView instances. AddLoadingScene sets it,
    /// and RemoveLoadingScene or the failure handler in OnClick clears it.
    /// </summary>
    static bool LoadingASceneMutex = false;

    public override void Loaded()
    {
        if (button)
        {
            bool AlreadyHasClickFunction = false;
            // Scans the listeners set in the inspector. Only one that targets this component with
            // the method name OnClick counts, so the runtime listener is not added on top of it.
            for (int i = 0; i < button.onClick.GetPersistentEventCount(); i++)
            {
                UnityEngine.Object Target = button.onClick.GetPersistentTarget(i);
                if (!ReferenceEquals(Target, this))
                    continue;

                string FunctionName = button.onClick.GetPersistentMethodName(i);
                // The assignment inside the condition stores the comparison result, and the loop
                // stops at the first match.
                if (AlreadyHasClickFunction = FunctionName == "OnClick")
                    break;
            }

            if (!AlreadyHasClickFunction)
            {
                // Removing first keeps a repeated Loaded call from registering OnClick twice.
                button.onClick.RemoveListener(OnClick);
                button.onClick.AddListener(OnClick);
            }
        } 

        base.Loaded();
    }

    public void OnClick()
    {
        // Read before AddLoadingScene sets the flag. If the flag was already set, another
        // transition owns it, so the failure handler leaves both the flag and the loading scene
        // alone.
        bool wasLoading = LoadingASceneMutex;
        AddLoadingScene(loadingSceneName)
        .Then(() => AddTargetScene(targetScene))
        .Then(() => WaitForSceneToBeReady())
        .Then(() => RemoveThisScene())
        .Then(() => RemoveLoadingScene())
        .Catch(ex => {
            if (!wasLoading)
            {
                LoadingASceneMutex = false;
                if (loadingScene)
                    SceneService.DisposeScene(loadingScene).CatchAndDone();
            }
            // Rethrown so the rejection keeps flowing to the final handler.
            throw ex;
        })
        .CatchAndDone();
    }

    IPromise AddLoadingScene(string loadingScene)
    {
        if (SceneService == null)
        {
            var ex = new Exception("Scene Service is not availible. cannot load scene.");
            return Promise.Rejected(ex);
        }

        if (LoadingASceneMutex)
        {
            var ex = new Exception("Theres already a scene thats loading.");
            return Promise.Rejected(ex);
        }
        LoadingASceneMutex = true;

        return SceneService.InstantiateScene(loadingScene).Then(scene_load => {
                this.loadingScene = scene_load;

                return Promise.Resolved();
        });
    }

    IPromise AddTargetScene(string targetScene)
    {
        if (SceneService == null)
        {
            var ex = new Exception("Scene Service is not availible. cannot load scene.");
            return Promise.Rejected(ex);
        }

        return SceneService.InstantiateScene(targetScene).Then(_ => {
            return Promise.Resolved();
        });
    }

    IPromise WaitForSceneToBeReady()
    {
        if (DependencyService == null)
            return Promise.Resolved();

        return DependencyService.WaitFor(HideLoadingScreenWhen);
    }

    IPromise RemoveThisScene()
    {
        return SceneService.DisposeScene(gameObject.scene);
    }

    IPromise RemoveLoadingScene()
    {
        var disposeThis = SceneService.DisposeScene(loadingScene);
        // The flag is cleared here when the loading scene is disposed; a failure in the chain
        // clears it in OnClick.
        disposeThis.Then(() => LoadingASceneMutex = false).Done();
        return disposeThis;
    }
}
