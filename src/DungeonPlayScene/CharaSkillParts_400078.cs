/*
 * Deals element damage to randomly chosen living monsters. The number of hits comes from the count
 * of target squares, which can be filtered to empty panel cells. Target counts the hits in
 * loopCount and collects the living monsters. NextTarget then draws from a pool that is refilled
 * once it runs dry, and each hit goes through effect, wait, damage setup, a pre-damage interrupt,
 * a queued DamageMonster, a log line and a post-damage interrupt. When the hits run out, every
 * collected monster is stepped through MonsterDieJudge and TimingMonsterAlive before End.
 * targetMonster, loopCount and damage are shared with the base class and carry each hit from state
 * to state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MinoType;
using Defines = Game.Defines;


namespace DungeonPlayScene
{
	/// <summary>
	/// 属性ダメージ
	/// </summary>
	public class CharaSkillParts_400078 : CharaSkillParts
	{
		/// <summary>
		/// パーツのステート
		/// </summary>
		protected enum State
		{
			Target,					// 対象取得
			NextTarget,				// ターゲット取得
			SkillPartsEffect,		// パーツエフェクト
			SkillPartsEffectWait,	// パーツエフェクト
			TimingDamageBefore,		// ダメージ前タイミング
			Damage,					// ダメージ
			Log,					// ログ文
			TimingDamageAfter,		// ダメージ後タイミング
			MonsterDieJudge,		// モンスターの生存判定
			TimingMonsterAlive,		// モンスターの生存タイミング
			End,					// 終了
		}
		/// <summary>
		/// The wait is in seconds and is counted down by frame deltaTime in SkillPartsEffectWait.
		/// </summary>
		protected const float effectWait = 0.1f;
		/// <summary>
		/// このパーツで使うエフェクトファイルのリソース情報
		/// </summary>
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillAttackFire01", 5),
			new Action.EffectResourceData("SkillAttackThunder01", 5),
			new Action.EffectResourceData("SkillAttackIce01", 5),
			new Action.EffectResourceData("SkillAttackWind01", 5),
			new Action.EffectResourceData("SkillAttackLight", 5),
			new Action.EffectResourceData("SkillAttackDark", 5),
		};
		/// <summary>
		/// このパーツで使うDPSBuffのID
		/// </summary>
		private static readonly uint[] useBuffData = new uint[]{
		};

		protected State _state;						// パーツのステート
		/// <summary>
		/// Holds the monsters not yet hit in the current round, and is later reused as the list
		/// walked during the death checks.
		/// </summary>
		protected List<Monster> _monsters;
		protected EffectBase _skillEffect;
		protected EffectBase _hitEffect;
		protected float _effectWait;
		protected List<Monster> _targetMonsters = new List<Monster>();

		/// <summary>
		/// エフェクトリソースを取得
		/// </summary>
		/// <returns></returns>
		public static Action.EffectResourceData[] GetEffectResourceData()
		{
			return effectFileInfos;
		}
		/// <summary>
		/// DPSBuffIDを取得
		/// </summary>
		/// <returns></returns>
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}

		/// <summary>
		/// ダメージのパラメータ生成
		/// </summary>
		/// <param name="parametersInfo"></param>
		/// <param name="level"></param>
		/// <param name="maxLevel"></param>
		public static float[] GetParameters(Table.CharaSkillTable.SkillPartsParameter[] parametersInfo, int level, int maxLevel, int soulBoostNum)
		{
			var ret = new float[10];
			var param = (parametersInfo[0]._levelMax.value - parametersInfo[0]._initial.value) * (level - 1) / UnityEngine.Mathf.Max(maxLevel - 1, 1) + parametersInfo[0]._initial.value;
			// Each soul boost adds max(levelMax / 15, 20). For levelMax 600 that is 40 per boost;
			// for levelMax 150 it is max(10, 20) = 20.
			param += UnityEngine.Mathf.Max(132f * parametersInfo[0]._levelMax.value / 1980f, 20f) * soulBoostNum;
			param = UnityEngine.Mathf.Floor(param);
			ret[0] = param;				// ダメージ

			// Element, target squares and the overwrite flag come from the initial values only.
			param = parametersInfo[1]._initial.value;
			ret[1] = param;				// 属性
			param = parametersInfo[2]._initial.value;
			ret[2] = param;				// 対象マス

			param = parametersInfo[3]._initial.value;
			ret[3] = param;				// 上書き判定

			for(int i = 0; i < 10; i++)
			{
				ret[i] = UnityEngine.Mathf.Clamp(ret[i], 0, parametersInfo[i]._boostMax.value);
			}

			return ret;
		}


		/// <summary>
		/// このクラス専用の初期化処理。
		/// コンストラクタから呼ばれます。
		/// </summary>
		private void Initialize()
		{
			_state = State.Target;
		}

		/// <summary>
		/// パーツ動作のアプデ
		/// </summary>
		public override bool Update()
		{
			var core = DungeonCore.Instance;
			switch(_state)
			{
				case State.Target:
				// A flag of 0 counts only those target squares whose panelManager cell is null, so
				// squares that already hold a panel add no hits.
				if(_parameters[3].value == 0)
				{
					// 上書き判定あり。パネルの設置可否判定
					loopCount = GetSquareTargets((SquareTarget)_parameters[2].value, (square) => {
						return core.panelManager[square.col, square.row] == null;
					}).Length;
				}
				else
				{
					// 上書き判定なし
					loopCount = GetSquareTargets((SquareTarget)_parameters[2].value).Length;
				}


				// 「これを持っていくぜ」を持っていたらループが１回多い。
				if((MinoType.SquareTarget)_parameters[2].value == SquareTarget.Keeping && core.player.GetKeepItem() != Game.Defines.InvalidID)
				{
					++loopCount;
				}

				// ターゲットモンスター取得
				_targetMonsters.AddRange(core.monsterManager.GetLocatableTargetObjects());
				// 死亡モンスターの除外
				_targetMonsters.RemoveAll(IsDead);

				// With no living monsters or zero hits, the part ends at once with success set to
				// false.
				if(_targetMonsters.Count > 0 && loopCount > 0)
				{
					_monsters = new List<Monster>(_targetMonsters);
					_state = State.NextTarget;
				}
				else
				{
					// 処理なしで失敗終了
					success = false;
					_state = State.End;
				}
				break;

				case State.NextTarget:
				// Cleared first so a failed pick can be detected below.
				targetMonster = null;
				if(loopCount > 0)
				{
					// The pool is refilled, without dead monsters, only once it is empty. With
					// monsters A and B and 5 hits, no monster is hit a second time until both have
					// been hit once.
					if(_monsters.Count <= 0)
					{
						_monsters = new List<Monster>(_targetMonsters);
						_monsters.RemoveAll(IsDead);
					}

					if(_monsters.Count > 0)
					{
						// The upper bound of the int Range overload is exclusive, so any index of
						// _monsters can be chosen.
						targetMonster = _monsters[UnityEngine.Random.Range(0, _monsters.Count)];
						_monsters.Remove(targetMonster);
					}
				}
				// targetMonster stays null when the hits are used up or every monster has died,
				// which moves the flow on to the death checks.
				if(targetMonster != null)
				{
					loopCount--;
					_state = State.SkillPartsEffect;
				}
				else
				{
					// 残ったモンスターの死亡判定
					_monsters = new List<Monster>(_targetMonsters);
					_state = State.MonsterDieJudge;
				}
				break;

				case State.SkillPartsEffect:
				// Maps the element value to an effect index. Values 0 and 1 both use the first
				// (fire) effect and 6 uses the last, so element values must lie between 0 and 6.
				int[] effectType = new int[]{0, 0, 1, 2, 3, 4, 5, };
				_skillEffect = core.charaSkillEffectManager.Play(effectFileInfos[effectType[(int)_parameters[1].value]], targetMonster.transform.position);
				_effectWait = effectWait;
				_state = State.SkillPartsEffectWait;
				break;

				case State.SkillPartsEffectWait:
				// パーツエフェクトの終了待ち
				if(_effectWait <= 0f)
				{
					_state = State.TimingDamageBefore;
				}
				else
				{
					// This is the only state that returns false, and it does so for every frame
					// until the 0.1 second wait has run out.
					_effectWait -= UnityEngine.Time.deltaTime;
					return false;
				}
				break;

				case State.TimingDamageBefore:
				// ダメージパラメータの設定
				// 基礎ダメージ
				damage.SetDamage((int)_parameters[0].value, (ElementType)_parameters[1].value, targetMonster);

				// スキル割込み処理
				InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.DamageBefore, this);
				_state = State.Damage;
				break;

				// The damage cap comes from parameter slot 0's boostMax when parameter infos were
				// given; otherwise it is 9999.
				case State.Damage:
				// モンスターのダメージ
				if(_parameterInfos != null)
				{
					// 補正リミット値は流用
					ActionManager.Add(new DamageMonster(this, true, false, Defines.DamageType.Skill,
					                                    (int)_parameterInfos[0]._boostMax.value));
				}
				else
				{
					// 補正リミット値は9999にしてキャラ側でリミットをかける
					ActionManager.Add(new DamageMonster(this, true, false, Defines.DamageType.Skill, 9999));
				}
				_state = State.Log;
				break;

				// An elementResist above 1 logs a Good message, below 1 a Bad message, and exactly
				// 1 a Normal message.
				case State.Log:
				// 弱点耐性ダメージログ文
				if(damage.elementResist > 1.0f)
				{
					PutSituationMessage(CharaSkillParts.SituationType.Good);
				}
				else if(damage.elementResist < 1.0f)
				{
					PutSituationMessage(CharaSkillParts.SituationType.Bad);
				}
				else
				{
					PutSituationMessage(CharaSkillParts.SituationType.Normal);
				}
				_state = State.TimingDamageAfter;
				break;

				case State.TimingDamageAfter:
				// ダメージ後タイミング
				InterruptManager.Interrupt(GetInterruptSource(), MinoType.InterruptTiming.DamageAfter, this);
				// Goes back to pick the next monster until loopCount reaches zero.
				_state = State.NextTarget;
				break;

				case State.MonsterDieJudge:
				// 現在ターゲット（ No.0 ）の生存確認
				targetMonster = _monsters[0];
				_state = State.TimingMonsterAlive;
				break;

				case State.TimingMonsterAlive:
				// Removing the checked entry makes the next pass read the following monster, and
				// End is reached once the list is empty.
				_monsters.Remove(targetMonster);
				if(_monsters.Count > 0)
				{
					_state = State.MonsterDieJudge;
				}
				else
				{
					_state = State.End;
				}
				break;
			}
			return true;
		}

		/// <summary>
		/// パーツのアクション終了判定
		/// </summary>
		/// <returns>trueで終了</returns>
		public override bool IsEnd()
		{
			return _state == State.End;
		}

		/// <summary>
		/// 死亡判定
		/// </summary>
		/// <param name="monster"></param>
		private static bool IsDead(Monster monster)
		{
			// Used as the RemoveAll predicate to drop monsters that are no longer alive.
			return !(monster.IsAlive());
		}
		// コンストラクタ
		public CharaSkillParts_400078(uint partsID, float[] parameters, Character owner, Table.CharaSkillTable.SkillPartsParameter[] parameterInfos) : base(partsID, parameters, owner, parameterInfos)
		{
			// These constructors also take parameterInfos, which the Damage state reads for its
			// cap.
			Initialize();
		}

		// コンストラクタ
		public CharaSkillParts_400078(uint partsID, float[] parameters, uint owner, Table.CharaSkillTable.SkillPartsParameter[] parameterInfos) : base(partsID, parameters, owner, parameterInfos)
		{
			Initialize();
		}
	}
}
