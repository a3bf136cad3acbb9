using System;

namespace DRARITEC.EntitySystem
{
    [Serializable]
    public class EntityStatePair
    {
        public string State;

        /// <summary>
        /// Assembly-qualified name of the state script, read by Type.GetType.
        /// </summary>
        public string ScriptTypeStr;
    }
}
