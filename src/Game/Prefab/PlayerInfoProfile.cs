/*
 * Shows one player's profile character in detail. Initialize clones one equipment icon per
 * equipment slot and one auto-skill icon per auto-skill slot. Each clone copies layer, depth,
 * local position and scale from its placeholder and is registered with the matching slot group.
 * Set builds a Character from the response's profile data and reads its static values from the
 * character and skill tables. It requests the bust-up atlas with SetPicture as the apply step,
 * picks frame and background sprites by rarity, and fills the level, name, battle stat labels,
 * equipment and auto-skill slots and the skill texts.
 */
using UnityEngine;

namespace Game.Prefab
{
	/// <summary>
	/// プレイヤー情報プロフィールコンポーネント.
	/// </summary>
	public class PlayerInfoProfile : MonoBehaviour
	{
		
		[SerializeField]
		private UISprite _charaSprite;	//! 絵柄画像

		[SerializeField]
		private UISprite _charaBG;	//! 絵柄背景画像
		[SerializeField]
		private UISprite _charaFrame;	//! 絵柄フレーム画像

		/// <summary>
		/// Indexed by (int)rarity and covers rarity values 0 through 5; values 0 and 1 share the
		/// black frame, so they look alike.
		/// </summary>
		private string[] frameSpriteNameTable = new string[]{
			"Window_Player_Info_Chara_Frame_Black",		//黒１
			"Window_Player_Info_Chara_Frame_Black",		//黒２
			"Window_Player_Info_Chara_Frame_Copper",	//銅
			"Window_Player_Info_Chara_Frame_Silver",	//銀
			"Window_Player_Info_Chara_Frame_Gold",		//金
			"Window_Player_Info_Chara_Frame_Rainbow",	//七色
		};

		/// <summary>
		/// Same indexing and order as frameSpriteNameTable, so frame and background always come
		/// from the same rarity row.
		/// </summary>
		private string[] BGSpriteNameTable = new string[]{
			"Window_Player_Info_Chara_BG_Black",		// 0
			"Window_Player_Info_Chara_BG_Black",		// 1
			"Window_Player_Info_Chara_BG_Copper",		// 2
			"Window_Player_Info_Chara_BG_Silver",		// 3
			"Window_Player_Info_Chara_BG_Gold",			// 4
			"Window_Player_Info_Chara_BG_Rainbow",		// 5
		};

		[SerializeField]
		private CharaRarityStar _rarityStar;	//! キャラ希少度
		[SerializeField]
		private Game.Utility.LabelCharaLevel _charaLevel;	//! キャラレベル
		[SerializeField]
		private Game.Utility.CharaEquipments _masterEquipments;	//! 装備スロットング
		[SerializeField]
		private Game.Utility.CharaAutoSkills _masterAutoSkill;	//! オートスキルスロットング
		[SerializeField]
		private UILabel _labelCharaName;	//! キャラ名ラベル
		[SerializeField]
		private UILabel _labelAttack;		 //! キャラ攻撃力ラベル
		[SerializeField]
		private UILabel _labelDefence;		//! キャラ防御力ラベル
		[SerializeField]
		private UILabel _labelHp;			//! キャラＨＰラベル
		[SerializeField]
		private UILabel _labelSkillName;	//! キャラスキル名ラベル
		[SerializeField]
		private UILabel _labelSkillCharge;	//! キャラスキルチャージラベル
		[SerializeField]
		private UILabel _labelSkillText;	//! キャラスキルテキストラベル
		[SerializeField]
		private UILabel _labelSkillType;	//! スキル成長タイプ名ラベル
		[SerializeField]
		private SkillGrowthTypeText _skillGrowthType;	//! スキル成長タイプ
		[SerializeField]
		private GameObject[] _targetEquipmentIcons;	//! 装備アイコン群
		[SerializeField]
		private GameObject[] _targetAutoSkillIcons;	//! オートスキルアイコン群
		
		/// <summary>
		/// Character built by Set from the profile data; null until Set runs.
		/// </summary>
		private Character _character;	//! プロフキャラ


		public Character character { get { return _character; } }


