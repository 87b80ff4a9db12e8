/*
 * Confirmation window that shows another player's profile character and asks for a yes or no
 * answer. Awake instantiates the character icon, the rarity stars and one auto-skill and one
 * equipment icon per slot root, and Start gives the balloon manager this window's scene root.
 * SetInfo must run after that to fill the labels, icons and sprites from the server response and
 * the given Character. The icons call the balloon open and close methods by name to show detail
 * balloons. The page button flips between two page roots, and the Yes and No/Close buttons close
 * the window with a ReturnButtonIndex value as the result.
 */
using UnityEngine;
using System;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class WindowFollowRealFriendConfirmation : Window
	{
		/// <summary>
		/// Pairs a button with its collider for one entry of _buttonInfoTable.
		/// </summary>
		[Serializable]
		public struct ButtonInfo
		{
			public UIButton		buton;
			public BoxCollider	collider;
		}

		/// <summary>
		/// Passed to the window manager's CloseWindow as the window's result, so the caller can
		/// tell Yes from No/Close; Max is the count of real values.
		/// </summary>
		public enum ReturnButtonIndex
		{
			Yes,
			NoOrClose,
			Max
		}
	
		/// <summary>
		/// Texts 0 and 1 are shown for the Empower and ShorteningCharge skill growth types.
		/// </summary>
		[SerializeField][Header("●ProgramText Property")][Tooltip("")]						 ProgramText				_componentProgramTextGrowthType;
		/// <summary>
		/// Text 0 is a format string that receives the user name for the confirmation label.
		/// </summary>
		[SerializeField][Tooltip("")]														 ProgramText				_componentProgramTextWindow;
        /// <summary>
        /// Texts 3, 4 and 5 follow a day, hour or minute count in the last-login label, and text 1
        /// is appended after whichever was used.
        /// </summary>
        [SerializeField][Tooltip("")]                                                        ProgramText                _componentProgramDateDisplay;

        /// <summary>
        /// Holds two balloon windows: index 0 is cast to BalloonCharaAutoSkill and index 1 to
        /// BalloonEquipment.
        /// </summary>
        [SerializeField][Header("●Balloon Property")][Tooltip("")]                           WindowManager              _balloonManager;

        [SerializeField][Header("●Prefab Property")][Tooltip("")]                            GameObject                 _prefabIconChara;
        [SerializeField][Tooltip("")]                                                        GameObject                 _prefabRarityStar;
        [SerializeField][Tooltip("")]                                                        GameObject                 _prefabIconAutoSkill;
        [SerializeField][Tooltip("")]                                                        GameObject                 _prefabIconEquipment;

        [SerializeField][Header("●Sprite Property")][Tooltip("")]                            UISprite                   _spriteSolche;
        /// <summary>
        /// Indexed like the equipment icons; an empty slot gets a sprite picked from that slot's
        /// equipment category.
        /// </summary>
        [SerializeField][Tooltip("")]                                                        UISprite[]                 _spriteEquipmentBase;

        [SerializeField][Header("●Button Property")][Tooltip("")]                            ButtonInfo[]               _buttonInfoTable;

        [SerializeField][Header("●Root Property")][Tooltip("")]                              GameObject                 _rootObjectIconChara;
        [SerializeField][Tooltip("")]                                                        GameObject                 _rootObjectRarityStar;
        /// <summary>
        /// Two page roots; ChangePage shows index 0 while _isDisplayPage01 is true and index 1
        /// otherwise.
        /// </summary>
        [SerializeField][Tooltip("")]                                                        GameObject[]               _rootObjectPage;
        /// <summary>
        /// Awake puts one auto-skill icon under each entry, so this length sets the size of
        /// _componentIconAutoSkillTable.
        /// </summary>
        [SerializeField][Tooltip("")]                                                        GameObject[]               _rootObjectIconAutoSKillTable;
        /// <summary>
        /// Awake puts one equipment icon under each entry, so this length sets the size of
        /// _componentIconEquipmentTable.
        /// </summary>
        [SerializeField][Tooltip("")]                                                        GameObject[]               _rootObjectIconEquipmentTable;
		
		[SerializeField][Header("●Label Property")][Tooltip("")]							 UILabel					_labelConfirmText;
		[SerializeField][Tooltip("")]														 UILabel					_labelPlayerName;
		[SerializeField][Tooltip("")]														 UILabel					_labelLastLogin;
        [SerializeField][Tooltip("")]                                                        UILabel                    _labelCharacterLevel;
        [SerializeField][Tooltip("")]                                                        UILabel                    _labelAttack;
        [SerializeField][Tooltip("")]                                                        UILabel                    _labelDeffence;
        [SerializeField][Tooltip("")]                                                        UILabel                    _labelHP;
        [SerializeField][Tooltip("")]                                                        UILabel                    _labelRestaurantRank;
	
		[SerializeField][Space(10)][Tooltip("")]											 UILabel					_labelCharaSkillName;
        [SerializeField][Tooltip("")]                                                        UILabel                    _labelCharaSkillChargeNum;
        [SerializeField][Tooltip("")]                                                        UILabel                    _labelCharaSkillText;
        [SerializeField][Tooltip("")]                                                        UILabel                    _labelCharaSkillGrowType;
	
		/// <summary>
		/// Created in Awake from the prefabs; SetInfo needs them to exist.
		/// </summary>
		[NonSerialized]	private IconChara												_componentIconChara;
		[NonSerialized] private CharaRarityStar											_componentRarityStar;
		[NonSerialized] private IconEquipment[]											_componentIconEquipmentTable;
		[NonSerialized]	private IconCharaAutoSkill[]									_componentIconAutoSkillTable;

		/// <summary>
		/// True shows the first page; the page button flips it.
		/// </summary>
		[NonSerialized]	private bool													_isDisplayPage01 = true;

		//========================================
		// functions
		//========================================
		public void OpenBalloonAutoSkill( IconBase.ParameterForBalloon param )
		{
			// The result of ShowWindow is cast with as, so balloon index 0 must hold a
			// BalloonCharaAutoSkill; the level is read from param._options through
			// IconCharaAutoSkill.Options.
			BalloonCharaAutoSkill skill = _balloonManager.ShowWindow(0) as BalloonCharaAutoSkill;
			skill.SetParameter( param._tableID , IconCharaAutoSkill.Options.GetLevel(param._options) );
			skill.SetPosition( param._worldPosX , param._worldPosY );
		}

		public void OpenBalloonEquipment( IconBase.ParameterForBalloon param )
		{
			// Balloon index 1 must hold a BalloonEquipment; the quality value is read from
			// param._options.
			BalloonEquipment balloon = _balloonManager.ShowWindow(1) as BalloonEquipment;
			balloon.SetParameter( param._tableID , IconEquipment.Options.GetQualityValue( param._options ) );
			balloon.SetPosition( param._worldPosX , param._worldPosY );
		}

		/// <summary>
		/// The icons built in Awake call these four balloon methods by their string names, so
		/// renaming any of them cuts the icons off from the balloons.
		/// </summary>
		public void CloseBalloonAutoSkill()
		{
			_balloonManager.CloseWindow(0);
		}

		public void CloseBalloonEquipment()
		{
			_balloonManager.CloseWindow(1);
		}

		public void PushButtonChangePageCallback()
		{
			// Flips the flag first, so ChangePage shows the other page.
			_isDisplayPage01 = !_isDisplayPage01;
			ChangePage();
		}

		public void PushButtonYesCallback()
		{
			// Closing with this index hands Yes to the manager as the result.
			_manager.CloseWindow((int)ReturnButtonIndex.Yes);
		}

		public void PushButtonNoOrCloseCallback()
		{
			_manager.CloseWindow((int)ReturnButtonIndex.NoOrClose);
		}

		protected override void OnAndroidBackKey()
		{
			// The Android back key counts as No/Close.
			PushButtonNoOrCloseCallback();
		}

		/// <summary>
		/// Fills every part of the window; the auto-skill and equipment loops index the icon and
		/// root tables by the response's slot index, so those tables need at least as many entries
		/// as the response's slot arrays.
		/// </summary>
		public void SetInfo( string userName , MinoType.SolcheType solcheType , int restaurantRank , Character character , GameNetworkCommand.ResponseUserPlayer info )
		{
			_labelConfirmText.text = string.Format( _componentProgramTextWindow.GetText((uint)0) , userName );

			// Time since last login, measured against the network manager's current time.
			TimeSpan t = GameNetworkManager.GetNowTime() - info._lastLoginTime;

			// Only the largest unit is shown: a gap of 2 days 5 hours gives "2" plus text 3, and 3
			// hours 40 minutes gives "3" plus text 4.
			if( t.Days > 0 )
			{
				_labelLastLogin.text = t.Days.ToString();
				_labelLastLogin.text += _componentProgramDateDisplay.GetText((uint)3);
			}
			else if ( t.Hours > 0 )
			{
				_labelLastLogin.text = t.Hours.ToString();
				_labelLastLogin.text += _componentProgramDateDisplay.GetText((uint)4);
			}
			else
			{
				int m = t.Minutes;

				// A gap under one minute gives 0 minutes, which is shown as 1.
				if( m == 0 )
				{
					m = 1;
				}

				_labelLastLogin.text = m.ToString();
				_labelLastLogin.text += _componentProgramDateDisplay.GetText((uint)5);
			}

			_labelLastLogin.text += _componentProgramDateDisplay.GetText((uint)1);

			_labelPlayerName.text = userName;
			// The level comes from the response's profile data, while attack, defence and HP below
			// come from the local Character's battle parameters.
			_labelCharacterLevel.text = info._profileCharaData._level.value.ToString();

			Table.CharaTable.BattleParameter parameter = character.GetBattleParameter();
			_labelAttack.text = parameter._attack.value.ToString();
			_labelDeffence.text = parameter._deffence.value.ToString();
			_labelHP.text = parameter._maxHP.value.ToString();
			_labelRestaurantRank.text = info._restaurantRank.value.ToString();

			MinoType.CharaRarity rarity = Table.CharaTable.GetCharaRarity(character.charaID);
			// Rarity and skill are looked up from the character's ID in the tables.
			_componentIconChara.SetChara( character.charaID , IconChara.Options.Generate(false,null) );
			_componentRarityStar.SetRarity( rarity , CharaRarityStar.Pivot.Center );

			uint skillID = Table.CharaTable.GetCharaSkillID(character.charaID);
			_labelCharaSkillName.text = Table.CharaSkillTable.GetName(skillID);
			_labelCharaSkillChargeNum.text = character.skillChargeTime.ToString();
            
            string skillText = Table.CharaSkillTable.GetText(skillID, character.level, Table.CharaTable.GetMaxLevel(character.charaID),character.soulBoostCount, null,true);
            // The skill text is passed through Utility.CutStringLine with the label before it is
            // shown.
            _labelCharaSkillText.text = Evlalin.Utility.CutStringLine(_labelCharaSkillText, skillText, true);

            MinoType.SkillGrowthType growType = Table.CharaSkillTable.GetSkillGrowthType(skillID);
			// Only Empower and ShorteningCharge set the label; any other type leaves its previous
			// text.
			switch( growType )
			{
			case MinoType.SkillGrowthType.Empower:

				_labelCharaSkillGrowType.text = _componentProgramTextGrowthType.GetText((uint)0);


				break;

			case MinoType.SkillGrowthType.ShorteningCharge:

				_labelCharaSkillGrowType.text = _componentProgramTextGrowthType.GetText((uint)1);

				break;
			}

			// The decoration component on the label is optional and is updated only when present.
			SkillGrowthTypeText textDecoration = _labelCharaSkillGrowType.gameObject.GetComponent<SkillGrowthTypeText>();
			if( textDecoration != null )
			{
				textDecoration.SetSkillGrowthType( growType );
			}

			int autoSkillSlotNum = Table.CharaTable.GetAutoSkillSlotNum(character.charaID);

			// Slots below the character's auto-skill slot count are shown; later slots have their
			// roots hidden.
			for( int i = 0; i < info._profileCharaData._autoSkillDatas.Length; i++ )
			{
				if( i < autoSkillSlotNum )
				{
					_rootObjectIconAutoSKillTable[i].transform.gameObject.SetActive(true);
					_componentIconAutoSkillTable[i].transform.parent.gameObject.SetActive(true);

					// A filled slot shows the icon with its ID and level; InvalidID empties and
					// hides the icon but keeps the slot root visible.
					if( info._profileCharaData._autoSkillDatas[i]._autoSkillID.value != Defines.InvalidID )
					{
						_componentIconAutoSkillTable[i].gameObject.SetActive(true);
						_componentIconAutoSkillTable[i].SetParamater( info._profileCharaData._autoSkillDatas[i]._autoSkillID.value , IconCharaAutoSkill.Options.Generate( info._profileCharaData._autoSkillDatas[i]._level.value , null ) );
					}
					else
					{
						_componentIconAutoSkillTable[i].SetEmpty();
						_componentIconAutoSkillTable[i].gameObject.SetActive(false);
					}
				}
				else
				{
					_rootObjectIconAutoSKillTable[i].transform.gameObject.SetActive(false);
				}
			}

			// The first two icons are emptied up front, so entries 0 and 1 must exist even when no
			// slot is then filled.
			int equipCategotyNum = Table.CharaTable.GetEquipmentCategoryNum(character.charaID);

			_componentIconEquipmentTable[0].SetEmpty();
			_componentIconEquipmentTable[1].SetEmpty();

			// With equipment info on the Character, slots follow the response's equipment data;
			// without it, every slot up to CharacterEquipmentSlotNum is treated as empty.
			if( character.equipmentInfos != null )
			{
				for( int i = 0; i < info._profileCharaData._equipmentDatas.Length; i++ )
				{
					if( i < equipCategotyNum )
					{
						_rootObjectIconEquipmentTable[i].transform.parent.gameObject.SetActive(true);

						// A filled slot shows the icon with its ID and correction value.
						if( info._profileCharaData._equipmentDatas[i]._equipmentID.value != Defines.InvalidID )
						{
							_componentIconEquipmentTable[i].gameObject.SetActive(true);
							_componentIconEquipmentTable[i].SetParamater( info._profileCharaData._equipmentDatas[i]._equipmentID.value , IconEquipment.Options.Generate( false , info._profileCharaData._equipmentDatas[i]._correctionValue.value , null ) );
						}
						else
						{
							// An empty slot shows a base sprite picked by the category that the
							// table gives for this character and slot; categories not listed keep
							// the previous sprite.
							_componentIconEquipmentTable[i].SetEmpty();

							MinoType.EquipmentCategory equipCategory = Table.CharaTable.GetEquipmentCategory( character.charaID , i );

							switch( equipCategory )
							{
							case MinoType.EquipmentCategory.Sword:
								_spriteEquipmentBase[i].spriteName = "EQPpossibleSword";
								break;
							case MinoType.EquipmentCategory.Knuckle:
								_spriteEquipmentBase[i].spriteName = "EQPpossibleKnuckle";
								break;
							case MinoType.EquipmentCategory.Wand:
								_spriteEquipmentBase[i].spriteName = "EQPpossibleWand";
								break;
							case MinoType.EquipmentCategory.Destroy:
								_spriteEquipmentBase[i].spriteName = "EQPpossibleDestroy";
								break;
							case MinoType.EquipmentCategory.Shot:
								_spriteEquipmentBase[i].spriteName = "EQPpossibleShot";
								break;
							case MinoType.EquipmentCategory.Shield:
								_spriteEquipmentBase[i].spriteName = "EQPpossibleShield";
								break;
							case MinoType.EquipmentCategory.Clothes:
								_spriteEquipmentBase[i].spriteName = "EQPpossibleClothes";
								break;
							case MinoType.EquipmentCategory.Robe:
								_spriteEquipmentBase[i].spriteName = "EQPpossibleRobe";
								break;
							case MinoType.EquipmentCategory.Armor:
								_spriteEquipmentBase[i].spriteName = "EQPpossibleArmor";
								break;
							case MinoType.EquipmentCategory.Hat:
								_spriteEquipmentBase[i].spriteName = "EQPpossibleHat";
								break;
							}

							// The icon is hidden so the category base sprite shows instead.
							_componentIconEquipmentTable[i].gameObject.SetActive(false);
						}
					}
					else
					{
						// Slots beyond the category count are emptied and the parent of their slot
						// root is hidden.
						_componentIconEquipmentTable[i].SetEmpty();
						_rootObjectIconEquipmentTable[i].transform.parent.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				for( int i = 0; i < Defines.CharacterEquipmentSlotNum; i++ )
				{
					if( i < equipCategotyNum )
					{
						// The icon's parent is the slot root set in Awake, so this hides that
						// root.
						_componentIconEquipmentTable[i].transform.parent.gameObject.SetActive(false);

						MinoType.EquipmentCategory equipCategory = Table.CharaTable.GetEquipmentCategory( character.charaID , i );

						switch( equipCategory )
						{
						case MinoType.EquipmentCategory.Sword:
							_spriteEquipmentBase[i].spriteName = "EQPpossibleSword";
							break;
						case MinoType.EquipmentCategory.Knuckle:
							_spriteEquipmentBase[i].spriteName = "EQPpossibleKnuckle";
							break;
						case MinoType.EquipmentCategory.Wand:
							_spriteEquipmentBase[i].spriteName = "EQPpossibleWand";
							break;
						case MinoType.EquipmentCategory.Destroy:
							_spriteEquipmentBase[i].spriteName = "EQPpossibleDestroy";
							break;
						case MinoType.EquipmentCategory.Shot:
							_spriteEquipmentBase[i].spriteName = "EQPpossibleShot";
							break;
						case MinoType.EquipmentCategory.Shield:
							_spriteEquipmentBase[i].spriteName = "EQPpossibleShield";
							break;
						case MinoType.EquipmentCategory.Clothes:
							_spriteEquipmentBase[i].spriteName = "EQPpossibleClothes";
							break;
						case MinoType.EquipmentCategory.Robe:
							_spriteEquipmentBase[i].spriteName = "EQPpossibleRobe";
							break;
						case MinoType.EquipmentCategory.Armor:
							_spriteEquipmentBase[i].spriteName = "EQPpossibleArmor";
							break;
						case MinoType.EquipmentCategory.Hat:
							_spriteEquipmentBase[i].spriteName = "EQPpossibleHat";
							break;
						}
					}
					else
					{
						_rootObjectIconEquipmentTable[i].transform.parent.gameObject.SetActive(false);
					}
				}
			}


			// Only the three listed types set the sprite; any other value keeps the previous
			// sprite.
			switch( solcheType )
			{
			case MinoType.SolcheType.Meat:
					_spriteSolche.spriteName = "Solche_Meat";
					break;
			case MinoType.SolcheType.Fish:
					_spriteSolche.spriteName = "Solche_Fish";
					break;
			case MinoType.SolcheType.Vegeta:
					_spriteSolche.spriteName = "Solche_Vegeta";
					break;
			}

		}

		public void ChangePage()
		{
			// Exactly one of the two page roots is active at a time.
			_rootObjectPage[0].SetActive( _isDisplayPage01 );
			_rootObjectPage[1].SetActive( !_isDisplayPage01 );
		}

		//===============================
		// ゲームスクリプト
		//===============================
		protected override void Awake()
		{
			base.Awake();

			// Each reference set in the inspector is checked before any icons are built from it.
			Debug.Assert( _balloonManager != null  , string.Empty );
			Debug.Assert( _prefabIconChara != null  , string.Empty );
			Debug.Assert( _prefabRarityStar != null  , string.Empty );
			Debug.Assert( _prefabIconAutoSkill != null  , string.Empty );
			Debug.Assert( _prefabIconEquipment != null  , string.Empty );

			Debug.Assert( _buttonInfoTable != null  , string.Empty );
			Debug.Assert( _rootObjectIconChara != null  , string.Empty );
			Debug.Assert( _rootObjectRarityStar != null  , string.Empty );
			Debug.Assert( _rootObjectPage != null  , string.Empty );
			Debug.Assert( _rootObjectIconAutoSKillTable != null  , string.Empty );
			Debug.Assert( _rootObjectIconEquipmentTable != null  , string.Empty );

			Debug.Assert( _labelPlayerName != null  , string.Empty );
			Debug.Assert( _labelLastLogin != null  , string.Empty );
			Debug.Assert( _labelCharacterLevel != null  , string.Empty );
			Debug.Assert( _labelAttack != null  , string.Empty );
			Debug.Assert( _labelDeffence != null  , string.Empty );
			Debug.Assert( _labelHP != null  , string.Empty );
			Debug.Assert( _labelRestaurantRank != null  , string.Empty );

			Debug.Assert( _labelCharaSkillName != null  , string.Empty );
			Debug.Assert( _labelCharaSkillChargeNum != null  , string.Empty );
			Debug.Assert( _labelCharaSkillText != null  , string.Empty );
			Debug.Assert( _labelCharaSkillGrowType != null  , string.Empty );

			var obj = Instantiate( _prefabIconChara ) as GameObject;
			// Passing false to SetParent keeps the prefab's local transform under the root.
			obj.transform.SetParent( _rootObjectIconChara.transform , false );
			_componentIconChara = obj.GetComponent<IconChara>();
			Debug.Assert( _componentIconChara != null , string.Empty );

			var objRarity = Instantiate( _prefabRarityStar ) as GameObject;
			objRarity.transform.SetParent( _rootObjectRarityStar.transform , false );
			_componentRarityStar = objRarity.GetComponent<CharaRarityStar>();
			Debug.Assert( _componentRarityStar != null , string.Empty );	

			// One auto-skill icon per root; each one sends open and close messages to this
			// window's GameObject and sits 50 away from its balloon.
			_componentIconAutoSkillTable = new IconCharaAutoSkill[_rootObjectIconAutoSKillTable.Length];

			for( int i = 0; i < _componentIconAutoSkillTable.Length; i++ )
			{
				var objSkill = Instantiate( _prefabIconAutoSkill ) as GameObject;
				objSkill.transform.SetParent( _rootObjectIconAutoSKillTable[i].transform , false );
				_componentIconAutoSkillTable[i] = objSkill.GetComponent<IconCharaAutoSkill>();
				_componentIconAutoSkillTable[i].SetMessageParameter( gameObject , "OpenBalloonAutoSkill" , "CloseBalloonAutoSkill" );
				_componentIconAutoSkillTable[i].SetOffsetToBalloon(50);
			}

			// The equipment icons are built the same way, with the equipment balloon methods.
			_componentIconEquipmentTable = new IconEquipment[_rootObjectIconEquipmentTable.Length];

			for( int i = 0; i < _componentIconEquipmentTable.Length; i++ )
			{
				var objEquipment = Instantiate( _prefabIconEquipment ) as GameObject;
				objEquipment.transform.SetParent( _rootObjectIconEquipmentTable[i].transform , false );
				_componentIconEquipmentTable[i] = objEquipment.GetComponent<IconEquipment>();
				_componentIconEquipmentTable[i].SetMessageParameter( gameObject , "OpenBalloonEquipment" , "CloseBalloonEquipment" );
				_componentIconEquipmentTable[i].SetOffsetToBalloon(50);
			}

			// Starts on the first page every time the window is created.
			_isDisplayPage01 = true;
			ChangePage();
		}

		protected override void Start()
		{
			base.Start();

			// The balloon manager takes the same scene root as this window's manager before it is
			// set up as the pile-up manager.
			_balloonManager._sceneRoot = _manager._sceneRoot;
			InitializePileUpManager( _balloonManager );
		}

		protected override void Update()
		{
			base.Update();
		}

	}
}
