using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// The direct children of the transform.
        /// </summary>
        public static IEnumerable<Transform> GetChildren(this Transform transform)
        {
            return transform.Cast<Transform>();
        }
    }
}
