/*
 * Runs a party formation screen built on PartyFormScene.Root and adds a drag hint sprite, an
 * optional balloon window manager and its own back-button and scene-change handling. Start shows
 * the hint, initialises the balloon manager when one is assigned and registers BackButtonCallback
 * with the root menu. ChangeSceneCoroutine clears that delegate before leaving.
 * _isSceneChangeBackButton records whether the exit went through BackButtonCallback, and OnDestroy
 * clears the stored present box data only when it did not. Party data is fetched by
 * GetNetworkDataCoroutine, and IsInPartyCharaCallback answers membership queries against that
 * fetched list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace EatCharaFormScene
{
    public class Root : PartyFormScene.Root
    {
        public enum BalloonType
        {
            CharaAutoSkill,

            Max,
        }

        [SerializeField]
        protected GameObject   _dragInfoSprite;                      // ドラッグ可能を示すスプライト

        [SerializeField]
        protected Evlalin.WindowManager    _balloonManager;    // ウインドウムービー管理

        /// <summary>
        /// Reset to false in Start and set to true only by BackButtonCallback. OnDestroy reads it
        /// to decide whether the present box data is kept.
        /// </summary>
        bool _isSceneChangeBackButton;

        public override uint GetProgramTextIdx4Chara()
        {
            return 1u;
        }

        public override uint GetProgramTextIdx4Equipment()
        {
            return 1u;
        }

        protected override void Awake()
        {
            // Checked before base.Awake, because Start activates the sprite without a null check.
            Evlalin.Debug.Assert(_dragInfoSprite != null);

            base.Awake();
        }

        protected override void Start()
        {
            base.Start();

            _dragInfoSprite.SetActive( true );
            
            // Initialised only when a balloon manager is assigned.
            if(_balloonManager != null)
            {
                _balloonManager.Initialize();
            }

            _isSceneChangeBackButton = false;
            Game.RootMenu.GetInstance().SetBackButtonDelegate( BackButtonCallback );
        }

        protected override void Update()
        {
            base.Update();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // An exit through the back button keeps the present box data. Any other destruction
            // reads it, clears it and writes it back through MenuData.
            if(!_isSceneChangeBackButton)
            {
                PlayData.MenuData.PresentBoxInfo info = PlayData.MenuData.GetPresentBoxInfo();
                info.ClearPresentBoxData();
                PlayData.MenuData.SetPresentBoxInfo( info );
            }
        }

        /// <summary>
        /// Passes an empty scene name, and an empty _nextSceneName makes ChangeSceneCoroutine take
        /// the BackButtonCallback path instead of loading a scene.
        /// </summary>
        public void DecideButtonCallback()
        {
            ChangeScene(string.Empty);
        }

        public void BackButtonCallback()
        {
            // Set before the release request, so OnDestroy sees a back-button exit and keeps the
            // present box data.
            _isSceneChangeBackButton = true;
            Evlalin.SceneManager.GetInstance().ReleaseRequest(true, true);
        }

        protected override void InitializePartySet()
        {
            base.InitializePartySet();
        }

        public override void OnSelectDropdownChara( Game.Utility.DropdownItem item )
        {
            // The dropdown value is cast straight to SortType, so the item values must follow that
            // enum's order.
            Game.Prefab.PartyFormPaletteDropdownEat.SortType sortType = (Game.Prefab.PartyFormPaletteDropdownEat.SortType)item.value;

            // Sort types other than Hp, Attack, Defence and UnLimitBroke leave this at None.
            // UnLimitBroke maps to the differently named LimitBroke.
            Game.Prefab.PartySetUtility.OptionParameter optionParameter = Game.Prefab.PartySetUtility.OptionParameter.None;

            if ( sortType == Game.Prefab.PartyFormPaletteDropdownEat.SortType.Hp )
            {
                optionParameter = Game.Prefab.PartySetUtility.OptionParameter.Hp;
            }
            else if ( sortType == Game.Prefab.PartyFormPaletteDropdownEat.SortType.Attack )
            {
                optionParameter = Game.Prefab.PartySetUtility.OptionParameter.Attack;
            }
            else if ( sortType == Game.Prefab.PartyFormPaletteDropdownEat.SortType.Defence )
            {
                optionParameter = Game.Prefab.PartySetUtility.OptionParameter.Defence;
            }
            else if ( sortType == Game.Prefab.PartyFormPaletteDropdownEat.SortType.UnLimitBroke )
            {
                optionParameter = Game.Prefab.PartySetUtility.OptionParameter.LimitBroke;
            }

            _partySet.UpdateOptionParameter(optionParameter);

        }

        protected override void UpdateSceneDatas( Game.Prefab.PartySetPageBase curPage )
        {
            base.UpdateSceneDatas( curPage );
        }


        /// <summary>
        /// Checks every character slot of every party set and returns true if any _MCharaID equals
        /// managementID. For example, ID 12 in the second set's third slot gives true. A null
        /// _networkPartyList gives false.
        /// </summary>
        public override bool IsInPartyCharaCallback( uint managementID )
        {
           
            bool ret = false;
			
            if ( _networkPartyList == null )
            {
                return ret;
            }
            for ( int i = 0; i < _networkPartyList._partySetDatas.Length; ++i )
            {
                Game.GameNetworkCommand.ResponseUserPartyListPartySetData info = _networkPartyList._partySetDatas[i];

                for(int j = 0;j < info._partyCharaDatas.Length;++j)
                {
                    Game.GameNetworkCommand.ResponseUserPartyListPartyCharaData data = info._partyCharaDatas[j];
                    if(managementID == data._MCharaID.value)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        protected override IEnumerator GetNetworkDataCoroutine()
        {
            // _isStartedCoroutine blocks a second concurrent run and is cleared only after the
            // wait below ends.
            if ( _isStartedCoroutine )
            {
                yield break;
            }
            _isStartedCoroutine = true;

			Game.GameNetworkRequestSet.GetPartyData(
				GetNetworkDataPartyCallback, Game.GameNetworkManager.ConnectingWindowType.Mask, EndGameNetworkCallback );

            // Yields once per frame until _state reaches EndNetworkData, then moves the scene on
            // to InitializeScene.
            while ( _state != State.EndNetworkData )
            {
                yield return null;
            }

            _state = State.InitializeScene;
            _isStartedCoroutine = false;
        }


        protected override IEnumerator ChangeSceneCoroutine()
        {
            // The back-button delegate is cleared first, so BackButtonCallback is no longer
            // registered while the menu buttons animate down.
            Game.RootMenu.GetInstance().ClearBackButtonDelegate();

            yield return StartCoroutine( RootMenuDownButtonCoroutine( ) );

            // A non-empty name loads that scene. An empty one goes back through
            // BackButtonCallback, which also marks the exit as a back-button exit for OnDestroy.
            if ( _nextSceneName.Length > 0 )
            {
                Evlalin.SceneManager.GetInstance().LoadNewScene( _nextSceneName, true, true );
            }
            else
            {
                BackButtonCallback();
            }
            _state = State.Exit;
        }

        public void BalloonReactionFunction(int buttonIndex)
        {
            Evlalin.Debug.Log( "call BalloonReactionFunction : buttonIndex" + buttonIndex );
        }

        public void BalloonCloseReactionFunction(int buttonIndex)
        {
            Evlalin.Debug.Log( "call BalloonCloseReactionFunction : buttonIndex" + buttonIndex );
        }


        private void OpenBalloonCharaAutoSkill( Game.Prefab.IconBase.ParameterForBalloon param )
        {

            // The window index is the BalloonType value, so the manager's window list must have
            // the auto-skill balloon at index 0.
            Evlalin.Window wind = _balloonManager.ShowWindow( (int)BalloonType.CharaAutoSkill );

            GameObject instance = wind.gameObject;
            Game.Prefab.BalloonCharaAutoSkill balloon = instance.GetComponent<Game.Prefab.BalloonCharaAutoSkill>();

            balloon.SetPosition( param._worldPosX,param._worldPosY );

            // The level is derived from param._options by IconCharaAutoSkill.Options.GetLevel and
            // passed to the balloon together with the table ID.
            int skillLevel = Game.Prefab.IconCharaAutoSkill.Options.GetLevel( param._options );
            balloon.SetParameter( param._tableID, skillLevel );
        }

        private void CloseBalloonCharaAutoSkill()
        {
            _balloonManager.CloseWindow( (int)BalloonType.CharaAutoSkill );
        }
    }
}
