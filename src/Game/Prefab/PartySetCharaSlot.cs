/*
 * Shows one character in a slot of a party page. Set either clears the slot or fills in rarity,
 * icon, level, equipment icons, nutrient icon and the option overlay, using table data and saved
 * equipment data. A slot counts as empty when its _content object is inactive, which IsEmpty
 * reads. The overlay shows a number, an equipment category icon or a limit-break marker, depending
 * on the value given to UpdateOptionParameter and the categories cached by Set. GetInfo and the
 * two network builders turn the held character back into management IDs, with InvalidID and an
 * empty equipment set when there is no character.
 */
using System.Collections.Generic;

using UnityEngine;
using Evlalin;
using Game.Utility;

using Debug = Evlalin.Debug;


namespace Game.Prefab
{
	public class PartySetCharaSlot : MonoBehaviour
	{
		[SerializeField] protected GameObject		_content;
		[SerializeField] protected CharaRarityStar	_rarity;
		[SerializeField] protected IconChara		_chara;
		[SerializeField] protected LabelCharaLevel	_level;
		[SerializeField] protected CharaEquipments	_equipments;
		[SerializeField] protected UISprite			_nutrientIcon;
		
		[SerializeField] protected UILabel			_optionParameter;
		[SerializeField] protected UISprite			_equipmentParameter;
		[SerializeField] protected GameObject		_limitBrokeParameter;

		[SerializeField] protected BoxCollider[]	_iconColliders;

		/// <summary>
		/// Assigned by Initialize; the slot does not use it itself but exposes it to callers.
		/// </summary>
		protected PartySetPageBase	_partySetPage;
		protected Character			_gameCharacter;
		/// <summary>
		/// Filled in Awake and again whenever SetCharaIcon swaps the icon.
		/// </summary>
		protected BoxCollider[]		_colliders = null;
		/// <summary>
		/// Together with the two categories below, cached by Set and reset by ContantEmpty, where
		/// -1 means no category. UpdateOptionParameter reads them later without access to the
		/// character.
		/// </summary>
		protected bool				_bLimitBroke = false;
		protected int				_slotIdx = -1;
		protected int				_weaponCategory = -1;
		protected int				_aromorCategory = -1;

		public int					slotIdx { get { return _slotIdx; } }
		public PartySetPageBase		partySetPage { get { return _partySetPage; } }
		public CharaEquipments		equipments { get { return _equipments; } }
		public Character			gameCharacter { get { return _gameCharacter; } }


		#region unity event

		/// <summary>
		/// Hides every overlay part and the content, so the slot shows as empty until Set fills it.
		/// For the option label, its parent object is hidden.
		/// </summary>
		protected virtual void Awake()
		{
			Debug.Assert( _content   != null );
			Debug.Assert( _rarity    != null );
			Debug.Assert( _level     != null );
			Debug.Assert( _equipments != null );

			if( _optionParameter )
			{
				_optionParameter.transform.parent.gameObject.SetActive( false );
			}
			if( _equipmentParameter )
			{
				_equipmentParameter.gameObject.SetActive( false );
			}
			if( _limitBrokeParameter )
			{
				_limitBrokeParameter.SetActive( false );
			}
			
			_content.SetActive( false );
			
			// This runs after _content is deactivated. Since inactive objects are skipped,
			// colliders under _content are not in this array.
			_colliders = GetComponentsInChildren< BoxCollider >();
		}

		protected virtual void Start()
		{
		}

		#endregion
		
		public virtual void Initialize( PartySetPageBase page )
		{
			Debug.Assert( _chara != null );
			
			_partySetPage = page;
		}

