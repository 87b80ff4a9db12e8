/*
 * Replaces a monster on the board with a monster of another ID on the same square, one state step
 * per Update call. The first pass plays the skill effect at the old monster's position. The wait
 * pass counts _effectWait down by Time.deltaTime and returns false until it reaches zero. The
 * Evolve pass copies the old monster's square, level, lost HP, boss, drop and summoned data, and
 * then removes the old monster. The new monster is set up at level + _monsterLevelAdd but never
 * below 1 (level 3 with -5 gives 1), and Log and End follow on later passes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace DungeonPlayScene
{
	/// <summary>
	/// モンスター進化行動
	/// </summary>
	public class EvolveAnotherMonster : UtilityActionBase {
	
		/// <summary>進化パラメータの値（ボイス、モーション、ひび割れ）: 0 turns each off.</summary>
		public enum VoiceType { NO_VOICE }
		public enum MotionType { NO_MOTION }
		public enum CrackType { NO_CRACK, WITH_CRACK }

		/// <summary>進化行動の状態</summary>
		protected enum State
		{
			/// <summary>スキルのパーツエフェクト</summary>
			SkillPartsEffect,
			/// <summary>スキルのパーツエフェクト待ち</summary>
			SkillPartsEffectWait,
			/// <summary>進化</summary>
			Evolve,
			/// <summary>ログ表示中</summary>
			Log,
			/// <summary>終了</summary>
			End,
			
		}

		/// <summary>進化行動の状態</summary>
		protected State _state;

		/// <summary>進化元のモンスター</summary>
		protected Monster _sourceMonster;

		/// <summary>モンスターレベル増減値</summary>
		protected int _monsterLevelAdd;

		/// <summary>バフ継承</summary>
		protected bool _inheritBuff;

		/// <summary>デバフ継承</summary>
		protected bool _inheritDebuff;

		/// <summary>安息状態か</summary>
		protected bool _resting;


		/// <summary>エフェクトファイル情報</summary>
		protected Action.EffectResourceData _effectFileInfo;

		/// <summary>エフェクトウエイト(最大)</summary>
		protected float _effectWaitMax;
		
		/// <summary>キャラクタのエフェクト再生かどうか</summary>
		protected bool _charaEffect;

		/// <summary>エフェクトウエイト</summary>
		protected float _effectWait;
		
		/// <summary>初期設定を行う。</summary>
		public EvolveAnotherMonster(Action action, uint monsterID, int monsterLevelAdd, bool inheritBuff, bool inheritDebuff, bool resting, Action.EffectResourceData effectFileInfo, float effectWait, bool charaEffect = false) : base(action)
		{
			_state = State.SkillPartsEffect;
			targetMonsterID = monsterID;
			_monsterLevelAdd = monsterLevelAdd;
			_inheritBuff = inheritBuff;
			_inheritDebuff = inheritDebuff;
			_resting = resting;
			_effectFileInfo  = effectFileInfo;
			_effectWaitMax = effectWait;
			_charaEffect = charaEffect;

			// 対象のモンスター
			_sourceMonster = ownerMonster;
			// When the action was started by a buff, the buff's hostMonster evolves instead of
			// ownerMonster.
			if( ownerMonsterBuff != null ){
				_sourceMonster = ownerMonsterBuff.hostMonster;
			}
		}
		

		/// <summary>更新処理</summary> 
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;
			
			switch(_state){
			case State.SkillPartsEffect :			///< スキルのパーツエフェクト

				// _charaEffect only chooses which effect manager plays _effectFileInfo; both play
				// it at the old monster's position.
				if( _charaEffect ){
					core.charaSkillEffectManager.Play(_effectFileInfo, _sourceMonster.transform.position);
				}
				else{
					core.floorSkillEffectManager.Play(_effectFileInfo, _sourceMonster.transform.position);
				}

				// The wait is loaded once here and counted down in the next state. With effectWait
				// 0.5 at about 60 frames per second, roughly 30 Update calls return false before
				// Evolve runs.
				_effectWait = _effectWaitMax;
				_state = State.SkillPartsEffectWait;
				break;

			case State.SkillPartsEffectWait :		///< スキルのパーツエフェクト待ち

				// A zero or negative effectWait passes on the first check, so Evolve runs on the
				// following Update.
				if(_effectWait <= 0){			// ウエイト時間が終了
					_state = State.Evolve;
				
				}else{		// ウエイト時間中
					_effectWait -= Time.deltaTime;
					return false;
				}
				
				break;

			case State.Evolve :						///< 進化

				// 旧モンスター削除前に必要なパラメータを保持
				int col             = _sourceMonster.col;
				int row             = _sourceMonster.row;
				int level           = _sourceMonster.level;
				// Lost HP is carried over, not current HP. An old monster at 70 of 100 gives
				// damage 30, so a new monster with maxHP 150 starts at 120.
				int damage          = _sourceMonster.maxHP - _sourceMonster.GetHP();
				bool boss           = _sourceMonster.IsBoss();
				uint dropRewardID   = _sourceMonster.GetDropRewardID();
				uint dropIngredient = _sourceMonster.GetDropIngredient();
				bool dropSpecialMaterial  = _sourceMonster.IsDropSpecialIngredient();
				bool summoned       = _sourceMonster.summoned;
				List<BuffBase> buffs   = new List<BuffBase>();
				List<BuffBase> debuffs = new List<BuffBase>();

				// 旧モンスターからバフを削除する。
				if( _inheritBuff ){
					// The buffs are copied into a local list before DeletingBuff is called on each
					// one. The loop therefore never walks buffList itself, and the same copy is
					// later handed to the new monster.
					buffs.AddRange(_sourceMonster.buffList);
					foreach( BuffBase buff in buffs ){
						_sourceMonster.DeletingBuff(buff);
					}
				}
				// Debuffs follow the same copy, delete and reattach path, controlled by
				// _inheritDebuff on its own.
				if( _inheritDebuff ){
					debuffs.AddRange(_sourceMonster.debuffList);
					foreach( BuffBase debuff in debuffs ){
						_sourceMonster.DeletingDebuff(debuff);
					}
				}
				
				// 旧モンスターをモンスターマネージャから削除する
				core.monsterManager.Remove(_sourceMonster);
				
				// 新モンスターをモンスターマネージャに追加
				targetMonster = core.monsterManager.Locate(col, row);

				// モンスターをセットアップ
				targetMonster.SetMonster(targetMonsterID, Math.Max(1, level + _monsterLevelAdd), boss, dropRewardID, dropIngredient, dropSpecialMaterial, false, summoned, _resting);
				
				// HP設定
				targetMonster.SetHP( targetMonster.maxHP - damage);

				// 旧モンスターがバフを持ってたらそれを設定
				if( buffs.Count > 0 ){
					// The lists are only filled when the matching inherit flag is set, so without
					// inheritance nothing is added here.
					foreach( BuffBase buff in buffs ){
						targetMonster.AddBuff(buff as MonsterBuff);
					}
				}
				if( debuffs.Count > 0 ){
					foreach( BuffBase debuff in debuffs ){
						targetMonster.AddDebuff(debuff as MonsterDebuff);
					}
				}
				
				// The core's indication setup runs after the old monster is removed and the new
				// one is placed with its HP and buffs, and before the new monster's Evolve call.
				core.SetupIndication();
				
				targetMonster.Evolve();
				
				_state = State.Log;
				break;
			
			case State.Log :						///< ログ

				// The log message is written on the Update after the evolve pass, not in the same
				// one.
				PutSituationMessage(0);
				
				_state = State.End;
				break;

			}
			
			
			// Every pass that is not waiting on the effect returns true, including passes made
			// after End, since no case handles End.
			return true;

		}

		/// <summary>終了しているかどうかを定義する。</summary>
		public override bool IsEnd()
		{
			return _state == State.End;
		}
		
		/// <summary>マス座標を表すクラス</summary> 
		protected class Square
		{
			/// <summary>
			/// Column and row of one square, each held in an Evlalin ValueInt and written through
			/// its value member by the constructor.
			/// </summary>
			public Evlalin.ValueInt col;
			public Evlalin.ValueInt row;
			
			public Square(int col, int row)
			{
				this.col.value = col;
				this.row.value = row;
			}
		}
		
	}
}
