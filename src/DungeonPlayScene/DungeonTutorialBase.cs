/*
 * Runs a tutorial written as an array of TutorialData steps, each built by a static factory, and
 * executes it step by step from UpdateCore. Within one call, steps are executed and the cursor is
 * advanced in a loop. The loop stops when a step blocks, leaving the cursor on it to be retried on
 * the next call, or when a step ends the pass after advancing, so the next step waits for the next
 * call. Steps act on tutorial objects through dictionaries, filled in the constructor, that map
 * ObjectType values to per-object methods; types without an entry are logged and skipped. Moving
 * the cursor through ChangeProcess repositions objects and calls AdvanceStep whenever a step's
 * inSceneNumber differs from the previous step's. SkipProcess and JumpLabel move the cursor from
 * outside the loop and run UpdateCore at once.
 */
namespace DungeonPlayScene
{
    public abstract class DungeonTutorialBase : Game.TutorialRoot
    {
        /// <summary>
        /// One immutable tutorial step; the constructor is private, so instances come only from the
        /// static factories, and fields a factory does not set keep the defaults below.
        /// </summary>
        public class TutorialData
        {
            public enum ActionType
            {
                SetMaxStep,     //!< 最大干支を設定する
                SetStep,        //!< 干支の現在値を変更する
                PlayStepupAnime,//!< 干支のステップアップアニメを再生する
                FadeIn,         //!< フェードイン(非表示→表示)
                FadeOut,        //!< フェードアウト(表示→非表示)
                SetVisible,     //!< 表示を変更する
                SetPosition,    //!< 位置を変更する
                SetType,        //!< タイプを変更する
                SetText,        //!< テキストを変更する
                ShowWindow,     //!< 可変ビューを開く
                WaitAnime,      //!< アニメーション再生を待つ
                WaitTouch,      //!< タッチを待つ
                WaitWindow,     //!< 可変ビューが開いているのを待つ
                Wait,           //!< 次のステップへ進めるのを待つ
                Callback,       //!< コールバック
                Label,          //!< ラベルの設定
                JumpLabel,      //!< 指定したラベルへジャンプ
                Max
            }
            /// <summary>
            /// When a factory passes no objectTypes, params supplies an empty array, so the foreach
            /// loops in UpdateCore run zero times instead of meeting null.
            /// </summary>
            private TutorialData(ActionType actionType, uint inSceneNumber, params ObjectType[] objectTypes)
            {
                this.actionType = actionType;
                this.inSceneNumber = inSceneNumber;
                this.objectTypes = objectTypes;

                this.step = 0;
                this.type = 0;
                // visible defaults to true, and labelName stays null unless Label or JumpLabel
                // sets it.
                this.visible = true;
                this.positionType = 0;
                this.textID = 0;
                this.callback = null;
            }
            /// <summary>
            /// Step value for SetMaxStep (the maximum) and SetStep (the current value).
            /// </summary>
            public int step { get; private set; }
            public ActionType actionType { get; private set; }
            /// <summary>
            /// Groups steps into screens; a change between consecutive steps triggers repositioning
            /// in ChangeProcess.
            /// </summary>
            public uint inSceneNumber { get; private set; }
            public ObjectType[] objectTypes { get; private set; }
            /// <summary>
            /// Raw value that UpdateCore casts to SolcheEmotionType or MaskHoleType, depending on
            /// the target object.
            /// </summary>
            public int type { get; private set; }
            public bool visible { get; private set; }
            /// <summary>
            /// Raw value cast to SolchePositionType when applied.
            /// </summary>
            public int positionType { get; private set; }
            public uint textID { get; private set; }
            /// <summary>
            /// Invoked by UpdateCore with GetMode() and GetStep(); when it is null, the Callback
            /// step does nothing and is passed at once.
            /// </summary>
            public AdvancedStepCallback callback { get; private set; }
            public string labelName { get; private set; }
            public static TutorialData SetMaxStep(uint inSceneNumber, int maxStep)
            {
                TutorialData tutorialData = new TutorialData(ActionType.SetMaxStep, inSceneNumber)
                {
                    step = maxStep
                };

                return tutorialData;
            }
            public static TutorialData SetStep(uint inSceneNumber, int step, uint textID)
            {
                TutorialData tutorialData = new TutorialData(ActionType.SetStep, inSceneNumber)
                {
                    step = step,
                    textID = textID
                };

                return tutorialData;
            }
            public static TutorialData PlayStepupAnime(uint inSceneNumber)
            {
                TutorialData tutorialData = new TutorialData(ActionType.PlayStepupAnime, inSceneNumber);

                return tutorialData;
            }
            public static TutorialData FadeIn(uint inSceneNumber, params ObjectType[] objectTypes)
            {
                TutorialData tutorialData = new TutorialData(ActionType.FadeIn, inSceneNumber, objectTypes);

                return tutorialData;
            }
            public static TutorialData FadeOut(uint inSceneNumber, params ObjectType[] objectTypes)
            {
                TutorialData tutorialData = new TutorialData(ActionType.FadeOut, inSceneNumber, objectTypes);

                return tutorialData;
            }
            /// <summary>
            /// type is an int, so one factory serves both Solche emotions and mask hole shapes.
            /// </summary>
            public static TutorialData SetType(uint inSceneNumber, int type, params ObjectType[] objectTypes)
            {
                TutorialData tutorialData = new TutorialData(ActionType.SetType, inSceneNumber, objectTypes)
                {
                    type = type
                };

                return tutorialData;
            }
            /// <summary>
            /// Only RedFrame and SkipButton have visibility handlers; other types are logged and
            /// ignored.
            /// </summary>
            public static TutorialData SetVisible(uint inSceneNumber, bool visible, params ObjectType[] objectTypes)
            {
                TutorialData tutorialData = new TutorialData(ActionType.SetVisible, inSceneNumber, objectTypes)
                {
                    visible = visible
                };

                return tutorialData;
            }
            /// <summary>
            /// Positioning is handled only for Solche.
            /// </summary>
            public static TutorialData SetPositionType(uint inSceneNumber, int positionType, params ObjectType[] objectTypes)
            {
                TutorialData tutorialData = new TutorialData(ActionType.SetPosition, inSceneNumber, objectTypes)
                {
                    positionType = positionType
                };

                return tutorialData;
            }
            /// <summary>
            /// Only Solche has a text handler.
            /// </summary>
            public static TutorialData SetText(uint inSceneNumber, uint textID, params ObjectType[] objectTypes)
            {
                TutorialData tutorialData = new TutorialData(ActionType.SetText, inSceneNumber, objectTypes)
                {
                    textID = textID
                };

                return tutorialData;
            }
            public static TutorialData ShowWindow(uint inSceneNumber)
            {
                TutorialData tutorialData = new TutorialData(ActionType.ShowWindow, inSceneNumber);

                return tutorialData;
            }
            /// <summary>
            /// The step holds while any listed object reports playing; listed types without an
            /// IsPlaying handler count as not playing.
            /// </summary>
            public static TutorialData WaitAnime(uint inSceneNumber, params ObjectType[] objectTypes)
            {
                TutorialData tutorialData = new TutorialData(ActionType.WaitAnime, inSceneNumber, objectTypes);

                return tutorialData;
            }
            /// <summary>
            /// Blocks until IsTouched is true, then advances and ends the pass.
            /// </summary>
            public static TutorialData WaitTouch(uint inSceneNumber)
            {
                TutorialData tutorialData = new TutorialData(ActionType.WaitTouch, inSceneNumber);

                return tutorialData;
            }
            /// <summary>
            /// Blocks while WindowIsActive is true, then advances and ends the pass.
            /// </summary>
            public static TutorialData WaitWindow(uint inSceneNumber)
            {
                TutorialData tutorialData = new TutorialData(ActionType.WaitWindow, inSceneNumber);

                return tutorialData;
            }
            /// <summary>
            /// Never advances by itself; only SkipProcess or JumpLabel moves past it.
            /// </summary>
            public static TutorialData Wait(uint inSceneNumber)
            {
                TutorialData tutorialData = new TutorialData(ActionType.Wait, inSceneNumber);

                return tutorialData;
            }
            /// <summary>
            /// Runs the callback once, then advances and ends the pass, so the next step waits for
            /// the next update.
            /// </summary>
            public static TutorialData Callback(uint inSceneNumber, AdvancedStepCallback callback)
            {
                TutorialData tutorialData = new TutorialData(ActionType.Callback, inSceneNumber)
                {
                    callback = callback
                };

                return tutorialData;
            }
            /// <summary>
            /// Marks a jump target; executing it does nothing but advance.
            /// </summary>
            public static TutorialData Label(uint inSceneNumber, string labelName)
            {
                TutorialData tutorialData = new TutorialData(ActionType.Label, inSceneNumber)
                {
                    labelName = labelName
                };

                return tutorialData;
            }
            /// <summary>
            /// Moves the cursor to the first Label with the same name, and the loop's normal
            /// advance then lands on the step after that label; an unknown name leaves the cursor
            /// in place, so the step is passed like a no-op.
            /// </summary>
            public static TutorialData JumpLabel(uint inSceneNumber, string labelName)
            {
                TutorialData tutorialData = new TutorialData(ActionType.JumpLabel, inSceneNumber)
                {
                    labelName = labelName
                };

                return tutorialData;
            }
        }
        /// <summary>
        /// The script and its cursor; a cursor equal to the array length means the tutorial has
        /// finished, and UpdateCore then returns immediately.
        /// </summary>
        private TutorialData[] _tutorialDatas = null;
        private int _processIndex = 0;

