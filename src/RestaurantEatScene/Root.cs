/*
 * Runs the restaurant eating result scene as a per-frame state machine. Start reads the chosen
 * food, the character and the outcome from MenuData, loads the food, dish, cutlery and body
 * atlases, and prepares the nutrient graph and level labels. Update then moves _sceneState through
 * these steps: fetching share and event data, fade-in, the food-in and eating animations, and the
 * nutrient graph. After that come the level-up or break-through windows, auto-skill learn,
 * power-up or swap windows, food sharing, restaurant experience and event point results, before
 * the scene steps back to an earlier scene. Window and button callbacks only set flags, store
 * choices or send requests, and a later Wait state reads those flags to move on. Many transitions
 * use _sceneState++, so the order of SceneState is part of the logic.
 */
using Game;
using Game.Prefab;
using MinoType;
using static Network.NetworkCommand;
using PlayData;
using System;
using System.Collections.Generic;
using UnityEngine;
using GameNetworkCommand = Game.GameNetworkCommand;

namespace RestaurantEatScene
{
    /// <summary>
    /// Inspector-wired components come first, followed by the non-serialized state that Start,
    /// Update and the public callbacks share. Public methods that this class never calls itself are
    /// entry points for other components; SetSelectAutoSkillInfo, for example, is reached by name
    /// through _sendMessageMethod.
    /// </summary>
    public class Root : SceneRoot
    {
        /// <summary>
        /// Shows the numbered dialog windows. The index passed to ShowWindow is always a WindowType
        /// value, and its IsCloseWindow and IsOpenWindow results gate most of the Wait states in
        /// Update.
        /// </summary>
        [Header("●Object Property")]
        [SerializeField, Tooltip("")]
        private Evlalin.WindowManager _windowManager;

        /// <summary>
        /// Holds the two animated windows that belong to this scene. Entry 0 is the character
        /// level-up window, which carries a LevelUpWindow, and entry 1 is the break-through window,
        /// which carries a ReleaseWindow. PushButtonOKCallback marks them finished through
        /// TmpClose.
        /// </summary>
        [SerializeField, Tooltip("")]
        private SceneUniqueWindowManager _uniqueWindowManager;

        /// <summary>
        /// Character icon, rarity stars and level labels, filled in once in Start. In break-through
        /// mode they show the character as it was before release, and Eat_Wait hides the root when
        /// eating ends.
        /// </summary>
        [SerializeField, Tooltip("")]
        private CharaIconInfo _infoCharaIcon;

        /// <summary>
        /// Animation groups addressed by index through PlayAnimation and IsEndAnimation. Start
        /// renames the entry clip of group 4 to the top-band clip that matches the ExperienceMode.
        /// </summary>
        [SerializeField, Tooltip("")]
        private AnimationManager _animationManager;

        /// <summary>
        /// Button slot 0 acts as the skip button and slot 1 as the OK button. The state machine
        /// switches which one is visible and whether the buttons take input at all.
        /// </summary>
        [SerializeField, Tooltip("")]
        private SceneButtonInfo _sceneButtonInfo;

        /// <summary>
        /// Level labels and the two colour palettes (level-up and max level) around the nutrient
        /// graph. Start and GraphLevelUpCallback restyle these labels, and both skip paths call
        /// SetSkip on it.
        /// </summary>
        [SerializeField, Tooltip("")]
        private GraphHelper _componentGraphHelper;

        /// <summary>
        /// Nutrient graph animated from _info. It is not touched in break-through mode, where its
        /// helper object is switched off in Boot instead.
        /// </summary>
        [SerializeField, Tooltip("")]
        private NutrientGraphController _componentGraph;

        /// <summary>
        /// Full-screen collider that feeds TouchBgCallback. The callback disables it after the
        /// first accepted touch, so a touch skip can only happen once.
        /// </summary>
        [SerializeField, Tooltip("")]
        private BoxCollider _colliderForTouchInput;

        /// <summary>
        /// Tutorial loaded in Awake (step set 0 for the base tutorial, 1 for the auto-skill
        /// tutorial), set up in Boot and LoadTutorial, then started or advanced from the window
        /// states.
        /// </summary>
        [SerializeField, Tooltip("")]
        private Tutorial _componentTutorial;

        /// <summary>
        /// Text source handed to every auto-skill window this scene opens.
        /// </summary>
        [SerializeField, Tooltip("")]
        private Evlalin.ProgramText _componentProgramText;

        /// <summary>
        /// Text source handed to the level-up and release windows before they open.
        /// </summary>
        [SerializeField, Tooltip("")]
        private Evlalin.ProgramText _componentSkillGrowthText;

        [Header("●Label Property")]
        [SerializeField, Tooltip("")]
        private UILabel _labelFoodNameCover;

        [SerializeField, Tooltip("")]
        private UILabel _labelFoodNameBase;

        [SerializeField, Tooltip("")]
        private UILabel _labelNutirientNum;

        /// <summary>
        /// Effects at fixed indexes: 0 hot food, 1 iced food, 2 empty dish, 3 eating, 4 end of
        /// eating, 5 to 8 the meat, fish, vegetable and balance nutrient effects, 9 the
        /// break-through nutrient effect, 10 character level-up, 11 break-through. The array
        /// therefore needs at least twelve entries.
        /// </summary>
        [Header("●Particle Property"), SerializeField, Tooltip("")]
        private ParticleInfo[] _particleInfo;

        /// <summary>
        /// Shows the food first. InvisibleFood later points it at the dish atlas and dish sprite.
        /// </summary>
        [Header("●Sprite Property"), SerializeField, Tooltip("")]
        private UISprite _spriteFood;

        [SerializeField, Tooltip("")]
        private UISprite _spriteNutrientBase;

        [SerializeField, Tooltip("")]
        private UISprite _spriteCharaBody;

        /// <summary>
        /// One top-band sprite per ExperienceMode, indexed by the mode's value from 0 to 2. Start
        /// shows the matching one, and AddNutrient_Wait shows it again once animation group 4 has
        /// ended.
        /// </summary>
        [SerializeField, Tooltip("")]
        private UISprite[] _spriteTopBandTable;

        [SerializeField, Tooltip("")]
        private CutleryInfo _cutleryInfo;

        [SerializeField, Tooltip("")]
        private Animator _animatorLevelUpEff;

        /// <summary>
        /// Source of the two texts shown in the yes/no window that asks the player to confirm a
        /// skill swap a second time.
        /// </summary>
        [SerializeField, Tooltip("")]
        private Evlalin.ProgramText _programTextCommon;

        /// <summary>
        /// True while the base restaurant tutorial runs; it is read from progress data in Awake. It
        /// also makes the share response count as "no current share", so the tutorial never shows
        /// the overwrite window.
        /// </summary>
        [System.NonSerialized]
        private bool _isTutorial;

        /// <summary>
        /// True when Awake loads the auto-skill tutorial instead of the base one. The learn,
        /// power-up and select states then start that tutorial as their window opens.
        /// </summary>
        [System.NonSerialized]
        private bool _isTutorialSecondary;

        /// <summary>
        /// Makes sure ShareFood_Wait starts the tutorial, and RestaurantExp_Wait advances it, only
        /// once per window. It is cleared again when the share window closes.
        /// </summary>
        [System.NonSerialized]
        private bool _isStartTutorial;

        /// <summary>
        /// Current step of the state machine, starting at Boot. Several states advance with ++, and
        /// TouchBgCallback compares states by their order, so reordering SceneState changes
        /// behaviour.
        /// </summary>
        [System.NonSerialized]
        private SceneState _sceneState = SceneState.Boot;

        /// <summary>
        /// Set by PlayParticleEatEnd. Eat_Wait performs the swap to the empty dish once effect 4
        /// has played for a second, then clears the flag.
        /// </summary>
        [System.NonSerialized]
        private bool _reserveInvisibleFood;

        /// <summary>
        /// Set once the skip button has been swapped out or hidden after animation group 6 ends.
        /// AddNutrient_Wait (mode None), LevelUpChara_Wait and BreakThrough_Wait share it; each
        /// mode reaches only one of them, and the flag is never reset.
        /// </summary>
        [System.NonSerialized]
        private bool _complateChangeButton;

        [System.NonSerialized]
        private bool _isPushSkipButton;

        /// <summary>
        /// Raised by the skip button. While it is set, animations jump to their end, IsEndAnimation
        /// reports done and particle effects stay off. It is cleared on reaching Polling, in
        /// LevelUpChara_Play and on every BreakThrough_Wait frame, so the later windows animate
        /// normally.
        /// </summary>
        [System.NonSerialized]
        private bool _isAnimationSkipButton;

        /// <summary>
        /// Raised by a background touch and has the same effect as the skip-button flag. Eat_Wait
        /// clears it when eating finishes, so a touch only shortens the food-in and eating part.
        /// </summary>
        [System.NonSerialized]
        private bool _isAnimationSkipTouch;

        /// <summary>
        /// Latched for good after the first accepted touch, so TouchBgCallback does its work at
        /// most once per scene.
        /// </summary>
        [System.NonSerialized]
        private bool _isSetAnimationSkipTouch;

        /// <summary>
        /// True when a cooked meal raised the restaurant rank. The scene then returns to
        /// RestaurantTopScene instead of the food selection scene.
        /// </summary>
        [System.NonSerialized]
        private bool _isRankUpRestaurant;

        /// <summary>
        /// Share list from the server response. Only its first entry is read, and only when
        /// _isBeingShareFoodList is true.
        /// </summary>
        [System.NonSerialized]
        private GameNetworkCommand.ResponseUserMyshareFoodList _shareFoodList;

        /// <summary>
        /// True when the player already has at least one shared food on the server.
        /// OpenWindowShareFood then shows the overwrite window instead of the plain share window.
        /// </summary>
        [System.NonSerialized]
        private bool _isBeingShareFoodList;

        /// <summary>
        /// Gates WaitDataReceive. It is set by the share response, or in Start right away when no
        /// fetch is made.
        /// </summary>
        [System.NonSerialized]
        private bool _isComplateGetShareFood;

        /// <summary>
        /// Gates ShareFood_Wait. It is set when the share request is answered, or when the player
        /// declines to overwrite.
        /// </summary>
        [System.NonSerialized]
        private bool _isComplateOverwriteShareFood;

        [System.NonSerialized]
        private UIAtlas _atlasBeforeCharaBody;

        [System.NonSerialized]
        private UIAtlas _atlasAfterCharaBody;

        [System.NonSerialized]
        private UIAtlas _atlasFood;

        /// <summary>
        /// Dish atlas and dish sprite ID, kept so that InvisibleFood can swap the food sprite to
        /// the empty dish at any later point.
        /// </summary>
        [System.NonSerialized]
        private UIAtlas _atlasDish;

        [System.NonSerialized]
        private UIAtlas _atlasCutlery;

        [System.NonSerialized]
        private GameObject _objectRootMenu;

        [System.NonSerialized]
        private RootMenuAddtiveScene.Root _componentRootMenu;

        /// <summary>
        /// Kept at Max until Start reads it from the food table. It selects the nutrient effect,
        /// the nutrient base sprite and the label colour. It stays at Max in break-through mode.
        /// </summary>
        [System.NonSerialized]
        private GoodNutrientType _foodNutrientType = GoodNutrientType.Max;

        [System.NonSerialized]
        private uint _dishTableID;

        /// <summary>
        /// Quality of the food entry flagged for sharing, used as the nutrient value offered in the
        /// share windows. It stays 0 when no entry is flagged.
        /// </summary>
        [System.NonSerialized]
        private int _mostNutrientNum;

        /// <summary>
        /// Number of servings offered for sharing. Start sets it to 50 when a share-flagged entry
        /// exists; otherwise it stays 0.
        /// </summary>
        [System.NonSerialized]
        private int _foodNum;

        [System.NonSerialized]
        private Character _character;

        /// <summary>
        /// Chosen in Start. BreakThrough for permit foods, LevelUp when the level changed, None
        /// otherwise. It decides which branch the state machine takes after the nutrient graph.
        /// </summary>
        [System.NonSerialized]
        private ExperienceMode _experienceMode = ExperienceMode.Max;

        /// <summary>
        /// Graph ID of the released character's body. It is stored by its atlas callback and
        /// applied by SetAtlasAfterCharaBody.
        /// </summary>
        [System.NonSerialized]
        private uint _afterCharaBodyID = Game.Defines.InvalidID;

        [System.NonSerialized]
        private uint _foodID = Game.Defines.InvalidID;

        [System.NonSerialized]
        private int _emptySkillSlotIndex = -1;

        /// <summary>
        /// Slot chosen in the skill selection window; it is -1 until SetSelectAutoSkillInfo runs.
        /// It is cast to uint when the update request is built.
        /// </summary>
        [System.NonSerialized]
        private int _selectSlotNum = -1;

        [System.NonSerialized]
        private uint _addAutoSkillLevel;

        /// <summary>
        /// Kind of auto-skill step for the entry at _refIndexGetAutoSkill. Check_AutoSkillMode
        /// reads it to pick the learn, power-up, swap or share state.
        /// </summary>
        [System.NonSerialized]
        private AutoSkillMode _autoSkillMode = AutoSkillMode.Max;

        /// <summary>
        /// Handshake flag with two setters. The select window's close callback sets it when the
        /// player answers, and the skill update response sets it when the server replies.
        /// SelectSkill_Wait clears it after reading it, so ConfirmChangeSkill_Wait waits for the
        /// reply.
        /// </summary>
        [System.NonSerialized]
        private bool _isComplateSkillSelectCallback;

        /// <summary>
        /// True when the player pressed button 1 in the selection window. SelectSkill_Wait then
        /// opens the swap confirmation instead of moving to the next skill entry.
        /// </summary>
        [System.NonSerialized]
        private bool _isChangeSkill;

        /// <summary>
        /// Skill ID and level picked in the selection window, shown in the confirmation window and
        /// checked against the overwrite-confirm table flag.
        /// </summary>
        [System.NonSerialized]
        private uint _selectAutoSkillID;

        [System.NonSerialized]
        private int _selectAutoSkillLevel;

        [System.NonSerialized]
        private Evlalin.Window _window;

        [System.NonSerialized]
        private CutlerySeType _cutleryType;

        /// <summary>
        /// Nutrient values before eating, plus the character, handed to the graph. Its State
        /// reaching End is what AddNutrient_Wait waits for.
        /// </summary>
        [System.NonSerialized]
        private NutrientGraphController.DrawNutrientParameterForRestaurantEatScene _info = new NutrientGraphController.DrawNutrientParameterForRestaurantEatScene();