		/// <summary>
		/// Stores the slot index and character even when they are empty. A null character or one
		/// with InvalidID empties the slot. Categories and the limit-break flag are cached before
		/// ContentSet so the overlay update at its end can use them. Profile characters are drawn
		/// from their equipment infos with InvalidID as the management ID, and others from their
		/// managed equipment IDs.
		/// </summary>
		public virtual void Set( int page, int slot, Character gameCharacter, PartySetUtility.OptionParameter optionParameter = PartySetUtility.OptionParameter.None )
		{
			_slotIdx       = slot;
			_gameCharacter = gameCharacter;
			
			if( _gameCharacter == null || gameCharacter.charaID == Defines.InvalidID )
			{
				ContantEmpty();
				_content.SetActive( false );
			}
			else
			{
				int opValue = PartySetUtility.GetOptionParameterValue( _gameCharacter, optionParameter );
				_weaponCategory = DropdownListSort.ItemData.GetWeaponCategory( _gameCharacter.charaID );
				_aromorCategory = DropdownListSort.ItemData.GetArmorCategory( _gameCharacter.charaID );
				_bLimitBroke = Table.CharaTable.IsLimitBrokeChara( _gameCharacter.charaID );
				_content.SetActive( true );
				if( _gameCharacter.GetReferenceDataType() == Character.ReferenceDataType.PlayerInfoProfileChara )
				{
					ContentSet(
						page,
						slot,
						gameCharacter.charaID,
						Defines.InvalidID,
						gameCharacter.level,
						gameCharacter.equipmentInfos,
						opValue );
				}
				else
				{
					ContentSet(
						page,
						slot,
						gameCharacter.charaID,
						gameCharacter.managementCharaID,
						gameCharacter.level,
						gameCharacter.managementEquipmentIDs,
						opValue );
				}
			}
		}

		/// <summary>
		/// Emptiness is read from the content object's own active flag, which Set and Awake
		/// maintain.
		/// </summary>
		public bool IsEmpty()
		{
			return ! _content.gameObject.activeSelf;
		}

		protected void SetBoxColliders( bool bEnable, BoxCollider[] colliders )
		{
			if( colliders == null )
			{
				return;
			}
			for( int i=0 ; i<colliders.Length ; i++ )
			{
				var col = colliders[ i ];
				col.enabled = bEnable;
			}
		}

		public void SetIconBoxColliders( bool bEnable )
		{
			SetBoxColliders( bEnable, _iconColliders );
		}

		public void SetAllBoxColliders( bool bEnable )
		{
			SetBoxColliders( bEnable, _colliders );
		}
		
		/// <summary>
		/// Converts the enum to the character's value through PartySetUtility and delegates to the
		/// int overload.
		/// </summary>
		public void UpdateOptionParameter( PartySetUtility.OptionParameter optionParameter )
		{
			UpdateOptionParameter( PartySetUtility.GetOptionParameterValue( _gameCharacter, optionParameter ) );
		}
		
		/// <summary>
		/// The int is compared against the ParameterType sentinels. Invalid hides everything, the
		/// two equipment types show the cached category icon, LimitBroke shows the marker only for
		/// limit-broken characters, and any other value is written out as a number.
		/// </summary>
		public void UpdateOptionParameter( int optionParameter )
		{
			if( optionParameter == (int)PartySetUtility.ParameterType.Invalid )
			{
				if( _optionParameter )
				{
					_optionParameter.transform.parent.gameObject.SetActive( false );
				}
				SetParameterEquipmentIcon( MinoType.EquipmentCategory.None );
				if( _limitBrokeParameter )
				{
					_limitBrokeParameter.SetActive( false );
				}
			}
			else if( optionParameter == (int)PartySetUtility.ParameterType.EquipmentArmor )
			{
				if( _optionParameter )
				{
					_optionParameter.transform.parent.gameObject.SetActive( false );
				}
				SetParameterEquipmentIcon( (MinoType.EquipmentCategory)_aromorCategory );
				if( _limitBrokeParameter )
				{
					_limitBrokeParameter.SetActive( false );
				}
			}
			else if( optionParameter == (int)PartySetUtility.ParameterType.EquipmentWeapon )
			{
				if( _optionParameter )
				{
					_optionParameter.transform.parent.gameObject.SetActive( false );
				}
				SetParameterEquipmentIcon( (MinoType.EquipmentCategory)_weaponCategory );
				if( _limitBrokeParameter )
				{
					_limitBrokeParameter.SetActive( false );
				}
			}
			else if( optionParameter == (int)PartySetUtility.ParameterType.LimitBroke )
			{
				if( _optionParameter )
				{
					_optionParameter.transform.parent.gameObject.SetActive( false );
				}
				SetParameterEquipmentIcon( MinoType.EquipmentCategory.None );
				if( _limitBrokeParameter )
				{
					_limitBrokeParameter.SetActive( _bLimitBroke );
				}
			}
			else
			{
				if( _optionParameter )
				{
					_optionParameter.transform.parent.gameObject.SetActive( true );
					_optionParameter.text = optionParameter.ToString();
				}
				SetParameterEquipmentIcon( MinoType.EquipmentCategory.None );
				if( _limitBrokeParameter )
				{
					_limitBrokeParameter.SetActive( false );
				}
			}
		}