        private delegate void FadeInFunc();
        private delegate void FadeOutFunc();
        protected delegate bool IsPlayingFunc();
        protected delegate void SetTextFunc(uint textID);
        private delegate void SetVisibleFunc(bool visible);

        public enum ObjectType
        {
            Solche,
            Mask,
            MaskHole,
            RedFrame,
            Finger,
            TouchMark,
            SkipButton,
        }

        /// <summary>
        /// Dispatch tables from object type to handler, filled once in the constructor; a missing
        /// key is how an action detects an unsupported object.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<ObjectType, FadeInFunc> fadeInFuncs = new System.Collections.Generic.Dictionary<ObjectType, FadeInFunc>();
        private readonly System.Collections.Generic.Dictionary<ObjectType, FadeOutFunc> fadeOutFuncs = new System.Collections.Generic.Dictionary<ObjectType, FadeOutFunc>();
        private readonly System.Collections.Generic.Dictionary<ObjectType, SetVisibleFunc> setVisibleFuncs = new System.Collections.Generic.Dictionary<ObjectType, SetVisibleFunc>();
        private readonly System.Collections.Generic.Dictionary<ObjectType, SetTextFunc> setTextFuncs = new System.Collections.Generic.Dictionary<ObjectType, SetTextFunc>();
        private readonly System.Collections.Generic.Dictionary<ObjectType, IsPlayingFunc> isPlayingFuncs = new System.Collections.Generic.Dictionary<ObjectType, IsPlayingFunc>();

