/*
 * Drives one row of the present box list. Initialize stores the present's network data and the
 * shared time text, and hands the master icon to the ViewPresent prefab slot that matches the ID
 * type. It decides whether the NEW mark shows from whether the item is already recorded, then
 * fills the message, relative time and category sprite, and disables the icon's colliders. After
 * that, Update recomputes the relative time every frame, and IsNew and SetNew read and change the
 * NEW mark.
 */
using UnityEngine;
using Table;

namespace Game.Prefab
{
	/// <summary>
	/// プレゼントボックスユニット.
	/// </summary>
	public class PresentBoxUnit : MonoBehaviour
	{
		[SerializeField]
		private Game.Utility.ViewPresent _viewPresent;	//! プレセントビュー.
		
		[SerializeField]
		private	GameObject	_newMark;				//! NEWアイコン
		
		[SerializeField]
		private UILabel _labelMessage;						//! メッセージ.
		[SerializeField]
		private UILabel _labelDateTime;						//! 日付時間.
        [SerializeField]
        private UISprite _spriteCategory;                     //! カテゴリ.

		private GameNetworkCommand.ResponseUserPresentBoxListPresentData	_networkData;	//! 通信データ.
		private Evlalin.ProgramText	_textDateTime;											//! 時間オブジェクト.
		
		private GameObject _masterIcon;							//! アイコンのマスターオブジェクト.
		
		/// <summary>
		/// Stays Max until Initialize stores the real type.
		/// </summary>
		private MinoType.IDType _idType = MinoType.IDType.Max;	//! ID種別.

		/// <summary>
		/// ID種別.
		/// </summary>
		public MinoType.IDType idType
		{
			get
			{
				return _idType;
			}
		}

		/// <summary>
		/// 通信データ.
		/// </summary>
		public GameNetworkCommand.ResponseUserPresentBoxListPresentData networkData
		{
			get
			{
				return _networkData;
			}
		}

		/// <summary>
		/// 時間テキスト.
		/// </summary>
		public Evlalin.ProgramText textDateTime
		{
			get
			{
				return _textDateTime;
			}
		}

		/// <summary>
		/// アイコンのマスターオブジェクト.
		/// </summary>
		public GameObject masterIcon
		{
			get
			{
				return _masterIcon;
			}
		}

		/// <summary>
		/// プレゼントアイコンのオブジェクト.
		/// </summary>
		public GameObject iconGameObject
		{
			get
			{
				return _viewPresent.iconGameObject;
			}
		}

		/// <summary>
		/// 更新.
		/// </summary>
		protected void Update()
		{
			//タイム表示
			if( _networkData != null && _labelDateTime != null )
			{
				// Recomputed every frame against the current server time, so a relative label
				// keeps advancing. Nothing runs until Initialize has stored data.
				_labelDateTime.text = Game.Utility.DateTimeToString.GetPastRelativeString( GameNetworkManager.GetNowTime(), _networkData._presentTime, _textDateTime );
			}
		}
		
