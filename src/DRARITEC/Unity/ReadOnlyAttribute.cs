/*
 * Empty PropertyAttribute; any inspector effect depends on a matching property drawer.
 */
using UnityEngine;

namespace DRARITEC.Unity
{
    public class ReadOnlyAttribute : PropertyAttribute
    {
        
    }
}
