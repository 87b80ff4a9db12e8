/*
 * Calls a registered action repeatedly while the button is held, timed with
 * Time.realtimeSinceStartup so the time scale has no effect. OnPress sets the first repeat one
 * intervalAction after the press, and calls the action at once if callActionFirstPress is set.
 * Update fires whenever nextTime has passed and shortens the gap every countMagnificationLongPress
 * calls. After release, Update restores the base interval.
 */
using UnityEngine;

namespace Evlalin {
	// 押している間、登録したアクションを継続的に呼びます。
	// 
	// 継続的な呼び出しの「間隔」を調整可能。
	// 
	// 押し続けると countMagnificationLongPress 回ごとに間隔へ magnificationLongPress を掛け、minIntervalAction を下限とします。
	// 
	[RequireComponent(typeof(UIButton))]
	public class HoldPress :MonoBehaviour {
		public delegate void Action();
		[SerializeField]
		private float	intervalAction					= 0.2f;
		[SerializeField]
		private float	minIntervalAction				= 0.2f;
		[SerializeField][Tooltip("長押し継続で intervalAction に掛ける倍率")]
		private float		magnificationLongPress		= 0.5f;
		[Tooltip("何カウント毎に intervalAction の値に補正をかけるようにするか")] 	[SerializeField]
		private int			countMagnificationLongPress = 3;
		
		[SerializeField]
		private bool		callActionFirstPress;
		
		public       bool	pressed				{ get; private set; }
		private      float	nowIntervalAction	= 0;
		private      float	nextTime			= 0;
		private		Action	funcHoldPress		= null;
		private 	int		count				= 0;
		void Update () {
			if ( pressed ) {
				if ( nextTime < Time.realtimeSinceStartup ) {
					if ( funcHoldPress != null ) {
						funcHoldPress();
					}
					
					if ( ++count >= countMagnificationLongPress ) {
						// Example with interval 0.2, magnification 0.5, count 3 and minimum 0.05:
						// the gap becomes 0.1 after the third call and 0.05 after the sixth, then
						// stays there. With the defaults, the 0.2 floor holds it at 0.2.
						nowIntervalAction = Mathf.Max( minIntervalAction, nowIntervalAction * magnificationLongPress );
						count = 0;
					}
					
					nextTime = Time.realtimeSinceStartup + nowIntervalAction;
				}
			} else {
				if ( !pressed ) {
					nowIntervalAction	= intervalAction;
					count				= 0;
				}
			}
		}
		
		void OnPress(bool pressed){
			this.pressed					= pressed;
			nextTime						= Time.realtimeSinceStartup + intervalAction;
		
			if ( pressed && callActionFirstPress && (funcHoldPress != null) ) {
				nowIntervalAction = intervalAction;
				funcHoldPress();
			}
		}
		
		public void SetActionHoldPress(Action action) {
			funcHoldPress		= action;
			nowIntervalAction	= intervalAction;
		}
	}
}
