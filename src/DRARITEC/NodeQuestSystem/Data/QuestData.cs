using System;
using System.Collections;
using System.Reflection;

namespace DRARITEC.NodeQuestSystem.Data
{
    /// <summary>
    /// Base of the data a quest node carries. Clone copies it deeply, lists and nested data included,
    /// so a copy never shares state with its source.
    /// </summary>
    [Serializable]
    public class QuestData
    {
        public string Comment;

        public object Clone()
        {
            return CloneValue(this);
        }

        private static object CloneValue(object value)
        {
            if (value == null || value is string || value is UnityEngine.Object || value.GetType().IsValueType)
            {
                return value;
            }

            var copy = Activator.CreateInstance(value.GetType());
            if (value is IList list)
            {
                foreach (var item in list)
                {
                    ((IList)copy).Add(CloneValue(item));
                }
                return copy;
            }

            foreach (var field in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                field.SetValue(copy, CloneValue(field.GetValue(value)));
            }
            return copy;
        }
    }
}
