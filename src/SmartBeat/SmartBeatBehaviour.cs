/*
 * Unity component that initialises SmartBeat in Awake and passes every application pause change on
 * to it.
 */
using UnityEngine;


namespace SmartBeat
{
    public class SmartBeatBehaviour : MonoBehaviour
    {  
        private const string APP_KEY = "YOUR_SMARTBEAT_APP_KEY";

        void Awake()
        {
            SmartBeat.init(APP_KEY, enabled());
            init();                     
        }

        void init() 
        {

        }

        bool enabled() 
        {
            bool enabled = true;
            return enabled;    
        }

        /// <summary>
        /// Unity calls this with true when the app pauses and false when it resumes.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {  
            SmartBeat.onPause(pauseStatus);
        }
    }
}