		/// <summary>
		/// Hides the icon for None. Otherwise the sprite name is built by appending the category's
		/// enum name.
		/// </summary>
		protected void SetParameterEquipmentIcon( MinoType.EquipmentCategory category )
		{
			if( _equipmentParameter == null )
			{
				return;
			}

			if( category == MinoType.EquipmentCategory.None )
			{
				_equipmentParameter.gameObject.SetActive( false );
			}
			else
			{
				_equipmentParameter.gameObject.SetActive( true );
				_equipmentParameter.spriteName = "EQPtype" + category.ToString();
			}
		}

		/// <summary>
		/// Resets the cached categories, the flag, the icon and each equipment slot from 0 to
		/// CharacterEquipmentSlotNum - 1.
		/// </summary>
		protected void ContantEmpty()
		{
			_bLimitBroke = false;
			_weaponCategory = -1;
			_aromorCategory = -1;
			_chara.SetEmpty();
			for( int j=0 ; j<Defines.CharacterEquipmentSlotNum ; j++ )
			{
				_equipments.Reset( j );
			}
		}
		
		/// <summary>
		/// For each equipment category of the table character, it uses owned equipment found by
		/// management ID in the saved data. Failing that, it falls back to equipmentInfos, which
		/// supply the equipment ID and quality but keep InvalidID as the management ID. If neither
		/// applies, the entry keeps InvalidID and null icon options. The ContentSet overloads pass
		/// exactly one of the two arrays, and that array must cover every category index.
		/// </summary>
		protected void ContentSetCore( int page, int slot, uint tableID, uint managementID, int level, uint[] equipmentManagementIDs, Backup.BackupData.EquipmentInfo[] equipmentInfos, int optionParameter )
		{
			int equipmentCategory = Table.CharaTable.GetEquipmentCategoryNum( tableID );
			var equipmentParameters = new CharaEquipments.Parameter[ equipmentCategory ];
			
			// The order slot, level, page is what IconChara.Options.Generate receives.
			var charIconOptions = new int[] { slot, level, page };
			var charIconOptionValues = IconChara.Options.Generate( false, charIconOptions );
			
			var equipIconOptions = new int[] { page };
			
			Backup.BackupData.MyEquipmentInfo	myEquipmentInfo = Backup.BackupData.GetMyEquipmentInfo();
			for( int i=0 ; i<equipmentCategory ; i++ )
			{
				var category = Table.CharaTable.GetEquipmentCategory( tableID, i );
				uint equipmentid = Defines.InvalidID;
				uint equipmentmanagementid = Defines.InvalidID;
				int[] equipIconOptionValues = null;
				Backup.BackupData.MyEquipmentInfo.MyEquipment myEquipment;
				if( equipmentManagementIDs != null && myEquipmentInfo.GetMyEquipment( equipmentManagementIDs[ i ], out myEquipment ) )
				{
					equipmentid = myEquipment.equipmentID.value;
					equipmentmanagementid = equipmentManagementIDs[ i ];
					equipIconOptionValues = IconEquipment.Options.Generate(
						false,
						myEquipment.qualityValue.value,
						equipIconOptions );
				}
				else
				{
					if( equipmentInfos != null )
					{
						equipmentid = equipmentInfos[ i ].equipmentID.value;
						equipIconOptionValues = IconEquipment.Options.Generate(
							false,
							equipmentInfos[ i ].qualityValue.value,
							equipIconOptions );
					}
				}
				equipmentParameters[ i ] = new CharaEquipments.Parameter(
						category,
						equipmentid,
						equipmentmanagementid,
						equipIconOptionValues );
			}

			_rarity.SetRarity( Table.CharaTable.GetCharaRarity( tableID ), CharaRarityStar.Pivot.Center );
			_chara.SetChara( tableID, managementID, charIconOptionValues );
			_level.Set( tableID, level );
			_equipments.Set( equipmentParameters );
			if( _nutrientIcon != null )
			{
				_nutrientIcon.spriteName = "Nutrient_" + Table.CharaTable.GetCookParameter( tableID )._goodNutrientType.ToString();
			}
			// Applied last so the values cached in Set are already in place.
			UpdateOptionParameter( optionParameter );
		}
		
