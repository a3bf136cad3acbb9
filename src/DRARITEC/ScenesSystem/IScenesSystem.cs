/*
 * Scene lifecycle events keyed by SceneId, a method for a location that is fully loaded, and a
 * query for the current scene id.
 */
using System;

namespace DRARITEC.ScenesSystem {
    public interface IScenesSystem {
        event Action<SceneId> LocationFullyLoaded;
        event Action<SceneId> SceneInited;
        event Action<SceneId> SceneStartLoading;
        event Action<SceneId> SceneEndLoading;
        void OnLocationFullyLoaded(SceneId sceneId);
        SceneId GetCurrentSneneId();
    }
}