        /// <summary>
        /// Registers handlers per action: fades and animation checks for Solche, Mask, RedFrame,
        /// Finger and TouchMark, visibility for RedFrame and SkipButton, and text for Solche;
        /// MaskHole appears in none of these tables.
        /// </summary>
        public DungeonTutorialBase()
        {
            fadeInFuncs.Add(ObjectType.Solche, FadeInSolche);
            fadeInFuncs.Add(ObjectType.Mask, FadeInMask);
            fadeInFuncs.Add(ObjectType.RedFrame, FadeInRedFrame);
            fadeInFuncs.Add(ObjectType.Finger, FadeInFinger);
            fadeInFuncs.Add(ObjectType.TouchMark, FadeInTouchMark);

            fadeOutFuncs.Add(ObjectType.Solche, FadeOutSolche);
            fadeOutFuncs.Add(ObjectType.Mask, FadeOutMask);
            fadeOutFuncs.Add(ObjectType.RedFrame, FadeOutRedFrame);
            fadeOutFuncs.Add(ObjectType.Finger, FadeOutFinger);
            fadeOutFuncs.Add(ObjectType.TouchMark, FadeOutTouchMark);

            setVisibleFuncs.Add(ObjectType.RedFrame, SetRedFrameOutsideColliderActive);
            setVisibleFuncs.Add(ObjectType.SkipButton, SetSkipButtonActive);

            setTextFuncs.Add(ObjectType.Solche, SetSolcheText);

            isPlayingFuncs.Add(ObjectType.Solche, IsPlayingSolche);
            isPlayingFuncs.Add(ObjectType.Mask, IsPlayingMask);
            isPlayingFuncs.Add(ObjectType.RedFrame, IsPlayingRedFrame);
            isPlayingFuncs.Add(ObjectType.Finger, IsPlayingFinger);
            isPlayingFuncs.Add(ObjectType.TouchMark, IsPlayingTouchMark);
        }

