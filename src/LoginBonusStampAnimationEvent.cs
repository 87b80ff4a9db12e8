/*
 * Animation-event target that plays the login bonus stamp sound effect.
 */
using UnityEngine;
using Game.Utility;

public class LoginBonusStampAnimationEvent : MonoBehaviour {

	//スタンプのポムっていう音
	public void StampPomSE() {
		Evlalin.SoundManager.PlaySE( "SE_TOWN_COMMON_LOGINBONUS_STAMP" );
	}
}
