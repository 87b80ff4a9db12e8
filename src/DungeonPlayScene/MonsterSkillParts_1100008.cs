/*
 * Deletes up to parameter 0 randomly chosen visible items from the floor. The target step picks
 * distinct items from the item manager's visible list. Then each remaining item is chosen at
 * random, shown with an effect, and removed from the item manager and logged after a 0.18 second
 * wait, until none are left. Update returns false only during waits.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DungeonPlayScene
{
	/// <summary>
	/// 敵スキルパーツ：アイテムを削除する（1100008）
    /// [個別項目]
    /// ・抽出数（パラメータ0：１～３個）
    /// ・効果演出
	/// </summary>
	public class MonsterSkillParts_1100008 : MonsterSkillParts
	{
		protected const float effectWait = 0.18f;
		
		
		protected State _state;
		protected List<Item> _targetItems = new List<Item>();
		protected List<Item> _deleteItems = new List<Item>();
		protected int _deleteNumber;
		protected EffectBase _skillEffect;
		protected float _effectWait;
		
		
		public MonsterSkillParts_1100008(uint partsID,float[] parameters,Monster monster) : base(partsID,parameters,monster)
		{
			_state = State.Target;
			
			_deleteNumber = (int)(_parameters[0].value);
		}
		
		
		private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]{
			new Action.EffectResourceData("SkillDeleteItemRandom",5),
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
			
			
			switch(_state){
			case State.Target : {
				// 対象の取得
				List<Item> targetList = new List<Item>();
				targetList.AddRange(dungeonCore.itemManager.GetLocatableVisibleObjects(null));
				
				// Draws without replacement, so each item is picked at most once; with 3 visible
				// items and a count of 5, all 3 are taken and the loop stops early.
				for(int i = 0;i < _deleteNumber;i ++){
					if(targetList.Count <= 0){
						break;
					}
					
					int targetIndex = UnityEngine.Random.Range(0,targetList.Count);
					
					_targetItems.Add(targetList[targetIndex]);
					
					targetList.RemoveAt(targetIndex);
				}
				
				if(_targetItems.Count > 0){
					// A separate working copy is consumed one item at a time, while _targetItems
					// keeps the full selection.
					_deleteItems = new List<Item>(_targetItems);
					
					_state = State.NextTarget;
				}
				else{
					_state = State.End;
				}
				} break;
			
			
			case State.NextTarget : {
				if(_deleteItems.Count > 0){
					// The random pick here means deletion order can differ from selection order.
					targetItem = _deleteItems[UnityEngine.Random.Range(0,_deleteItems.Count)];
					
					_state = State.SkillPartsEffect;
				}
				else{
					// Once every selected item is gone, the part moves to Log and then End.
					_state = State.Log;
				}
				} break;
			
			
			case State.SkillPartsEffect : {
				_skillEffect = dungeonCore.floorSkillEffectManager.Play(effectFileInfos[0],targetItem.transform.position);
				
				_effectWait = effectWait;
				
				_state = State.SkillPartsEffectWait;
				} break;
			
			
			case State.SkillPartsEffectWait : {
				_effectWait -= Time.deltaTime;
				if(_effectWait < 0.0f){
					_state = State.DeleteItem;
				}
				else{
					return false;
				}
				} break;
			
			
			case State.DeleteItem : {
				// アイテムを削除
				dungeonCore.itemManager.Remove(targetItem);
				
				// アイテムリストから削除する
				_deleteItems.Remove(targetItem);
				
				// 状況ログ
				PutSituationMessage(0);
				
				_state = State.NextTarget;
				} break;
				
				
			case State.Log : {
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
			DeleteItem,
			NextTarget,
			Log,
			End,
		}
	}
}
