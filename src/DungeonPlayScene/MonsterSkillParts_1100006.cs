/*
 * Steals up to parameter 0 units of reward ingredients from the dungeon's reward info. Candidates
 * are drawn at random from a pool that holds one entry per unit held, so larger stacks are more
 * likely to be picked. If anything was picked, an effect plays on the owner. After a 0.2 second
 * wait, each picked unit is removed from the rewards and logged, and the last one becomes the
 * owner's drop ingredient. Update returns false only during the wait.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	/// <summary>
	/// 敵スキルパーツ：ドロップアイテムを盗む（1100006）
    /// [個別項目]
    /// ・抽出数（１～３個）
	/// </summary>
	public class MonsterSkillParts_1100006 : MonsterSkillParts
	{
		protected const float effectWait = 0.2f;
		
		
		protected State _state;
		protected List<Backup.BackupData.IngredientInfo> _targetIngredients = new List<Backup.BackupData.IngredientInfo>();
		protected Backup.BackupData.IngredientInfo _ingredient;
		protected int _stealNumber;
		protected EffectBase _skillEffect;
		protected float _effectWait;
		
		
		public MonsterSkillParts_1100006(uint partsID,float[] parameters,Monster monster) : base(partsID,parameters,monster)
		{
			_state = State.Target;
			
			_stealNumber = (int)(_parameters[0].value);
		}
		
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillSteal",4),
		};
		
		private static readonly uint[] useBuffData = new uint[]{
		};
		
		public static uint[] GetUseBuffData()
		{
			return useBuffData;
		}
		
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            return effectFileInfos;
        }
		
		public override bool Update()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			
			//-------------------
			// 敵スキル
			
			
			switch(_state){
			case State.Target : {
				// 対象の取得
				Backup.BackupData.IngredientInfo[] ingredientInfos = Backup.BackupData.dungeonProcessInfo.rewardInfo.GetRewardIngredientsList();
				List<Backup.BackupData.IngredientInfo> targetIngredientInfos = new List<Backup.BackupData.IngredientInfo>();
				foreach(Backup.BackupData.IngredientInfo ingredientInfo in ingredientInfos){
					// Entries with the invalid ID are skipped; every other entry is added once per
					// unit, so an entry with number 3 appears three times.
					if(ingredientInfo.ingredientID.value != Game.Defines.InvalidID){
						for(int i = 0;i < ingredientInfo.number.value;i ++){
							targetIngredientInfos.Add(ingredientInfo);
						}
					}
				}
				
				// Draws without replacement, but each unit is its own entry, so a pool of two A
				// units and one B can yield A twice. Drawing stops early if the pool runs out.
				for(int i = 0;i < _stealNumber;i ++){
					if(targetIngredientInfos.Count <= 0){
						break;
					}
					
					int targetIndex = UnityEngine.Random.Range(0,targetIngredientInfos.Count);
					
					Backup.BackupData.IngredientInfo targetIngredientInfo = targetIngredientInfos[targetIndex];
					
					_targetIngredients.Add(targetIngredientInfo);
					
					targetIngredientInfos.RemoveAt(targetIndex);
				}
				
				// Nothing to steal ends the part with no effect or log.
				if(_targetIngredients.Count > 0){
					_state = State.SkillPartsEffect;
				}
				else{
					_state = State.End;
				}
				} break;
			
			
			case State.SkillPartsEffect : {
				_skillEffect = dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0],ownerMonster.transform.position);
				
				_effectWait = effectWait;
				
				_state = State.SkillPartsEffectWait;
				} break;
				
				
			case State.SkillPartsEffectWait : {
				_effectWait -= Time.deltaTime;
				if(_effectWait < 0.0f){
					_state = State.Steal;
				}
				else{
					return false;
				}
				} break;
				
				
			case State.Steal : {
				foreach(Backup.BackupData.IngredientInfo ingredient in _targetIngredients){
					// Each picked entry removes exactly one unit of its ingredient and quality,
					// and the shared target ID is updated first for that iteration's removal and
					// log.
					targetIngredientID = ingredient.ingredientID.value;
					
					// アイテムを盗む
					Backup.BackupData.dungeonProcessInfo.rewardInfo.RemoveRewardIngredient(
						targetIngredientID,
						ingredient.highQualityFlag,
						1
					);
					
					// 状況ログ
					PutSituationMessage(0);
				}
				
				// おまけにモンスターの所持アイテムにセットしておく
				Backup.BackupData.IngredientInfo targetIngredientInfo = _targetIngredients[_targetIngredients.Count - 1];
				// Uses the last picked entry; the Target step guarantees the list is not empty
				// here.
				ownerMonster.SetDropIngredient(targetIngredientInfo.ingredientID.value,targetIngredientInfo.highQualityFlag);
				
				_state = State.Log;
				} break;
				
				
			case State.Log : {
				// Only passes to End, since each item was already logged during Steal.
				_state = State.End;
				} break;
			}
			
			return true;
		}
		
		public override bool IsEnd()
		{
			return (_state == State.End);
		}
		
		
		protected enum State
		{
			Target,
			SkillPartsEffect,
			SkillPartsEffectWait,
			Steal,
			Log,
			End,
		}
	}
}
