/*
 * Finds a prefab in Resources by matching a name against a configured list of paths.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Unity.PrefabUtils
{
    public class ResourcesPrefabLocator : MonoBehaviour
    {
        [SerializeField]
        protected List<string> _prefabPaths = new List<string>();

        public List<string> PrefabPaths { get { return _prefabPaths; } }

        public GameObject GetPrefab(string prefabName)
        {
            // Matching is by substring and the first listed path wins, so "Enemy" picks
            // "Units/EnemyBoss" when that path is listed before "Units/Enemy".
            if(!_prefabPaths.Any(p => p.Contains(prefabName)))
            {
                Debug.LogError(string.Format("Couldn't find prefab with name \"{0}\"! Check ResourcesPrefabLocator config!", prefabName));
                return null;
            }

            return Resources.Load<GameObject>(_prefabPaths.FirstOrDefault(p => p.Contains(prefabName)));
        }
    }
}
