/*
 * Picks which owned cookware the food will be cooked with and how many of it to use, and keeps the
 * count labels and nutrient calculation in step. The leave callback scores owned cookware whose
 * category matches one of the food's cook categories, stores the best ID in the menu data, then
 * calls SetInfo. SetInfo reads that ID back, clears its new mark, shows its owned count through
 * UpdateHaveWareNum and resets the use count to 1. Plus and minus handlers, also wired to
 * hold-press repeats in Start, step the use count within its bounds and recompute nutrients when
 * it changes.
 */
using UnityEngine;
using Evlalin;
using System.Collections.Generic;
using PlayData;
using Backup;
using Table;
using MinoType;
using Game;
using Game.Prefab;

namespace RestaurantIngredientSelectScene
{
	/// <summary>
	/// 料理選択シーン 調理器具選択ヘルパークラス.
	/// </summary>
	public class CookingWareSelectHelper : MonoBehaviour 
	{
		//--------------------------------------------------------------------------------------
		/*===================================================================*/
		/*  
		/*===================================================================*/
		#region プロパティ
		/// <summary>使用調理器具設定数プロパティ.</summary>
		public int SelectUseWareNum { get; set; }

		/// <summary>所持調理器具数プロパティ.</summary>
		public int HaveWareNum{ get; set; }
		#endregion 変数定議
		/*===================================================================*/
		/*  ■public メソッド
		/*              PushButtonLeaveCallback()
		/*              PushButtonPlusCallback()
		/*              PushButtonMinusCallback()
		/*              UpdateHaveWareNum()
		/*===================================================================*/
		#region publicメソッド
		/// <summary>調理器具の選択決定ボタンのイベント発生時に呼ばれるコールバック</summary>
		public void PushButtonLeaveCallback()
		{
			Evlalin.Debug.Log( this.gameObject.name + "/PushButtonLeaveCallback" );

			// Stays invalid when no owned slot matches any of the food's categories; then nothing
			// is recorded and SetInfo is skipped, but the sound still plays.
			uint useCookID = Defines.InvalidID;
			int useCookParam = 0;

			//所持している調理器具の中で一番高いやつを採用する
			foreach( KeyValuePair<ValueUInt,BackupData.MyCookwareInfo.MyCookware> cookware in BackupData.myCookwareInfo.slots )
			{
				// Each slot is checked against every category the food uses, so a slot whose
				// category appears more than once is scored more than once with the same result.
				foreach( CookCategory cookCategorySys in _rootScript.GetCookCategoryOfFood() )
				{
					if( cookCategorySys == CookwareTable.GetCookwareCategory( cookware.Value.cookwareID.value ) )
					{
						CookwareRarity cookRarity		= CookwareTable.GetCookwareRarity( cookware.Value.cookwareID.value );

						int cookParam					= CookwareRarityTable.GetCookParameter( cookRarity );
						int setNum						= cookware.Value.number.value;

						//調理回数上限チェック..
						if( setNum > this._componentCookingCount.CookingNum )
						{
							setNum = this._componentCookingCount.CookingNum;
						}

						// Score is rarity parameter times the usable count, capped by the cooking
						// count: parameter 3, owned 5, CookingNum 2 gives 3 * 2 = 6.
						int tempAdd						= cookParam * setNum;

						// Strict comparison means a tie keeps the slot met first, and a score of 0
						// never wins because the best score starts at 0.
						if( tempAdd > useCookParam )
						{
							useCookID					= cookware.Value.cookwareID.value;
							useCookParam				= tempAdd;
						}
					}
				}
			}
			//調理器具が１つ以上所持していたら
			if( useCookID != Defines.InvalidID )
			{
				//選択調理器具を記録
				MenuData.RestaurantInfo menuRestaurantInfo		= MenuData.GetRestaurantInfo();

				// Written back through SetRestaurantInfo so that SetInfo, which reads the ID with
				// GetRestaurantInfo, shows the cookware just chosen.
				menuRestaurantInfo.selectCookingWareID.value	= useCookID;

				MenuData.SetRestaurantInfo( menuRestaurantInfo );

				//初期状態へ
				SetInfo();
			}

			//選択ボタンを押した音
			SoundManager.PlaySE( "SE_UICOMMON_ENTER_01" );
		}

		/// <summary>使用調理器具の設定数設定チェック.</summary>
		public void CheckSetUseWareNum()
		{
			// Clamps only when cookware is owned; with none owned the label holds the placeholder
			// text from UpdateHaveWareNum and is left as is. Selecting 4 with CookingNum 3 gives
			// 3.
			if( this.HaveWareNum > 0 &&
				this.SelectUseWareNum > this._componentCookingCount.CookingNum )
			{
				this.SelectUseWareNum				= this._componentCookingCount.CookingNum;

				this._labelSelectUseWareNum.text	= this.SelectUseWareNum.ToString();
			}
		}

