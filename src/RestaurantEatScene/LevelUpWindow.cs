/*
 * Fills a before/after level-up window for one character. SetInfo first reads the after side while
 * the character holds its new level. It then sets character.level to beforeLevel to read the
 * before stats and charge from the same object. Finally it writes a level taken from the
 * restaurant info in PlayData back to the character. Callers must pass the character at its new
 * level and should expect character.level to end up as that finalLevel value.
 */
using System;
using UnityEngine;
using Table;
using Game;
using Evlalin;

namespace RestaurantEatScene
{
	/// <summary>
	/// このソースはレベルアップウィンドウに付けます
	/// </summary>
	public class LevelUpWindow : MonoBehaviour
	{

		[SerializeField][Tooltip("")]
		LevelInfo _beforeLevel;
		[SerializeField][Tooltip("")]
		LevelInfo _afterLevel;


		[SerializeField][Tooltip("")]
		BattleParameterInfo _beforeBattleParameterInfo;
		[SerializeField][Tooltip("")]
		BattleParameterInfo _afterBattleParameterInfo;
	
		[SerializeField][Tooltip("")]
		CharaSkillInfo _beforeSkillInfo;
		[SerializeField][Tooltip("")]
		CharaSkillInfo _afterSkillInfo;
		
		[SerializeField][ColorUsage(true)][Tooltip("")]
		public Color32 _colorLabelChargeNumNormal;

