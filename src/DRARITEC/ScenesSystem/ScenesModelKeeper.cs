/*
 * Asset holding the scene entries that ScenesSystemController searches by SceneId or scene name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.ScenesSystem
{
    [CreateAssetMenu(fileName = "ScenesModelKeeper", menuName = "SceneSystem/New ScenesModelKeeper")]
    public class ScenesModelKeeper : ScriptableObject
    {
        public List<SceneModel> LocationModels;
    }
}
