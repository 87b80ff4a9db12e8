/*
 * Holds one value of type T and raises ChangingState before and ChangedState after each Set,
 * passing the old and new value; Set raises both even when the new value equals the old.
 */
using UnityEngine;

namespace Evlalin
{
	/// <summary>
	/// 状態クラス
	/// </summary>
	public class State<T>
	{
		//-------------------------------------------------------
		public void Set(T state)
		{
			T before = this._state;
			// Handlers on ChangingState still read the old value through Get, because the field is
			// assigned only after this call.
			if(this.ChangingState != null){ this.ChangingState(before, state); }
			this._state		 = state;
			if(this.ChangedState != null){ this.ChangedState(before, state); }
		}
		public T Get() { return this._state; }




		//-------------------------------------------------------
		public delegate void ChangeStateEventHandler(T beforeState, T afterState);

		public event ChangeStateEventHandler ChangingState;
		public event ChangeStateEventHandler ChangedState;

		//-------------------------------------------------------
		T _state;

		//-------------------------------------------------------
		public State() {}
		public State(T state) { this._state = state; }
	}
}
