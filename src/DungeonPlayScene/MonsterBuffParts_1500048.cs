/*
 * Seals target monsters under new panels, up to a number of times given by _parameters[1]. Target
 * collects candidates using the rule in _parameters[0]. NextTarget draws candidates at random and
 * skips those that are mimicking or already have a panel on their cell. Each sealing plays an
 * effect, waits 0.1 seconds, then hides and rests the monster and places a panel on its col and
 * row. The loop returns to NextTarget until loopCount or the candidates run out.
 */
using System;
using System.Collections.Generic;
using MinoType;

namespace DungeonPlayScene
{
	public class MonsterBuffParts_1500048 : BuffPartsBase
	{
		protected enum State
		{
			Target,                   //ターゲット
			NextTarget,               //次のターゲットの取得
			SkillPartsEffect,         //スキルパーツエフェクト
			SkillPartsEffectWait,     //スキルパーツエフェクト待ち
			SetPanel,                 //パネルを設置する
			End,                      //終了
		}
		protected State _state;
		protected List<Monster> _targetMonsters = new List<Monster>();
		protected const float effectWait = .1f;
		protected float _effectWait;
		
		
		public MonsterBuffParts_1500048(uint partsID, float[] parameters, Action interruptedAction, MonsterBuffBase owner)
			: base(partsID, parameters, interruptedAction, owner)
		{
			_state = State.Target;
			// The cap is truncated to int. For example, 2 with five candidates seals at most two
			// monsters.
			loopCount = (int)_parameters[1].value;
		}

		private static readonly Action.EffectResourceData[] effectFileInfos =
		{
			new Action.EffectResourceData("SkillSealMonsterByPanel", 5)
		};
		private static readonly uint[] useBuffData =
		{
		};
		
		public static new Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		
		public static new uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		public override bool Update()
		{
			DungeonCore _core = DungeonCore.Instance;
			switch (_state){
			case State.Target:
				_targetMonsters.AddRange(GetMonsterTargets((MonsterTarget)_parameters[0].value, null));
				if (_targetMonsters.Count > 0) {
					_state = State.NextTarget;
				} else {
					// No candidates ends the part without changing success.
					_state = State.End;
				}
				break;
			case State.NextTarget:
				if (loopCount > 0) {
					targetMonster = null;
					// Rejected candidates are removed for good, so each monster is checked at most
					// once per run.
					while (_targetMonsters.Count > 0) {
						Monster stateMonster = _targetMonsters[UnityEngine.Random.Range(0, _targetMonsters.Count)];
						_targetMonsters.Remove(stateMonster);
						//ものまねではないモンスター、パネルが無い場所のモンスターであればこちらを使う
						if (!stateMonster.IsMimicking() && _core.panelManager[(int)stateMonster.col, (int)stateMonster.row] == null) {
							targetMonster = stateMonster;
							break;
						}
					}
					
					if (targetMonster != null) {
						loopCount--;
						_state = State.SkillPartsEffect;
					} else {
						_state = State.End;
					}
				} else {
					_state = State.End;
				}
				break;
			case State.SkillPartsEffect:
				_core.floorSkillEffectManager.Play(effectFileInfos[0], targetMonster.transform.position);
				// _effectWait is reset before every wait, so each target gets its own 0.1-second
				// pause.
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;
			case State.SkillPartsEffectWait:
				if(_effectWait <= 0f) {
					_state = State.SetPanel;
				} else {
					_effectWait -= UnityEngine.Time.deltaTime;
					return false;
				}
				break;
			case State.SetPanel:
				targetMonster.SetVisible(false);
				targetMonster.SetResting(true);
				// The cell's indication is hidden only if one exists there.
				Indication effectIndication = _core.indicationManager[(int)targetMonster.col, (int)targetMonster.row];
				if(effectIndication != null) {
					effectIndication.SetVisible(false);
				}
				// Locate is called only for cells that NextTarget found to have no panel.
				Panel genaratePanel = _core.panelManager.Locate((int)targetMonster.col, (int)targetMonster.row);
				genaratePanel.SetBeginning(false);
				// Target type 2 selects situation message 1, and every other type selects message
				// 0.
				if ((int)_parameters[0].value == 2) {
					PutSituationMessage(1);
				} else {
					PutSituationMessage(0);
				}
				_state = State.NextTarget;
				break;
			}
			return true;
		}
		
		public override bool IsEnd()
		{
			return _state == State.End;
		}
	}
}
