/*
 * Serializable entry describing one scene: its SceneId, the Unity scene name that
 * ScenesSystemController matches and loads, a main bundle name, a free-text comment and a list of
 * bundle names.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.ScenesSystem
{
    [System.Serializable]
    public class SceneModel
    {
        [HideInInspector] 
        public string LocationIdStr;
        
        [HideInInspector] 
        public int SceneNum;
        
        public SceneId SceneId;
        
        public string Scene;

        public string SceneBundle;
        
        public string Comment;
        
        public List<string> BundleNames = new List<string>();

        /// <summary>
        /// Sets only LocationIdStr; every other field keeps its default or initializer value.
        /// </summary>
        public SceneModel(string locationId)
        {
            LocationIdStr = locationId;
        }
    }
}
