/*
 * Scene root for the config menu. Start loads the three volume sliders from the stored user info
 * before the base start-up, and Update steps a small state machine from setup through fade to
 * main. OnDestroy saves the user info, so the volume and frame-rate edits made in the scene are
 * stored when it closes.
 */
using UnityEngine;
using Backup;
using Evlalin;

namespace MenuConfigScene
{
	// ルート
	public class Root : Game.RootMenuSceneRoot 
	{
		private enum State
		{
			Setup = 0,
			FadeIn,
			Main,
			ChangeScene,
			Exit,
		};

		private State _state = State.Setup;

		// スライダー
		[SerializeField] private ControlSlider _controlBGM = null;
		[SerializeField] private ControlSlider _controlSE = null;
		[SerializeField] private ControlSlider _controlVOICE = null;

		// Awake.
		override protected void Awake()
		{
			// 基本Awake
			base.Awake();
		}
		// Use this for initialization
		override protected void Start () 
		{
			// スライダー初期化
			_controlBGM.Set(ControlSlider.VolumeType.BGM);
			_controlSE.Set(ControlSlider.VolumeType.SE);
			_controlVOICE.Set(ControlSlider.VolumeType.VOICE);

			// 基本処理
			base.Start();
		}
		// Update is called once per frame
		override protected void Update () 
		{
			base.Update();

			switch( _state )
			{
			case State.Setup:
				// Setup lasts one frame; FadeIn then waits for the scene manager's fade check.
				_state = State.FadeIn;
				break;
			case State.FadeIn:
			{
				if( SceneManager.GetInstance().IsSceneChangeFade() )
					_state = State.Main;
			}break;
			case State.Main:
				break;
			case State.ChangeScene:
				_state = State.Exit;
				break;
			case State.Exit:
				break;
			}
		}
		// 終了
		override protected void OnDestroy()
		{
			// ユーザー情報を保存する
			BackupData.userInfo.Save ();
			base.OnDestroy ();
		}
	}
}
