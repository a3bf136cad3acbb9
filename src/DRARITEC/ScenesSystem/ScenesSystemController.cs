/*
 * Switches scenes by loading an intermediate empty scene and then the target scene, and reports
 * progress through events. Scene entries are looked up in the injected ScenesModelKeeper, which is
 * dereferenced without a null check and so must be set before any lookup. ChangeScene returns an
 * observable that does nothing until subscribed. On subscription it raises SceneStartLoading,
 * starts both loads, and on completion raises SceneEndLoading and emits one Unit. SceneInited and
 * LocationFullyLoaded fire only when other code calls SceneLoaded or OnLocationFullyLoaded.
 */
using System;
using System.Linq;
using UniRx;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRARITEC.ScenesSystem
{
    public class ScenesSystemController : SceneObject, IScenesSystem
    {
        /// <summary>
        /// Must equal the SceneId of an entry in ScenesModelKeeper, or every ChangeScene call ends
        /// with an error.
        /// </summary>
        public SceneId EmptySceneId;

        public event Action<SceneId> SceneStartLoading;

        public event Action<SceneId> SceneEndLoading;

        public event Action<SceneId> SceneInited;

        [Dependency]
        public ScenesModelKeeper ScenesModelKeeper { get; set; }

        /// <summary>
        /// Returns the id of the first entry whose Scene equals the active scene's name, and throws
        /// when no entry matches.
        /// </summary>
        public SceneId GetCurrentSneneId()
        {
            var sceneName = SceneManager.GetActiveScene().name;

            var sceneModel = ScenesModelKeeper.LocationModels.FirstOrDefault(x => x.Scene == sceneName);

            if (sceneModel != null)
            {
                return sceneModel.SceneId;
            }
            
            throw new Exception("Can't find scene id");
        }
        
        public IObservable<Unit> ChangeScene(SceneId sceneId)
        {
            return Observable.Create<Unit>((observer) =>
            {
                // Looked up on every call; a missing empty scene or target logs an error and ends the
                // observable with that error.
                var emptySceneModel =
                    ScenesModelKeeper.LocationModels.FirstOrDefault(x => x.SceneId == EmptySceneId);

                if (emptySceneModel == null)
                {
                    Debug.LogError($"Can't find Empty Scene model with id {EmptySceneId}");
                    observer.OnError(new Exception($"Can't find Empty Scene model with id {EmptySceneId}"));
                    return Disposable.Empty;
                }

                var sceneModel = ScenesModelKeeper.LocationModels.FirstOrDefault(x => x.SceneId == sceneId);

                if (sceneModel == null)
                {
                    Debug.LogError($"Can't find model with id {sceneId}");
                    observer.OnError(new Exception($"Can't find model with id {sceneId}"));
                    return Disposable.Empty;
                }

                // Raised before any load request, carrying the target's id.
                if (SceneStartLoading != null)
                {
                    SceneStartLoading(sceneModel.SceneId);
                }

                // The target's LoadSceneAsync call is evaluated while the chain is built, so both
                // load requests are issued at once. Concat only orders the completion
                // notifications, with the empty scene first.
                SceneManager.LoadSceneAsync(emptySceneModel.Scene)
                    .AsObservable()
                    .Concat(SceneManager.LoadSceneAsync(sceneModel.Scene).AsObservable())
                    .DoOnCompleted(() =>
                    {
                        if (SceneEndLoading != null)
                        {
                            // Receives the requested sceneId, which equals sceneModel.SceneId
                            // because entries were matched by id.
                            SceneEndLoading(sceneId);
                        }
                        observer.OnNext(default(Unit));
                        observer.OnCompleted();
                    })
                    .Subscribe();

                // The inner load subscription is not linked to this disposable, so disposing the
                // returned subscription does not stop the loads or the completion callbacks.
                return Disposable.Empty;
            });
        }

        /// <summary>
        /// Only forwards to SceneInited; this class never calls it itself.
        /// </summary>
        public void SceneLoaded(SceneId sceneId)
        {
            if (SceneInited != null)
            {
                SceneInited(sceneId);
            }
        }

        /// <summary>
        /// Returns null when no entry has this id; otherwise returns the entry's SceneBundle as
        /// stored.
        /// </summary>
        public string GetMainBundlePath(SceneId sceneId)
        {
            var sceneModel = ScenesModelKeeper.LocationModels.FirstOrDefault(x => x.SceneId == sceneId);

            if (sceneModel == null)
            {
                return null;
            }

            return sceneModel.SceneBundle;
        }

        public event Action<SceneId> LocationFullyLoaded;

        /// <summary>
        /// Only forwards to LocationFullyLoaded; this class never calls it itself.
        /// </summary>
        public void OnLocationFullyLoaded(SceneId sceneId)
        {
            if (LocationFullyLoaded != null)
            {
                LocationFullyLoaded.Invoke(sceneId);
            }
        }
    }
}
