/*
 * Stores one string in Android SharedPreferences under a single key by calling methods on the
 * current Unity activity through the JNI bridge. SetString and GetString only touch the in-memory
 * copy. Save writes that copy, Load replaces it with the stored value or a marker text, and Delete
 * removes the key. Each of the three storage calls first opens the preferences and skips its work
 * if opening returns false.
 */
using UnityEngine;

namespace DebugPluginSaveClient
{
    /// <summary>
    /// SharedPreferencesの中身を取得して文字列にして放り込む感じ
    /// </summary>
    public class PluginClientSave
    {
        /// <summary>
        /// Class whose static currentActivity field gives the activity that exposes the
        /// SharedPreferences methods.
        /// </summary>
        static private string javaClassName = Game.Utility.Plugin.JavaActivityClassName;
        const string keySaveString = "SAVE_STRING";
        /// <summary>
        /// Holds "first" until SetString or a Load replaces it.
        /// </summary>
        string _saveString = "first";

        public void SetString(string str)
        {
            _saveString = str;
        }

        public string GetString ()
        {
            return _saveString;
        }
        /// <summary>
        /// セーブ
        /// </summary>
        /// <returns><c>true</c>, if save was opened, <c>false</c> otherwise.</returns>
        public bool Save ()
        {
            bool isHit = false;
            
            AndroidJavaClass playerClass = new AndroidJavaClass(javaClassName);
            AndroidJavaObject player = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

            isHit = player.Call<bool>("SharedPreferencesOpen");

            if (isHit) {
                player.Call("SharedPreferencesWriteString", new object[] { keySaveString, _saveString });
                // Takes the commit result, so a successful open followed by a failed commit still
                // returns false and logs the error.
                isHit = player.Call<bool>("SharedPreferencesCommit");
            }
            if (!isHit) {
                Evlalin.Debug.Log("SharedPreference Write Error");
            }
            return isHit;
        }


        /// <summary>
        /// ロード
        /// </summary>
        /// <returns><c>true</c>, if save was opened, <c>false</c> otherwise.</returns>
        public bool Load ()
        {
            bool isHit = false;
            
            AndroidJavaClass playerClass = new AndroidJavaClass(javaClassName);
            AndroidJavaObject player = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

            isHit = player.Call<bool>("SharedPreferencesOpen");
            
            if (isHit) {
                _saveString = player.Call<string>("SharedPreferencesReadString", new object[] { keySaveString , "dataNone"});
            }
            else {
                // On a failed open the cached string becomes a marker text, so a later GetString
                // shows the failure instead of the old value.
                _saveString = "dataNone(failed)";
            }
            return isHit;
        }

        /// <summary>
        /// 消したいときはコレ
        /// </summary>
        public bool Delete ()
        {
            bool isHit = false;
            
            AndroidJavaClass playerClass = new AndroidJavaClass(javaClassName);
            AndroidJavaObject player = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

            isHit = player.Call<bool>("SharedPreferencesOpen");

            if (isHit) {
                player.Call("SharedPreferencesRemove", new object[] {keySaveString});
                isHit = player.Call<bool>("SharedPreferencesCommit");
                
                if (isHit == false) {
                    Evlalin.Debug.Log("SharedPreference Write Error");
                }
            }
            return isHit;
        }
    }
}
