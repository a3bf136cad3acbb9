/*
 * Save and load, each taking an optional completion callback.
 */
using System;

namespace DRARITEC.NodeQuestSystem {
    
    public interface ISaveSystem {
        void Save(Action onComplete = null);
        void Load(Action onComplete = null);
    }
}
