/*
 * Reports a statistics event by its key list, optionally only once.
 */
using System.Collections.Generic;

namespace DRARITEC.NodeQuestSystem {
    public interface IStatisticsController {
        void ReportEvent(IList<string> keys, bool sendOnce);
    }
    
}