		/// <summary>
		/// 生成.
		/// </summary>
		private void Awake()
		{
			Evlalin.Debug.Assert( _charaSprite != null );
			Evlalin.Debug.Assert( _charaBG != null );
			Evlalin.Debug.Assert( _charaFrame != null );
			Evlalin.Debug.Assert( _rarityStar != null );
			Evlalin.Debug.Assert( _charaLevel != null );
			Evlalin.Debug.Assert( _masterEquipments != null );
			Evlalin.Debug.Assert( _masterAutoSkill != null );
			Evlalin.Debug.Assert( _labelCharaName != null );
			Evlalin.Debug.Assert( _labelAttack != null );
			Evlalin.Debug.Assert( _labelDefence != null );
			Evlalin.Debug.Assert( _labelHp != null );
			Evlalin.Debug.Assert( _labelSkillName != null );
			Evlalin.Debug.Assert( _labelSkillCharge != null );
			Evlalin.Debug.Assert( _labelSkillText != null );
			Evlalin.Debug.Assert( _labelSkillType != null );
			Evlalin.Debug.Assert( _targetEquipmentIcons != null );
			// Initialize indexes this array by equipment slot up to
			// Defines.CharacterEquipmentSlotNum, so the lengths must match.
			Evlalin.Debug.Assert( _targetEquipmentIcons.Length == Defines.CharacterEquipmentSlotNum );
			Evlalin.Debug.Assert( _targetAutoSkillIcons != null );
			// Same rule for auto-skill placeholders and Defines.CharacterAutoSkillSlotNum.
			Evlalin.Debug.Assert( _targetAutoSkillIcons.Length == Defines.CharacterAutoSkillSlotNum );
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize( GameObject masterEquipmentIcon,	//! 装備アイコンのマスターオブジェクト
		                       GameObject masterAutoSkillIcon,	//! オートスキルのマスターオブジェクト
		                       GameObject window				//! ウィンドウオブジェクト
		                       )
		{
			//装備アイコン
			{
				for( int i = 0; i < Defines.CharacterEquipmentSlotNum; i++ )
				{
					//生成
					GameObject clone = (GameObject)Instantiate( masterEquipmentIcon );
					//アイコンコンポーネント取得
					IconEquipment equipment = clone.GetComponent<IconEquipment>();
					//ウィンドウ設定
					equipment.SetMessageParameter( window, "OpenBalloonEquipment", "CloseBalloonEquipment" );
					//バルーン設定
					equipment.SetOffsetToBalloon( 50.0f );
					//ダイアログ遅延オン
					equipment._isDelay = true;
					
					//レイヤー設定
					Evlalin.Utility.SetLayerChildrenAll( clone, _targetEquipmentIcons[i].layer );
					
					//デプス設定
					clone.GetComponent<UIWidget>().depth = _targetEquipmentIcons[i].GetComponent<UIWidget>().depth;
					
					//ページに設定
					_masterEquipments.SetIcon( i, clone );
					
					//座標設定
					clone.transform.localPosition = _targetEquipmentIcons[i].transform.localPosition;
					//スケール設定
					clone.transform.localScale = _targetEquipmentIcons[i].transform.localScale;
				}
			}

			//オートスキル
			{
				// Auto-skill icons are registered with Defines.InvalidID as their owner, so they
				// hold no character-specific skill until Set fills them.
				for( int i = 0; i < Defines.CharacterAutoSkillSlotNum; i++ )
				{
					//生成
					GameObject clone = (GameObject)Instantiate( masterAutoSkillIcon );
					//アイコンコンポーネント取得
					IconCharaAutoSkill icon = clone.GetComponent<IconCharaAutoSkill>();
					//ウィンドウ設定
					icon.SetMessageParameter( window, "OpenBalloonAutoSkill", "CloseBalloonAutoSkill" );
					//バルーン設定
					icon.SetOffsetToBalloon( 50.0f );
					//ダイアログ遅延オン
					icon._isDelay = true;
					
					//レイヤー設定
					Evlalin.Utility.SetLayerChildrenAll( clone, _targetAutoSkillIcons[i].layer );
					
					//デプス設定
					clone.GetComponent<UIWidget>().depth = _targetAutoSkillIcons[i].GetComponent<UIWidget>().depth;
					
					//ページに設定
					_masterAutoSkill.SetIcon( i, Defines.InvalidID, clone );
					
					//座標設定
					clone.transform.localPosition = _targetAutoSkillIcons[i].transform.localPosition;
					//スケール設定
					clone.transform.localScale = _targetAutoSkillIcons[i].transform.localScale;
				}
			}
		}
		
		/// <summary>
		/// 設定.
		/// </summary>
		public void Set( GameNetworkCommand.ResponseUserPlayer networkResponse,	//! プレイヤー情報プロフィールのレスポンスデータ
		                	Evlalin.ProgramText skillText		// 汎用テキストを使うために渡す.
		                )
		{
			//ゲーム管理キャラ生成
			_character = Character.CreateFromPlayerInfoProfileChara( networkResponse._profileCharaData );
			
			//キャラ基本パラメータ
			uint charaID = _character.charaID;
			int level = _character.level;
			// The maximum level and the soul boost count are passed to the skill text lookup
			// below, together with the current level.
			int maxLevel = Table.CharaTable.GetMaxLevel( charaID );
			int soulBoostCount = _character.soulBoostCount;
			// Number of equipment categories this character has. In the equipment loop, slots with
			// an index at or past this count get category None; for example, with 2 categories,
			// slot 2 and above show None.
			int equipmentNum = Table.CharaTable.GetEquipmentCategoryNum( charaID );
			uint skillID = Table.CharaTable.GetCharaSkillID( charaID );
			int skillChargeTime = _character.levelSkillChargeTime;
			// Read per slot up to Defines.CharacterEquipmentSlotNum. Each slot's quality value is
			// turned into icon options, and its equipment ID is passed to the slot group.
			Backup.BackupData.EquipmentInfo[] equipmentInfos = _character.equipmentInfos;
			// Each auto-skill entry's level becomes icon options so the icon can show its upgrade
			// level.
			Backup.BackupData.AutoSkillInfo[] autoSkillInfo = _character.autoSkillInfo;
			Table.CharaTable.BattleParameter battleParam = _character.GetBattleParameter();
			MinoType.CharaRarity rarity = Table.CharaTable.GetCharaRarity(charaID);
			MinoType.SkillGrowthType growthType = Table.CharaSkillTable.GetSkillGrowthType( skillID );
			uint resourceID = Table.CharaTable.GetCharaGraphicID( charaID );

			//キャラ画像指定
			UIAtlas resource = TextureLoader<BustUpTextureLoader>.GetTexture( resourceID , SetPicture , true);

			// SetPicture is also passed to GetTexture as a callback with the resource ID. A
			// non-null atlas returned here is applied at once.
			if (null != resource) {
				SetPicture( resource, resourceID );
			}
			
			//枠設定
			_charaFrame.spriteName = frameSpriteNameTable[(int)rarity];
			// Frame and background both follow the table's rarity for this character, not a value
			// from the response.
			_charaBG.spriteName = BGSpriteNameTable[(int)rarity];
			//キャラレベル設定
			_charaLevel.Set( charaID , level );
			//希少度設定
			_rarityStar.SetRarity( rarity, CharaRarityStar.Pivot.Center );
			//キャラ名設定
			_labelCharaName.text = Table.CharaTable.GetName( charaID );
			//バトルパラメータ設定
			_labelAttack.text = battleParam._attack.value.ToString();
			_labelDefence.text = battleParam._deffence.value.ToString();
			_labelHp.text = battleParam._maxHP.value.ToString();
			
			//キャラ装備ID設定
			for( int i = 0; i < Defines.CharacterEquipmentSlotNum; i++ )
			{
				//装備枠カテゴリ
				MinoType.EquipmentCategory category = ( i < equipmentNum ) ? Table.CharaTable.GetEquipmentCategory( charaID, i ) : MinoType.EquipmentCategory.None;
				//品質値からオプション生成
				int[] equipmentOption = IconEquipment.Options.Generate(false, equipmentInfos[i].qualityValue.value, null);

				//表示装備設定
				_masterEquipments.Set( i, category, equipmentInfos[i].equipmentID.value, Defines.InvalidID, equipmentOption );
			}
			
			//キャラオートスキルID設定
			for( int i = 0; i < Defines.CharacterAutoSkillSlotNum; i++ )
			{
				// アイコンの強化レベル表示.
				int[] optionIcon = IconCharaAutoSkill.Options.Generate(autoSkillInfo[i].level.value, null);
				
				//表示オートスキル設定
				_masterAutoSkill.Set( i, charaID, autoSkillInfo[i].autoSkillID.value, optionIcon );
			}
			
			//スキルテキスト
			string skillMessage = Table.CharaSkillTable.GetText( skillID, level, maxLevel, soulBoostCount, null, true );
			// CutStringLine trims the skill text to fit _labelSkillText before it is assigned.
			_labelSkillText.text = Evlalin.Utility.CutStringLine( _labelSkillText, skillMessage, true );
			//スキル名設定
			_labelSkillName.text = Table.CharaSkillTable.GetName( skillID );
			//スキルチャージ設定
			_labelSkillCharge.text = skillChargeTime.ToString();
			// SkillGrowthType.Max skips the growth type label and display, leaving them as they
			// were.
			if( growthType != MinoType.SkillGrowthType.Max )
			{
				//スキル成長タイプ文字列
				uint[] skillTypeTextIDs = new uint[]{ 0, 1 };
				// (int)growthType indexes a two-entry ID array, so only growth types 0 and 1 map
				// to a program text ID.
				_labelSkillType.text = skillText.GetText( skillTypeTextIDs[(int)growthType], false );
				//スキル成長タイプ表示
				_skillGrowthType.SetSkillGrowthType( growthType );
			}
		}

		/// <summary>
		/// Sets the picture.
		/// </summary>
		/// <param name="atlas">Atlas.</param>
		private	void SetPicture( UIAtlas atlas,uint charaID )
		{
			// The sprite name is the converted ID followed by "bustup". Set passes the graphic
			// resource ID here, not the character ID.
			string spriteName = Table.ConvertID.ToString(charaID);
			spriteName = spriteName + "bustup";		//表示用絵柄

			_charaSprite.atlas = atlas;
			_charaSprite.spriteName = spriteName;
		}
	}	
}