        /// <summary>
        /// Type of the window shown last. CloseWindowCallback dispatches on it, so every Open
        /// method sets it before showing its window.
        /// </summary>
        [System.NonSerialized]
        private WindowType _windowType = WindowType.None;

        /// <summary>
        /// True when the meal came from the share scene or the present box. Such meals skip the
        /// share window and return to RestaurantShareScene.
        /// </summary>
        [System.NonSerialized]
        private bool _isOtherShareFood;

        [System.NonSerialized]
        private bool _isEventFood;

        /// <summary>
        /// Set by the event response, or at once when no event is open. WaitGetEventPoint waits for
        /// it before starting the fade-in.
        /// </summary>
        [System.NonSerialized]
        private bool _isComplateGetEventData;

        /// <summary>
        /// Stays null when there were no opened events to ask for. The exit states then go straight
        /// to the scene change.
        /// </summary>
        [System.NonSerialized]
        private GameNetworkCommand.ResponseUserEventList _eventData;

        /// <summary>
        /// Rewards returned by EventData.SetPoint, keyed by event ID. An empty list makes
        /// EventPoint_Wait skip the reward window for that event.
        /// </summary>
        [System.NonSerialized]
        private Dictionary<uint, List<EventData.AcquiredRewardInfo>> _rewardInfo = new Dictionary<uint, List<EventData.AcquiredRewardInfo>>();

        /// <summary>
        /// Events whose points went up, in the order they were found. Each index matches
        /// _listBeforePoint and is walked by _referEventDataIndex.
        /// </summary>
        [System.NonSerialized]
        private List<uint> _listEventID = new List<uint>();

        /// <summary>
        /// Stored points of each event before the response raised them; used by the result window.
        /// </summary>
        [System.NonSerialized]
        private List<int> _listBeforePoint = new List<int>();

        /// <summary>
        /// Position in _listEventID that the event result and reward windows currently show.
        /// EventCheckNext advances it.
        /// </summary>
        [System.NonSerialized]
        private int _referEventDataIndex;

        /// <summary>
        /// True once any event's points increased. Together with a non-empty _listEventID, it sends
        /// the exit states into the event result chain.
        /// </summary>
        [System.NonSerialized]
        private bool _isAddEventPoint;

        /// <summary>
        /// Makes sure the break-through effect runs once, whether it is triggered by
        /// PlayEffectBreakThrough or by ForcePlayEffectBreakThrough.
        /// </summary>
        [System.NonSerialized]
        private bool _isAlreadyPlayEffectBreakThorough;

        /// <summary>
        /// Index into MenuData's getAutoSkillInfoes. It starts at 0 for the first entry, and
        /// UpdateReferGetAutoSkillInfo moves it forward until the list is used up.
        /// </summary>
        [System.NonSerialized]
        private int _refIndexGetAutoSkill;

        /// <summary>
        /// Passed to the selection window only on its first opening, then cleared. Reopening after
        /// a cancelled swap therefore passes false.
        /// </summary>
        [System.NonSerialized]
        private bool _isFirstOpenSkillSelect = true;

        [System.NonSerialized]
        private bool _isComplatePlayME;

        /// <summary>
        /// Time at which PlayME started. IsPlayMETimeOver compares it against the clock to delay
        /// the OK button by a second.
        /// </summary>
        [System.NonSerialized]
        private DateTime _startPlayME;

        /// <summary>
        /// Set when the swap request is sent from the second confirmation.
        /// ReConfirmChangeSkill_Wait waits for it, and a cancel clears it.
        /// </summary>
        [System.NonSerialized]
        private bool _isConfirmChangeRareAutoSkill;

        /// <summary>
        /// One slot per WindowType value from 0 to 10, filled as each window opens. CloseAllWindow
        /// and IsCloseAllWindow only see windows that were opened through it.
        /// </summary>
        [System.NonSerialized]
        private Evlalin.Window[] _windowObjectTable = new Evlalin.Window[11];

        /// <summary>
        /// Merges the event list response into EventData and picks out events whose points went up,
        /// to show afterwards.
        /// </summary>
        private void ResponseGetEventDataCallback(GameNetworkCommand.ResponseUserEventList eventData)
        {
            _eventData = eventData;
            // Entry i of the response is paired with entry i of GetOpenedEventList. The request
            // was built from that same list, so the response has to keep its order.
            for (int i = 0; i < _eventData._eventDatas.Length; i++)
            {
                uint eventID = EventData.GetOpenedEventList()[i];
                if (!Table.EventTable.IsPointEvent(eventID))
                {
                    continue;
                }

                // For events that do not show a result window, the stored point is simply
                // overwritten and nothing is queued for display.
                if (!EventData.IsShowEventDungeonResultWindow(eventID))
                {
                    EventData.SetPoint(eventID, _eventData._eventDatas[i]._point.value);
                }
                else
                {
                    // Only a positive value above the stored point is queued. With 120 stored, a
                    // response of 150 queues the event with a before-value of 120; a response of
                    // 120 or 0 is skipped.
                    if (_eventData._eventDatas[i]._point.value <= 0)
                    {
                        continue;
                    }

                    if (_eventData._eventDatas[i]._point.value <= EventData.GetPoint(eventID))
                    {
                        continue;
                    }

                    _isAddEventPoint = true;
                    _listEventID.Add(eventID);
                    _listBeforePoint.Add(EventData.GetPoint(eventID));
                    // SetPoint stores the new value and returns the rewards it unlocked.
                    // Dictionary.Add throws if the same event ID is queued twice, so each event
                    // must appear once.
                    _rewardInfo.Add(eventID, EventData.SetPoint(eventID, _eventData._eventDatas[i]._point.value));
                }
            }

            // Set even when no event qualified, so that WaitGetEventPoint can continue in every
            // case.
            _isComplateGetEventData = true;
        }

        /// <summary>
        /// Reply to the auto-skill update request. It writes the character's new skill into the
        /// local backup and then releases ConfirmChangeSkill_Wait.
        /// </summary>
        private void ResponseIsSuccessCallback(GameNetworkCommand.ResponseUserRestaurantAutoskillUpdate autoSkillUpdate)
        {
            Backup.BackupData.MyCharaInfo myCharaInfo = Backup.BackupData.GetMyCharaInfo();
            uint charaID = Backup.BackupData.restaurantInfo.eatManagementCharaID.value;
            int lv = _character.level;
            int meat = _character.nutrientInfo.meat.value;
            int fish = _character.nutrientInfo.fish.value;
            int vegeta = _character.nutrientInfo.vegetable.value;
            uint autoSkillID = autoSkillUpdate._autoSkillID.value;
            MenuData.RestaurantInfo info = MenuData.GetRestaurantInfo();
            // Level and nutrients come from the Character built in Start, and the skill ID and
            // slot come from the reply. The level comes from selectGetAutoSkillLevel, which
            // CloseWindowCallback stored before sending the request.
            myCharaInfo.UpdateExperience(charaID, lv, meat, fish, vegeta, autoSkillID, (uint)info.selectGetAutoSkillLevel.value, (uint)autoSkillUpdate._autoSkillSlotNumber.value);
            Backup.BackupData.GetMyCharaInfo().Save();
            // ConfirmChangeSkill_Wait needs this flag as well as the closed window, so the scene
            // only goes on after the server has answered and the backup has been saved.
            _isComplateSkillSelectCallback = true;
        }

        /// <summary>
        /// Called by name from the selection window. It stores the pick that the confirmation
        /// window and the update request use next.
        /// </summary>
        public void SetSelectAutoSkillInfo(WindowRestaurantEatAutoSkillSelect.SendData data)
        {
            _selectAutoSkillID = data.skillID;
            _selectAutoSkillLevel = data.skillLevel;
            _selectSlotNum = data.skillSlot;
        }

        /// <summary>
        /// Background touch handler. It skips the food-in and eating presentation by showing the
        /// empty dish and the dish effect at once.
        /// </summary>
        public void TouchBgCallback()
        {
            // Only states up to Eat_Wait, in enum order, accept the touch. Polling comes before
            // FoodIn_Play in that order, so it is excluded separately.
            if (_sceneState > SceneState.Eat_Wait)
            {
                return;
            }

            if (_sceneState == SceneState.Polling)
            {
                return;
            }

            if (_isAnimationSkipButton)
            {
                return;
            }

            // A second touch, or a touch after the skip button, changes nothing.
            if (_isSetAnimationSkipTouch)
            {
                return;
            }

            _isSetAnimationSkipTouch = true;
            _isAnimationSkipTouch = true;
            _colliderForTouchInput.enabled = false;
            // Jumps to the empty dish, stops every food and eating effect except the dish effect,
            // and tells the graph helper to skip.
            InvisibleFood();
            _particleInfo[0].Stop();
            _particleInfo[1].Stop();
            _particleInfo[3].Stop();
            _particleInfo[4].Stop();
            _componentGraphHelper.SetSkip();
            _particleInfo[2].root.SetActive(true);
        }

        /// <summary>
        /// Reply to the share request. It marks the share step answered whatever the bool says, and
        /// ShareFood_Wait moves on once the window is closed.
        /// </summary>
        private void ResponseIsSuccessCallback(bool success)
        {
            _isComplateOverwriteShareFood = true;
        }

        /// <summary>
        /// Reacts to the button that closed the window of the current _windowType. Answers to skill
        /// windows change state or send the skill update; answers to share windows send or skip the
        /// share request.
        /// </summary>
        public void CloseWindowCallback(int reactionButtonIndex)
        {
            switch (_windowType)
            {
                case WindowType.SelectAutoSkill:
                    // Button 1 asks to swap the skill; any other button keeps the current one.
                    // Both answers release SelectSkill_Wait.
                    _isChangeSkill = reactionButtonIndex == 1 ? true : false;
                    _isComplateSkillSelectCallback = true;
                    break;
                case WindowType.ConfirmChangeAutoSkill:
                    MenuData.RestaurantInfo info = MenuData.GetRestaurantInfo();
                    MenuData.RestaurantInfo.GetAutoSkillInfo autoSkillinfo = info.getAutoSkillInfoes[_refIndexGetAutoSkill];
                    // Button 0 confirms the swap in the first confirmation window.
                    if (reactionButtonIndex == 0)
                    {
                        // Skills whose table flag asks for overwrite confirmation get a second
                        // yes/no window through ReConfirmChangeSkill_Play. The request is sent
                        // only if the player confirms there too.
                        if (!Table.CharaAutoSkillTable.GetOverwriteConfirmFlag(_selectAutoSkillID))
                        {
                            Network.NetworkCommand.RequestUserRestaurantAutoskillUpdate request = new Network.NetworkCommand.RequestUserRestaurantAutoskillUpdate();
                            request.setAutoSkillSlot = (uint)_selectSlotNum;
                            // Stores the skill ID and level of the current entry, and the chosen
                            // slot, as the selection. The reply and the later states read them
                            // back.
                            info.selectGetAutoSkillID.value = autoSkillinfo.getAutoSkillID.value;
                            info.selectGetAutoSkillLevel.value = autoSkillinfo.getAutoSkillLevel.value;
                            info.selectGetAutoSkillSlots.value = _selectSlotNum;
                            GameNetworkRequestSet.UpdateCharaAutoskill(ResponseIsSuccessCallback, request, GameNetworkManager.ConnectingWindowType.Mask);
                        }
                        else
                        {
                            _sceneState = SceneState.ReConfirmChangeSkill_Play;
                        }
                    }
                    else
                    {
                        // Any other answer returns to the selection window. Clearing the flags
                        // makes SelectSkill_Wait wait for a fresh answer.
                        _sceneState = SceneState.SelectSkill_Play;
                        _isChangeSkill = false;
                        _isComplateSkillSelectCallback = false;
                    }
                    // Writes the restaurant info back in both branches, so the selection stored
                    // above is kept.
                    MenuData.SetRestaurantInfo(info);
                    break;
                case WindowType.ShareFood:
                    // Whatever button closes the share window, the share request is sent.
                    GameNetworkRequestSet.UpdateShareFood(ResponseIsSuccessCallback, GameNetworkManager.ConnectingWindowType.Mask);
                    break;
                case WindowType.ShareFoodOverWrite:
                    if (reactionButtonIndex == 0)
                    {
                        GameNetworkRequestSet.UpdateShareFood(ResponseIsSuccessCallback, GameNetworkManager.ConnectingWindowType.Mask);
                    }
                    else
                    {
                        // Declining the overwrite sends nothing and only marks the step done, so
                        // the server keeps its current share.
                        _isComplateOverwriteShareFood = true;
                    }
                    break;
                case WindowType.Common:
                    MenuData.RestaurantInfo commonInfo = MenuData.GetRestaurantInfo();
                    MenuData.RestaurantInfo.GetAutoSkillInfo commonAutoSkillinfo = commonInfo.getAutoSkillInfoes[_refIndexGetAutoSkill];
                    // Button 0 in the second confirmation sends the same update as the first
                    // confirmation would have sent for a skill without the overwrite flag.
                    if (reactionButtonIndex == 0)
                    {
                        Network.NetworkCommand.RequestUserRestaurantAutoskillUpdate request = new Network.NetworkCommand.RequestUserRestaurantAutoskillUpdate();
                        request.setAutoSkillSlot = (uint)_selectSlotNum;
                        commonInfo.selectGetAutoSkillID.value = commonAutoSkillinfo.getAutoSkillID.value;
                        commonInfo.selectGetAutoSkillLevel.value = commonAutoSkillinfo.getAutoSkillLevel.value;
                        commonInfo.selectGetAutoSkillSlots.value = _selectSlotNum;
                        GameNetworkRequestSet.UpdateCharaAutoskill(ResponseIsSuccessCallback, request, GameNetworkManager.ConnectingWindowType.Mask);
                        // Set as soon as the request is sent, not on the reply.
                        // ReConfirmChangeSkill_Wait only waits for this flag and the closed
                        // window.
                        _isConfirmChangeRareAutoSkill = true;
                    }
                    else
                    {
                        _sceneState = SceneState.SelectSkill_Play;
                        _isChangeSkill = false;
                        _isComplateSkillSelectCallback = false;
                        _isConfirmChangeRareAutoSkill = false;
                    }
                    MenuData.SetRestaurantInfo(commonInfo);
                    break;
            }
        }