		protected void ContentSet( int page, int slot, uint tableID, uint managementID, int level, uint[] equipmentManagementIDs, int optionParameter )
		{
			ContentSetCore( page, slot, tableID, managementID, level, equipmentManagementIDs, null, optionParameter );
		}

		protected void ContentSet( int page, int slot, uint tableID, uint managementID, int level, Backup.BackupData.EquipmentInfo[] equipmentInfos, int optionParameter )
		{
			ContentSetCore( page, slot, tableID, managementID, level, null, equipmentInfos, optionParameter );
		}
		
		/// <summary>
		/// Returns a new Character built only from management IDs. An empty slot yields InvalidID
		/// with empty equipment, and a profile character also maps to InvalidID but keeps its
		/// equipment IDs.
		/// </summary>
		public Character GetInfo()
		{
			if( _gameCharacter == null )
			{
				// 空なら、IDは不正値
				return Character.CreateFromManagementChara(
						Defines.InvalidID,
						CharaEquipments.CreateEmptyEquipmets() );
			}
			
			if( _gameCharacter.GetReferenceDataType() == Character.ReferenceDataType.PlayerInfoProfileChara )
			{
				uint[] equipmentIDs = _gameCharacter.managementEquipmentIDs != null ? _gameCharacter.managementEquipmentIDs : CharaEquipments.CreateEmptyEquipmets();
				return Character.CreateFromManagementChara(
						Defines.InvalidID,
						equipmentIDs );
			}
			else
			{
				uint[] equipmentIDs = _gameCharacter.managementEquipmentIDs != null ? _gameCharacter.managementEquipmentIDs : CharaEquipments.CreateEmptyEquipmets();
				return Character.CreateFromManagementChara(
						_gameCharacter.managementCharaID,
						equipmentIDs );
			}
		}

		/// <summary>
		/// Replaces the icon and gathers the colliders again so SetAllBoxColliders reaches the new
		/// icon's colliders.
		/// </summary>
		public void SetCharaIcon(IconChara iconChara)
		{
			_chara = iconChara;
			_colliders = GetComponentsInChildren< BoxCollider >();
		}

		public Network.NetworkCommand.RequestUserPartyListUpdatePartyCharaData GetNetworkDataParty()
		{
			var data = new Network.NetworkCommand.RequestUserPartyListUpdatePartyCharaData();

			// 空ならIDをInvalid
			data.MCharaID = Defines.InvalidID;
			// Defaults give an empty slot InvalidID and an empty equipment set; with a character,
			// its equipment IDs, when present, overwrite the empty set starting at index 0.
			data.MEquipmentIDs = CharaEquipments.CreateEmptyEquipmets();
			if( _gameCharacter != null )
			{
				data.MCharaID = _gameCharacter.managementCharaID;
				if( _gameCharacter.managementEquipmentIDs != null )
					_gameCharacter.managementEquipmentIDs.CopyTo( data.MEquipmentIDs, 0 );
			}
			return data;
		}

		/// <summary>
		/// Built the same way as the party data, with InvalidID and an empty equipment set for an
		/// empty slot, copied into the profile request type.
		/// </summary>
		public Network.NetworkCommand.RequestUserProfileCharaUpdate GetNetworkDataProfile()
		{
			var data = new Network.NetworkCommand.RequestUserProfileCharaUpdate();

			// 空ならIDをInvalid
			data.MCharaID = Defines.InvalidID;
			data.MEquipmentIDs = CharaEquipments.CreateEmptyEquipmets();
			if( _gameCharacter != null )
			{
				data.MCharaID = _gameCharacter.managementCharaID;
				if( _gameCharacter.managementEquipmentIDs != null )
					_gameCharacter.managementEquipmentIDs.CopyTo( data.MEquipmentIDs, 0 );
			}
			return data;
		}
	}
}
