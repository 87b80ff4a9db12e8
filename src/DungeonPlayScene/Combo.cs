/*
 * Tracks the combo rank and the combo bonus multiplier and draws them as five rank marks and an
 * "x" label. The rank rises through AddComboRank, and every fifth rank looks up a bonus step in
 * the special combo bonus table and adds it to the multiplier. The multiplier is capped at
 * comboBonusMax, and reaching the cap also pins the rank at its maximum. Initialize must run
 * first, as it sets the table ID and the cap and then calls Reset.
 */
using UnityEngine;
using Evlalin.Extensions;
using PlayData;

namespace DungeonPlayScene
{
	public class Combo : MonoBehaviour
	{
		public UILabel _comboBonusLabel;
		public UILabel _comboBonusHundredLabel;
		public GameObject _comboBonusParticleRoot;
		private ParticleSystem[] _bonusParticles;
		public GameObject[] _rankMarkObject = new GameObject[5];
		public GameObject[] _rankMarkGrayObject = new GameObject[5];
		public GameObject[] _rankMarkEffectObject = new GameObject[5];
		public GameObject _chainObject;
		private Evlalin.BundleTween[] _rankMarkTween = new Evlalin.BundleTween[5];
		private Evlalin.BundleTween[] _rankMarkEffectTween = new Evlalin.BundleTween[5];
		/// <summary>
		/// Rank marks come in groups of five; a rank that is a multiple of this value earns the
		/// next bonus step.
		/// </summary>
		private const int bonusUpRank = 5;

		private Evlalin.ValueUInt _specialComboBonusID = new Evlalin.ValueUInt(0);
		private Evlalin.ValueInt _comboRank = new Evlalin.ValueInt(0);
		private Evlalin.ValueInt _comboBonus = new Evlalin.ValueInt(1);
		private Evlalin.ValueInt _comboBonusMax = new Evlalin.ValueInt(Game.Defines.ComboBonusDefaultMax);
		public int comboBonusMax {get{return _comboBonusMax.value;}}
		private bool _playMaxComboSE1 = true;
		
		private readonly string[] comboRankSELabels =
		{
			"SE_DUNGEON_COMMON_PANEL_COMBO_01",
			"SE_DUNGEON_COMMON_PANEL_COMBO_02",
			"SE_DUNGEON_COMMON_PANEL_COMBO_03",
			"SE_DUNGEON_COMMON_PANEL_COMBO_04",
			"SE_DUNGEON_COMMON_PANEL_COMBO_05",
			"SE_DUNGEON_COMMON_PANEL_COMBO_06",
			"SE_DUNGEON_COMMON_PANEL_COMBO_07",
			"SE_DUNGEON_COMMON_PANEL_COMBO_08",
			"SE_DUNGEON_COMMON_PANEL_COMBO_09",
			"SE_DUNGEON_COMMON_PANEL_COMBO_10",
			"SE_DUNGEON_COMMON_PANEL_COMBO_11",
			"SE_DUNGEON_COMMON_PANEL_COMBO_12",
			"SE_DUNGEON_COMMON_PANEL_COMBO_13",
			"SE_DUNGEON_COMMON_PANEL_COMBO_14",
			"SE_DUNGEON_COMMON_PANEL_COMBO_15",
			"SE_DUNGEON_COMMON_PANEL_COMBO_16",
			"SE_DUNGEON_COMMON_PANEL_COMBO_17",
			"SE_DUNGEON_COMMON_PANEL_COMBO_18",
			"SE_DUNGEON_COMMON_PANEL_COMBO_19",
			"SE_DUNGEON_COMMON_PANEL_COMBO_20",
			"SE_DUNGEON_COMMON_PANEL_COMBO_21",
			"SE_DUNGEON_COMMON_PANEL_COMBO_22",
			"SE_DUNGEON_COMMON_PANEL_COMBO_23",
			"SE_DUNGEON_COMMON_PANEL_COMBO_24",
			"SE_DUNGEON_COMMON_PANEL_COMBO_25",
			"SE_DUNGEON_COMMON_PANEL_COMBO_26",
			"SE_DUNGEON_COMMON_PANEL_COMBO_27",
			"SE_DUNGEON_COMMON_PANEL_COMBO_28",
			"SE_DUNGEON_COMMON_PANEL_COMBO_29",
			"SE_DUNGEON_COMMON_PANEL_COMBO_30",
		};

		private void Awake()
		{
			_bonusParticles = _comboBonusParticleRoot.GetComponentsInChildren<ParticleSystem>();

			for (int i = 0; i < 5; i++)
			{
				_rankMarkTween[i] = new Evlalin.BundleTween(_rankMarkObject[i]);
				_rankMarkEffectTween[i] = new Evlalin.BundleTween(_rankMarkEffectObject[i]);
			}
		}

		public void Initialize(uint specialComboBonusID)
		{
			_specialComboBonusID.value = specialComboBonusID;
			// The cap is 1 plus all 12 bonus steps of the table row, the multiplier reached when
			// every step is earned from the starting value of 1.
			_comboBonusMax.value = 1;
			for( int i = 0; i < 12; ++i )
			{
				_comboBonusMax.value += Table.SpecialComboBonusTable.GetValue(_specialComboBonusID.value, i);
			}

			Reset();
		}

