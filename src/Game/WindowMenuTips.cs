using UnityEngine;
using Evlalin;

namespace Game
{
	namespace Prefab
	{
		///<summary>
		///TIPSウィンドウ
		///</summary>
		public class WindowMenuTips : Window
		{
			// ローカル列挙型
			public enum ButtonKind			// ボタン種別
			{
				/// <summary>
				/// None is sent to CloseWindow for any button name the switch does not know, so the
				/// manager sees -1 rather than a close.
				/// </summary>
				None = -1,
				Close = 0,
			}


			// ローカル変数

			#region [serialize_field_policy] ( PointOfInterest : (注目場所) : 概要 : フィールド変数(内容の説明) )
			[SerializeField]
			UILabel _labelTitle;
			[SerializeField]
			UILabel _labelText;
			#endregion


			// メソッド

			#region 初期化関連
			protected override void Start()
			{
				base.Start();
			
			}
			#endregion

			#region 更新関連
			protected override void Update()
			{
				base.Update();
			}
			#endregion


			#region ウィンドウ処理関連
			
			protected override void OnOpen()
			{
			}

			protected override void OnClose()
			{
			}

			public void OnClickButton( string buttonName )
			{
				ButtonKind buttonKind = ButtonKind.None;
				switch( buttonName )
				{
				case "Sprite_Btn_Back":   buttonKind = ButtonKind.Close; break;
				}
				_manager.CloseWindow( (int)buttonKind );
			}
						
			protected override void OnAndroidBackKey()
			{
				// The back key goes through the same path as the back button, so both close with
				// ButtonKind.Close.
				OnClickButton("Sprite_Btn_Back");
			}
			#endregion
			
			
			#region パラメーター指定関連
			/// <summary>
			/// TxTIPSテーブルにあるデータから
			/// ・tipsID
			/// からラベルに表示させる文字列を決めている
			/// </summary>
			/// <param name='tipsID'>
			/// ・[in] 表示するTipsのID
			/// </param>
			public void SetWindowParamater( uint tipsID )
			{
				// ラベルを設定
				_labelTitle.text = Table.TipsTable.GetTitle( tipsID );
				// Title and text are both looked up by the same ID; what an unknown ID gives
				// depends on the tips table.
				_labelText.text = Table.TipsTable.GetText(tipsID);
			}
			#endregion
		}
	}
}