        /// <summary>
        /// Resets the cursor to the first step, calls the base StartTutorial, and places objects
        /// for that step's inSceneNumber, so the array must hold at least one step.
        /// </summary>
        protected void StartTutorial(TutorialData[] tutorialDatas)
        {
            _processIndex = 0;
            _tutorialDatas = tutorialDatas;
            StartTutorial();
            SetObjectsPosition(_tutorialDatas[_processIndex].inSceneNumber);
        }

        /// <summary>
        /// Interprets steps from the cursor on each update. bLoop false means the current step
        /// blocks and stays current; bClear false means the step completed but the pass ends after
        /// advancing.
        /// </summary>
        protected override void UpdateCore()
        {
            if (_tutorialDatas == null)
            {
                return;
            }

            if (_processIndex >= _tutorialDatas.Length)
            {
                return;
            }

            bool bLoop = true;
            bool bClear = true;
            // For example, with SetText, FadeIn, WaitTouch: the first pass runs SetText, advances,
            // runs FadeIn, advances and stops. Later passes stay on WaitTouch until a touch, then
            // advance and stop, leaving the following step for the next update.
            while (bLoop && bClear)
            {
                TutorialData tutorialData = _tutorialDatas[_processIndex];
                switch (tutorialData.actionType)
                {
                    // SetMaxStep, SetStep and PlayStepupAnime, like SetVisible, SetPosition,
                    // SetType, SetText and JumpLabel, leave both flags set, so the loop continues
                    // with the next step in the same pass.
                    case TutorialData.ActionType.SetMaxStep:
                        {
                            SetSolcheSmallStepMax(tutorialData.step);
                            break;
                        }
                    case TutorialData.ActionType.SetStep:
                        {
                            SetSolcheSmallStep(tutorialData.step, tutorialData.textID);
                            break;
                        }
                    case TutorialData.ActionType.PlayStepupAnime:
                        {
                            PlaySolcheSmallStepAnimation();
                            break;
                        }
                    case TutorialData.ActionType.FadeIn:
                        {
                            FadeInFunc func;
                            foreach (ObjectType objectType in tutorialData.objectTypes)
                            {
                                if (fadeInFuncs.TryGetValue(objectType, out func))
                                {
                                    func();
                                }
                                else
                                {
                                    Evlalin.Debug.Log("DungeonTutorialBase.UpdateCore unsupport function type.:" + tutorialData.actionType + ", " + objectType);
                                }
                            }
                            // Fades are started, not awaited; ending the pass lets them begin
                            // before later steps run, and a following WaitAnime can wait for them.
                            bClear = false;
                            break;
                        }
                    case TutorialData.ActionType.FadeOut:
                        {
                            FadeOutFunc func;
                            foreach (ObjectType objectType in tutorialData.objectTypes)
                            {
                                if (fadeOutFuncs.TryGetValue(objectType, out func))
                                {
                                    func();
                                }
                                else
                                {
                                    Evlalin.Debug.Log("DungeonTutorialBase.UpdateCore unsupport function type.:" + tutorialData.actionType + ", " + objectType);
                                }
                            }
                            bClear = false;
                            break;
                        }
                    case TutorialData.ActionType.SetVisible:
                        {
                            SetVisibleFunc func;
                            foreach (ObjectType objectType in tutorialData.objectTypes)
                            {
                                if (setVisibleFuncs.TryGetValue(objectType, out func))
                                {
                                    func(tutorialData.visible);
                                }
                                else
                                {
                                    Evlalin.Debug.Log("DungeonTutorialBase.UpdateCore unsupport function type.:" + tutorialData.actionType + ", " + objectType);
                                }
                            }
                            break;
                        }
                    case TutorialData.ActionType.SetPosition:
                        {
                            foreach (ObjectType objectType in tutorialData.objectTypes)
                            {
                                switch (objectType)
                                {
                                    case ObjectType.Solche:
                                        {
                                            SetSolchePositionType((SolchePositionType)tutorialData.positionType);
                                            break;
                                        }
                                    default:
                                        {
                                            Evlalin.Debug.Log("DungeonTutorialBase.UpdateCore unsupport function type.:" + tutorialData.actionType + ", " + objectType);
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    case TutorialData.ActionType.SetType:
                        {
                            foreach (ObjectType objectType in tutorialData.objectTypes)
                            {
                                switch (objectType)
                                {
                                    case ObjectType.Solche:
                                        {
                                            SetSolcheEmotionType((SolcheEmotionType)tutorialData.type);
                                            break;
                                        }
                                    case ObjectType.MaskHole:
                                        {
                                            SetMaskHoleType((MaskHoleType)tutorialData.type);
                                            break;
                                        }
                                    default:
                                        {
                                            Evlalin.Debug.Log("DungeonTutorialBase.UpdateCore unsupport function type.:" + tutorialData.actionType + ", " + objectType);
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    case TutorialData.ActionType.SetText:
                        {
                            SetTextFunc func;
                            foreach (ObjectType objectType in tutorialData.objectTypes)
                            {
                                if (setTextFuncs.TryGetValue(objectType, out func))
                                {
                                    func(tutorialData.textID);
                                }
                                else
                                {
                                    Evlalin.Debug.Log("DungeonTutorialBase.UpdateCore unsupport function type.:" + tutorialData.actionType + ", " + objectType);
                                }
                            }
                            break;
                        }
                    case TutorialData.ActionType.ShowWindow:
                        {
                            // Ending the pass after opening the window means the next step, such
                            // as WaitWindow, runs no earlier than the next UpdateCore call.
                            ShowWindow(tutorialData.inSceneNumber);
                            bClear = false;
                            break;
                        }
                    case TutorialData.ActionType.WaitAnime:
                        {
                            bool bPlaying = false;
                            IsPlayingFunc func;
                            foreach (ObjectType objectType in tutorialData.objectTypes)
                            {
                                if (isPlayingFuncs.TryGetValue(objectType, out func))
                                {
                                    // Checking stops at the first object that is still playing.
                                    if (func())
                                    {
                                        bPlaying = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    Evlalin.Debug.Log("DungeonTutorialBase.UpdateCore unsupport function type.:" + tutorialData.actionType + ", " + objectType);
                                }
                            }
                            // Blocking leaves the cursor on this step so the check repeats on the
                            // next update; an empty or wholly unsupported object list passes
                            // immediately.
                            if (bPlaying)
                            {
                                bLoop = false;
                            }
                            break;
                        }
                    case TutorialData.ActionType.WaitTouch:
                        {
                            // Without a touch the step stays current; a touch advances past it and
                            // ends the pass.
                            if (!IsTouched())
                            {
                                bLoop = false;
                            }
                            bClear = false;
                            break;
                        }
                    case TutorialData.ActionType.WaitWindow:
                        {
                            // An open window keeps the step current; once it closes, the step is
                            // passed and the pass ends.
                            if (WindowIsActive())
                            {
                                bLoop = false;
                            }
                            bClear = false;
                            break;
                        }
                    case TutorialData.ActionType.Wait:
                        {
                            bLoop = false;
                            break;
                        }
                    case TutorialData.ActionType.Callback:
                        {
                            // A null callback is treated as a no-op, and the loop continues.
                            if (tutorialData.callback != null)
                            {
                                tutorialData.callback(GetMode(), GetStep());
                                bClear = false;
                            }
                            break;
                        }
                    case TutorialData.ActionType.JumpLabel:
                        {
                            // After the jump, the advance below moves from the Label to the step
                            // after it; Label steps themselves have no case and simply fall
                            // through to that advance.
                            JumpLabelInter(tutorialData.labelName);
                            break;
                        }
                }

                // Advancing past the last step makes ChangeProcess return false and ends the loop
                // with the cursor at the array length.
                if (bLoop)
                {
                    if (!SkipProcessInter())
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the cursor, comparing against the step it leaves; returns false once past the end,
        /// with no scene handling.
        /// </summary>
        private bool ChangeProcess(int processIndex)
        {
            TutorialData oldData = _tutorialDatas[_processIndex];

            _processIndex = processIndex;
            if (_processIndex >= _tutorialDatas.Length)
            {
                return false;
            }

            // 画面内番号が変わったら位置を再設定して干支をアニメーション
            if (_tutorialDatas[_processIndex].inSceneNumber != oldData.inSceneNumber)
            {
                SetObjectsPosition(_tutorialDatas[_processIndex].inSceneNumber);
                // AdvanceStep runs once per inSceneNumber change, including changes caused by a
                // label jump.
                AdvanceStep();
                Evlalin.Debug.Log("Tutorial: change scene in number " + oldData.inSceneNumber + " -> " + _tutorialDatas[_processIndex].inSceneNumber);
            }

            return true;
        }

        /// <summary>
        /// Used inside UpdateCore's loop, which continues by itself, so this does not call
        /// UpdateCore.
        /// </summary>
        private bool SkipProcessInter()
        {
            return ChangeProcess(_processIndex + 1);
        }

        /// <summary>
        /// Advances one step from outside the loop and runs UpdateCore at once, so the following
        /// non-blocking steps execute in the same call; returns false when no step is left.
        /// </summary>
        protected bool SkipProcess()
        {
            if (ChangeProcess(_processIndex + 1))
            {
                UpdateCore();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Linear search from the start; the first Label with an exactly equal name wins if names
        /// repeat, and a false result leaves the cursor unchanged.
        /// </summary>
        private bool JumpLabelInter(string labelName)
        {
            int index = 0;
            foreach (TutorialData tutorialData in _tutorialDatas)
            {
                if ((tutorialData.actionType == TutorialData.ActionType.Label)
                && (tutorialData.labelName == labelName))
                {
                    ChangeProcess(index);
                    return true;
                }
                ++index;
            }

            return false;
        }

        /// <summary>
        /// Jumps and immediately runs UpdateCore, which executes the Label as a no-op and continues
        /// from the step after it.
        /// </summary>
        protected bool JumpLabel(string labelName)
        {
            if (JumpLabelInter(labelName))
            {
                UpdateCore();

                return true;
            }

            return false;
        }
    }
}