		public bool AddComboRank(int addRank)
		{
			bool addBonusFlag = false;
			
			int nowRank = GetRank();
			// Once the rank is at the maximum it no longer grows, but the bonus check below still
			// runs.
			if(nowRank < Game.Defines.ComboRankMax)
			{
				_comboRank.value = nowRank + addRank;
				if(_comboRank.value > Game.Defines.ComboRankMax)
				{
					_comboRank.value = Game.Defines.ComboRankMax;
				}
			}
			if(_comboRank.value % bonusUpRank == 0)
			{
				// Rank 5 reads table column 0 and rank 10 column 1; columns past 11 are never
				// read.
				int range = (_comboRank.value / bonusUpRank) - 1;
				if(range < 12)
				{
					int bonus = Table.SpecialComboBonusTable.GetValue(_specialComboBonusID.value, range);
					AddComboBonus(bonus);
					addBonusFlag = true;
				}
			}

			if(_comboRank.value == Game.Defines.ComboRankMax)
			{
				// At the maximum all five marks stay lit, and the effect plays only if this call
				// raised the rank.
				SetComboRankView(5, _comboRank.value != nowRank);
			}
			else
			{
				// Below the maximum only rank % 5 marks are lit, so rank 7 lights two and rank 10
				// lights none.
				SetComboRankView(_comboRank.value % bonusUpRank, true);
			}

			return addBonusFlag;
		}
		
		public void AddComboBonus(int addBonus)
		{
			// The add is skipped once the cap is reached; an add that passes the cap is clamped by
			// SetComboBonus.
			if(GetBonus() < comboBonusMax)
			{
				SetComboBonus(GetBonus() + addBonus);
			}
		}

		public void SetChainEffect(bool visible)
		{
			_chainObject.SetActive(visible);

		}
		public void SetComboRank(int rank, bool effect = true)
		{
			_comboRank.value = rank;
			if(_comboRank.value > Game.Defines.ComboRankMax)
			{
				_comboRank.value = Game.Defines.ComboRankMax;
			}
			if(_comboRank.value == Game.Defines.ComboRankMax)
			{
				SetComboRankView(5, effect);
			}
			else
			{
				SetComboRankView(_comboRank.value % bonusUpRank, effect);
			}
		}
		
		public void SetComboBonus(int bonus)
		{
			_comboBonus.value = bonus;
			if(_comboBonus.value >= comboBonusMax)
			{
				_comboBonus.value = comboBonusMax;
				SetComboRank(Game.Defines.ComboRankMax , false);
			}
			SetComboBonusView(_comboBonus.value, true);
		}

		public int GetBonus()
		{
			return _comboBonus.value;
		}
		
		public int GetRank()
		{
			return _comboRank.value;
		}
		
		public int GetViewRank()
		{
			return _comboRank.value % bonusUpRank;
		}
		
		public void Reset()
		{
			_comboRank.value = 0;
			_comboBonus.value = 1;
			_playMaxComboSE1 = true;
			
			SetComboBonusView(_comboBonus.value, false);
			SetComboRankView(_comboRank.value, false);
		}
	
		public void PlayComboSE()
		{
			Evlalin.SoundManager.PlaySE("SE_DUNGEON_COMMON_PANEL_OPEN_BASE", 0f, -1);

			int rank = GetRank();
			// The rank is clamped into 1 to the label count; at or past the last label the
			// alternating flag flips on each call.
			if(rank > comboRankSELabels.Length)
			{
				rank = comboRankSELabels.Length;
			}
			if(rank == 0)
			{
				rank = 1;
			}

			if(rank >= comboRankSELabels.Length)
			{
				_playMaxComboSE1 = !_playMaxComboSE1;
			}
		}

		private void SetComboBonusView(int bonus, bool effect)
		{
			// Values below 100 use the normal label and 100 or more the hundred label; both get
			// the text so either can be shown.
			_comboBonusLabel.gameObject.SetActive(bonus < 100);
			_comboBonusLabel.text = "x" + bonus;
			_comboBonusHundredLabel.gameObject.SetActive(bonus >= 100);
			_comboBonusHundredLabel.text = "x" + bonus;


			if(effect)
			{
				foreach(var bonusParticle in _bonusParticles)
				{
					// Stop and Clear before Play restart each particle system from empty on every
					// bonus change.
					bonusParticle.Stop();
					bonusParticle.Clear();
					bonusParticle.Play();
				}
			}
		}
		
		private void SetComboRankView(int rank, bool effect)
		{
			// rank must be 0 to 5: the first rank marks are lit with their effects and the rest
			// turn gray.
			for(int i = 0; i < rank; i++)
			{
				_rankMarkObject[i].SetActive(true);
				_rankMarkGrayObject[i].SetActive(false);
				_rankMarkEffectObject[i].SetActive(true);
			}
			for(int i = rank; i < 5; i++)
			{
				_rankMarkObject[i].SetActive(false);
				_rankMarkGrayObject[i].SetActive(true);
				_rankMarkEffectObject[i].SetActive(false);
			}

			// Only the newest lit mark, at index rank - 1, plays its tweens.
			if(effect && rank > 0)
			{
				_rankMarkTween[rank - 1].Play();
				_rankMarkEffectTween[rank - 1].Play();
			}
		}
	}
}
