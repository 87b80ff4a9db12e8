/*
 * Two private parameterless methods, each playing one fixed result sound effect through
 * SoundManager when invoked.
 */
using UnityEngine;
using Evlalin;

namespace DungeonResultScene {
    public class PlaySound : MonoBehaviour {

        private void PlaySEMarkMisshion(){
            SoundManager.PlaySE ("SE_DUNGEON_RESULT_MARK_MISSION");
        }
        private void PlaySEPlayerMarkJem(){
            SoundManager.PlaySE ("SE_DUNGEON_RESULT_MARK_JEM");
        }
    }
}
