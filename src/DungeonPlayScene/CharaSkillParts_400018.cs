/*
 * Reveals monster marks on randomly chosen panels that hold a monster not yet marked, as one skill
 * step. Initialize reads the number of marks from the first parameter slot. Each Update call
 * advances one state: it picks targets once, plays an effect on each target panel, waits about 0.1
 * seconds, turns their marks on, posts a log message and ends. With no eligible panel it ends at
 * once with success set to false and plays nothing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	// マーキング
	public class CharaSkillParts_400018 : CharaSkillParts
	{
		protected enum SITUATION_MESSAGE { BASE }

		#region 変数

		// 状態
		protected enum State
		{
			Target,                     // 対象決定
			SkillPartsEffect,           // スキル発動エフェクト開始
			SkillPartsEffectWait,       // スキル発動エフェクト待ち
			SetMark,					// マーク設置
			Log,                        // ログ
			End,                        // 終了
		}

		// エフェクト待ち時間
		protected const float effectWait = 0.1f;

		protected State _state = State.Target;

		// マーキング数
		protected int _markingCount;

		// マーキング対象
		protected List<Panel> _targetPanels = new List<Panel>();

		// 効果時間
		protected float _effectWait;

		#endregion

		#region コンストラクタ

		public CharaSkillParts_400018(uint partsID, float[] parameters, Character owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}
		
		public CharaSkillParts_400018(uint partsID, float[] parameters, uint owner)
			: base(partsID, parameters, owner)
		{
			Initialize();
		}

		#endregion
		
		#region staticメソッド

		private static readonly Action.EffectResourceData[] effectFileInfos =
			new Action.EffectResourceData[]
			{
				new Action.EffectResourceData("SkillRevealNonMonsterPanel", 5),
			};

		private static readonly uint[] useBuffData = new uint[]
		{
		};

		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}

		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		// パラメータの取得
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			float[] parameters = new float[CharaSkillParts.parameterLength];
			// Interpolates linearly from the initial value at level 1 to the level-max value at
			// maxLevel; a maxLevel of 1 gives the initial value.
			float rate = (float)(parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (float)(level - 1) / (float)Mathf.Max(maxLevel - 1, 1) + (float)parametersInfo[0]._initial.value;
			// Each soul boost adds one whole mark before the value is rounded down. For example,
			// initial 2, level max 4 and level 2 of 3 give 3, and one boost makes 4.
			rate += soulBoostNum;
			rate = Mathf.Floor(rate);

			parameters[0] = rate;
			for (int cnt = 0; cnt < CharaSkillParts.parameterLength; ++cnt)
			{
				parameters[cnt] = Mathf.Clamp(parameters[cnt], 0, parametersInfo[cnt]._boostMax.value);
			}

			return parameters;
		}

		#endregion

		#region 関数

		// 初期化
		private void Initialize()
		{
			_state = State.Target;
			// The count is truncated to int; GetParameters has already floored it and clamped it
			// to zero or above.
			_markingCount = (int)_parameters[0].value;
		}

		// 更新
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch(_state)
			{
			case State.Target:
				List<Panel> allPanels = new List<Panel>();
				// Panels to drop are collected in a separate list first, because removing from
				// allPanels inside its own foreach would make the enumerator throw.
				List<Panel> trashPanels = new List<Panel>();
				allPanels.AddRange(core.panelManager.GetLocatableObjects());
				
				// モンスターがすでにマーキングされているパネルや
				// モンスターがいないパネルを除外する
				foreach(Panel panel in allPanels)
				{
					if(panel.IsVisibleMonsterMark() == true
					   || core.monsterManager[panel.col, panel.row] == null)
					{
						trashPanels.Add(panel);
					}
				}
				foreach(Panel item in trashPanels)
				{
					allPanels.Remove(item);
				}
				
				// The count is capped at the number of candidates so the index loop stays within
				// range; for example, 5 marks with 3 candidates picks all 3.
				int max = this._markingCount;
				if(max > allPanels.Count)
				{
					max = allPanels.Count;
				}
				
				// 除外したパネル以外の対象一覧
				int[] target = global::Game.Utility.RandomTable.Create(allPanels.Count);
				// The first max entries of the random table serve as indexes into the remaining
				// candidates.
				for(int cnt = 0; cnt < max; cnt++)
				{
					this._targetPanels.Add(allPanels[target[cnt]]);
				}

				// _targetPanels is only appended to and never cleared, but this state is left
				// after one pass, so the list holds only this pass's picks.
				if (_targetPanels.Count > 0)
				{
					_state = State.SkillPartsEffect;
				}
				else
				{
					this.success = false;
					_state = State.End;
				}
				break;

			case State.SkillPartsEffect:
				for (int cnt = 0; cnt < this._targetPanels.Count; cnt++)
				{
					// One effect plays per target, each at that panel's world position.
					core.charaSkillEffectManager.Play(effectFileInfos[0], this._targetPanels[cnt].transform.position);
				}
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;

			case State.SkillPartsEffectWait:
				if (_effectWait <= 0f)
				{
					_state = State.SetMark;
				}
				else
				{
					_effectWait -= Time.deltaTime;
					// This step returns false only while wait time remains; every other call
					// returns true.
					return false;
				}
				break;

			case State.SetMark:
				foreach(Panel targetPanel in this._targetPanels)
				{
					// Marks are set only after the wait, so the effects start before the marks
					// appear.
					targetPanel.SetVisibleMonsterMark(true);
				}
				_state = State.Log;
				break;

			case State.Log:
				PutSituationMessage((int)SITUATION_MESSAGE.BASE);
				_state = State.End;
				break;
			}

			return true;
		}
		
		// 終了判定
		public override bool IsEnd()
		{
			return _state == State.End;
		}
		
		#endregion
	}
}
