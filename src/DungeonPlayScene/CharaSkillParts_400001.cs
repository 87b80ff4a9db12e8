/*
 * Marks a number of unmarked panels as found. It picks random panels that are neither already
 * marked nor under a monster, plays the reveal effect on each, waits briefly, sets each panel's
 * mark, logs once and ends. Update moves one state per call. GetParameters computes the panel
 * count the part is built with.
 */
using UnityEngine;
using System.Collections.Generic;
using MinoType;
using Evlalin;
using Game;
using Game.Utility;

namespace DungeonPlayScene
{	// キャラスキル部品 ID400001 パネル発見(一次)
	public class CharaSkillParts_400001 : CharaSkillParts
	{
		// 1	発見パネル数
		// 2	仕様なし
		// 3	仕様なし
		// 4	仕様なし
		// 5	仕様なし
		// 6	仕様なし
		// 7	仕様なし
		// 8	仕様なし

		protected enum State
		{
			Target,						// ターゲットを得る //
			SkillPartsEffect,			// 部品のエフェクト //
			SkillPartsEffectWait,		// 部品のエフェクトの待機 //
			SetMark,					// マークをつける //
			Log,						// ログ作成 //
			End,						// 終了 //
		}
		protected State								_state;

		protected List<Panel>						_targetPanels = new List<Panel>();	// 対象 //

		protected const float effectWait = 0.1f;			// キャラスキルエフェクトと当たり演出の間隔(しばしば使う) //
		protected float								_effectWait;		// キャラスキルエフェクトと当たり演出の間隔が必要 //

		
		//---------------------------------------------
		// コンストラクタ //
		public CharaSkillParts_400001( uint partsID, float[] parameters, Character owner )
			: base( partsID, parameters, owner )
		{
			this.Initialize();
		}
		public CharaSkillParts_400001( uint partsID, float[] parameters, uint owner )
			: base( partsID, parameters, owner )
		{
			this.Initialize();
		}

		// エフェクトのリソースについて返す //
		static readonly Action.EffectResourceData[]	effectFileInfos = new Action.EffectResourceData[]
		{
			new Action.EffectResourceData( "SkillRevealNonMonsterPanel", 5 ),
		};
		static readonly uint[]	useBuffData = new uint[]
		{
		};
		// リソースのファイルパスを返す //
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		// バフのID返す //
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}
		// 初期化データを返す //
		public static float[] GetParameters
		( Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum )
		{
			float[] parameters = new float[10];	// 10個分作成 //

			// 発見数 //
			float num = ( parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value ) * (level-1) / Mathf.Max(maxLevel-1, 1) + parametersInfo[0]._initial.value;

			// Soul増加分を整数で設定 //
			num += soulBoostNum;

			// The count is interpolated between _initial and _levelMax, and each boost then adds
			// one whole panel. Example: initial 2, levelMax 5, level 3, maxLevel 4 gives 3*2/3+2 =
			// 4, and one boost makes it 5.
			num = Mathf.Floor( num );		// 少数のままだめ
			parameters[0] = num;

			// Clamps all ten slots to the range 0 through their _boostMax, so the info array needs
			// at least ten entries.
			for( int i=0; i<10; ++i )
				// 下限値調整 //
				parameters[i] = Mathf.Clamp( parameters[i], 0.0f, parametersInfo[i]._boostMax.value );

			return parameters;
		}
		void Initialize()
		{
			this._state = State.Target;
		}

		// 更新する //
		override public bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			
			switch( this._state )
			{
			case State.Target:	// ターゲットを得る //
			{
				// 見つかるか、見つかっているパネルを除いたパネルのリストを作る //
				List<Panel> gotPanels = new List<Panel>();
				List<Panel> removePanels = new List<Panel>();
				// Panels are collected first and the exclusions are applied afterward. A panel can
				// appear in removePanels twice, which does no harm because List.Remove just
				// returns false for an item that is already gone.
				gotPanels.AddRange( dungeonCore.panelManager.GetLocatableObjects(null) );	// 対象：パネル
				// 見つかった状態のパネルを除外リストに追加 //
				foreach( Panel panel in gotPanels )
				{
					if( panel.IsVisibleFlashObject() ) removePanels.Add( panel );
				}
				// モンスタがいるパネルを除外リストに追加 //
				Monster[] monsters = dungeonCore.monsterManager.GetLocatableObjects(null);	// 対象：モンスタ
				foreach( Monster monster in monsters )
				{
					// The indexer takes column, then row. A null result is skipped.
					Panel panel = dungeonCore.panelManager[monster.col, monster.row];
					if( panel != null ) removePanels.Add( panel );
				}
				// removeリストの要素を取得したリストから削除 //
				foreach( Panel rPanel in removePanels )
				{
					gotPanels.Remove( rPanel );
				}

				// 設定したいパネル数と取得したリストの数を比較して、少ない方を採用 //
				int num = (int)_parameters[0].value;
				// If fewer panels are eligible than requested, the count drops to match. For
				// example, asking for 5 with 3 eligible marks 3.
				if( num > gotPanels.Count ) num = gotPanels.Count;
				// 指定した数埋まるまで、取得したリストの中でランダムに順番を決める //
				int[] randomTable = RandomTable.Create( gotPanels.Count );
				for( int i=0; i<num; ++i )
					_targetPanels.Add( gotPanels[randomTable[i]] );

				// もし0ならなにもしない//
				if( _targetPanels.Count > 0 )
				{
					// エフェクトへ移行 //
					_state = State.SkillPartsEffect;
				}
				// 成功するか否か //
				else
				{
					// No eligible panel means the part fails and plays no effect.
					this.success = false;
					_state = State.End;
				}

				break;
			}
			// All reveal effects start in the same call, one for each chosen panel.
			case State.SkillPartsEffect:	// 部品のエフェクト //
			{
				// 技エフェクト //
				for( int i=0; i<_targetPanels.Count; ++i )
					dungeonCore.charaSkillEffectManager.Play( effectFileInfos[0], _targetPanels[i].transform.position );

				// エフェクトの間隔 //
				this._effectWait = effectWait;

				// エフェクトの待機としてステートを変更 //
				this._state = State.SkillPartsEffectWait;
				break;
			}
			case State.SkillPartsEffectWait:	// 部品のエフェクトの待機 //
			{
				// エフェクト待ち //
				if( this._effectWait <= 0.0f )
				{
					this._state = State.SetMark;
				}
				else
				{
					// Counts down the 0.1 second wait by frame time and returns false until it is
					// spent.
					this._effectWait -= Time.deltaTime;
					return false;
				}
				break;
			}
			case State.SetMark:	// マークをつける //
			{
				// Marks are set only after the wait, so they appear after the effects have
				// started.
				foreach( Panel panel in _targetPanels )
					panel.SetVisibleFlashObject( true );
				this._state = State.Log;
				break;
			}
			case State.Log:	// ログ作成 //
			{
				// ログ作成 //
				PutSituationMessage( 0 );
				this._state = State.End;
				break;
			}
			}

			return true;
		}

		//---------------------------------------------
		// 描画が終了しているか調べる //
		override public bool IsEnd()
		{
			// レッスンダメージ部品が終了したら終わり //
			return this._state == State.End;
		}
	}

} // namespace DungeonPlayScene
