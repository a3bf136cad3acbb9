/*
 * Asset holding a version text file path and a branch number, created from the asset menu.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace DRARITEC.Unity
{
    [CreateAssetMenu(fileName = "BuildVersionSettings", menuName = "BuildVersion/New BuildVersionSettings")]
    public class BuildVersionSettings : ScriptableObject
    {
        public string BuildFilePath = "Assets/Resources/Version.txt";
        public int BranchId = 1;
    }
}
