using Percent.Event;
using UnityEngine;

namespace Percent
{
    /// <summary>
    /// The maker's tracking component; events are logged.
    /// </summary>
    public class PercentTracker : MonoBehaviour
    {
        public void triggerSeeAdsReward()
        {
            Debug.Log("Tracker: " + TrackerEventType.SEE_ADS_REWARD);
        }
    }
}