		/// <summary>プラスボタンが押されるか押し続けられたときのメソッド。値が操作されたかどうかを bool で返す.</summary>
		public bool CommonProcessPlus()
		{
			// The count rises only while it is below both the owned count and the cooking count:
			// owned 5, CookingNum 2, current 2 returns false.
			if( SelectUseWareNum < this.HaveWareNum &&
				SelectUseWareNum < this._componentCookingCount.CookingNum )
			{
				SelectUseWareNum++;
				_labelSelectUseWareNum.text	= SelectUseWareNum.ToString();

				return true;
			}
			return false;
		}

		/// <summary>
		/// A tap passes true and always plays the sound; a hold repeat passes false and plays it
		/// only when the value changed, so holding at the limit is silent.
		/// </summary>
		private void RappedProcessPlusCallback(bool isPush=true)
		{
			Evlalin.Debug.Log( this.gameObject.name + "/PushButtonPlusCallback" );

			if( this.CommonProcessPlus() )
			{
				//摂取栄養値を再計算
				this._componentAcpuisitionNutrient.CalculateNutrient();

				//プラスボタンを押した音
				SoundManager.PlaySE( "SE_UICOMMON_ENTER_01" );
			}
			else if( isPush )
			{
				//プラスボタンを押した音
				SoundManager.PlaySE( "SE_UICOMMON_ENTER_01" );
			}
		}

		/// <summary>プラスボタンを押された時のコールバック.</summary>
		public void PushButtonPlusCallback()
		{
			this.RappedProcessPlusCallback(true);
		}

		public void LongPressPlusCallback()
		{
			this.RappedProcessPlusCallback(false);
		}


		private void RappedProcessMinusCallback(bool isPush=true)
		{
			Evlalin.Debug.Log( this.gameObject.name + "/PushButtonMinusCallback" );

			// The floor is 1, so the count is never taken below one; from the 0 that Awake sets,
			// minus changes nothing.
			if( SelectUseWareNum > 1 )
			{
				SelectUseWareNum--;
				_labelSelectUseWareNum.text	= SelectUseWareNum.ToString();

				//マイナスボタンを押した音
				SoundManager.PlaySE( "SE_UICOMMON_ENTER_01" );

				//摂取栄養値を再計算
				this._componentAcpuisitionNutrient.CalculateNutrient();
			}
			else if( isPush )
			{
				//マイナスボタンを押した音
				SoundManager.PlaySE( "SE_UICOMMON_ENTER_01" );
			}
		}

		/// <summary>マイナスボタンを押された時のコールバック.</summary>
		public void PushButtonMinusCallback()
		{
			RappedProcessMinusCallback(true);
		}
		/// <summary>マイナスボタンを長押しされた時のコールバック.</summary>
		public void LongPressMinusCallback()
		{
			RappedProcessMinusCallback(false);
		}

		/// <summary>所持調理器具数更新処理.</summary>
		public void UpdateHaveWareNum(int haveWareNum)
		{
			this.HaveWareNum				= haveWareNum;

			// HaveWareNum is stored even when the label is not assigned.
			if( this._labelHaveWareNum )
			{
				if( haveWareNum > 0 )
				{
					// Text 2 is used as a format string whose single placeholder takes the owned
					// count.
					this._labelHaveWareNum.text	= string.Format( _rootScript._componentProgramText.GetText( 2 ),this.HaveWareNum ); 
				}
				else
				{
					//NOWは0を入れる
					this._labelSelectUseWareNum.text= _rootScript._componentProgramText.GetText( 1 );

					//NOWは0を入れる
					this._labelHaveWareNum.text	= string.Format( _rootScript._componentProgramText.GetText( 2 ),_rootScript._componentProgramText.GetText( 1 ) );
				}
			}
		}

