/*
 * Fills the ranking date display in one of two modes. SetRest shows the time left until a limit,
 * measured from the server's current time, plus the last update's date and time. SetPeriod hides
 * that group and shows a start-to-end date range instead.
 */
using UnityEngine;
using System;

namespace RankingTopScene
{
    public class Date : MonoBehaviour
    {
        [SerializeField]
        private GameObject _goRestRoot;
        [SerializeField]
        private UILabel _labelRestDay;
        [SerializeField]
        private UILabel _labelLastUpdateDay;
        [SerializeField]
        private UILabel _labelLastUpdateTime;
        [SerializeField]
        private Evlalin.ProgramText _programTextDateDisplay;
        [SerializeField]
        private UILabel _labelPeriod;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void SetRest( DateTime limitDate, DateTime lastUpdate )
        {
            _goRestRoot.SetActive( true );
            _labelPeriod.gameObject.SetActive( false );

            _labelRestDay.text = Game.Utility.DateTimeToString.GetFutureRelativeString(Game.GameNetworkManager.GetNowTime(), limitDate, _programTextDateDisplay);
            _labelLastUpdateDay.text = lastUpdate.ToString("yyyy/MM/dd");
            _labelLastUpdateTime.text = lastUpdate.ToString("HH:mm");
        }

        public void SetPeriod( DateTime startDay, DateTime endDay )
        {
            _goRestRoot.SetActive( false );
            _labelPeriod.gameObject.SetActive( true );

            // One second is taken off the end before formatting, so an end given as the midnight
            // that closes the period shows the period's last day, not the day after.
            _labelPeriod.text = startDay.ToString("yyyy/MM/dd") + " ~ " + (endDay - TimeSpan.FromSeconds(1.0f)).ToString("yyyy/MM/dd");
        }
    }
}
