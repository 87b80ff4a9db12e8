/*
 * Fills a before/after window for a character whose ID changed on a rarity release. The before
 * side comes from static table lookups on the old ID at the character's current level. The after
 * side comes from the character object itself. Unlike the level-up window, the character is never
 * modified. Growth-type labels and the charge colour are set for both sides in the same order.
 */
using System;
using UnityEngine;
using Table;
using Evlalin;
using Game;
using Game.Prefab;

namespace RestaurantEatScene
{
	/// <summary>
	/// このソースはレアリティアップウィンドウに付けます
	/// </summary>
	public class ReleaseWindow : MonoBehaviour
	{
		[SerializeField][Tooltip("")]
		private CharaIconInfo _beforeCharaIcon;
		[SerializeField][Tooltip("")]
		private CharaIconInfo _afterCharaIcon;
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
		public void SetInfo( Game.Character character , uint beforeReleaseCharaID , Evlalin.ProgramText programText )
		{
			uint charaID = character.charaID;
			int beforeMaxLevel = CharaTable.GetMaxLevel( beforeReleaseCharaID );
			int afterMaxLevel = CharaTable.GetMaxLevel( charaID );
			uint beforeSkillID = CharaTable.GetCharaSkillID( beforeReleaseCharaID );
			uint afterSkillID = CharaTable.GetCharaSkillID( charaID );
			// The before charge does not come from a character; it is the table's minimum charge
			// denominator for the old skill, and the final colour check compares against it.
			int beforeCharge = CharaSkillTable.GetLevelupMinChargeDenominator( beforeSkillID );
			int charge = character.skillChargeTime ;

			bool bEqual = false;

			//スキル成長度
            uint beforeCharaSkillID = CharaTable.GetCharaSkillID(beforeReleaseCharaID);
            uint charaSkillID = CharaTable.GetCharaSkillID(character.charaID);
            MinoType.SkillGrowthType beforeSkillGrowthType = CharaSkillTable.GetSkillGrowthType(beforeCharaSkillID);
            MinoType.SkillGrowthType afterSkillGrowthType = CharaSkillTable.GetSkillGrowthType(charaSkillID);

			// Static lookup that computes stats for the old ID at the character's current level,
			// because the character object already carries the new ID.
			CharaTable.BattleParameter par = Character.GetBattleParameter( 
				beforeReleaseCharaID , 
				character.level );


			CharaSkillTable.TextColorData defaultColor =
				new CharaSkillTable.TextColorData( new string[]{"[000000]" , "[000000]"}, 0 , 1 , 0 );
			CharaSkillTable.TextColorData charaColor =
				new CharaSkillTable.TextColorData( new string[]{"[000000]" , "[00955C]"}, 0 , 1 , 0 );

			// bEqual is true only when both growth types are Low. Low then Low picks charaColor
			// for the after text; Low then High, or High then High, picks defaultColor.
			if( beforeSkillGrowthType == MinoType.SkillGrowthType.Low &&
				beforeSkillGrowthType == afterSkillGrowthType )
			{
				bEqual = true;
			}
			else{
				bEqual = false;
			}

			//キャラアイコン
			_beforeCharaIcon.componentCharaIcon.SetChara( beforeReleaseCharaID ,IconChara.Options.Generate( false , null ) );
			_beforeCharaIcon.componentRarityStar.SetRarity( CharaTable.GetCharaRarity( beforeReleaseCharaID ) , CharaRarityStar.Pivot.Center );
			_afterCharaIcon.componentCharaIcon.SetChara( charaID ,IconChara.Options.Generate( false , null ) );
			_afterCharaIcon.componentRarityStar.SetRarity( CharaTable.GetCharaRarity( charaID ) , CharaRarityStar.Pivot.Center );
			//左がBefore側

			_beforeLevel.labelLevel.text = character.level.ToString();
			_beforeLevel.labelMaxLevel.text = beforeMaxLevel.ToString();

			_afterLevel.labelLevel.text = character.level.ToString();
			_afterLevel.labelMaxLevel.text = afterMaxLevel.ToString();

			_beforeBattleParameterInfo.labelAttack.text = par._attack.value.ToString();
			_beforeBattleParameterInfo.labelDeffence.text = par._deffence.value.ToString();
			_beforeBattleParameterInfo.labelHP.text = par._maxHP.value.ToString();

			_beforeSkillInfo.labelSkillName.text = CharaSkillTable.GetName( beforeSkillID );
			_beforeSkillInfo.labelSkillChargeNum.text = beforeCharge.ToString();
			// The before text passes beforeMaxLevel for both max-level arguments, while the after
			// text passes the after and before maxima.
			_beforeSkillInfo.labelSkiilText.text = CharaSkillTable.GetTextRelease( beforeSkillID , character.level , beforeMaxLevel , beforeMaxLevel , 0 , defaultColor);

			// The growth type's enum value is used directly as the text ID, unlike the level-up
			// window, which maps it through CommonProgramText first.
			_beforeSkillInfo.labelSkillGrowUpType.text = programText.GetText((uint)beforeSkillGrowthType);

			SkillGrowthTypeText beforeSkillGrowthTypeText = _beforeSkillInfo.labelSkillGrowUpType.gameObject.GetComponent<SkillGrowthTypeText>();
			if (beforeSkillGrowthTypeText != null)
			{
				beforeSkillGrowthTypeText.SetSkillGrowthType(beforeSkillGrowthType);
			}


			//右After
			par = character.GetBattleParameter( 0 ); 
	
			// These values come from the character's own GetBattleParameter(0), so they reflect
			// the new ID.
			_afterBattleParameterInfo.labelAttack.text = par._attack.value.ToString();
			_afterBattleParameterInfo.labelDeffence.text = par._deffence.value.ToString();
			_afterBattleParameterInfo.labelHP.text = par._maxHP.value.ToString();

			_afterSkillInfo.labelSkillName.text = CharaSkillTable.GetName( afterSkillID );
			_afterSkillInfo.labelSkillChargeNum.text = charge.ToString();
			_afterSkillInfo.labelSkiilText.text = CharaSkillTable.GetTextRelease( 
				afterSkillID , 
				character.level , 
				afterMaxLevel , 
				beforeMaxLevel , 
				0 , 
				bEqual ? charaColor : defaultColor );

            _afterSkillInfo.labelSkillGrowUpType.text = programText.GetText((uint)afterSkillGrowthType);
			
			SkillGrowthTypeText afterSkillGrowthTypeText = _afterSkillInfo.labelSkillGrowUpType.gameObject.GetComponent<SkillGrowthTypeText>();
			if( afterSkillGrowthTypeText != null )
			{
				afterSkillGrowthTypeText.SetSkillGrowthType(afterSkillGrowthType);
			}
			
			//スキルチャージ数が減っていたら色を変える
			_beforeSkillInfo.labelSkillChargeNum.effectColor = _colorLabelChargeNumNormal;

			// A lower after charge than the old skill's minimum gets the Upper colour: for
			// example, before 6 and after 5 gives Upper, while 5 and 5 gives Normal.
			if ( charge < beforeCharge ){
				_afterSkillInfo.labelSkillChargeNum.effectColor = _colorLabelChargeNumUpper;
			}else{
				_afterSkillInfo.labelSkillChargeNum.effectColor = _colorLabelChargeNumNormal;
			}
		}

		void Start()
		{
	
		}
		
		void Update()
		{
	
		}

		

		/// <summary>
		/// レベル情報格納
		/// </summary>
		[Serializable]
		private struct LevelInfo
		{
			public UILabel labelLevel;
			public UILabel labelMaxLevel;
		}

		/// <summary>
		/// バトルパラメータ格納
		/// </summary>
		[Serializable]
		private struct BattleParameterInfo
		{
			public UILabel labelHP;
			public UILabel labelAttack;
			public UILabel labelDeffence;
		}

		/// <summary>
		/// スキル情報格納
		/// </summary>
		[Serializable]
		private struct CharaSkillInfo
		{
			public UILabel labelSkillName;
			public UILabel labelSkillChargeNum;
			public UILabel labelSkiilText;
			public UILabel labelSkillGrowUpType;
		}

		/// <summary>
		/// キャラアイコン格納
		/// </summary>
		[Serializable]
		private struct CharaIconInfo
		{
			//キャラアイコン
			public IconChara componentCharaIcon;
			//キャラ星格納
			public CharaRarityStar componentRarityStar;
		}
	}
}