		/// <summary>選択中の調理器具の表示を設定する.</summary>
		public void SetInfo()
		{
			BackupData.MyCookwareInfo menuMyCookware		= BackupData.myCookwareInfo;
			MenuData.RestaurantInfo menuRestaurantInfo		= MenuData.GetRestaurantInfo();

			//所持している鍋を持っていた場合
			if( menuMyCookware.IsExistCookwareID(menuRestaurantInfo.selectCookingWareID.value) )
			{
				//新着フラグが立っていたら戻す
				if( BackupData.myCookwareInfo.GetMyCookwareNewMark(MenuData.GetRestaurantInfo().selectCookingWareID.value) )
				{
					// The mark is cleared and saved only when it is set, so repeat refreshes do
					// not save again.
					BackupData.myCookwareInfo.SetMyCookwareNewMark( MenuData.GetRestaurantInfo().selectCookingWareID.value,false );

					//所持している鍋を保存.
					BackupData.myCookwareInfo.Save();
				}

				this._componentCookingWare.SetParamater(MenuData.GetRestaurantInfo().selectCookingWareID.value,
										IconCookingWare.Options.GenerateNormal( BackupData.myCookwareInfo.slots[MenuData.GetRestaurantInfo().selectCookingWareID].newMark, null )
										);

				// The owned count comes from the selected slot's number, and the use count is then
				// reset to 1 whatever it was before.
				UpdateHaveWareNum( BackupData.myCookwareInfo.slots[MenuData.GetRestaurantInfo().selectCookingWareID].number.value );

				//選択調理器具を表示する
				this.SelectUseWareNum							= 1;

				this._labelSelectUseWareNum.text				= this.SelectUseWareNum.ToString();

				//摂取栄養値を再計算
				this._componentAcpuisitionNutrient.CalculateNutrient();
			}
			else//調理器具を未所持でメニューを開いたとき
			{
				// Shows the empty state; nutrients are still recomputed so they reflect having no
				// cookware.
				this._componentCookingWare.SetDisplayEmptyForCookingWare();

				UpdateHaveWareNum( 0 );

				//摂取栄養値を0にする
				this._componentAcpuisitionNutrient.CalculateNutrient();
			}
		}
		#endregion public メソッド
		/*===================================================================*/
		/*  ■private メソッド
		/*                   Awake()
		/*                   Start()
		/*                   Update()
		/*===================================================================*/
		#region privateメソッド
		private void Awake()
		{
			// 変数初期化
			//--------------------------------------------------------------------------------------
			this.SelectUseWareNum						= 0;
			// Both counts start at zero before Start runs or SetInfo is first called.
			this.HaveWareNum							= 0;
		}

		// Use this for initialization
		void Start () {

			// UniEventに登録してないけど長押し用に登録
			//-----
			if(this._holdPressPlusButton != null)
			{
				// Hold repeats route through the long-press callbacks, which pass false and so
				// stay silent when the value cannot change.
				this._holdPressPlusButton.SetActionHoldPress(this.LongPressPlusCallback);
			}
			if(this._holdPressMinusButton != null)
			{
				this._holdPressMinusButton.SetActionHoldPress(this.LongPressMinusCallback);
			}
		}

		// Update is called once per frame
		void Update () {

		}
		#endregion private メソッド
		/*===================================================================*/
		/*  Label Property
		/*===================================================================*/
		/// <summary>使用調理器具.設定数表示Label.</summary>
		[SerializeField,Tooltip("")]
		[Header("●Label Property")]
		UILabel _labelSelectUseWareNum;

		/// <summary>所持調理器具.設定数表示Label.</summary>
		[SerializeField,Tooltip("")]
		UILabel _labelHaveWareNum;

		/// <summary>ボタン.設定Label.</summary>
		[SerializeField,Tooltip("")]
		UILabel _labelButtonSetting;

		/// <summary>ボタン.終了Label.</summary>
		[SerializeField,Tooltip("")]
		UILabel _labelButtonLeave;


		/*===================================================================*/
		/*  Sprite Property
		/*===================================================================*/
		/// <summary>調理器具_背景Sprite.</summary>
		[SerializeField,Tooltip("")]
		[Header("●Sprite Property")]
		UISprite _spriteCookingWareBase;

		/*===================================================================*/
		/*  Script Property
		/*===================================================================*/
		/// <summary>[Script]ルート.</summary>
		[SerializeField,Tooltip("")]
		Root _rootScript;

		/// <summary>[Component]摂取栄養値計算.</summary>
		[SerializeField,Tooltip("")]
		AcpuisitionNutrientHelper _componentAcpuisitionNutrient;

		/// <summary>[Component]調理調理器具.</summary>
		[SerializeField,Tooltip("")]
		private	Game.Prefab.IconCookingWare	_componentCookingWare;

		/// <summary>[Component]調理回数 ※Root.[GameObject]CookingCountを使用する.</summary>
		[SerializeField,Tooltip("")]
		CookingCountHelper _componentCookingCount;

		/*===================================================================*/
		/*  Object Property
		/*===================================================================*/
		/// <summary>長押し制御プラスボタン.</summary>
		[SerializeField,Tooltip("")]
		[Header("●Object Property")]
		HoldPress _holdPressPlusButton;

		/// <summary>長押し制御マイナスボタン.</summary>
		[SerializeField,Tooltip("")]
		HoldPress _holdPressMinusButton;


		/*===================================================================*/
		/*  その他
		/*===================================================================*/
		/// <summary>SE を鳴らすかどうか.</summary>
		[System.NonSerialized]
		public bool				isPlaySEForPush = true;
	}
}
