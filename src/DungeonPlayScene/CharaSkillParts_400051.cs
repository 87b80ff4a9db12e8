/*
 * Clears matching debuffs from the player one at a time, playing an effect over each one's status
 * icon before removing it. Update is a state machine that moves one step per call. It copies the
 * player's debuffs that have the chosen ID, then for each one it finds the icon, plays the effect
 * there, waits a short timer and deletes the debuff. When nothing matches, it sets success to
 * false and ends at once. IsEnd reports when the End state has been reached.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	//------------------------------------------------------
	/// <summary>
	/// ステータス異常回復（状態異常）
	/// </summary>
	public class CharaSkillParts_400051 : CharaSkillParts
	{
		protected enum State
		{
			Target,
			NextTarget,
			SkillPartsEffect,
			SkillPartsEffectWait,
			RemoveBuff,
			End,
		}

		protected State				_state;
		protected List<BuffBase>	_targetDebuffList;
		protected BuffIcon			_targetBuffIcon;
		protected EffectBase		_skillEffect	= null;
		protected float				_effectWait;

		protected const float effectWait = 0.1f;


		//------------------------------------------------------
		public CharaSkillParts_400051(uint partsID, float[] parameters, Character owner)
			:base( partsID, parameters, owner )
		{
			Initialize();
		}

		public CharaSkillParts_400051(uint partsID, float[] parameters, uint owner)
			:base( partsID, parameters, owner )
		{
			Initialize();
		}

		//------------------------------------------------------
		#region Static get
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillRemoveFrostbite", 5),
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		/// <summary>
		/// Empty, so this part adds no buffs of its own.
		/// </summary>
		private static readonly uint[]	useBuffData = new uint[] {};

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// Every entry starts at zero and is only clamped into 0..boostMax; parametersInfo must
		/// have at least ten entries or the loop indexes past its end.
		/// </summary>
		public static float[] GetParameters( Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum )
		{
			const int parameterSize = 10;
			var parameters = new float[ parameterSize ];
			for( int iPara = 0; iPara < parameterSize; iPara++ )
			{
				parameters[ iPara ] = Mathf.Clamp( parameters[ iPara ], 0.0f, parametersInfo[ iPara ]._boostMax.value );
			}
			return parameters;
		}

		#endregion
		//------------------------------------------------------
		#region Skill Parts Methods

		private void Initialize()
		{
			_state			= State.Target;
		}

		//------------------------------------------------------
		public override bool Update()
		{
			DungeonCore core	 = DungeonCore.Instance;

			switch( _state )
			{
				case State.Target:
					// Works on a copy, so removing handled entries below leaves the player's own
					// debuffList untouched.
					_targetDebuffList = new List<BuffBase>(core.player.debuffList);
					// Keeps only debuffs whose buffID equals 700002; any other debuff is left
					// alone.
					_targetDebuffList.RemoveAll( (debuff)=> debuff.buffID != 700002);
					if(_targetDebuffList.Count > 0)
					{
						// Refreshes the viewer with the first match before NextTarget asks it for
						// icons.
						core.statusView.buffViewer.Refresh(_targetDebuffList[0]);
						_state = State.NextTarget;
					} else {
						success = false;
						_state = State.End;
					}
					break;

				case State.NextTarget:
					if( _targetDebuffList.Count > 0 )
					{
						targetBuff = _targetDebuffList[0];
						// The icon may be null; the effect step then skips playing anything.
						_targetBuffIcon = core.statusView.buffViewer.GetBuffIcon(targetBuff);
						_targetDebuffList.Remove( targetBuff );
						_state = State.SkillPartsEffect;
					}
					else
					{
						_state = State.End;
					}
					break;

				case State.SkillPartsEffect:
					// With no icon, _effectWait is left as is; it starts at zero and is at or
					// below zero after any earlier wait, so the wait passes at once.
					if(_targetBuffIcon != null)
					{
						_skillEffect = core.charaSkillEffectManager.Play(effectFileInfos[0], _targetBuffIcon.transform.position);
						_effectWait = effectWait;
					}
					_state	= State.SkillPartsEffectWait;
					break;

				case State.SkillPartsEffectWait:
					if(_effectWait <= 0)
					{
						_state = State.RemoveBuff;
					}
					else
					{
						// Counts down by frame time: at 60 fps the 0.1 s wait lasts about six
						// calls. This is the only path that returns false.
						_effectWait -= Time.deltaTime;
						return false;
					}
					break;

				case State.RemoveBuff:
					targetBuff.Delete(true);
					// Going back to NextTarget handles each copied debuff in turn until the list
					// is empty.
					_state = State.NextTarget;
					break;
			}

			return true;
		}

		//------------------------------------------------------
		public override bool IsEnd()
		{
			return _state == State.End;
		}
		#endregion
	}
}
