/*
 * Progress window that clears cached asset bundle data while a gauge runs to 100 percent. Update
 * advances a step counter only in the Wait state: the gauge goes to 80, the deletion runs, the
 * gauge goes to 100, and AssetBundleManager is initialized again. The window closes with result 0
 * once that initialization is done and the wait time has passed.
 */
using Game.Utility;
using UnityEngine;
using Evlalin;

namespace Game
{
	namespace Prefab
	{
		public class WindowTitleDeleting : Window
		{
			private const float progressDeleteProcess = 80.0f;
			private const float progressMax = 100.0f;
			private const float waitTime = 0.5f;

			public UILabel _labelPercent;
			public UISlider _slider;

			private float _time;

			private GaugeProcess _gaugeProcess = new GaugeProcess();

			private int _step;

			private string _textPercent;

			protected override void Start()
			{
				base.Start();
				_gaugeProcess.SetParamater( 0.2f, 2.0f, 0.1f );
			}

			public void SetProgramText( ProgramText programText )
			{
				// Text 7 is a format string given the whole percent value.
				_textPercent = programText.GetText( 7 );
			}

			private void DeleteProcess()
			{
				// Bundles are unloaded before Caching.CleanCache, and the stored asset version is
				// cleared and saved afterwards.
				AssetBundleManager.UnloadAssetBundleAll();

				//強制削除
				Caching.CleanCache();

				Backup.BackupData.assetbundleInfo.ClearAssetVersion();
				Backup.BackupData.assetbundleInfo.Save();
			}

			protected override void Update()
			{
				base.Update();

				//アニメ中はそこで止めてほしい
				if( _state != WindowState.Wait )
				{
					return;
				}

				//２段階の削除行為
				_gaugeProcess.Update();

				float now = _gaugeProcess.GetNow();

				// progressMax is 100, so a gauge value of 80 puts the slider at 0.8.
				_slider.value = now / progressMax;
				_labelPercent.text = string.Format( _textPercent, ( int )now );

				_time += Time.deltaTime;
				switch( _step )
				{
				case 0:
					_gaugeProcess.SetTarget( progressDeleteProcess );

					++_step;
					break;
				case 1:
					// Steps 1 and 3 wait for the gauge to equal its target exactly.
					if( now == progressDeleteProcess )
					{
						++_step;
					}
					break;
				case 2:
					DeleteProcess();
					_gaugeProcess.SetTarget( progressMax );

					++_step;
					break;
				case 3:
					if( now == progressMax )
					{
						// _time is reset here, so waitTime counts from when the gauge reached 100.
						_time = 0;
						++_step;

						AssetBundleManager.Initialize();
					}
					break;
				case 4:
					if( AssetBundleManager.IsInitialized() )
					{
						++_step;
					}
					break;
				case 5:
					if( _time >= waitTime )
					{
						++_step;
						_manager.CloseWindow( 0 );
					}
					break;
				}
			}
		}
	}
}