        /// <summary>
        /// カテゴリ名を取得.
        /// </summary>
        /// <returns></returns>
        private string GetCategoryName( MinoType.PresentBoxCategory category)
        {
            // Category values at or past Max fall back to Administration. The enum name is placed
            // into the sprite name, so Administration gives "List_Administration_Title".
            category = category < MinoType.PresentBoxCategory.Max ? category : MinoType.PresentBoxCategory.Administration;
            return string.Format("List_{0}_Title", category.ToString());
        }

		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize( MinoType.IDType type,	//!< ID種別
		                       GameNetworkCommand.ResponseUserPresentBoxListPresentData data,	//! 通信データ.
		                       GameObject icon,											//! アイコンのマスターオブジェクトで未生成のもの.
		                       Evlalin.ProgramText programText										//! 時間テキスト
		                       )
		{
			bool isNew = false;
			
			_idType = type;
			_networkData = data;
			_textDateTime = programText;
			_masterIcon = icon;
			
			int[] ingredientOptions = null;
			// GoodsID only sets the prefab and never marks NEW. FoodID checks NEW but assigns no
			// prefab. Types not listed leave isNew false and assign nothing.
			switch( idType )
			{
			case MinoType.IDType.GoodsID:
				{
					_viewPresent._prefabIconGoods = _masterIcon;
				}
				break;
			case MinoType.IDType.CharaID:
				{
					isNew = !Backup.BackupData.recordInfo.IsGetCharacterID( _networkData._presentID.value );
					
					_viewPresent._prefabIconChara = _masterIcon;
				}
				break;
			case MinoType.IDType.IngredientID:
				{
					isNew = !Backup.BackupData.recordInfo.IsGetIngredientID( _networkData._presentID.value );
					
					_viewPresent._prefabIconIngredient = _masterIcon;
					
					// 玉子ならアップグレード
					bool upgradeFlag = (_networkData._stateValues[0].value == 0 ? false : true);

					ingredientOptions = IconIngredient.Options.Generate(0, upgradeFlag, true, false, false, null);
				}
				break;
			case MinoType.IDType.EquipmentID:
				{
					isNew = !Backup.BackupData.recordInfo.IsGetEquipmentID( _networkData._presentID.value );
					
					_viewPresent._prefabIconEquipment = _masterIcon;
				}
				break;
			case MinoType.IDType.CookwareID:
				{
					isNew = !Backup.BackupData.recordInfo.IsGetCookwareID( _networkData._presentID.value );
					
					_viewPresent._prefabIconCookingWare = _masterIcon;
				}
				break;
			case MinoType.IDType.FoodID:
				{
					isNew = !Backup.BackupData.recordInfo.IsGetFoodID( _networkData._presentID.value );
				}
				break;
			}
			
			// ingredientOptions stays null for every type except ingredients.
			_viewPresent.SetPresentParamater( data._presentID.value, data._count.value, null, ingredientOptions );
			
			if( _labelMessage != null )
			{
				_labelMessage.text = _networkData._presentMessage;
			}
			
			if( _labelDateTime != null )
			{
				_labelDateTime.text = Game.Utility.DateTimeToString.GetPastRelativeString( GameNetworkManager.GetNowTime(), _networkData._presentTime, _textDateTime );
			}

            if (_spriteCategory != null)
            {
                _spriteCategory.spriteName = GetCategoryName( (MinoType.PresentBoxCategory)data._presentCategory.value );
            }
			
			// Unlike the labels, _newMark has no null check, so it must be assigned in the prefab.
			_newMark.SetActive( isNew );
			
			// 玉子は上位Depthを適用
			if( idType == MinoType.IDType.IngredientID )
			{
				// This assumes the ingredient icon has a UIPanel child; the panel depth is set to
				// 2.
				_viewPresent.iconGameObject.GetComponentInChildren<UIPanel>().depth = 2;
			}

			// 玉子のあるアイコン(特別の処理しているので例外)もLongPressの影響を受けないため、スクロールの当たり判定を無効化. 
			if( _viewPresent.iconGameObject != null )
			{
				// All BoxColliders under the icon are disabled, including nested ones.
				BoxCollider[] boxColliders = _viewPresent.iconGameObject.GetComponentsInChildren<BoxCollider>();
				for(int i = 0; i < boxColliders.Length; i++)
				{
					BoxCollider boxCol = boxColliders[i];
					boxCol.enabled = false;
				}
			}
		}
		
		/// <summary>
		/// NEWアイコンが表示されるか.
		/// </summary>
		public bool IsNew()
		{
			// Reads the mark's own active flag, so it reflects both Initialize and later SetNew
			// calls.
			return _newMark.activeSelf;
		}
		
		/// <summary>
		/// NEWアイコンが表示されるか設定
		/// </summary>
		public void SetNew( bool active		//! NEWアイコンが表示されるか.
		                   )
		{
			_newMark.SetActive( active );
		}
	}
}
