/*
 * Identifies a scene by a display name and an integer id. The name is what ToString returns, so it
 * appears wherever a SceneId is formatted into a string, such as log messages.
 */
using UnityEngine;

namespace DRARITEC.ScenesSystem
{
    [System.Serializable]
    public struct SceneId
    {
        public static SceneId None = new SceneId("None", 0);
        public static SceneId MainScene = new SceneId("MainScene", 1);
        
        [SerializeField]
        private string _name;
        [SerializeField]
        private int _id;

        private SceneId(string name, int id)
        {
            _name = name;
            _id = id;
        }

        public override string ToString()
        {
            return _name;
        }
        
        public int GetId()
        {
            return _id;
        }
        
        /// <summary>
        /// Compares only the ids, so two values with different names but the same id are equal.
        /// </summary>
        public static bool operator ==(SceneId id1, SceneId id2)
        {
            return id1._id == id2._id;
        }

        public static bool operator !=(SceneId id1, SceneId id2)
        {
            return !(id1._id == id2._id);
        }
    }
}
