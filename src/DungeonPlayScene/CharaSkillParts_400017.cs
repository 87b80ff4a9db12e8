/*
 * Turns up to a set number of living, non-boss monsters into items, driven one step per Update
 * call. Target picks the monsters, SkillPartsEffect plays an effect on each, and
 * SkillPartsEffectWait holds for a short time. Change places an item with the configured ID on
 * each monster's cell. Log reports each change, removes the monster, and refreshes the indication.
 * The shared fields carry the chosen monsters, the count and the item ID between these steps.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	/// <summary>
	/// キャラスキルパーツ400017 モンスター仲間化の笛
	/// </summary>
	public class CharaSkillParts_400017 : CharaSkillParts
	{
		// 定数定義
		/// <summary>
		/// エフェクト待機
		/// </summary>
		protected const float effectWait = 0.1f;

		/// <summary>
		/// ステート
		/// </summary>
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			Change,
			Log,
			MonsterDieJudge,
			TimingMonsterAlive,
			End
		}

		/// <summary>
		/// ステート
		/// </summary>
		protected State _state = State.Target;

		/// <summary>
		/// 対象者
		/// </summary>
		protected List<Monster> _targetMonsters = new List<Monster>();

		/// <summary>
		/// 数
		/// </summary>
		protected int _skillCount = 0;

		/// <summary>
		/// エフェクト
		/// </summary>
		protected EffectBase _skillEffect;

		/// <summary>
		/// エフェクト待機時間
		/// </summary>
		protected float _effectWait = 0.0f;

		/// <summary>
		/// アイテムＩＤ
		/// </summary>
		protected uint _itemID = Game.Defines.InvalidID;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaSkillParts_400017( uint partsID, float[] parameters, Character owner ) : base( partsID, parameters, owner ) { Initialize(); }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CharaSkillParts_400017( uint partsID, float[] parameters, uint owner ) : base( partsID, parameters, owner ) { Initialize(); }

		// スキルデータ
		/// <summary>
		/// エフェクトリソース情報
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData("SkillChangeMonsterToItem", 5 ),
		};

		/// <summary>
		/// 消費バフ
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]
		{
		};

		/// <summary>
		/// エフェクトファイル情報の取得
		/// </summary>
		/// <returns></returns>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		/// <summary>
		/// 必要バフの取得
		/// </summary>
		/// <returns></returns>
		public static uint[] GetUseBuffData(){
			return( useBuffData );
		}

		/// <summary>
		/// パーツデータから値の取得
		/// </summary>
		/// <returns>値</returns>
		/// <param name="parametersInfo">パーツデータのパラメーター情報</param>
		/// <param name="level">スキルレベル</param>
		/// <param name="maxLevel">スキルレベルの最大</param>
		/// <param name="soulBoostNum">魂のブースト値</param>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum )
		{
			float[] result = new float[10];
			// Level, maxLevel and soulBoostNum do not change the result: slots 0 and 1 take their
			// initial values. parametersInfo must hold at least ten entries, because the loop
			// clamps every slot against its boostMax.
			float xParam = parametersInfo[0]._initial.value;
			result[0] = xParam;
			float yParam = parametersInfo[1]._initial.value;
			result[1] = yParam;
			for( int i = 0; i < 10; ++i ) {
				result[i] = Mathf.Clamp( result[i], 0, parametersInfo[i]._boostMax.value );
			}
			return result;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialize()
		{
			_state = State.Target;
			// Parameter 0 is how many monsters are converted, and parameter 1 is the item ID
			// placed on each cell; both are cast from float.
			_skillCount = (int)_parameters[0].value;
			_itemID = (uint)_parameters[1].value;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			switch( _state ) {
			case State.Target:
				{
					_targetMonsters.AddRange( dungeonCore.monsterManager.GetLocatableTargetObjects() );

					//ボスを除く
					_targetMonsters.RemoveAll( monster => monster.IsBoss() || !monster.IsAlive() );

					if( _targetMonsters.Count > 0 ) {
						// Random removals trim the list down to _skillCount. For example, 5
						// candidates and a count of 2 give dispNum 3, leaving 2 monsters. If the
						// count is at least the candidate count, dispNum is zero or negative and
						// every candidate stays.
						int dispNum = _targetMonsters.Count - _skillCount;
						for( int i = 0; i < dispNum; ++i ) {
							int rnd = Random.Range( 0, _targetMonsters.Count );
							_targetMonsters.RemoveAt( rnd );
						}
						_state = State.SkillPartsEffect;
					}
					else {
						success = false;
						_state = State.End;
					}
				}
				break;
			case State.SkillPartsEffect:
				{
					foreach( Monster monster in _targetMonsters ) {
						// Only the last effect played is kept in _skillEffect. The wait is set to
						// the same value on every pass.
						this._skillEffect = dungeonCore.charaSkillEffectManager.Play( effectFileInfos[0], monster.transform.position );
						_effectWait = effectWait;
					}
					_state = State.SkillPartsEffectWait;
				}
				break;
			case State.SkillPartsEffectWait:
				{
					if( _effectWait <= 0.0f ) {
						_state = State.Change;
					}
					else {
						// Returns false while the wait runs. deltaTime lowers it each call, so a
						// 0.1 s wait spans several frames.
						_effectWait -= Time.deltaTime;
						return false;
					}
				}
				break;
			case State.Change:
				{
					foreach( Monster monster in _targetMonsters ) {
						// The item is placed at the monster's col and row while the monster is
						// still present. Log reads it back through the same coordinates.
						Item item = dungeonCore.itemManager.Locate( monster.col, monster.row );
						item.SetItem( this._itemID );
					}
					_state = State.Log;
				}
				break;
			case State.Log:
				{
					foreach( Monster monster in _targetMonsters ) {
						targetMonster = monster;
						targetItem = dungeonCore.itemManager[monster.col, monster.row];
						PutSituationMessage( 0 );
						// Each monster is removed only after its message is put, since the message
						// uses targetMonster. SetupIndication runs once, after all removals.
						dungeonCore.monsterManager.Remove( monster );
					}
					dungeonCore.SetupIndication();
					_state = State.End;
				}
				break;
			}
			return true;
		}

		/// <summary>
		/// 終了しているか
		/// </summary>
		/// <returns><c>true</c> 終了済み<c>false</c> 継続中</returns>
		public override bool IsEnd()
		{
			return _state == State.End;
		}

	}
}
