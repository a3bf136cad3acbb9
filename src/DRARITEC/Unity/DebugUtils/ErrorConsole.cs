/*
 * MonoBehaviour holding a serialized text colour, red by default.
 */
using UnityEngine;

namespace DRARITEC.Unity.DebugUtils
{
    public class ErrorConsole : MonoBehaviour
    {
        [SerializeField]
        private Color _textColor = Color.red;
    }
}
