/*
 * Keeps the party's stock of souls in the shared dungeon backup data and shows it as a number,
 * particle rates and a sprite alpha. AddSoul adds to the stock, caps it, and plays the boost
 * effect when enough souls for a soul boost are stored. ResetSoulBoost spends the full multiples
 * and keeps the rest.
 */
using UnityEngine;
using Game;
using Backup;
using Evlalin.Extensions;

namespace DungeonPlayScene
{
	public class SoulGauge : MonoBehaviour
	{
		public UILabel _soulNumLabel;
		public ParticleSystem _soulParticle;
		public ParticleSystem _crossParticle;
		public UISprite _soulSprite;
		public GameObject _boostParticleRoot;
		private ParticleSystem[] _boostParticles;

		/// <summary>
		/// Indexed by the shown soul count, capped at SoulBoostNecessarySoulNum; the tables have 11
		/// entries, so that value must be at most 10.
		/// </summary>
		private readonly int[] soulParticleRate  = {  0,1,1,1,1,2,2,2,2,3,3 };
		private readonly int[] crossParticleRate = {  0,1,1,1,1,2,2,2,2,3,3 };
		private readonly int[] soulSpriteAlpha = {  0,40,40,80,80,120,120,180,180,240,240 };

		void Awake ()
		{
			_boostParticles = _boostParticleRoot.GetComponentsInChildren<ParticleSystem>();
		}
		
		void Start ()
		{
	
		}
		
		void Update ()
		{
	
		}

		public void AddSoul(int soul)
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			BackupData.DungeonProcessInfo dungeonData = BackupData.dungeonProcessInfo;

			dungeonData.partyInfo.stockSoulCount.value += soul;
			if(dungeonData.partyInfo.stockSoulCount.value > Defines.KeepSoulMax)
			{
				dungeonData.partyInfo.stockSoulCount.value = Defines.KeepSoulMax;
			}
			
			SetSoulView(dungeonData.partyInfo.stockSoulCount.value,
					            (dungeonData.partyInfo.stockSoulCount.value / Defines.SoulBoostNecessarySoulNum) >= 1, true);
			
			// The counters record the full amount passed in, even when the cap cut part of it off.
			DungeonCounter.AddGetSoulNum(soul);
			dungeonCore.dungeonPlayLog.AddCountGetSoul(soul);
		}

		public int GetSoul()
		{
			BackupData.DungeonProcessInfo dungeonData = BackupData.dungeonProcessInfo;
			return dungeonData.partyInfo.stockSoulCount.value;
		}

		public bool CanSoulBoost()
		{
			BackupData.DungeonProcessInfo dungeonData = BackupData.dungeonProcessInfo;
			if(dungeonData.partyInfo.stockSoulCount.value >= Defines.SoulBoostNecessarySoulNum)
			{
				return true;
			}
			return false;
		}

		public void ResetSoulBoost()
		{
			BackupData.DungeonProcessInfo dungeonData = BackupData.dungeonProcessInfo;
			// Keeps only the remainder: with a threshold of N, a stock of 2N + 3 becomes 3. The
			// view is not redrawn here; Refresh does that.
			dungeonData.partyInfo.stockSoulCount.value %= Defines.SoulBoostNecessarySoulNum;
		}

		public void Refresh()
		{
			BackupData.DungeonProcessInfo dungeonData = BackupData.dungeonProcessInfo;
			
			SetSoulView(dungeonData.partyInfo.stockSoulCount.value, false, false);
		}

		public void Reset()
		{
			BackupData.DungeonProcessInfo dungeonData = BackupData.dungeonProcessInfo;
			dungeonData.partyInfo.stockSoulCount.value = 0;

			SetSoulView(dungeonData.partyInfo.stockSoulCount.value, false, false);
		}

		private void SetSoulView(int soul, bool boost, bool effect)
		{
			_soulNumLabel.text = "" + soul;

			int viewSoul = soul;
			if(viewSoul > Defines.SoulBoostNecessarySoulNum)
			{
				viewSoul = Defines.SoulBoostNecessarySoulNum;
			}
			
			// emission is a struct that writes through to its particle system, so setting rate on
			// the local copy takes effect; the same variable is reused for the cross particles.
			var emi = _soulParticle.emission;
			emi.rate = soulParticleRate[viewSoul];
			emi = _crossParticle.emission;
			emi.rate = crossParticleRate[viewSoul];
			_soulSprite.alpha = soulSpriteAlpha[viewSoul] / 255.0f;
			
			// With no souls both systems are stopped and cleared, so no leftover particles remain.
			if(viewSoul == 0)
			{
				_soulParticle.Stop();
				_soulParticle.Clear();
				
				_crossParticle.Stop();
				_crossParticle.Clear();
			}
			else
			{
				_soulParticle.Play();
				_crossParticle.Play();
			}
			
			if(effect && boost)
			{
				foreach(var bonusParticle in _boostParticles)
				{
					bonusParticle.Stop();
					bonusParticle.Clear();
					bonusParticle.Play();
				}
			}
		}
	}
}
