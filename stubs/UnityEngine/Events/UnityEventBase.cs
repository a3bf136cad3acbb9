// Stand-in for Unity's UnityEngine.Events.UnityEventBase: the persistent calls set in the inspector. A
// prefab's JSON gives them as {"_calls": [{"_target": {"$ref": "Path"}, "_methodName": "Name"}]}; Instantiate
// copies them with the target pointing into the copy. Invoke calls the method by name on the target's
// components, with no argument.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> _calls = new List<PersistentCall>();

        protected void InvokePersistentCalls()
        {
            foreach (var call in _calls)
                call.Invoke();
        }

        [Serializable]
        private class PersistentCall
        {
            [SerializeField] private GameObject _target;
            [SerializeField] private string _methodName;

            public void Invoke()
            {
                _target.SendMessage(_methodName);
            }
        }
    }
}
