/*
 * Skill part that summons the current floor's strongest-attack monster at a raised level, with up
 * to two buffs. GetParameters copies each table's floored initial value, ignoring level and soul
 * boost. Update moves Target to Summon to SummonWait to End. In Target, GetTargetMonsterID picks
 * the monster on the current floor and writes its listed level into _targetMonsterLevel; if no
 * monster is found, success is false and the part ends. In Summon, the part classifies the two
 * buff IDs and queues a SummonMonster action.
 */
using System;
using UnityEngine;

namespace DungeonPlayScene
{
	public class CharaSkillParts_400065 : CharaSkillParts
	{
		// 追加フィールド
		protected State _state;
		
		/// <summary>
		/// GetTargetMonsterID's out parameter overwrites this in the Target state, so the 1 only
		/// holds before the first Update.
		/// </summary>
		protected int	_targetMonsterLevel = 1;

		
		// 本来はコンストラクタで初期化
		public CharaSkillParts_400065(uint partsID, float[] parameters, Character owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		public CharaSkillParts_400065(uint partsID, float[] parameters, uint owner) : base(partsID, parameters, owner)
		{
			Initialize();
		}
		
		// 読み込みデータ
		private	static readonly Action.EffectResourceData[]	effectFileInfos	= new Action.EffectResourceData[]
		{
			
		};
		private static readonly uint[]	useBuffData	= new uint[]
		{
			1400004,
		};
		
		// 対象パラメータ↓
		// 0 : 生成モンスターのレベル加算値
		// 1 : 生成モンスターの経過ターンによる状態変化無効開始ターン
		// 2 : 生成モンスターの付与バフ１
		// 3 : 生成モンスターの付与バフ１効果時間
		// 4 : 生成モンスターの付与バフ２
		// 5 : 生成モンスターの付与バフ２効果時間
		// 6 : 付与バフ１～２の敵側エフェクト適用ターン
		// 7 : 生成モンスターのAI
		// 8 : 対象条件

		// 本来はstaticメソッドでない方が良い
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return	effectFileInfos;
		}
		public static uint[] GetUseBuffData()
		{
			return	useBuffData;
		}
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[]	parameters	= new float[10];

			// Level, maxLevel and soulBoostNum are unused here. Each slot is its initial value
			// floored, for example 2.7 becomes 2, then clamped to 0 through boostMax.
			for ( int i = 0; i < 10; i++ ) {
				parameters[i]	=	Mathf.Floor(parametersInfo[i]._initial.value);
			}


			for ( int i = 0; i < 10; i++ ) {
				parameters[i]	=	Mathf.Clamp(parameters[i], 0, parametersInfo[i]._boostMax.value);
			}

			return	parameters;
		}
		
		// 作成者定義-------------------------------------------------
		private void Initialize()
		{
			_state	=	State.Target;
		}
		public override bool Update()
		{
			switch ( _state ) {
				case State.Target:
					targetMonsterID	=	GetTargetMonsterID(DungeonCore.SerchFloorID(PlayData.DungeonData.GetCurrentFloor()), out _targetMonsterLevel);
					// InvalidID comes back when the floor lists no monsters or none has attack
					// above 0.
					if ( targetMonsterID != Game.Defines.InvalidID ) {
						_state	=	State.Summon;
					}else{
						//異常
						success	=	false;
						_state	=	State.End;
					}
					break;
				case State.Summon:
					targetBuffID1	=	(uint)_parameters[2].value;
					targetBuffID2	=	(uint)_parameters[4].value;
					
					// The four branches cover every pairing of valid and invalid IDs, so buffType
					// always ends as 0 to 3.
					int	buffType	=	0;
					//両方id=0
					if ( targetBuffID1 == Game.Defines.InvalidID && targetBuffID2 == Game.Defines.InvalidID ) {
						buffType = 0;	
							
					//追加バフ１のみ
					}else if (targetBuffID1 != Game.Defines.InvalidID && targetBuffID2 == Game.Defines.InvalidID ) {
						buffType = 1;
						
					//追加バフ２のみ
					}else if (targetBuffID1 == Game.Defines.InvalidID && targetBuffID2 != Game.Defines.InvalidID ) {
						buffType = 2;
						
					//追加バフ１快追加バフ２
					}else if (targetBuffID1 != Game.Defines.InvalidID && targetBuffID2 != Game.Defines.InvalidID ) {
						buffType = 3;
					}

					// The level is the floor's listed level plus slot 0, truncated to int. For
					// example, listed level 8 and slot 0 of 3 give 11.
					ActionManager.Add(	new SummonMonster(this, 
					                                        targetMonsterID, 
					                                        (int)(_targetMonsterLevel + _parameters[0].value),	//レベル	
					                                        false,
					                                        (int)_parameters[1].value,	//ターンによる状態異常無効開始ターン
					                                        targetBuffID1,	//付与バフ１
					                                        _parameters[3].value,	//付与バフ１効果時間
					                                        targetBuffID2,	//付与バフ２
					                                        _parameters[5].value,	//付与バフ２効果時間
					                                        (int)_parameters[6].value, //付与バフ１～２の敵側エフェクト適用ターン
					                                        (int)_parameters[7].value,	//行動順
					                                        false,
					                                        buffType
					                                        ));
					_state	=	State.SummonWait;
					break;
				case State.SummonWait:
					// One extra Update passes after queueing before IsEnd turns true.
					_state	=	State.End;
					break;
			}
			
			return	true;
		}
		
		public override bool IsEnd()
		{
			return	(_state == State.End);
		}
		
		
		/// <summary>
		/// Scans each monster listed for the floor and keeps the one whose attack at its listed
		/// level is strictly the highest, so on a tie the earlier entry wins. Because maxAttack
		/// starts at 0, a monster with attack 0 or less is never picked. In that case the result is
		/// InvalidID and level is 1.
		/// </summary>
		public static uint GetTargetMonsterID(uint floorID, out int level)
		{
			uint	monsterID	=	Game.Defines.InvalidID;
			int	targetLevel	=	1;
			int	Count	=	Table.FloorTable.GetAppearMonsterInfoNum(floorID);
			int	maxAttack	=	0;
			for ( int i = 0; i < Count; i++ ) {
				Table.FloorTable.AppearMonsterInfo	appearInfo	=	Table.FloorTable.GetAppearMonsterInfo(floorID, i);
				
				Table.MonsterTable.ParameterInfo	paramInfo	=	Table.MonsterTable.GetParameterInfo(appearInfo._monsterID.value, appearInfo._level.value);
				if ( paramInfo._attack.value > maxAttack ) {
					monsterID	=	appearInfo._monsterID.value;
					maxAttack	=	paramInfo._attack.value;
					targetLevel	=	appearInfo._level.value;
				}
			}
			level	=	targetLevel;
			return	monsterID;
		}

		protected enum State
		{
			Target,
			Summon,
			SummonWait,
			End,
		}
	}
}
