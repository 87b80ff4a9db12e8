/*
 * Shared base for small title-screen dialogs. SetWindowType shows one content panel out of
 * _gameObjectContents and keeps an optional mask animator. Each button closes the window with a
 * ReplyType value as its integer result, fading the mask out unless told to keep it. Subclasses
 * add their own types and button handling on top.
 */
using UnityEngine;
using Evlalin;

namespace Game
{
	namespace Prefab
	{
		public class WindowTitleCommonBase : Window
		{
			//共通表示での動作
			public enum ReplyType
			{
				OK,
				/// <summary>
				/// Yes shares OK's value, so both buttons return result 0.
				/// </summary>
				Yes = OK,
				NO,
				Close,
				Error_NameOverLength,
				Error_NameNGCode_WindowSelf,	//ウィンドウ側で止めている場合
				Error_NameNGCode_WindowAuto,	//サーバー側で止められた場合
				FirstRegistration,				//レイジュへの初回登録
			}

			public GameObject _gameObjectMask;
			public GameObject[] _gameObjectContents;

			protected int _windowType;
			protected Animator _animatorMask;
			protected ProgramText _programText;

			protected override void Start()
			{
				base.Start();
			}

			public void UseMask()
			{
				_gameObjectMask.SetActive( true );
			}

			public void SetWindowType( int type, Animator mask = null )
			{
				// Type values at or past the panel count are ignored and leave the current panel
				// and mask unchanged.
				if( type >= _gameObjectContents.Length )
				{
					return;
				}
				_windowType = type;
				_animatorMask = mask;

				for( int i = 0; i < _gameObjectContents.Length; i++ )
				{
					if( type == i )
					{
						_gameObjectContents[i].SetActive( true );
					}
					else
					{
						_gameObjectContents[i].SetActive( false );
					}
				}
			}

			public void SetProgramText( ProgramText programText )
			{
				_programText = programText;
			}

			//***********ボタン動作*************

			//OK動作
			public void OnButtonReactionOK()
			{
				CloseWindow( ReplyType.OK );
			}

			//Yes動作
			public void OnButtonReactionYes()
			{
				CloseWindow( ReplyType.OK );
			}

			//NO動作
			public void OnButtonReactionNo()
			{
				CloseWindow( ReplyType.NO );
			}

			//バツ動作
			public void OnButtonReactionClose()
			{
				CloseWindow( ReplyType.Close );
			}

			//ウィンドウ閉じる
			public void CloseWindow( ReplyType type, bool keepMask = false )
			{
				//画面外へ消える
				if( !keepMask && _animatorMask )
				{
					// Mask_out plays only when a mask was given, keepMask is false and the mask is
					// still visible, its alpha above zero.
					if( _animatorMask.GetComponent<UIWidget>().color.a > 0 )
					{
						_animatorMask.Play( "Mask_out" );
					}
				}

				_manager.CloseWindow( ( int )type );
			}
		}
	}
}
