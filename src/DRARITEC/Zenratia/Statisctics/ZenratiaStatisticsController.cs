/*
 * Turns each analytics event into one name by joining its keys with underscores and writes it to
 * the Unity log. A send-once event also leaves a PlayerPrefs key, so a later call with the same
 * name is dropped. The level and upgrade helpers only build key lists and never ask for send-once.
 */
using System.Collections.Generic;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem;
using UnityEngine;

namespace DRARITEC.Zenratia.Statisctics
{
    /// <summary>
    /// The game's analytics sink: each event is written to the log; an event sent once is remembered
    /// in PlayerPrefs and not sent again.
    /// </summary>
    public class ZenratiaStatisticsController : IStatisticsController
    {
        private const string SentOncePrefix = "Statistics_";

        public void ReportEvent(IList<string> keys, bool sendOnce)
        {
            // For example, the keys Level, 3 and Start give Level_3_Start.
            var eventName = string.Join("_", keys);
            if (sendOnce)
            {
                if (PlayerPrefs.HasKey(SentOncePrefix + eventName))
                {
                    return;
                }
                // The key is written before logging, so only the first call with this name reaches
                // the log.
                PlayerPrefs.SetInt(SentOncePrefix + eventName, 1);
            }
            Debug.Log("[Statistics] " + eventName);
        }

        public void ReportLevelStart(int levelIndex)
        {
            ReportEvent(new List<string> { "Level", levelIndex.ToString(), "Start" }, false);
        }

        public void ReportLevelFinish(int levelIndex)
        {
            ReportEvent(new List<string> { "Level", levelIndex.ToString(), "Finish" }, false);
        }

        public void ReportMoneySpendForUpgrade(EntityIDs entityId, int gradeLevel)
        {
            ReportEvent(new List<string> { "Upgrade", entityId.ToString(), gradeLevel.ToString() }, false);
        }
    }
}
