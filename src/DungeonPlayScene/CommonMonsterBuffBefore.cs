/*
 * Runs the common lead-in to a monster's activated buff, stepping once per Update call.
 * TargetSelect and Log only advance the state. The third call fires the CastBuffBefore interrupt
 * and sets End.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// モンスター発動系ルーチン発動前アクション
	/// </summary>
	public class CommonMonsterBuffBefore : CommonActionBase
	{
		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			TargetSelect,					// ターゲット選定
			Log,							// ログ
			TimingPlayBuffBefore,			// タイミング発动前
			End,							// 終了
		}

		// ステート
		protected State	_state;
		// 発動系バフ
		protected BuffBase	_buff;

		/// <summary>
		/// Takes the buff instead of an owner. The base is therefore built through the
		/// parameterless CommonActionBase constructor, with an invalid ID and the common action
		/// type.
		/// </summary>
		public CommonMonsterBuffBefore( BuffBase buff )
		{
			_state = State.TargetSelect;
			// Keeps the buff in the protected _buff field.
			_buff = buff;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void	Initialise()
		{
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns>継続しているならtrue</returns>
		public override bool Update()
		{
			switch ( _state ) {
				case State.TargetSelect:
					_state = State.Log;
					break;
				case State.Log:
					_state = State.TimingPlayBuffBefore;
					break;
				case State.TimingPlayBuffBefore:
					InterruptManager.Interrupt( MinoType.InterruptSource.MonsterNormalAction, MinoType.InterruptTiming.CastBuffBefore, this );
					_state = State.End;
					break;
			}

			return ( true );
		}

		/// <summary>
		/// 完了したか
		/// </summary>
		/// <returns>完了しているならtrue</returns>
		public override bool IsEnd()
		{
			return ( _state == State.End );
		}
	}
}
