/*
 * Repeats a registered callback while the attached NGUI button is held, and speeds the repeats up
 * the longer the hold lasts. NGUI calls OnPress to start and end the hold, SetActionHoldPress
 * supplies the callback, and Update fires it on real time.
 */
using UnityEngine;

namespace RestaurantIngredientSelectScene {
	/// <summary>
	/// ボタン長押し機能を提供.
	/// UIボタンにアタッチして使用する.
	/// </summary>
	[RequireComponent(typeof(UIButton))]
	public class HoldPress : MonoBehaviour {
		public delegate 
		void Action();
		
		#region -- フィールド --------
        /// <summary>継続処理の実行間隔</summary>
        [SerializeField]
        float intervalAction = 0.2f;
        
		/// <summary>継続フラグ</summary>
        public bool pressed{get; private set;}
        
        /// <summary>得継続処理呼び出しタイミング</summary>
        float nextTime;
        
        /// <summary>長押しボタンのUI操作フラグ</summary>
        [SerializeField]
        bool callActionFirstPress;

		/// <summary>継続時のアクション情報</summary>
        Action funcHoldPress;

        /// <summary>補正後のアクション実行間隔</summary>
        float nowIntervalAction;

		[SerializeField]
		[Tooltip("長押し継続で intervalAction に掛ける倍率")]
		float magnificationLongPress=0.5f;

		[SerializeField]
		[Tooltip("何カウント毎に intervalAction の値に補正をかけるようにするか")]
		int countMagnificationLongPress=3;

		int count;
		#endregion

		#region -- Unityコールバック --------
		void Update() {
		    // Real time since startup is used, so repeats keep coming even when Time.timeScale is
		    // zero. The first repeat lands intervalAction after the press, because OnPress sets
		    // nextTime.
		    if(pressed&&(nextTime < Time.realtimeSinceStartup)) {
		        nextTime = Time.realtimeSinceStartup+nowIntervalAction;
				if(funcHoldPress!=null){
					funcHoldPress();
					// With the defaults 0.2, 0.5 and 3, the first four gaps are 0.2s and later
					// gaps are 0.1s. nextTime is set before the interval shrinks, so the shorter
					// value only counts from the following call.
					if((++count)>=countMagnificationLongPress){
						nowIntervalAction = nowIntervalAction*magnificationLongPress;
						count = 0;
					}
				}
			}else if(!pressed){
				// Restores the base interval once the button is released, so the next hold starts
				// slow again.
				nowIntervalAction = intervalAction;
			}
		}
		#endregion

		#region -- パブリックメソッド --------
		/// <summary>
		/// NGUIから呼び出されるメソッド.
		/// 長押し制御イベントの判定に使用する
		/// </summary>
		/// <param name="pressed">If set to <c>true</c> pressed.</param>
        void OnPress(bool pressed) {
			this.pressed = pressed;
            // Runs on both press and release; on press it holds back the first repeat by the base
            // interval.
            nextTime=Time.realtimeSinceStartup+intervalAction;
            if(pressed&&this.callActionFirstPress&&funcHoldPress!=null){
				// The callback fires at once on press only when callActionFirstPress is set and a
				// callback exists; otherwise the first call waits for Update.
				nowIntervalAction = intervalAction;
				funcHoldPress();
            }
        }

		/// <summary>
		/// 継続して実行したいアクションを設定.
		/// </summary>
		/// <param name="action">Action.</param>
		public void SetActionHoldPress(Action action) {
			this.funcHoldPress = action;
			nowIntervalAction = intervalAction;
		}
		#endregion
	}
}
