/*
 * Shared base for character skill parts. Both constructors tag the part as a CharaSkill action for
 * SkillParts, copy the given floats into ValueFloat slots and keep the optional table parameter
 * info for subclasses to read. Clone extends the base clone with a separate parameter array.
 */
using UnityEngine;
using MinoType;
using Evlalin;

namespace DungeonPlayScene
{	// キャラスキル部品
	public class CharaSkillParts : SkillParts
	{
		public const int	parameterLength = Table.CharaSkillTable.skillPartsParameterNum;	// パラメータ数 //

		/// <summary>
		/// 属性ダメージのログ文（通常、弱点、半減）: the situation message index.
		/// </summary>
		public enum SituationType { Normal, Good, Bad }

		/// <summary>
		/// Casts to int and calls the int overload, so Normal, Good and Bad pass 0, 1 and 2.
		/// </summary>
		public void PutSituationMessage( SituationType situationType )
		{
			PutSituationMessage( (int)situationType );
		}

		protected ValueFloat[]		_parameters;		// パラメータ //
		protected Table.CharaSkillTable.SkillPartsParameter[]	_parameterInfos = null;		// パラメータの情報 //

		public CharaSkillParts( uint partsID, float[] parameters, Character owner, Table.CharaSkillTable.SkillPartsParameter[] parameterInfos = null )
			: base( partsID, owner, Action.ActionType.CharaSkill )
		{
			this.Initialize( parameters, parameterInfos );
		}
		public CharaSkillParts( uint partsID, float[] parameters, uint owner, Table.CharaSkillTable.SkillPartsParameter[] parameterInfos = null )
			: base( partsID, owner, Action.ActionType.CharaSkill )
		{
			this.Initialize( parameters, parameterInfos );
		}


		void Initialize( float[] parameters, Table.CharaSkillTable.SkillPartsParameter[] parameterInfos = null )
		{
			// parameters 代入 //
			this._parameters = new ValueFloat[parameters.Length];
			for( int i=0; i<this._parameters.Length; ++i )
				_parameters[i].value = parameters[i];

			this._parameterInfos = parameterInfos;
		}


		// クローンを生成する
		public override object Clone()
		{
			// Gives the clone a new array holding this part's values, so later changes to either
			// part's parameters stay separate. The parameter info array is shared by reference.
			CharaSkillParts parts = (CharaSkillParts)base.Clone();

			// パラメータ //
			parts._parameters = new ValueFloat[this._parameters.Length];
			for( int i=0; i<this._parameters.Length; ++i )
				parts._parameters[i].value = this._parameters[i].value;

			parts._parameterInfos = this._parameterInfos;
			return parts;
		}
	}
}