		[SerializeField][ColorUsage(true)][Tooltip("")]
		public Color32 _colorLabelChargeNumUpper;

		
		/// <summary>
		/// レベルアップ前後の情報セット
		/// </summary>
		public void SetInfo ( Game.Character character , int beforeLevel , Evlalin.ProgramText programText )
		{
			// Returns without touching any label when beforeLevel exceeds the current level; equal
			// levels still fill the window.
			if ( beforeLevel > character.level ) return; //前レベルのが大きかったら見せない

			int level = beforeLevel;
			int MaxLevel = CharaTable.GetMaxLevel(character.charaID);
			uint skillID = CharaTable.GetCharaSkillID(character.charaID);
			// Captured before the level is rolled back, so it holds the after-side charge used in
			// the colour check at the end.
			int charge = character.skillChargeTime;

			int beforeCharge = 0;
			// Read while the character still has its new level, so these are the after-side stats.
			CharaTable.BattleParameter par = character.GetBattleParameter(0);

			MinoType.SkillGrowthType growthType = Table.CharaSkillTable.GetSkillGrowthType(
				CharaTable.GetCharaSkillID(character.charaID));

			CharaSkillTable.TextColorData defaultColor =
				new CharaSkillTable.TextColorData( new string[]{"[000000]" , "[000000]"}, 0 , 1 , 0 );
			// Differs from defaultColor only in its second colour tag, and it is chosen for the
			// after text when the skill growth type is Low.
			CharaSkillTable.TextColorData charaColor =
				new CharaSkillTable.TextColorData( new string[]{"[000000]" , "[00955C]"}, 0 , 1 , 0 );

			//スキル成長度
			MinoType.SkillGrowthType skillGrowthType = CharaSkillTable.GetSkillGrowthType(skillID);
			// Any growth type other than Low uses the High text.
			CommonProgramText.SkillGrowthType programSkillGrowthType = 
				(skillGrowthType == MinoType.SkillGrowthType.Low) ?
				  CommonProgramText.SkillGrowthType.Low : CommonProgramText.SkillGrowthType.High;

			//左がBefore側
			_beforeLevel.labelLevel.text = level.ToString();
			_beforeLevel.labelMaxLevel.text = MaxLevel.ToString();

			_afterLevel.labelLevel.text = character.level.ToString();
			_afterLevel.labelMaxLevel.text = MaxLevel.ToString();

			//右Afterステータスを出す
			_afterBattleParameterInfo.labelAttack.text = par._attack.value.ToString();
			_afterBattleParameterInfo.labelDeffence.text = par._deffence.value.ToString();
			_afterBattleParameterInfo.labelHP.text = par._maxHP.value.ToString();

			_afterSkillInfo.labelSkillName.text = CharaSkillTable.GetName( skillID );
			_afterSkillInfo.labelSkillChargeNum.text = charge.ToString();
			_afterSkillInfo.labelSkiilText.text = CharaSkillTable.GetTextLevelup( 
				skillID , 
				character.level , 
				beforeLevel , 
				MaxLevel , 
				0 , 
				(growthType == MinoType.SkillGrowthType.Low) ? charaColor : defaultColor );

			_afterSkillInfo.labelSkillGrowUpType.text = programText.GetText((uint)programSkillGrowthType);
			SkillGrowthTypeText afterSkillGrowthType = _afterSkillInfo.labelSkillGrowUpType.gameObject.GetComponent<SkillGrowthTypeText>();
			if (afterSkillGrowthType != null)
			{
				afterSkillGrowthType.SetSkillGrowthType(skillGrowthType);
			}
			
			//レベルを戻す

			character.level = beforeLevel;

		
			// Read after character.level has been set to beforeLevel, so it is the before-side
			// value from the same character object.
			beforeCharge = character.skillChargeTime;
			//ここからBeforeのみ
	
			level = beforeLevel;
			par = character.GetBattleParameter(0);
	
			_beforeBattleParameterInfo.labelAttack.text = par._attack.value.ToString();
			_beforeBattleParameterInfo.labelDeffence.text = par._deffence.value.ToString();
			_beforeBattleParameterInfo.labelHP.text = par._maxHP.value.ToString();
	
			_beforeSkillInfo.labelSkillName.text = CharaSkillTable.GetName( skillID );
			_beforeSkillInfo.labelSkillChargeNum.text = beforeCharge.ToString();
			// Here level equals beforeLevel, so the same value is passed as both the current and
			// the previous level.
			_beforeSkillInfo.labelSkiilText.text = CharaSkillTable.GetTextLevelup( 
				skillID , 
				level , 
				beforeLevel , 
				MaxLevel , 
				0 , defaultColor ); 

			_beforeSkillInfo.labelSkillGrowUpType.text = programText.GetText((uint)programSkillGrowthType);
			SkillGrowthTypeText beforeSkillGrowthType = _beforeSkillInfo.labelSkillGrowUpType.gameObject.GetComponent<SkillGrowthTypeText>();
			if (beforeSkillGrowthType != null)
			{
				beforeSkillGrowthType.SetSkillGrowthType(skillGrowthType);
			}

			// The level is restored from the restaurant info, not from the value the character
			// held on entry, so if the two differ the character keeps the restaurant value.
			character.level = PlayData.MenuData.GetRestaurantInfo().finalLevel.value;


			//スキルチャージ数が減っていたら色を変える
			_beforeSkillInfo.labelSkillChargeNum.effectColor = _colorLabelChargeNumNormal;
			// A lower after charge gets the Upper colour: for example, before 5 and after 4 gives
			// Upper, while 5 and 5 gives Normal.
			if (charge < beforeCharge)
			{
				_afterSkillInfo.labelSkillChargeNum.effectColor = _colorLabelChargeNumUpper;
			}
			else
			{
				_afterSkillInfo.labelSkillChargeNum.effectColor = _colorLabelChargeNumNormal;
			}

		}

		void Start()
		{

		}

		void Update()
		{

		}

		[Serializable]
		private struct LevelInfo
		{
			public UILabel labelLevel;
			public UILabel labelMaxLevel;
		}

		[Serializable]
		private struct BattleParameterInfo
		{
			public UILabel labelHP;
			public UILabel labelAttack;
			public UILabel labelDeffence;
		}

		[Serializable]
		private struct CharaSkillInfo
		{
			public UILabel labelSkillName;
			public UILabel labelSkillChargeNum;
			public UILabel labelSkiilText;
			public UILabel labelSkillGrowUpType;
		}
	}
}
