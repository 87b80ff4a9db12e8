///
/// InterruptManager.cs
/// 割り込み管理クラス。
///
using UnityEngine;
using Evlalin;
using System;

namespace DungeonPlayScene
{
	public class InterruptManager : SingletonMonoBehaviour<InterruptManager>
	{
		/// <summary>
		/// Handlers receive the source and timing passed to Interrupt, plus the optional action
		/// unchanged.
		/// </summary>
		public delegate void	InterruptEventHandler( MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction );
		/// <summary>
		/// One multicast delegate slot per InterruptTiming value before Max. A null slot means no
		/// handler is registered for that timing.
		/// </summary>
		InterruptEventHandler[]	_interruptEvents = new InterruptEventHandler[(int)MinoType.InterruptTiming.Max];
		/// <summary>
		/// インスタンスを作らせない
		/// </summary>
		private InterruptManager()
		{
		}
		private void Awake()
		{
		}
		private void Start()
		{
		}
		private void Update()
		{
		}
		/// <summary>
		/// 呼び出すタイミングの種類と、実際に呼び出す関数を追加する.
		/// </summary>
		/// <param name="timing">Timing.</param>
		/// <param name="eventHandler">Event handler.</param>
		public static void AddEvent( MinoType.InterruptTiming timing, InterruptEventHandler eventHandler )
		{
			InterruptManager instance = SingletonMonoBehaviour<InterruptManager>.Instance;
			// Delegates combine, so adding the same handler twice makes it run twice per
			// Interrupt.
			instance._interruptEvents[(int)timing] += eventHandler;
		}
		/// <summary>
		/// 呼び出すタイミングの種類と、実際に呼び出す関数を削除する.
		/// </summary>
		/// <param name="timing">Timing.</param>
		/// <param name="eventHandler">Event handler.</param>
		public static void RemoveEvent( MinoType.InterruptTiming timing, InterruptEventHandler eventHandler )
		{
			InterruptManager instance = SingletonMonoBehaviour<InterruptManager>.Instance;
			// Removing a handler takes off one occurrence. Removing the last handler sets the slot
			// back to null, so IsInterrupt and Interrupt then treat the timing as unhandled.
			instance._interruptEvents[(int)timing] -= eventHandler;
		}
		/// <summary>
		/// 登録済みの全てのイベントを削除する.
		/// </summary>
		public static void Reset()
		{
			InterruptManager instance = SingletonMonoBehaviour<InterruptManager>.Instance;
			for( int i = 0; i < (int)MinoType.InterruptTiming.Max; ++i )
			{
				// Clears handlers for every timing, whoever registered them.
				instance._interruptEvents[i] = null;
			}
		}
		/// <summary>
		/// timingに対応するAddEvent()に追加された処理を実行する。
		/// 戻り値で、割り込み処理がおこなわれたか通知する。
		/// </summary>
		/// <param name="source">割り込み発生源.</param>
		/// <param name="timing">タイミング.</param>
		public static bool Interrupt( MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action action = null )
		{
			InterruptManager instance = SingletonMonoBehaviour<InterruptManager>.Instance;
			// The result only reports whether any handler was registered. When one is, every
			// combined handler runs in the order added. Interrupt never invokes the action itself;
			// that is left to the handlers.
			if( instance._interruptEvents[(int)timing] != null )
			{
				instance._interruptEvents[(int)timing]( source, timing, action );
				return true;
			}
			return false;
		}
		/// <summary>
		/// timingに対応するイベントに処理が追加済みかどうかを返す
		/// </summary>
		/// <param name="timing">Timing.</param>
		public static bool IsInterrupt( MinoType.InterruptTiming timing )
		{
			InterruptManager instance = SingletonMonoBehaviour<InterruptManager>.Instance;
			// True exactly when Interrupt for this timing would run handlers and return true.
			return ( instance._interruptEvents[(int)timing] != null );
		}
	}
}