        /// <summary>
        /// Callback given to the graph parameter in Start. It switches the level labels to the
        /// level-up palette and plays the level-up effect.
        /// </summary>
        public void GraphLevelUpCallback()
        {
            // The shown level is capped at the table maximum. With a maximum of 50, a before-level
            // of 52 shows 50, and 48 shows 48.
            int maxLevel = Table.CharaTable.GetMaxLevel(_info._character.charaID);
            int lv = _info._beforeLevel;
            if (_info._beforeLevel >= maxLevel)
            {
                lv = maxLevel;
            }
            _componentGraphHelper._labelCurrentLevel.text = lv.ToString();
            _componentGraphHelper._labelMaxLevel.text = maxLevel.ToString();
            _componentGraphHelper._labelLevel.color = _componentGraphHelper._colorBaseLevelUp;
            _componentGraphHelper._labelLevel.gradientTop = _componentGraphHelper._colorGradientTopLevelUp;
            _componentGraphHelper._labelLevel.gradientBottom = _componentGraphHelper._colorGradientBottomLevelUp;
            _componentGraphHelper._labelLevel.effectColor = _componentGraphHelper._colorEffectLevelUp;
            _componentGraphHelper._labelCurrentLevel.color = _componentGraphHelper._colorBaseLevelUp;
            _componentGraphHelper._labelCurrentLevel.gradientTop = _componentGraphHelper._colorGradientTopLevelUp;
            _componentGraphHelper._labelCurrentLevel.gradientBottom = _componentGraphHelper._colorGradientBottomLevelUp;
            _componentGraphHelper._labelCurrentLevel.effectColor = _componentGraphHelper._colorEffectLevelUp;
            _animatorLevelUpEff.Play("Sprite_Graph_LvupEffect_In", 0);
        }

        /// <summary>
        /// Closes only the tracked windows that currently report themselves open; empty slots are
        /// skipped.
        /// </summary>
        public void CloseAllWindow()
        {
            for (int i = 0; i < _windowObjectTable.Length; i++)
            {
                if (_windowObjectTable[i] == null)
                {
                    continue;
                }

                if (!_windowObjectTable[i].IsOpen())
                {
                    continue;
                }

                _windowObjectTable[i].CloseWindow();
            }
        }

