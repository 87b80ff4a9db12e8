/*
 * Base class for buff parts. Each constructor passes the owner and the matching action type
 * (PartyBuff or MonsterBuff) to SkillParts. It then copies the float parameters into ValueFloat
 * slots and keeps the action that created the part.
 */
using UnityEngine;
using MinoType;
using Evlalin;

namespace DungeonPlayScene
{	// Buffの部品の基底クラス
	public abstract class BuffPartsBase : SkillParts
	{
		protected ValueFloat[]	_parameters;		// パラメータ //

		protected Action		_interruptedAction;	// 自分を生成したアクション //

		// コンストラクタ //
		public BuffPartsBase( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
			: base( partsID, owner, Action.ActionType.PartyBuff )
		{
			this.Initialize( parameters, interruptedAction );
		}
		public BuffPartsBase( uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner  )
			: base( partsID, owner, Action.ActionType.MonsterBuff )
		{
			this.Initialize( parameters, interruptedAction );
		}

		/// <summary>
		/// Builds a new float array from the stored slots on every read, so writing into the
		/// returned array leaves _parameters unchanged.
		/// </summary>
		public float[]	parameters
		{
			get
			{
				float[] parameters = new float[_parameters.Length];
				for( int i=0; i<_parameters.Length; ++i)
					parameters[i] = _parameters[i].value;
				return parameters;
			}
		}

		void Initialize( float[] parameters, Action interruptedAction )
		{
			// parameters 代入 //
			_parameters = new ValueFloat[parameters.Length];
			for( int i=0; i<_parameters.Length; ++i)
				_parameters[i].value = parameters[i];

			_interruptedAction = interruptedAction;
		}
	}
}
