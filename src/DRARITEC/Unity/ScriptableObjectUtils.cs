/*
 * Loads ScriptableObjects from Resources and flags them HideAndDontSave, which hides them and
 * keeps them out of saved scenes.
 */
using UnityEngine;

namespace DRARITEC.Unity
{
    public static class ScriptableObjectUtils
    {
        public static T LoadFromAsset<T>(string assetPath) where T: ScriptableObject
        { 
            return null;
        }

        public static T LoadFromResource<T>(string resourcePath) where T : ScriptableObject
        {
            T copy = Resources.Load<T>(resourcePath);
            copy.hideFlags = HideFlags.HideAndDontSave;
            return copy;
        }
    }
}