        /// <summary>
        /// Empty slots count as closed, so the result is true until one tracked window reports
        /// itself open.
        /// </summary>
        public bool IsCloseAllWindow()
        {
            for (int i = 0; i < _windowObjectTable.Length; i++)
            {
                if (_windowObjectTable[i] == null)
                {
                    continue;
                }

                if (_windowObjectTable[i].IsOpen())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Leaves the scene by going back to an earlier entry on the scene stack, then parks the
        /// state machine at End.
        /// </summary>
        public void ChangeSceneRestaurantOtherScene()
        {
            Evlalin.SceneManager.GetInstance().SetRootMenuReleaseReserve(false);
            CloseAllWindow();

            int index = 0;
            // A restaurant rank-up returns to RestaurantTopScene. Otherwise the received cooking
            // data is reset, and the scene returns to RestaurantShareScene for shared or
            // present-box food, or to RestaurantFoodSelectScene for cooked food.
            if (_isRankUpRestaurant)
            {
                index = Evlalin.SceneManager.GetInstance().GetSceneStackNum("RestaurantTopScene");
            }
            else
            {
                MenuData.RestaurantInfo data = MenuData.GetRestaurantInfo();
                data.ResetCookingReciveData(true);
                MenuData.SetRestaurantInfo(data);

                if (_isOtherShareFood)
                {
                    index = Evlalin.SceneManager.GetInstance().GetSceneStackNum("RestaurantShareScene");
                }
                else
                {
                    index = Evlalin.SceneManager.GetInstance().GetSceneStackNum("RestaurantFoodSelectScene");
                }
            }

            Evlalin.SceneManager.GetInstance().SetFadeoutSE(true);
            // The stack position found by scene name decides how far back the stack unwinds.
            Evlalin.SceneManager.GetInstance().BackSceneStack(index);
            Evlalin.SceneManager.GetInstance().ReleaseRequest(true, true);

            _sceneState = SceneState.End;
        }

        /// <summary>
        /// Skip button handler. It does everything the touch skip does, also disables the buttons,
        /// and shows the released body in break-through mode.
        /// </summary>
        public void PushButtonSkipCallback()
        {
            Evlalin.SceneManager.GetInstance().SetFadeoutSE(true);
            Evlalin.Debug.Log("PushButtonSkipCallback");
            _isAnimationSkipButton = true;
            _isPushSkipButton = true;
            _sceneButtonInfo.SetEnableControl(false);
            InvisibleFood();
            _particleInfo[0].Stop();
            _particleInfo[1].Stop();
            _particleInfo[3].Stop();
            _particleInfo[4].Stop();
            _particleInfo[2].root.SetActive(true);
            _componentGraphHelper.SetSkip();

            // In break-through mode the body sprite switches to the released character at once.
            if (_experienceMode == ExperienceMode.BreakThrough)
            {
                SetAtlasAfterCharaBody();
            }

            switch (_sceneState)
            {
                // Only AddNutrient_Wait needs to skip the running graph here. Earlier states skip
                // it at AddNutrient_Play, because the flag is already set by then.
                case SceneState.AddNutrient_Wait:
                    _componentGraph.SkipAnimation();
                    break;
            }

            Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
        }

        /// <summary>
        /// OK button handler. In the level-up and break-through waits it only sets TmpClose, which
        /// the Wait state reads on its next frame. Anywhere else it starts the post-meal steps from
        /// Check_ExperienceMode.
        /// </summary>
        public void PushButtonOKCallback()
        {
            Evlalin.Debug.Log("PushButtonOKCallback");
            switch (_sceneState)
            {
                case SceneState.LevelUpChara_Wait:
                    _uniqueWindowManager.windowTable[0].TmpClose = true;
                    _sceneButtonInfo.SetEnableControl(false);
                    break;
                case SceneState.BreakThrough_Wait:
                    _uniqueWindowManager.windowTable[1].TmpClose = true;
                    _sceneButtonInfo.SetEnableControl(false);
                    break;
                default:
                    _sceneState = SceneState.Check_ExperienceMode;
                    _sceneButtonInfo.SetEnableControl(false);
                    break;
            }

            Evlalin.SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
        }

        /// <summary>
        /// Fills the level-up window with the character and its level before the meal, before
        /// LevelUpChara_PlayStart opens it.
        /// </summary>
        public void PrevSetInfoWindowCharaLevelUp()
        {
            GameObject rootObject = _uniqueWindowManager.windowTable[0].rootObject;
            LevelUpWindow commponent = rootObject.GetComponent<LevelUpWindow>();
            Character chara = _character;
            MenuData.RestaurantInfo info = MenuData.GetRestaurantInfo();
            commponent.SetInfo(chara, info.beforeLevel.value, _componentSkillGrowthText);
        }

        /// <summary>
        /// Starts the level-up jingle and records when it started, for IsPlayMETimeOver.
        /// </summary>
        public void PlayME()
        {
            Evlalin.SoundManager.PlayME("SE_TOWN_LEVEL_UP");
            _startPlayME = DateTime.Now;
        }

        /// <summary>
        /// True once at least one second has passed since PlayME. LevelUpChara_Wait waits for this
        /// before showing the OK button.
        /// </summary>
        public bool IsPlayMETimeOver()
        {
            TimeSpan span = DateTime.Now - _startPlayME;
            return span.TotalSeconds >= 1.0;
        }

        public void OpenWindowCharaLevelUp()
        {
            _uniqueWindowManager.OpenWindow(0);
            PlayME();
        }

        /// <summary>
        /// Fills the release window with the character ID before release, before
        /// BreakThrough_PlayStart opens it.
        /// </summary>
        public void PrevSetInfoWindowCharaBreakThrough()
        {
            GameObject rootObject = _uniqueWindowManager.windowTable[1].rootObject;
            ReleaseWindow commponent = rootObject.GetComponent<ReleaseWindow>();
            Character chara = _character;
            MenuData.RestaurantInfo info = MenuData.GetRestaurantInfo();
            commponent.SetInfo(chara, info.beforeReleaseCharaID.value, _componentSkillGrowthText);
        }

        public void OpenWindowCharaBreakThrough()
        {
            _uniqueWindowManager.OpenWindow(1);
            Evlalin.SoundManager.PlaySE("SE_TOWN_COMMON_NOTICE_HAPPY");
        }

        /// <summary>
        /// Opens the skill selection window for the current entry's skill at level 0. The window is
        /// told to report the pick by calling SetSelectAutoSkillInfo on this object.
        /// </summary>
        public void OpenWindowChangeAutoSkill()
        {
            _windowType = WindowType.SelectAutoSkill;
            Evlalin.Window window = _windowManager.ShowWindow((int)_windowType);
            WindowRestaurantEatAutoSkillSelect component = window as WindowRestaurantEatAutoSkillSelect;
            component.SetInfo(MenuData.GetRestaurantInfo().getAutoSkillInfoes[_refIndexGetAutoSkill].getAutoSkillID.value, 0, _character, _componentProgramText, _isFirstOpenSkillSelect);
            component._sendMessageMethod = "SetSelectAutoSkillInfo";
            component._sendMessageObject = this.gameObject;
            _window = component;
            _isFirstOpenSkillSelect = false;
            _windowObjectTable[(int)_windowType] = component;
        }

        /// <summary>
        /// Opens the swap confirmation with the picked skill and level beside the current entry's
        /// skill at level 0.
        /// </summary>
        public void OpenWindowConfirmChangeAutoSkill()
        {
            MenuData.RestaurantInfo info = MenuData.GetRestaurantInfo();
            MenuData.RestaurantInfo.GetAutoSkillInfo autoSkillinfo = info.getAutoSkillInfoes[_refIndexGetAutoSkill];
            _windowType = WindowType.ConfirmChangeAutoSkill;
            Evlalin.Window window = _windowManager.ShowWindow((int)_windowType);
            WindowRestaurantEatAutoSkillChange component = window as WindowRestaurantEatAutoSkillChange;
            component.SetInfo(_selectAutoSkillID, _selectAutoSkillLevel, autoSkillinfo.getAutoSkillID.value, 0, _componentProgramText);
            _window = component;
            _windowObjectTable[(int)_windowType] = component;
        }

        /// <summary>
        /// Opens the common yes/no window for the second confirmation of a swap; its answer arrives
        /// in CloseWindowCallback under WindowType.Common.
        /// </summary>
        public void OpenWindowReConfirmChangeRareAutoSkill()
        {
            _windowType = WindowType.Common;
            Evlalin.Window window = _windowManager.ShowWindow((int)_windowType);
            WindowCommon component = window as WindowCommon;
            component.SetWindowParamater(WindowCommon.ButtonSetType.YesNo, _programTextCommon.GetText(32), _programTextCommon.GetText(33));
            _window = component;
            _windowObjectTable[(int)_windowType] = component;
        }

        /// <summary>
        /// Opens the learning window with the current entry's skill ID and level.
        /// </summary>
        public void OpenWindowLearningAutoSkill()
        {
            MenuData.RestaurantInfo info = MenuData.GetRestaurantInfo();
            MenuData.RestaurantInfo.GetAutoSkillInfo autoSkillinfo = info.getAutoSkillInfoes[_refIndexGetAutoSkill];
            _windowType = WindowType.GetAutoSkill;
            Evlalin.Window window = _windowManager.ShowWindow((int)_windowType);
            WindowRestaurantEatAutoSkillLearning component = window as WindowRestaurantEatAutoSkillLearning;
            component.SetInfo(autoSkillinfo.getAutoSkillID.value, autoSkillinfo.getAutoSkillLevel.value);
            _window = component;
            _windowObjectTable[(int)_windowType] = component;
        }

        /// <summary>
        /// Opens the power-up window. By default it shows the current entry's skill going from its
        /// before-level to its new level. After a swap it shows the selected skill going from 0 to
        /// the selected level.
        /// </summary>
        public void OpenWindowPowerUpAutoSkill(bool afterChangeSkill = false)
        {
            MenuData.RestaurantInfo info = MenuData.GetRestaurantInfo();
            MenuData.RestaurantInfo.GetAutoSkillInfo autoSkillinfo = info.getAutoSkillInfoes[_refIndexGetAutoSkill];
            _windowType = WindowType.PowerUpAutoSKill;
            Evlalin.Window window = _windowManager.ShowWindow((int)_windowType);
            WindowRestaurantEatAutoSkillPowerup component = window as WindowRestaurantEatAutoSkillPowerup;
            if (!afterChangeSkill)
            {
                component.SetInfo(autoSkillinfo.getAutoSkillID.value, autoSkillinfo.getAutoSkillBeforeLevel.value, autoSkillinfo.getAutoSkillLevel.value, _componentProgramText);
            }
            else
            {
                component.SetInfo(info.selectGetAutoSkillID.value, 0, info.selectGetAutoSkillLevel.value, _componentProgramText);
            }
            _window = component;
            _windowObjectTable[(int)_windowType] = component;
        }

        /// <summary>
        /// Opens the restaurant experience window with the rank and experience before and after the
        /// meal.
        /// </summary>
        public void OpenWindowRestaurantExp()
        {
            _windowType = WindowType.RestaurantExp;
            Evlalin.Window window = _windowManager.ShowWindow((int)_windowType);
            WindowRestaurantEatRestaurantExp component = window as WindowRestaurantEatRestaurantExp;
            component.SetInfo(MenuData.GetRestaurantInfo().rank.value, MenuData.GetRestaurantInfo().exp.value, MenuData.GetRestaurantInfo().finalRank.value, MenuData.GetRestaurantInfo().finalExp.value);
            _window = component;
            _windowObjectTable[(int)_windowType] = component;
        }

        /// <summary>
        /// Shows the result for the event at _referEventDataIndex, using the parallel ID and
        /// before-point lists built by ResponseGetEventDataCallback.
        /// </summary>
        public void OpenWindowEventResult()
        {
            _windowType = WindowType.EventResult;
            Evlalin.Window window = _windowManager.ShowWindow((int)_windowType);
            WindowEventDungeonResult component = window as WindowEventDungeonResult;
            component.SetInfo(_listEventID[_referEventDataIndex], _listBeforePoint[_referEventDataIndex]);
            _windowObjectTable[(int)_windowType] = component;
        }

        /// <summary>
        /// Shows the rewards that the point update unlocked for the event at _referEventDataIndex.
        /// </summary>
        public void OpenWindowEventReward()
        {
            _windowType = WindowType.EventReward;
            Evlalin.Window window = _windowManager.ShowWindow((int)_windowType);
            WindowEventDungeonReward component = window as WindowEventDungeonReward;
            uint eventID = _listEventID[_referEventDataIndex];
            component.SetPointNormaParamater(eventID, _rewardInfo[eventID]);
            _windowObjectTable[(int)_windowType] = component;
        }

        /// <summary>
        /// Opens the break-through reward window.
        /// </summary>
        public void OpenWindowCharaBreakThroughReward()
        {
            _windowType = WindowType.CharaBreakThoughReward;
            Evlalin.Window window = _windowManager.ShowWindow((int)_windowType);
            WindowCharaReleaseReward component = window as WindowCharaReleaseReward;
            // The table rarity is one higher than the CharaRarity value passed on; a table rarity
            // of 3 becomes the enum value 2.
            CharaRarity rarity = (CharaRarity)(Table.CharaTable.GetCharaRarity(_character.charaID) - 1);
            component.SetInfo(_character.charaID, rarity);
            _windowObjectTable[(int)_windowType] = component;
        }

        /// <summary>
        /// Offers the flagged food for sharing. If the player already has a share on the server, it
        /// shows the overwrite window that compares the old share with the new one.
        /// </summary>
        public void OpenWindowShareFood()
        {
            if (!_isBeingShareFoodList)
            {
                _windowType = WindowType.ShareFood;
                Evlalin.Window window = _windowManager.ShowWindow((int)_windowType);
                WindowRestaurantEatShare component = window as WindowRestaurantEatShare;
                int nutrientNum = _mostNutrientNum;
                // With the lucky bonus active the stored quality is halved for display, using
                // integer division: 240 becomes 120 and 241 also becomes 120.
                if (MenuData.GetRestaurantInfo().isEnableNutrientDoubleFromLuckyBonus)
                {
                    nutrientNum = nutrientNum / 2;
                }

                component.SetInfo(_foodID, nutrientNum, _foodNum);
                _windowObjectTable[(int)_windowType] = component;
            }
            else
            {
                _windowType = WindowType.ShareFoodOverWrite;
                Evlalin.Window window = _windowManager.ShowWindow((int)_windowType);
                WindowRestaurantEatShareOverwrite component = window as WindowRestaurantEatShareOverwrite;
                WindowRestaurantEatShareOverwrite.Info info = new WindowRestaurantEatShareOverwrite.Info();
                {
                    // Reads the first share entry. _isBeingShareFoodList is only true when the
                    // list has at least one entry.
                    info.lastFoodID = _shareFoodList._myShareFoodDatas[0]._foodID.value;
                    info.lastFoodEatNum = _shareFoodList._myShareFoodDatas[0]._eatNum.value;
                    info.lastFoodNumMax = 50;
                    // An old share counts as sold out when exactly 50 servings were eaten.
                    info.isLastFoodSoldOut = (50 - info.lastFoodEatNum) == 0 ? true : false;
                    info.lastFoodNutrientNum = _shareFoodList._myShareFoodDatas[0]._quality.value;
                    info.oldShareTime = _shareFoodList._myShareFoodDatas[0]._publicationTime;
                    info.newFoodID = _foodID;
                    info.newFoodNutrientNum = _mostNutrientNum;
                    if (MenuData.GetRestaurantInfo().isEnableNutrientDoubleFromLuckyBonus)
                    {
                        info.newFoodNutrientNum = info.newFoodNutrientNum / 2;
                    }
                    info.newFoodNumMax = _foodNum;
                }
                component.SetInfo(info);
                _windowObjectTable[(int)_windowType] = component;
            }
        }

        /// <summary>
        /// Applies the food atlas; the sprite name is the food table ID converted by
        /// Table.ConvertID.
        /// </summary>
        public void GetAtlasFoodCallback(UIAtlas atlas, uint tableID)
        {
            Evlalin.Debug.Assert(atlas != null);
            _atlasFood = atlas;
            _spriteFood.atlas = atlas;
            _spriteFood.spriteName = Table.ConvertID.ToString(tableID);
        }

        /// <summary>
        /// Only stores the dish atlas and ID; InvisibleFood applies them later.
        /// </summary>
        public void GetAtlasDishCallback(UIAtlas atlas, uint tableID)
        {
            Evlalin.Debug.Assert(atlas != null);
            _atlasDish = atlas;
            _dishTableID = tableID;
        }

        /// <summary>
        /// Looks up the three cutlery IDs for _foodID, so _foodID has to be set before this runs.
        /// The tableID argument is not used.
        /// </summary>
        public void GetAtlasCutleryCallback(UIAtlas atlas, uint tableID)
        {
            Evlalin.Debug.Assert(atlas != null);
            _atlasCutlery = atlas;
            uint[] cutleryIDTable = new uint[3];
            for (int i = 0; i < 3; i++)
            {
                cutleryIDTable[i] = Table.FoodTable.GetCutleryID(_foodID, i);
            }
            _cutleryType = _cutleryInfo.SetCutlery(atlas, cutleryIDTable);
        }

        /// <summary>
        /// The body sprite name is the converted graphic ID followed by "body".
        /// </summary>
        public void GetAtlasBeforeCharaBodyCallback(UIAtlas atlas, uint tableID)
        {
            Evlalin.Debug.Assert(atlas != null);
            _atlasBeforeCharaBody = atlas;
            _spriteCharaBody.atlas = atlas;
            _spriteCharaBody.spriteName = Table.ConvertID.ToString(tableID) + "body";
        }

        /// <summary>
        /// Only stores the released body's atlas and ID; SetAtlasAfterCharaBody applies them when
        /// the release is shown.
        /// </summary>
        public void GetAtlasAfterCharaBodyCallback(UIAtlas atlas, uint tableID)
        {
            Evlalin.Debug.Assert(atlas != null);
            _atlasAfterCharaBody = atlas;
            _afterCharaBodyID = tableID;
        }

        public void SetAtlasAfterCharaBody()
        {
            _spriteCharaBody.atlas = _atlasAfterCharaBody;
            _spriteCharaBody.spriteName = Table.ConvertID.ToString(_afterCharaBodyID) + "body";
        }

        /// <summary>
        /// Metal and wood cutlery each play their own sound; CutlerySeType.None plays nothing.
        /// </summary>
        public void PlaySEEntryCutlery()
        {
            switch (_cutleryType)
            {
                case CutlerySeType.Metal:
                    Evlalin.SoundManager.PlaySE("SE_TOWN_EAT_ENTRY_CUTLERY");
                    break;
                case CutlerySeType.Wood:
                    Evlalin.SoundManager.PlaySE("SE_TOWN_EAT_ENTRY_CHOPSTICKS");
                    break;
            }
        }

        /// <summary>
        /// Turns both temperature effects off and then turns on the one that matches the food.
        /// Foods that are neither hot nor iced show neither. Nothing happens while a skip flag is
        /// set.
        /// </summary>
        public void PlayParticleFood()
        {
            if (_isAnimationSkipButton)
            {
                return;
            }

            if (_isAnimationSkipTouch)
            {
                return;
            }

            FoodTemperature foodTemperature = Table.FoodTable.GetFoodTemperature(_foodID);
            _particleInfo[0].root.SetActive(false);
            _particleInfo[1].root.SetActive(false);
            switch (foodTemperature)
            {
                case FoodTemperature.Hot:
                    _particleInfo[0].root.SetActive(true);
                    break;
                case FoodTemperature.Ice:
                    _particleInfo[1].root.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Starts the eating effect and its sound, unless the presentation is being skipped.
        /// </summary>
        public void PlayParticleEating()
        {
            if (_isAnimationSkipButton)
            {
                return;
            }

            if (_isAnimationSkipTouch)
            {
                return;
            }

            _particleInfo[3].root.SetActive(true);
            Evlalin.SoundManager.PlaySE("SE_TOWN_EAT_EATING_EFFECT");
        }

        /// <summary>
        /// Done at once when skipping; otherwise done when no system in effect 3 is still playing.
        /// </summary>
        public bool IsEndPlayParticleEating()
        {
            if (_isAnimationSkipButton)
            {
                return true;
            }

            if (_isAnimationSkipTouch)
            {
                return true;
            }

            return _particleInfo[3].IsEndAll();
        }

        /// <summary>
        /// The dish swap is reserved even when skipping. The end-of-eating effect only starts when
        /// nothing is skipped.
        /// </summary>
        public void PlayParticleEatEnd()
        {
            if (!_isAnimationSkipButton && !_isAnimationSkipTouch)
            {
                _particleInfo[4].root.SetActive(true);
            }
            _reserveInvisibleFood = true;
        }

        /// <summary>
        /// Shows the dish effect and plays its sound regardless of the skip flags.
        /// </summary>
        public void PlayParticleDish()
        {
            _particleInfo[2].root.SetActive(true);
            Evlalin.SoundManager.PlaySE("SE_TOWN_EAT_FINISH_EATING");
        }

        /// <summary>
        /// Points the food sprite at the dish atlas and dish ID, so the food appears eaten.
        /// </summary>
        public void InvisibleFood()
        {
            _spriteFood.atlas = _atlasDish;
            _spriteFood.spriteName = Table.ConvertID.ToString(_dishTableID);
        }

        public void PlayParticleCharaLevelUp()
        {
            if (_isAnimationSkipButton)
            {
                return;
            }

            if (_isAnimationSkipTouch)
            {
                return;
            }

            _particleInfo[10].root.SetActive(true);
        }

        /// <summary>
        /// Same as PlayParticleCharaLevelUp, but ignores the skip flags.
        /// </summary>
        public void ForcePlayParticleCharaLevelUp()
        {
            _particleInfo[10].root.SetActive(true);
        }

        /// <summary>
        /// Plays the break-through effect together with animation group 8 once, unless skipping.
        /// BreakThrough_PlayStart waits on group 8.
        /// </summary>
        public void PlayEffectBreakThrough()
        {
            if (_isAnimationSkipButton)
            {
                return;
            }

            if (_isAnimationSkipTouch)
            {
                return;
            }

            if (_isAlreadyPlayEffectBreakThorough)
            {
                return;
            }

            _particleInfo[11].root.SetActive(true);
            PlayAnimation(8);
            _isAlreadyPlayEffectBreakThorough = true;
            Evlalin.SoundManager.PlaySE("SE_TOWN_EAT_EFFECT_RELEASE");
        }

        /// <summary>
        /// Turns the effect on even while skipping, without animation group 8. The shared latch
        /// still stops a second start.
        /// </summary>
        public void ForcePlayEffectBreakThrough()
        {
            if (_isAlreadyPlayEffectBreakThorough)
            {
                return;
            }

            _particleInfo[11].root.SetActive(true);
            _isAlreadyPlayEffectBreakThorough = true;
        }

        /// <summary>
        /// Picks the nutrient effect that matches the food. Break-through meals use effect 9, and
        /// an unset nutrient type shows nothing, but the sound plays in every case.
        /// </summary>
        public void PlayParticleNutrient()
        {
            if (_experienceMode != ExperienceMode.BreakThrough)
            {
                switch (_foodNutrientType)
                {
                    case GoodNutrientType.Meat:
                        _particleInfo[5].root.SetActive(true);
                        break;
                    case GoodNutrientType.Fish:
                        _particleInfo[6].root.SetActive(true);
                        break;
                    case GoodNutrientType.Vegeta:
                        _particleInfo[7].root.SetActive(true);
                        break;
                    case GoodNutrientType.Balance:
                        _particleInfo[8].root.SetActive(true);
                        break;
                }
            }
            else
            {
                _particleInfo[9].root.SetActive(true);
            }
            Evlalin.SoundManager.PlaySE("SE_TOWN_EAT_EFFECT_EXP");
        }

        /// <summary>
        /// Either of the skip flags makes the group jump to its end instead of playing its entry
        /// clip.
        /// </summary>
        public void PlayAnimation(int index)
        {
            if (_isAnimationSkipButton)
            {
                _animationManager.SetSkipAll(index);
            }
            else
            {
                if (_isAnimationSkipTouch)
                {
                    _animationManager.SetSkipAll(index);
                }
                else
                {
                    _animationManager.PlayEntryAll(index);
                }
            }
        }

        /// <summary>
        /// Reports every group as finished while a skip flag is set, so Wait states pass straight
        /// through.
        /// </summary>
        public bool IsEndAnimation(int index)
        {
            if (_isAnimationSkipButton)
            {
                return true;
            }

            if (_isAnimationSkipTouch)
            {
                return true;
            }

            return _animationManager.IsPlayEndAll(index);
        }

        /// <summary>
        /// Break-through meals have no nutrient graph, so nothing slides in.
        /// </summary>
        public void SlideInNutrientGraph()
        {
            if (_experienceMode != ExperienceMode.BreakThrough)
            {
                PlayAnimation(5);
            }
        }

        public bool IsComplateSlideInNutrientGraph()
        {
            if (_experienceMode == ExperienceMode.BreakThrough)
            {
                return true;
            }

            return IsEndAnimation(5);
        }

        /// <summary>
        /// Stores the player's current share list and decides whether the overwrite window is
        /// needed. A tutorial run, a null reply or an empty list all count as no current share.
        /// </summary>
        private void ResponseGetMyshareFoodDataCallback(GameNetworkCommand.ResponseUserMyshareFoodList shareFoodList)
        {
            _shareFoodList = shareFoodList;

            if (_isTutorial)
            {
                _isBeingShareFoodList = false;
            }
            else if (_shareFoodList == null)
            {
                _isBeingShareFoodList = false;
            }
            else if (_shareFoodList._myShareFoodDatas.Length == 0)
            {
                _isBeingShareFoodList = false;
            }
            else
            {
                _isBeingShareFoodList = true;
            }

            _isComplateGetShareFood = true;
        }

        /// <summary>
        /// Moves to the next auto-skill entry and routes to its step; past the last entry, or with
        /// no list, it goes to the share step. With two entries, the index goes from 0 to 1 and the
        /// second is handled; the next call makes it 2, which ends the list.
        /// </summary>
        private void UpdateReferGetAutoSkillInfo()
        {
            MenuData.RestaurantInfo info = MenuData.GetRestaurantInfo();
            MenuData.RestaurantInfo.GetAutoSkillInfo[] infoTable = info.getAutoSkillInfoes;
            if (infoTable == null)
            {
                _sceneState = SceneState.ShareFood_Play;
                return;
            }

            if (++_refIndexGetAutoSkill >= infoTable.Length)
            {
                _sceneState = SceneState.ShareFood_Play;
                return;
            }

            switch (infoTable[_refIndexGetAutoSkill].getAutoSkillMode)
            {
                case MenuData.RestaurantInfo.GetAutoSkillMode.None:
                    _autoSkillMode = AutoSkillMode.NotGet;
                    break;
                case MenuData.RestaurantInfo.GetAutoSkillMode.PowerUp:
                    _autoSkillMode = AutoSkillMode.LevelUp;
                    break;
                case MenuData.RestaurantInfo.GetAutoSkillMode.NewLearning:
                    _autoSkillMode = AutoSkillMode.Get;
                    break;
                case MenuData.RestaurantInfo.GetAutoSkillMode.Change:
                    _autoSkillMode = AutoSkillMode.Select;
                    break;
            }
            _sceneState = SceneState.Check_AutoSkillMode;
        }

        /// <summary>
        /// Decides which tutorial, if any, this scene loads. The base restaurant tutorial wins;
        /// otherwise the auto-skill tutorial is loaded when it is unfinished and the first
        /// auto-skill entry brings a change.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _isTutorial = false;
            _isTutorial = MenuData.GetProgressInfo().isRestaurantBaseTutorial;
            if (_isTutorial)
            {
                _componentTutorial.LoadScene(true, 0);
            }
            else
            {
                bool notTutorialSkillTachiki = Backup.BackupData.userInfo.IsTutorialEnd(TutorialType.LearningAutoSkill);
                if (!notTutorialSkillTachiki)
                {
                    if (MenuData.GetRestaurantInfo().getAutoSkillInfoes != null)
                    {
                        if (MenuData.GetRestaurantInfo().getAutoSkillInfoes.Length > 0)
                        {
                            // Only the first entry is checked. A first entry of mode None keeps
                            // the auto-skill tutorial off, even if later entries bring changes.
                            if (MenuData.GetRestaurantInfo().getAutoSkillInfoes[0].getAutoSkillMode != MenuData.RestaurantInfo.GetAutoSkillMode.None)
                            {
                                _isTutorialSecondary = true;
                                _componentTutorial.LoadScene(true, 1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the scene from MenuData and the backup before Update's first Boot frame. It
        /// loads textures, picks the experience and auto-skill modes, fills the labels and graph,
        /// and starts the share fetch.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            _windowManager.Initialize(null);

            // The break-through window's root is switched on before initialization. Initialize
            // itself only activates roots that have a hide clip.
            _uniqueWindowManager.windowTable[1].rootObject.SetActive(true);
            _uniqueWindowManager.Initialize();
            _sceneButtonInfo.Initialize();

            MenuData.RestaurantInfo info = MenuData.GetRestaurantInfo();
            uint tableCharaID = Game.Defines.InvalidID;
            uint afterTableCharaID = Game.Defines.InvalidID;

            // Share-scene and present-box meals both count as other people's food, which turns off
            // sharing and the restaurant rank path.
            if (MenuData.GetRestaurantInfo().eatPreSceneType == MenuData.RestaurantInfo.EatPreSceneType.Share)
            {
                _isOtherShareFood = true;
            }
            else if (MenuData.GetRestaurantInfo().eatPreSceneType == MenuData.RestaurantInfo.EatPreSceneType.PresentBox)
            {
                _isOtherShareFood = true;
            }
            else
            {
                _isOtherShareFood = false;
            }

            // A rank-up counts only for the player's own cooking. A final rank of 4 after a rank
            // of 3 gives true, and equal ranks give false.
            _isRankUpRestaurant = _isOtherShareFood ? false : (info.finalRank.value > info.rank.value) ? true : false;

            uint managementID = Backup.BackupData.restaurantInfo.GetEatManagementCharaID();
            // With no character assigned, the first owned character is used and a warning is
            // logged.
            if (managementID == Game.Defines.InvalidID)
            {
                Evlalin.Debug.LogWarning("No Set Character For Eat");
                managementID = Backup.BackupData.GetMyCharaInfo().GetMyCharaManagementIDList()[0];
            }
            _character = Character.CreateFromManagementChara(managementID);

            tableCharaID = _character.charaID;

            _foodID = MenuData.GetRestaurantInfo().selectFoodID.value;

            _isEventFood = Table.FoodTable.IsEventFood(_foodID);

            // With no food set, the food at table index 0 is used and a warning is logged.
            if (_foodID == Game.Defines.InvalidID)
            {
                Evlalin.Debug.LogWarning("No Set Food ID");
                _foodID = (uint)Table.FoodTable.GetID(0);
            }

            // Permit foods release the character. The icon and the first body then show the
            // character before release, the released character's body is loaded as the second
            // body, and no auto-skill step follows.
            bool isPermitFood = Table.FoodTable.IsPermitFood(_foodID);
            if (isPermitFood)
            {
                _experienceMode = ExperienceMode.BreakThrough;
                _autoSkillMode = AutoSkillMode.NotGet;
                tableCharaID = MenuData.GetRestaurantInfo().beforeReleaseCharaID.value;
                afterTableCharaID = _character.charaID;
            }
            else
            {
                // Any difference between the level before and after the meal counts as a level-up.
                if (info.beforeLevel.value != info.finalLevel.value)
                {
                    _experienceMode = ExperienceMode.LevelUp;
                }
                else
                {
                    _experienceMode = ExperienceMode.None;
                }

                // This branch needs getAutoSkillInfoes to hold at least one entry; entry 0 picks
                // the first auto-skill step.
                switch (info.getAutoSkillInfoes[_refIndexGetAutoSkill].getAutoSkillMode)
                {
                    case MenuData.RestaurantInfo.GetAutoSkillMode.None:
                        _autoSkillMode = AutoSkillMode.NotGet;
                        break;
                    case MenuData.RestaurantInfo.GetAutoSkillMode.PowerUp:
                        _autoSkillMode = AutoSkillMode.LevelUp;
                        break;
                    case MenuData.RestaurantInfo.GetAutoSkillMode.NewLearning:
                        _autoSkillMode = AutoSkillMode.Get;
                        break;
                    case MenuData.RestaurantInfo.GetAutoSkillMode.Change:
                        _autoSkillMode = AutoSkillMode.Select;
                        break;
                }
            }

            uint graphicID = Table.CharaTable.GetCharaGraphicID(tableCharaID);
            // A non-null return from the loader is applied here at once through the same callback;
            // a null return leaves it to the callback passed to the loader. The food, dish and
            // cutlery loads below follow the same pattern.
            _atlasBeforeCharaBody = BodyTextureLoader.GetTexture(graphicID, GetAtlasBeforeCharaBodyCallback);

            if (_atlasBeforeCharaBody != null)
            {
                GetAtlasBeforeCharaBodyCallback(_atlasBeforeCharaBody, graphicID);
            }

            uint afterCharaBodyGraphicID = 0;
            if (_experienceMode == ExperienceMode.BreakThrough)
            {
                afterCharaBodyGraphicID = Table.CharaTable.GetCharaGraphicID(afterTableCharaID);
                _atlasAfterCharaBody = BodyTextureLoader.GetTexture(afterCharaBodyGraphicID, GetAtlasAfterCharaBodyCallback);

                if (_atlasAfterCharaBody != null)
                {
                    GetAtlasAfterCharaBodyCallback(_atlasAfterCharaBody, afterCharaBodyGraphicID);
                }
            }

            // The icon's parent is active only while the icon, rarity and labels are filled in,
            // and is switched off again at the end.
            _infoCharaIcon.objectRoot.transform.parent.gameObject.SetActive(true);

            int maxLevel = Table.CharaTable.GetMaxLevel(tableCharaID);
            // Break-through meals show the maximum level, since the released character starts the
            // new cap from there.
            if (_experienceMode != ExperienceMode.BreakThrough)
            {
                _infoCharaIcon.labelLevel.text = info.beforeLevel.value.ToString();
            }
            else
            {
                _infoCharaIcon.labelLevel.text = maxLevel.ToString();
            }

            _infoCharaIcon.labelLevelMax.text = maxLevel.ToString();

            _infoCharaIcon.componentIconChara.SetChara(tableCharaID, _character.managementCharaID, IconChara.Options.Generate());
            _infoCharaIcon.componentRarityStar.SetRarity(Table.CharaTable.GetCharaRarity(tableCharaID), CharaRarityStar.Pivot.Center);

            _infoCharaIcon.objectRoot.transform.parent.gameObject.SetActive(false);

            _atlasFood = FoodTextureLoader.GetTexture(_foodID, GetAtlasFoodCallback);

            if (_atlasFood != null)
            {
                GetAtlasFoodCallback(_atlasFood, _foodID);
            }

            // Everything in this branch sets up the nutrient display and graph; break-through
            // meals only get the release base sprite.
            if (_experienceMode != ExperienceMode.BreakThrough)
            {
                _foodNutrientType = Table.FoodTable.GetGoodNutrientType(_foodID);

                // Looks for the food entry flagged for sharing, but only for the player's own
                // cooking; if several are flagged, the last one wins.
                for (int i = 0; i < info.cookingFoodNum.value; i++)
                {
                    GameNetworkCommand.ResponseUserRestaurantFoodEatFoodData foodData = MenuData.GetRestaurantInfo().foodDatas[i];
                    if (!_isOtherShareFood)
                    {
                        if (foodData._shareFlag)
                        {
                            _mostNutrientNum = foodData._quality.value;
                            _foodNum = 50;
                        }
                    }
                }

                _labelNutirientNum.text = MenuData.GetRestaurantInfo().totalNutrientNum.value.ToString();

                // Each nutrient type has its own base sprite and its own label outline colour.
                switch (_foodNutrientType)
                {
                    case GoodNutrientType.Meat:
                        _spriteNutrientBase.spriteName = "Nutrition_Meet_Base";
                        _labelNutirientNum.effectColor = new Color32(0xBF, 0x00, 0x3A, 0xFF);
                        break;
                    case GoodNutrientType.Fish:
                        _spriteNutrientBase.spriteName = "Nutrition_Fish_Base";
                        _labelNutirientNum.effectColor = new Color32(0x1D, 0x93, 0xFF, 0xFF);
                        break;
                    case GoodNutrientType.Vegeta:
                        _spriteNutrientBase.spriteName = "Nutrition_Vegeta_Base";
                        _labelNutirientNum.effectColor = new Color32(0x38, 0xBF, 0x07, 0xFF);
                        break;
                    case GoodNutrientType.Balance:
                        _spriteNutrientBase.spriteName = "Nutrition_Balance_Base";
                        _labelNutirientNum.effectColor = new Color32(0x80, 0x70, 0x40, 0xFF);
                        break;
                }

                _info._character = _character;
                _info._beforeLevel = info.beforeLevel.value;
                _info._beforeNutrientMeat = info.beforeNutrientMeat.value;
                _info._beforeNutrientFish = info.beforeNutrientFish.value;
                _info._beforeNutrientVegeta = info.beforeNutrientVegeta.value;

                int maxLvl = Table.CharaTable.GetMaxLevel(tableCharaID);
                _componentGraphHelper._labelCurrentLevel.text = info.beforeLevel.value.ToString();
                _componentGraphHelper._labelMaxLevel.text = maxLvl.ToString();

                // Passes GraphLevelUpCallback so the graph can restyle the level labels when the
                // level rises during its animation.
                _info.Initialize(GraphLevelUpCallback);
                _componentGraphHelper.gameObject.SetActive(true);
                // A character already at maximum level gets the max-level palette from the start.
                if (_info._beforeLevel == maxLvl)
                {
                    _componentGraphHelper._labelLevel.color = _componentGraphHelper._colorBaseLevelMax;
                    _componentGraphHelper._labelLevel.gradientTop = _componentGraphHelper._colorGradientTopLevelMax;
                    _componentGraphHelper._labelLevel.gradientBottom = _componentGraphHelper._colorGradientBottomLevelMax;
                    _componentGraphHelper._labelLevel.effectColor = _componentGraphHelper._colorEffectLevelMax;
                    _componentGraphHelper._labelCurrentLevel.color = _componentGraphHelper._colorBaseLevelMax;
                    _componentGraphHelper._labelCurrentLevel.gradientTop = _componentGraphHelper._colorGradientTopLevelMax;
                    _componentGraphHelper._labelCurrentLevel.gradientBottom = _componentGraphHelper._colorGradientBottomLevelMax;
                    _componentGraphHelper._labelCurrentLevel.effectColor = _componentGraphHelper._colorEffectLevelMax;
                }
                _componentGraph.SetEnableColorAnimeForCurrentGraph(true);
            }
            else
            {
                _spriteNutrientBase.spriteName = "Nutrition_Release_Base";
                _labelNutirientNum.gameObject.SetActive(false);
            }

            uint dishID = Table.FoodTable.GetDishID(_foodID);

            _atlasDish = DishTextureLoader.GetTexture(dishID, GetAtlasDishCallback);

            if (_atlasDish != null)
            {
                GetAtlasDishCallback(_atlasDish, dishID);
            }

            _labelFoodNameCover.text = Table.FoodTable.GetName(_foodID);
            _labelFoodNameBase.text = _labelFoodNameCover.text;

            // Cutlery is loaded with ID 0; GetAtlasCutleryCallback picks the real cutlery IDs from
            // the food table.
            _atlasCutlery = CutleryTextureLoader.GetTexture(0, GetAtlasCutleryCallback);

            if (_atlasCutlery != null)
            {
                GetAtlasCutleryCallback(_atlasCutlery, 0);
            }

            // All top bands are hidden first, so only the one matching the mode is shown; the
            // entry clip of group 4 is set to match.
            foreach (UISprite sprite in _spriteTopBandTable)
            {
                sprite.gameObject.SetActive(false);
            }

            switch (_experienceMode)
            {
                case ExperienceMode.None:
                    _spriteTopBandTable[(int)ExperienceMode.None].gameObject.SetActive(true);
                    _animationManager._animatorTable[4]._infoTable[0]._nameEntryAnime = "RestaurantEatScene_TopBand_In_Nutrition";
                    break;
                case ExperienceMode.LevelUp:
                    _spriteTopBandTable[(int)ExperienceMode.LevelUp].gameObject.SetActive(true);
                    _animationManager._animatorTable[4]._infoTable[0]._nameEntryAnime = "RestaurantEatScene_TopBand_In_Lvup";
                    break;
                case ExperienceMode.BreakThrough:
                    _spriteTopBandTable[(int)ExperienceMode.BreakThrough].gameObject.SetActive(true);
                    _animationManager._animatorTable[4]._infoTable[0]._nameEntryAnime = "RestaurantEatScene_TopBand_In_Release";
                    break;
            }

            // Only meals cooked from ingredients fetch the player's current share. Other
            // paths mark the fetch done at once.
            if (MenuData.GetRestaurantInfo().eatPreSceneType == MenuData.RestaurantInfo.EatPreSceneType.Ingredient)
            {
                GameNetworkRequestSet.GetMyshareFoodData(ResponseGetMyshareFoodDataCallback, GameNetworkManager.ConnectingWindowType.Mask);
            }
            else
            {
                _isBeingShareFoodList = false;
                _isComplateGetShareFood = true;
            }
        }

        /// <summary>
        /// Steps the scene one state per call in most cases. The unique windows are updated first,
        /// so their open and close checks in the states below see the current frame.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            _uniqueWindowManager.Update();

            switch (_sceneState)
            {
                // Boot prepares the graph animation, or hides the graph in break-through mode, and
                // then loads a tutorial or goes straight to waiting for data.
                case SceneState.Boot:
                    if (_experienceMode != ExperienceMode.BreakThrough)
                    {
                        _componentGraph.InitializeAnimation(_info);
                    }
                    else
                    {
                        _componentGraphHelper.gameObject.SetActive(false);
                    }

                    if (_isTutorial || _isTutorialSecondary)
                    {
                        _componentTutorial.Setup(false);
                        _sceneState = SceneState.LoadTutorial;
                        Evlalin.Debug.Log("SceneState.Boot -> SceneState.LoadTutorial");
                    }
                    else
                    {
                        _sceneState = SceneState.WaitDataReceive;
                        Evlalin.Debug.Log("SceneState.Boot -> SceneState.FoodIn_Play");
                    }
                    break;
                // Keeps calling Setup until the tutorial reports it is set up.
                case SceneState.LoadTutorial:
                    if (_componentTutorial.IsSetuped())
                    {
                        _sceneState = SceneState.WaitDataReceive;
                        Evlalin.Debug.Log("SceneState.LoadTutorial -> SceneState.WaitDataReceive");
                    }
                    else
                    {
                        _componentTutorial.Setup(false);
                    }
                    break;
                // Waits for the share fetch and for high-priority sound loading, then asks the
                // server for the points of every opened event.
                case SceneState.WaitDataReceive:
                    if (_isComplateGetShareFood && !Evlalin.SoundManager.IsLoadingPriorityHight())
                    {
                        Evlalin.Debug.Log("SceneState.WaitDataReceive -> SceneState.WaitGetEventPoint");
                        _sceneState = SceneState.WaitGetEventPoint;

                        Network.NetworkCommand.RequestUserEventList requestData = new Network.NetworkCommand.RequestUserEventList();
                        requestData.eventID = EventData.GetOpenedEventList().ToArray();
                        // With no opened events no request is sent and _eventData stays null,
                        // which later leads straight to the scene change.
                        if (requestData.eventID.Length > 0)
                        {
                            GameNetworkRequestSet.GetEventData(ResponseGetEventDataCallback, requestData, GameNetworkManager.ConnectingWindowType.Mask);
                        }
                        else
                        {
                            _isComplateGetEventData = true;
                        }
                    }
                    break;

                // The fade-in is only requested after the event data has arrived.
                case SceneState.WaitGetEventPoint:
                    if (_isComplateGetEventData)
                    {
                        Evlalin.Debug.Log("SceneState.WaitGetEventPoint -> SceneState.WaitFadeIn");
                        Evlalin.SceneManager.GetInstance().SetSceneFadeInStart();
                        _sceneState = SceneState.WaitFadeIn;
                    }
                    break;

                case SceneState.WaitFadeIn:
                    if (Evlalin.SceneManager.GetInstance().IsSceneChangeFade())
                    {
                        _sceneState = SceneState.FoodIn_Play;
                        Evlalin.Debug.Log("SceneState.WaitFadeIn -> SceneState.FoodIn_Play");
                    }
                    break;

                // Food-in and eating each play their group and advance with ++ to the matching
                // Wait state.
                case SceneState.FoodIn_Play:
                    PlayAnimation(0);
                    _sceneState++;
                    Evlalin.Debug.Log("SceneState.FoodIn_Play -> SceneState.FoodIn_Wait");
                    break;

                case SceneState.FoodIn_Wait:
                    if (IsEndAnimation(0))
                    {
                        _sceneState++;
                        Evlalin.Debug.Log("SceneState.FoodIn_Wait -> SceneState.Eat_Play");
                    }
                    break;

                case SceneState.Eat_Play:
                    PlayAnimation(1);
                    _sceneState++;
                    Evlalin.Debug.Log("SceneState.Eat_Play -> SceneState.Eat_Wait");
                    break;

                // Performs the reserved dish swap once effect 4 has played for one second. When
                // eating ends, it starts the after-eating groups, hides the icon and moves on.
                case SceneState.Eat_Wait:
                    if (_reserveInvisibleFood && _particleInfo[4].GetPlaybackTime() >= 1.0f)
                    {
                        InvisibleFood();
                        _reserveInvisibleFood = false;
                    }

                    if (IsEndAnimation(1))
                    {
                        PlayAnimation(2);

                        // When skipping, the nutrient graph slide-in is triggered here.
                        if (_isAnimationSkipButton || _isAnimationSkipTouch)
                        {
                            SlideInNutrientGraph();
                        }

                        if (_experienceMode != ExperienceMode.BreakThrough)
                        {
                            PlayAnimation(3);
                        }
                        _infoCharaIcon.objectRoot.SetActive(false);
                        _sceneState++;
                        // The touch skip ends here, so the nutrient graph and later steps play
                        // normally unless the skip button was used.
                        _isAnimationSkipTouch = false;
                        Evlalin.Debug.Log("SceneState.Eat_Wait -> SceneState.AddNutrient_Play");
                    }
                    break;

                // Waits on the second entry of animator group 2 directly, so only the skip-button
                // flag can cut this wait short.
                case SceneState.AddNutrient_Play:
                    if (_isAnimationSkipButton || _animationManager._animatorTable[2]._infoTable[1].IsPlayEnd())
                    {
                        PlayAnimation(4);
                        if (_experienceMode == ExperienceMode.None)
                        {
                            PlayAnimation(6);
                        }
                        _sceneState++;

                        // Either skip flag makes the graph jump to its final values instead of
                        // animating; break-through meals have no graph.
                        if (_isAnimationSkipButton || _isAnimationSkipTouch)
                        {
                            if (_experienceMode != ExperienceMode.BreakThrough)
                            {
                                _componentGraph.SkipAnimation();
                            }
                        }
                        else
                        {
                            if (_experienceMode != ExperienceMode.BreakThrough)
                            {
                                _componentGraph.PlayAnimation();
                            }
                        }
                        Evlalin.Debug.Log("SceneState.AddNutrient_Play -> SceneState.AddNutrient_Wait");
                    }
                    break;

                // Waits for the graph and, in mode None, for the skip-to-OK button swap, then
                // routes by ExperienceMode.
                case SceneState.AddNutrient_Wait:
                    // In mode None, the skip button gives way to the OK button once group 6 ends;
                    // group 7 then plays once.
                    if (_experienceMode == ExperienceMode.None)
                    {
                        if (!_complateChangeButton)
                        {
                            if (IsEndAnimation(6))
                            {
                                _sceneButtonInfo.SetEnableControl(false);
                                _sceneButtonInfo.ChangeButton();
                                PlayAnimation(7);
                                _complateChangeButton = true;
                            }
                        }
                    }

                    // While the graph has not reached End this frame does nothing more;
                    // break-through meals do not wait for it.
                    if (_experienceMode != ExperienceMode.BreakThrough && _info.State != NutrientGraphController.DrawNutrientParameterForRestaurantEatScene.GraphState.End)
                    {
                        break;
                    }
                    else
                    {
                        if (_experienceMode == ExperienceMode.None)
                        {
                            if (!IsEndAnimation(7))
                            {
                                break;
                            }
                        }

                        // The top band is shown again once group 4 has ended; it is not shown
                        // again if group 4 is still running.
                        if (IsEndAnimation(4))
                        {
                            switch (_experienceMode)
                            {
                                case ExperienceMode.None:
                                    _spriteTopBandTable[(int)ExperienceMode.None].gameObject.SetActive(true);
                                    break;
                                case ExperienceMode.LevelUp:
                                    _spriteTopBandTable[(int)ExperienceMode.LevelUp].gameObject.SetActive(true);
                                    break;
                                case ExperienceMode.BreakThrough:
                                    _spriteTopBandTable[(int)ExperienceMode.BreakThrough].gameObject.SetActive(true);
                                    break;
                            }
                        }

                        switch (_experienceMode)
                        {
                            // Mode None stops at Polling with the buttons active and waits for OK.
                            // The other modes go straight to their presentation.
                            case ExperienceMode.None:
                                _sceneState = SceneState.Polling;
                                _sceneButtonInfo.SetEnableControl(true);
                                _isAnimationSkipButton = false;
                                break;
                            case ExperienceMode.LevelUp:
                                _sceneState = SceneState.LevelUpChara_Play;
                                break;
                            case ExperienceMode.BreakThrough:
                                _sceneState = SceneState.BreakThrough_Play;
                                break;
                        }
                    }
                    break;

                // Reached from the OK button; it starts the level-up or break-through
                // presentation, or goes to the auto-skill steps in mode None.
                case SceneState.Check_ExperienceMode:
                    switch (_experienceMode)
                    {
                        case ExperienceMode.None:
                            Evlalin.Debug.Log("SceneState.Check_AutoSkillMode -> SceneState.Check_AutoSkillMode");
                            _sceneState = SceneState.Check_AutoSkillMode;
                            break;
                        case ExperienceMode.LevelUp:
                            Evlalin.Debug.Log("SceneState.Check_AutoSkillMode -> SceneState.LevelUpChara_Play");
                            _sceneState = SceneState.LevelUpChara_Play;
                            break;
                        case ExperienceMode.BreakThrough:
                            Evlalin.Debug.Log("SceneState.Check_AutoSkillMode -> SceneState.BreakThrough_Play");
                            _sceneState = SceneState.BreakThrough_Play;
                            break;
                    }
                    break;

                // Fills the level-up window, then opens it one frame later together with group 6
                // and the jingle.
                case SceneState.LevelUpChara_Play:
                    _isAnimationSkipButton = false;
                    PrevSetInfoWindowCharaLevelUp();
                    _sceneState++;
                    Evlalin.Debug.Log("SceneState.LevelUpChara_Play -> SceneState.LevelUpChara_PlayStart");
                    break;

                case SceneState.LevelUpChara_PlayStart:
                    OpenWindowCharaLevelUp();
                    PlayAnimation(6);
                    _sceneState++;
                    Evlalin.Debug.Log("SceneState.LevelUpChara_PlayStart -> SceneState.LevelUpChara_Wait");
                    break;

                // First hides the skip button once group 6 ends, then waits one second of the
                // jingle before showing OK and playing group 7.
                case SceneState.LevelUpChara_Wait:
                    if (!_complateChangeButton)
                    {
                        if (IsEndAnimation(6))
                        {
                            _sceneButtonInfo.SetEnableControl(false);
                            _sceneButtonInfo.HideSkipButtonForLevelUp();
                            _complateChangeButton = true;
                        }
                    }
                    else
                    {
                        if (!_isComplatePlayME && _complateChangeButton)
                        {
                            if (IsPlayMETimeOver())
                            {
                                _sceneButtonInfo.VisibleOKButtonForLevelUp();
                                PlayAnimation(7);
                                _isComplatePlayME = true;
                            }
                        }
                    }

                    // Buttons take input while the level-up window is fully open.
                    if (_uniqueWindowManager.IsOpenWindow(0))
                    {
                        _sceneButtonInfo.SetEnableControl(true);
                    }

                    // The OK button sets TmpClose, which leads on to the auto-skill steps.
                    if (_uniqueWindowManager.windowTable[0].TmpClose)
                    {
                        _sceneState = SceneState.Check_AutoSkillMode;
                        Evlalin.Debug.Log("SceneState.LevelUpChara_Wait -> SceneState.Check_AutoSkillMode");
                    }
                    break;

                // Break-through meals skip the auto-skill and share steps; they go from the
                // release window to its reward, then to restaurant experience.
                case SceneState.BreakThrough_Play:
                    PrevSetInfoWindowCharaBreakThrough();
                    _sceneState++;
                    Evlalin.Debug.Log("SceneState.BreakThrough_Play -> SceneState.BreakThrough_PlayStart");
                    break;

                // Waits for the break-through animation, group 8, unless the skip button was
                // pressed.
                case SceneState.BreakThrough_PlayStart:
                    if (!IsEndAnimation(8))
                    {
                        if (!_isAnimationSkipButton)
                        {
                            break;
                        }
                    }

                    OpenWindowCharaBreakThrough();
                    PlayAnimation(6);
                    _sceneState++;
                    Evlalin.Debug.Log("SceneState.BreakThrough_PlayStart -> SceneState.BreakThrough_Wait");
                    break;

                // Swaps skip for OK once group 6 ends, and enables input while the release window
                // is open. The skip flag is cleared on every frame here.
                case SceneState.BreakThrough_Wait:
                    if (!_complateChangeButton)
                    {
                        if (IsEndAnimation(6))
                        {
                            _sceneButtonInfo.SetEnableControl(false);
                            _sceneButtonInfo.ChangeButton();
                            PlayAnimation(7);
                            _complateChangeButton = true;
                        }
                    }

                    if (_uniqueWindowManager.IsOpenWindow(1))
                    {
                        _sceneButtonInfo.SetEnableControl(true);
                    }
                    _isAnimationSkipButton = false;

                    if (_uniqueWindowManager.windowTable[1].TmpClose)
                    {
                        _sceneState = SceneState.CharaBreakThroughReward_Play;
                        Evlalin.Debug.Log("SceneState.BreakThrough_Wait -> SceneState.CharaBreakThroughReward_Play");
                    }
                    break;

                case SceneState.CharaBreakThroughReward_Play:
                    OpenWindowCharaBreakThroughReward();
                    _sceneState = SceneState.CharaBreakThroughReward_Wait;
                    Evlalin.Debug.Log("SceneState.CharaBreakThroughReward_Play -> SceneState.CharaBreakThroughReward_Wait");
                    break;

                // Goes on to restaurant experience once the reward window has closed.
                case SceneState.CharaBreakThroughReward_Wait:
                    if (_windowManager.IsCloseWindow())
                    {
                        _sceneState = SceneState.RestaurantExp_Play;
                        Evlalin.Debug.Log("SceneState.EventCheckNext -> SceneState.RestaurantExp_Play");
                    }
                    break;

                // Routes the current auto-skill entry to its window, or to the share step when the
                // entry brings no skill.
                case SceneState.Check_AutoSkillMode:
                    switch (_autoSkillMode)
                    {
                        case AutoSkillMode.NotGet:
                            Evlalin.Debug.Log("SceneState.Check_AutoSkillMode -> SceneState.ShareFood_Play");
                            _sceneState = SceneState.ShareFood_Play;
                            break;
                        case AutoSkillMode.Get:
                            Evlalin.Debug.Log("SceneState.Check_AutoSkillMode -> SceneState.GetSkill_Play");
                            _sceneState = SceneState.GetSkill_Play;
                            break;
                        case AutoSkillMode.LevelUp:
                            Evlalin.Debug.Log("SceneState.Check_AutoSkillMode -> SceneState.LevelUpSkill_Play");
                            _sceneState = SceneState.LevelUpSkill_Play;
                            break;
                        case AutoSkillMode.Select:
                            Evlalin.Debug.Log("SceneState.Check_AutoSkillMode -> SceneState.SelectSkill_Play");
                            _sceneState = SceneState.SelectSkill_Play;
                            break;
                    }
                    break;

                // The learn, power-up and select states open their window, advance with ++ and
                // start the auto-skill tutorial when it is loaded.
                case SceneState.GetSkill_Play:
                    OpenWindowLearningAutoSkill();
                    _sceneState++;
                    if (_isTutorialSecondary)
                    {
                        _componentTutorial.StartTutorial();
                    }
                    Evlalin.Debug.Log("SceneState.GetSkill_Play -> SceneState.GetSkill_Wait");
                    break;

                // After the window closes, UpdateReferGetAutoSkillInfo moves to the next entry or
                // on to sharing.
                case SceneState.GetSkill_Wait:
                    if (_windowManager.IsCloseWindow())
                    {
                        Evlalin.Debug.Log("SceneState.GetSkill_Wait -> SceneState.ShareFood_Play");
                        UpdateReferGetAutoSkillInfo();
                    }
                    break;

                case SceneState.LevelUpSkill_Play:
                    OpenWindowPowerUpAutoSkill();
                    _sceneState++;
                    Evlalin.Debug.Log("SceneState.LevelUpSkill_Play -> SceneState.LevelUpSkill_Wait");
                    if (_isTutorialSecondary)
                    {
                        _componentTutorial.StartTutorial();
                    }
                    break;

                case SceneState.LevelUpSkill_Wait:
                    if (_windowManager.IsCloseWindow())
                    {
                        Evlalin.Debug.Log("SceneState.LevelUpSkill_Wait -> SceneState.ShareFood_Play");
                        UpdateReferGetAutoSkillInfo();
                    }
                    break;

                case SceneState.SelectSkill_Play:
                    OpenWindowChangeAutoSkill();
                    _sceneState++;
                    Evlalin.Debug.Log("SceneState.SelectSkill_Play -> SceneState.SelectSkill_Wait");
                    if (_isTutorialSecondary)
                    {
                        _componentTutorial.StartTutorial();
                    }
                    break;

                // Needs both the closed window and the player's answer from CloseWindowCallback.
                case SceneState.SelectSkill_Wait:
                    if ((_windowManager.IsCloseWindow() && _isComplateSkillSelectCallback))
                    {
                        _isComplateSkillSelectCallback = false;

                        if (_isChangeSkill)
                        {
                            _sceneState = SceneState.ConfirmChangeSkill_Play;
                            Evlalin.Debug.Log("SceneState.SelectSkill_Wait -> SceneState.ConfirmChangeSkill_Play");
                        }
                        else
                        {
                            Evlalin.Debug.Log("SceneState.SelectSkill_Wait -> SceneState.ShareFood_Play");
                            UpdateReferGetAutoSkillInfo();
                        }
                    }
                    break;

                case SceneState.ConfirmChangeSkill_Play:
                    OpenWindowConfirmChangeAutoSkill();
                    _sceneState++;
                    Evlalin.Debug.Log("SceneState.ConfirmChangeSkill_Play -> SceneState.ConfirmChangeSkill_Wait");
                    break;

                // Continues once the update reply has arrived. A selected level above 0 shows a
                // power-up window; otherwise the scene goes directly to the share step.
                case SceneState.ConfirmChangeSkill_Wait:
                    if (_windowManager.IsCloseWindow() && _isComplateSkillSelectCallback)
                    {
                        MenuData.RestaurantInfo info = MenuData.GetRestaurantInfo();
                        if (info.selectGetAutoSkillLevel.value > 0)
                        {
                            Evlalin.Debug.Log("SceneState.ConfirmChangeSkill_Wait -> SceneState.LevelUpSkillForChange_Play");
                            _sceneState = SceneState.LevelUpSkillForChange_Play;
                        }
                        else
                        {
                            Evlalin.Debug.Log("SceneState.ConfirmChangeSkill_Wait -> SceneState.ShareFood_Play");
                            _sceneState = SceneState.ShareFood_Play;
                        }
                    }
                    break;

                // CloseWindowCallback jumps here while the first confirmation is still closing, so
                // the second window waits until that one has closed.
                case SceneState.ReConfirmChangeSkill_Play:
                    if (_windowManager.IsCloseWindow())
                    {
                        OpenWindowReConfirmChangeRareAutoSkill();
                        _sceneState++;
                    }
                    break;

                // Continues once the second confirmation has closed and the swap was accepted,
                // then follows the same level rule as ConfirmChangeSkill_Wait.
                case SceneState.ReConfirmChangeSkill_Wait:
                    if (_windowManager.IsCloseWindow() && _isConfirmChangeRareAutoSkill)
                    {
                        MenuData.RestaurantInfo info = MenuData.GetRestaurantInfo();
                        if (info.selectGetAutoSkillLevel.value > 0)
                        {
                            Evlalin.Debug.Log("SceneState.ReConfirmChangeSkill_Wait -> SceneState.LevelUpSkillForChange_Play");
                            _sceneState = SceneState.LevelUpSkillForChange_Play;
                        }
                        else
                        {
                            Evlalin.Debug.Log("SceneState.ReConfirmChangeSkill_Wait -> SceneState.ShareFood_Play");
                            _sceneState = SceneState.ShareFood_Play;
                        }
                    }
                    break;

                // The power-up window after a swap shows the selected skill from level 0.
                case SceneState.LevelUpSkillForChange_Play:
                    OpenWindowPowerUpAutoSkill(true);
                    _sceneState++;
                    Evlalin.Debug.Log("SceneState.LevelUpSkillForChange_Play -> SceneState.LevelUpSkillForChange_Wait");
                    break;

                case SceneState.LevelUpSkillForChange_Wait:
                    if (_windowManager.IsCloseWindow())
                    {
                        Evlalin.Debug.Log("SceneState.LevelUpSkillForChange_Wait -> SceneState.ShareFood_Play");
                        UpdateReferGetAutoSkillInfo();
                    }
                    break;

                // The player's own cooking offers sharing when the food table allows it, and
                // otherwise goes to restaurant experience. Other people's food goes to the event
                // chain if points rose, or else leaves.
                case SceneState.ShareFood_Play:
                    if (!_isOtherShareFood)
                    {
                        bool isShare = Table.FoodTable.IsEnableShare(_foodID);
                        if (isShare)
                        {
                            Evlalin.Debug.Log("SceneState.ShareFood_Play -> SceneState.ShareFood_Wait");
                            OpenWindowShareFood();
                            _sceneState++;
                        }
                        else
                        {
                            Evlalin.Debug.Log("SceneState.ShareFood_Play -> SceneState.RestaurantExp_Play");
                            _sceneState = SceneState.RestaurantExp_Play;
                        }
                    }
                    else
                    {
                        if (_eventData != null)
                        {
                            if (_listEventID.Count > 0 && _isAddEventPoint)
                            {
                                _sceneState = SceneState.EventPoint_Play;
                                Evlalin.Debug.Log("SceneState.ShareFood_Play -> SceneState.EventPoint_Play");
                            }
                            else
                            {
                                ChangeSceneRestaurantOtherScene();
                                Evlalin.Debug.Log("SceneState.ShareFood_Play -> SceneState.End");
                            }
                        }
                        else
                        {
                            ChangeSceneRestaurantOtherScene();
                            Evlalin.Debug.Log("SceneState.ShareFood_Play -> SceneState.End");
                        }
                    }
                    break;

                // Starts the base tutorial once the share window is open. Moves on when the window
                // has closed and the share step is marked done, and advances the tutorial one
                // step.
                case SceneState.ShareFood_Wait:
                    if (_windowManager.IsOpenWindow())
                    {
                        if (_isTutorial && !_isStartTutorial)
                        {
                            _componentTutorial.StartTutorial();
                            _isStartTutorial = true;
                        }
                    }

                    if (_windowManager.IsCloseWindow() && _isComplateOverwriteShareFood)
                    {
                        _sceneState++;
                        _isStartTutorial = false;
                        _componentTutorial.AdvanceStep();
                        Evlalin.Debug.Log("SceneState.ShareFood_Wait -> SceneState.RestaurantExp_Play");
                    }
                    break;

                // Restaurant experience is shown only below the last rank in the rank table, and
                // never for break-through meals. With 10 ranks, rank 9 shows it and rank 10 does
                // not.
                case SceneState.RestaurantExp_Play:
                    MenuData.RestaurantInfo restaurantInfo = MenuData.GetRestaurantInfo();
                    if (restaurantInfo.rank.value < Table.RestaurantRankTable.GetSize() && _experienceMode != ExperienceMode.BreakThrough)
                    {
                        Evlalin.Debug.Log("SceneState.RestaurantExp_Play -> SceneState.RestaurantExp_Wait");
                        OpenWindowRestaurantExp();
                        _sceneState++;
                    }
                    else
                    {
                        if (_eventData != null)
                        {
                            if (_listEventID.Count > 0 && _isAddEventPoint)
                            {
                                _sceneState = SceneState.EventPoint_Play;
                                Evlalin.Debug.Log("SceneState.RestaurantExp_Play -> SceneState.EventPoint_Play");
                            }
                            else
                            {
                                ChangeSceneRestaurantOtherScene();
                                Evlalin.Debug.Log("SceneState.RestaurantExp_Play -> SceneState.End");
                            }
                        }
                        else
                        {
                            ChangeSceneRestaurantOtherScene();
                            Evlalin.Debug.Log("SceneState.RestaurantExp_Play -> SceneState.End");
                        }
                    }
                    break;

                // Advances the tutorial once while the window is open, then leaves through the
                // event chain or the scene change when the window closes.
                case SceneState.RestaurantExp_Wait:
                    if (_windowManager.IsOpenWindow())
                    {
                        if (_isTutorial && !_isStartTutorial)
                        {
                            _componentTutorial.AdvanceStep();
                            _isStartTutorial = true;
                        }
                    }

                    if (_windowManager.IsCloseWindow())
                    {
                        if (_eventData != null)
                        {
                            if (_listEventID.Count > 0 && _isAddEventPoint)
                            {
                                _sceneState = SceneState.EventPoint_Play;
                                Evlalin.Debug.Log("SceneState.ShareFood_Wait -> SceneState.EventPoint_Play");
                            }
                            else
                            {
                                ChangeSceneRestaurantOtherScene();
                                Evlalin.Debug.Log("SceneState.ShareFood_Wait -> SceneState.End");
                            }
                        }
                        else
                        {
                            ChangeSceneRestaurantOtherScene();
                            Evlalin.Debug.Log("SceneState.ShareFood_Wait -> SceneState.End");
                        }
                    }
                    break;

                // For each queued event, the result window is shown first, then the reward window
                // if SetPoint returned rewards, then EventCheckNext.
                case SceneState.EventPoint_Play:
                    OpenWindowEventResult();
                    Evlalin.Debug.Log("SceneState.EventPoint_Play -> SceneState.EventPoint_Wait");
                    _sceneState = SceneState.EventPoint_Wait;
                    break;

                case SceneState.EventPoint_Wait:
                    if (_windowManager.IsCloseWindow())
                    {
                        if (_rewardInfo[_listEventID[_referEventDataIndex]].Count > 0)
                        {
                            Evlalin.Debug.Log("SceneState.EventPoint_Wait -> SceneState.EventReward_Play");
                            _sceneState = SceneState.EventReward_Play;
                        }
                        else
                        {
                            Evlalin.Debug.Log("SceneState.EventPoint_Wait -> SceneState.EventCheckNext");
                            _sceneState = SceneState.EventCheckNext;
                        }
                    }
                    break;

                case SceneState.EventReward_Play:
                    OpenWindowEventReward();
                    Evlalin.Debug.Log("SceneState.EventReward_Play -> SceneState.EventReward_Wait");
                    _sceneState = SceneState.EventReward_Wait;
                    break;

                case SceneState.EventReward_Wait:
                    if (_windowManager.IsCloseWindow())
                    {
                        Evlalin.Debug.Log("SceneState.EventReward_Wait -> SceneState.EventCheckNext");
                        _sceneState = SceneState.EventCheckNext;
                    }
                    break;

                // Moves to the next queued event; after the last one, the scene changes.
                case SceneState.EventCheckNext:
                    if (++_referEventDataIndex < _listEventID.Count)
                    {
                        _sceneState = SceneState.EventPoint_Play;
                        Evlalin.Debug.Log("SceneState.EventCheckNext -> SceneState.EventPoint_Play");
                    }
                    else
                    {
                        ChangeSceneRestaurantOtherScene();
                        Evlalin.Debug.Log("SceneState.EventCheckNext -> SceneState.End");
                    }
                    break;

                case SceneState.End:
                    break;
            }
        }

        /// <summary>
        /// Destroys the animation groups and the particle systems with their materials when the
        /// scene object goes away.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _animationManager.DestroyAll();

            for (int i = 0; i < _particleInfo.Length; i++)
            {
                _particleInfo[i].Destroy();
            }
        }

        /// <summary>
        /// Minimal open and close tracker for the scene's own animated windows. Its Update must be
        /// called every frame so that the states move from Opening and Closing to their completed
        /// values.
        /// </summary>
        [System.Serializable]
        private struct SceneUniqueWindowManager
        {
            /// <summary>
            /// Opening and Closing only end in Window.Update, based on the animator's normalized
            /// time or the root being inactive.
            /// </summary>
            public enum State
            {
                Polling,
                Opening,
                ComplateOpen,
                Closing,
                ComplateClose,
            }

            [System.Serializable]
            public struct Window
            {
                private State state;

                public GameObject rootObject;

                public Animator animator;

                public string nameOpenAnime;

                public string nameCloseAnime;

                public string nameHideAnime;

                public bool TmpClose { get; set; }

                /// <summary>
                /// Resets the state and TmpClose. Windows with a hide clip are activated and play
                /// that clip so that they start hidden.
                /// </summary>
                public void Initialize()
                {
                    this.state = State.Polling;
                    this.TmpClose = false;
                    if (nameHideAnime.Length > 0)
                    {
                        rootObject.SetActive(true);
                        animator.Play(nameHideAnime);
                    }
                }

                /// <summary>
                /// Activates the root, plays the open clip and clears TmpClose, so a close request
                /// from an earlier opening is forgotten.
                /// </summary>
                public void OpenWindow()
                {
                    this.rootObject.SetActive(true);
                    this.animator.Play(nameOpenAnime);
                    this.state = State.Opening;
                    this.TmpClose = false;
                }

                /// <summary>
                /// With a close clip set, only the clip is played and the state is left unchanged.
                /// Without one, the window is hidden at once and marked Closing with TmpClose set;
                /// the next Update then completes the close because the root is inactive.
                /// </summary>
                public void CloseWindow()
                {
                    if (this.nameCloseAnime != string.Empty)
                    {
                        this.animator.Play(nameCloseAnime);
                    }
                    else
                    {
                        this.state = State.Closing;
                        this.TmpClose = true;
                        this.rootObject.SetActive(false);
                    }
                }

                public bool IsOpen()
                {
                    return this.state == State.ComplateOpen;
                }

                public bool IsClose()
                {
                    return this.state == State.ComplateClose;
                }

                /// <summary>
                /// Checks layer 0 of the animator. A normalized time of 1 or more means the clip
                /// has played through once.
                /// </summary>
                public void Update()
                {
                    switch (this.state)
                    {
                        case State.Opening:
                            if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1d)
                            {
                                this.state = State.ComplateOpen;
                            }
                            break;
                        case State.Closing:
                            if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1d
                             || !this.rootObject.activeSelf)
                            {
                                this.rootObject.SetActive(false);
                                this.state = State.ComplateClose;
                            }
                            break;
                    }
                }
            }

            public Window[] windowTable;

            public void Initialize()
            {
                for (int i = 0; i < this.windowTable.Length; i++)
                {
                    this.windowTable[i].Initialize();
                }
            }

            public void Update()
            {
                for (int i = 0; i < this.windowTable.Length; i++)
                {
                    this.windowTable[i].Update();
                }
            }

            public void OpenWindow(int index)
            {
                this.windowTable[index].OpenWindow();
            }

            public void CloseWindow(int index)
            {
                this.windowTable[index].CloseWindow();
            }

            public bool IsOpenWindow(int index)
            {
                return this.windowTable[index].IsOpen();
            }

            public bool IsCloseWindow(int index)
            {
                return this.windowTable[index].IsClose();
            }
        }

        /// <summary>
        /// Groups the particle systems under one root object so they can be started by switching
        /// the root on, and checked, stopped or destroyed together.
        /// </summary>
        [System.Serializable]
        private struct ParticleInfo
        {
            public GameObject root;
            public ParticleSystem[] particle;

            /// <summary>
            /// True when no system in the group is playing; an empty group counts as ended.
            /// </summary>
            public bool IsEndAll()
            {
                foreach (var x in this.particle)
                {
                    if (x.isPlaying)
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Stops each system together with its children and deactivates its object. The root is
            /// left active.
            /// </summary>
            public void Stop()
            {
                for (int i = 0; i < particle.Length; i++)
                {
                    particle[i].Stop(true);
                    particle[i].gameObject.SetActive(false);
                }
            }

            /// <summary>
            /// Destroys each renderer's materials and then the ParticleSystem component itself;
            /// null entries are skipped.
            /// </summary>
            public void Destroy()
            {
                for (int i = 0; i < particle.Length; i++)
                {
                    if (particle[i] != null)
                    {
                        Renderer r = particle[i].GetComponent<Renderer>();
                        if (r != null)
                        {
                            for (int j = 0; j < r.materials.Length; j++)
                            {
                                GameObject.DestroyImmediate(r.materials[j]);
                            }
                        }
                        GameObject.DestroyImmediate(particle[i]);
                    }
                }
            }

            /// <summary>
            /// Playback time of the first system only; Eat_Wait uses it to time the dish swap.
            /// </summary>
            public float GetPlaybackTime()
            {
                return particle[0].time;
            }
        }

        /// <summary>
        /// Sound choice for the cutlery entry, as returned by CutleryInfo.SetCutlery.
        /// </summary>
        private enum CutlerySeType
        {
            None,
            Metal,
            Wood,
            Max,
        }

        /// <summary>
        /// Three cutlery slots, each with one or more sprites and a shadow, filled from the IDs the
        /// food table returns for a food.
        /// </summary>
        [System.Serializable]
        private struct CutleryInfo
        {
            [System.Serializable]
            public struct Cutlery
            {
                public UISprite[] sprite;

                public UISprite spriteShadow;
            }

            public Cutlery[] cutleryTable;

            public void SetActive(bool active)
            {
                foreach (var x in this.cutleryTable)
                {
                    foreach (var s in x.sprite)
                    {
                        s.gameObject.SetActive(active);
                    }
                    x.spriteShadow.gameObject.SetActive(active);
                }
            }

            /// <summary>
            /// Fills each of the three slots from its ID and works out the entry sound from the IDs
            /// seen. Any slot holding 4100008 gives Wood; otherwise any non-zero ID gives Metal;
            /// three zeros give None. For example, the IDs {5, 0, 0} give Metal.
            /// </summary>
            public CutlerySeType SetCutlery(UIAtlas atlas, uint[] cutleryIDTable)
            {
                bool normalCutlery = false;
                bool overCutlery = false;

                for (int i = 0; i < 3; i++)
                {
                    switch (cutleryIDTable[i])
                    {
                        // ID 0 hides the slot's sprites and shadow.
                        case 0:
                            {
                                foreach (var x in this.cutleryTable[i].sprite)
                                {
                                    x.gameObject.SetActive(false);
                                }
                                this.cutleryTable[i].spriteShadow.gameObject.SetActive(false);
                            }
                            break;
                        // This ID fills three sprites with the suffixes _00, _01 and _02, so this
                        // slot needs at least three sprites.
                        case 4100008:
                            {
                                foreach (var x in this.cutleryTable[i].sprite)
                                {
                                    x.gameObject.SetActive(true);
                                }
                                this.cutleryTable[i].sprite[0].atlas = atlas;
                                this.cutleryTable[i].sprite[1].atlas = atlas;
                                this.cutleryTable[i].sprite[2].atlas = atlas;
                                this.cutleryTable[i].sprite[0].spriteName = Table.ConvertID.ToString(cutleryIDTable[i]) + "_00";
                                this.cutleryTable[i].sprite[1].spriteName = Table.ConvertID.ToString(cutleryIDTable[i]) + "_01";
                                this.cutleryTable[i].sprite[2].spriteName = Table.ConvertID.ToString(cutleryIDTable[i]) + "_02";
                                normalCutlery = true;
                                overCutlery = true;
                            }
                            break;
                        // Any other ID sets only the first sprite and does not change which
                        // objects are active.
                        default:
                            this.cutleryTable[i].sprite[0].atlas = atlas;
                            this.cutleryTable[i].sprite[0].spriteName = Table.ConvertID.ToString(cutleryIDTable[i]);
                            normalCutlery = true;
                            break;
                    }
                }
                if (normalCutlery)
                {
                    if (overCutlery)
                    {
                        return CutlerySeType.Wood;
                    }
                    return CutlerySeType.Metal;
                }
                return CutlerySeType.None;
            }
        }

        /// <summary>
        /// Skip and OK buttons. Input is switched for both together, while visibility is switched
        /// per button.
        /// </summary>
        [System.Serializable]
        private struct SceneButtonInfo
        {
            [System.Serializable]
            public struct Button
            {
                public GameObject rootObject;

                public UISprite sprite;

                public BoxCollider collider;

                public UIButton componentButton;

                public void SetActive(bool active)
                {
                    this.rootObject.SetActive(active);
                }

                /// <summary>
                /// Enabling also resets the sprite to opaque white; disabling leaves the colour as
                /// it is.
                /// </summary>
                public void SetEnableControl(bool enable)
                {
                    this.componentButton.enabled = enable;
                    this.collider.enabled = enable;
                    if (enable)
                    {
                        this.sprite.color = new Color(1, 1, 1, 1);
                    }
                }
            }

            public Button[] buttonTable;

            /// <summary>
            /// Hides the skip button and shows the OK button in its place.
            /// </summary>
            public void ChangeButton()
            {
                this.buttonTable[0].SetActive(false);
                this.buttonTable[1].SetActive(true);
            }

            public void HideSkipButtonForLevelUp()
            {
                this.buttonTable[0].SetActive(false);
            }

            public void VisibleOKButtonForLevelUp()
            {
                this.buttonTable[1].SetActive(true);
            }

            /// <summary>
            /// The scene starts with the skip button active and the OK button inactive.
            /// </summary>
            public void Initialize()
            {
                this.buttonTable[0].SetEnableControl(true);
                this.buttonTable[1].SetEnableControl(false);
            }

            public void SetEnableControl(bool enable)
            {
                foreach (var x in this.buttonTable)
                {
                    x.SetEnableControl(enable);
                }
            }
        }

        /// <summary>
        /// Values 0 to 10 are both the window index passed to ShowWindow and the slot in
        /// _windowObjectTable; None is only the initial value.
        /// </summary>
        private enum WindowType
        {
            None = -1,
            ConfirmChangeAutoSkill,
            GetAutoSkill,
            PowerUpAutoSKill,
            SelectAutoSkill,
            RestaurantExp,
            ShareFood,
            ShareFoodOverWrite,
            EventResult,
            EventReward,
            CharaBreakThoughReward,
            Common,
            Max,
        }

        /** ********************************************
        /* 表示モード */
        /** *********************************************/
        private enum ExperienceMode
        {
            /** 経験値 */
            None,

            /** レベルアップ */
            LevelUp,

            /** 限界突破 */
            BreakThrough,

            /// <summary>
            /// Values 0 to 2 also index _spriteTopBandTable. Max is the value held until Start sets
            /// the mode.
            /// </summary>
            Max, // 最大値.
        }


        /** ********************************************
        /* オートスキルモード */
        /** *********************************************/
        private enum AutoSkillMode
        {
            /** 新規スキル習得なし */
            NotGet,

            /** 新規スキル習得あり */
            Get,

            /** スキル強化あり */
            LevelUp,

            /** スキル付け替え */
            Select,

            /// <summary>
            /// Max is the value held until Start sets the mode.
            /// </summary>
            Max, // 最大値.
        }

        /// <summary>
        /// The order is part of the logic. Many states advance with ++, and TouchBgCallback accepts
        /// touches only for states up to Eat_Wait, except Polling.
        /// </summary>
        private enum SceneState
        {
            /** 生成 */
            Boot,

            /** チュートリアル読み込み */
            LoadTutorial,

            /** データ受信待ち */
            WaitDataReceive,

            /** イベントポイント受信待ち */
            WaitGetEventPoint,

            /** フェードイン待ち */
            WaitFadeIn,

            /** 待機 */
            Polling,

            /** 料理移動演出開始 */
            FoodIn_Play,

            /** 料理移動演出中 */
            FoodIn_Wait,

            /** 食べる演出開始 */
            Eat_Play,

            /** 食べる演出中 */
            Eat_Wait,

            /** 栄養成分を足す演出開始 */
            AddNutrient_Play,

            /** 栄養成分を足す演出中 */
            AddNutrient_Wait,

            /** 限界突破状態の確認 */
            Check_ExperienceMode,

            /** キャラクターレベルアップ演出開始 */
            LevelUpChara_Play,

            /** キャラクターレベルアップ演出開始 */
            LevelUpChara_PlayStart,

            /** キャラクターレベルアップ演出中 */
            LevelUpChara_Wait,

            /** 限界突破演出開始 */
            BreakThrough_Play,

            /** 限界突破演出開始 */
            BreakThrough_PlayStart,

            /** 限界突破演出中 */
            BreakThrough_Wait,

            /** キャラクター限界突破報酬演出開始 */
            CharaBreakThroughReward_Play,

            /** キャラクター限界突破演出中 */
            CharaBreakThroughReward_Wait,

            /** オートスキル状態の確認 */
            Check_AutoSkillMode,

            /** オートスキル習得演出開始 */
            GetSkill_Play,

            /** オートスキル習得演出中 */
            GetSkill_Wait,

            /** オートスキル強化演出開始 */
            LevelUpSkill_Play,

            /** オートスキル強化演出中 */
            LevelUpSkill_Wait,

            /** オートスキル付け替え演出開始 */
            SelectSkill_Play,

            /** オートスキル付け替え演出中 */
            SelectSkill_Wait,

            /** オートスキル付け替え再確認演出開始 */
            ConfirmChangeSkill_Play,

            /** オートスキル付け替え再確認演出中 */
            ConfirmChangeSkill_Wait,

            /** 再度オートスキル付け替え確認演出開始 */
            ReConfirmChangeSkill_Play,

            /** 再度オートスキル付け替え確認演出中 */
            ReConfirmChangeSkill_Wait,

            /** オートスキル強化演出(付け替え用)開始. */
            LevelUpSkillForChange_Play,

            /** オートスキル強化演出(付け替え用)中 */
            LevelUpSkillForChange_Wait,

            /** 料理共有演出開始 */
            ShareFood_Play,

            /** 料理共有演出中 */
            ShareFood_Wait,

            /** レストラン経験値確認演出開始 */
            RestaurantExp_Play,

            /** レストラン経験値確認演出中 */
            RestaurantExp_Wait,

            /** イベントポイント結果表示演出開始 */
            EventPoint_Play,

            /** イベントポイント結果表示演出中 */
            EventPoint_Wait,

            /** イベント報酬演出開始 */
            EventReward_Play,

            /** イベント報酬演出中 */
            EventReward_Wait,

            /** 次のイベントチェック */
            EventCheckNext,

            SendData_Start, // 情報送信開始.
            SendData_Wait, // 情報送信中.

            /** シーン遷移中 */
            End,

            Max, // 最大値.
        }

        /// <summary>
        /// Icon, rarity and level labels for the eating character. Start fills them once, and
        /// Eat_Wait hides objectRoot.
        /// </summary>
        [System.Serializable]
        private struct CharaIconInfo
        {
            public GameObject objectRoot;
            public IconChara componentIconChara;
            public CharaRarityStar componentRarityStar;
            public UILabel labelLevel;
            public UILabel labelLevelMax;
        }
    }
}
