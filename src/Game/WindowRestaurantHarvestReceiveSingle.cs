/*
 * Shows one tapped ingredient in a popup. The parent window opens it, sets
 * _windowRestaurantHarvest and calls SetInfo with the tapped slot, whose entry is copied into this
 * popup's own slot. OK passes that same slot back to CloseSingle so the parent can refill or hide
 * it. Update plays the item-get sound once the open animation ends.
 */
using Evlalin;
using Backup;

namespace Game
{
    namespace Prefab
    {
        using UnityEngine;

        public class WindowRestaurantHarvestReceiveSingle : Window
        {
            /// <summary>
            /// This popup's own display slot, filled by SetInfo.
            /// </summary>
            [SerializeField]
            [TooltipAttribute("")]
            [HeaderAttribute("●Object Property")]
            private HarvestIngredientInfo _ingredientInfo = null;

            /// <summary>
            /// The parent's tapped slot, kept only to hand back in PushButtonOKCallback.
            /// </summary>
            [System.NonSerialized]
            private HarvestIngredientInfo _referIngredientInfo = null;

            [System.NonSerialized]
            public WindowRestaurantHarvest _windowRestaurantHarvest = null;

            private enum ControllState
            {
                WaitOpen,
                Polling,
                WaitClose,

                Max
            }

            [System.NonSerialized]
            private ControllState _controllState = ControllState.Polling;

            public void PushButtonOKCallback()
            {
                _windowRestaurantHarvest.CloseSingle(_referIngredientInfo);
                SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
            }

            /// <summary>
            /// Shows the slot's icon, name and count, with the new icon when the save data has not
            /// recorded the ingredient as obtained. info is dereferenced, so it must not be null.
            /// </summary>
            public void SetInfo(HarvestIngredientInfo info)
            {
                _referIngredientInfo = info;

                GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData setInfoData = info._ingredientInfo;
                

                _ingredientInfo._spriteIngredient.SetSprite(setInfoData._ingredientID.value);
                _ingredientInfo._labelIngredientName.text = Table.IngredientTable.GetName(setInfoData._ingredientID.value);
                _ingredientInfo._labelIngredientNum.text = setInfoData._quantity.value.ToString();
                _ingredientInfo._objectNewIcon.SetActive(!Backup.BackupData.recordInfo.IsGetIngredientID(setInfoData._ingredientID.value));
            }

            protected override void Start()
            {
                base.Start();
            }

            protected override void Update()
            {
                base.Update();

                // Polling moves to WaitOpen when opening starts. WaitOpen plays the item-get sound
                // when opening ends and returns to Polling.
                switch (_controllState)
                {
                    case ControllState.WaitOpen:
                        {
                            if (IsOpen())
                            {
                                _controllState = ControllState.Polling;
								SoundManager.PlaySE("SE_TOWN_COMMON_ITEM_GET");
							}
                        }
                        break;
                    case ControllState.Polling:
                        {
                            if (IsOpening())
                            {
                                _controllState = ControllState.WaitOpen;
                            }
                        }
                        break;
                    case ControllState.WaitClose:
                        {
                            if (IsClose())
                            {
                                _controllState = ControllState.Polling;
                            }
                        }
                        break;
                }
            }
        }
    }
}
