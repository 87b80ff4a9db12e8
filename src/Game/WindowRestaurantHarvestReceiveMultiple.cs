/*
 * Shows the entries gathered by the parent's receive-all button in a grid of up to six slots. The
 * parent window opens it through its pile-up manager, sets _windowRestaurantHarvest and then calls
 * SetInfo. The OK button hands control back through CloseMultiple, which closes this popup and
 * refills the parent's slots. Update tracks the open animation so the item-get sound plays once
 * the popup is fully open.
 */
using Evlalin;
using Backup;

namespace Game
{
    namespace Prefab
    {
        using UnityEngine;

        public class WindowRestaurantHarvestReceiveMultiple : Window
        {
            /// <summary>
            /// Slot count; SetInfo ignores entries past it.
            /// </summary>
            private const int elementNumMax = 6;

            /// <summary>
            /// Template that also serves as slot 0; the other slots are cloned from it.
            /// </summary>
            [SerializeField]
            [TooltipAttribute("")]
            [HeaderAttribute("●Object Property")]
            private GameObject _objectOriginal = null;

            [SerializeField]
            [TooltipAttribute("")]
            private UIGrid _gridIngredientList = null;

            [System.NonSerialized]
            private HarvestIngredientInfo[] _harvestIngredientInfoTable = null;

            [System.NonSerialized]
            private GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData[] _receiveIngredientInfoTable = null;

            /// <summary>
            /// The parent sets this before calling SetInfo, and PushButtonOKCallback calls back
            /// through it.
            /// </summary>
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
                _windowRestaurantHarvest.CloseMultiple();
            }

            /// <summary>
            /// Fills the slots from the given entries. Null or empty input returns without changing
            /// any slot.
            /// </summary>
            public void SetInfo(GameNetworkCommand.ResponseUserIngredientHarvestUpdateHarvestIngredientData[] infoTable)
            {
                if (infoTable == null)
                {
                    return;
                }

                if (infoTable.Length == 0)
                {
                    return;
                }

                // Example: four entries give 4, so slots 0 to 3 are filled and slots 4 and 5 are
                // hidden.
                int arrayMax = (infoTable.Length < elementNumMax) ? infoTable.Length : elementNumMax;
                
                if (_harvestIngredientInfoTable == null)
                {
                    _harvestIngredientInfoTable = new HarvestIngredientInfo[elementNumMax];
                }

                // Slots 1 to 5 are cloned from the template on every call, and slot 0 is the
                // template itself. Filled slots are not activated here, so they keep the
                // template's active state.
                for (int index = 0; index < elementNumMax; ++index)
                {
                    if (index > 0)
                    {
                        _harvestIngredientInfoTable[index] = ((GameObject)GameObject.Instantiate(_objectOriginal)).GetComponent<HarvestIngredientInfo>();
                        _harvestIngredientInfoTable[index].gameObject.transform.SetParent(_objectOriginal.transform.parent, false);
                    }
                    else
                    {
                        _harvestIngredientInfoTable[index] = _objectOriginal.GetComponent<HarvestIngredientInfo>();
                    }

                    HarvestIngredientInfo harvestIngredientInfo = _harvestIngredientInfoTable[index];

                    if (index < arrayMax)
                    {
                        harvestIngredientInfo._spriteIngredient.SetSprite(infoTable[index]._ingredientID.value);
                        harvestIngredientInfo._labelIngredientName.text = Table.IngredientTable.GetName(infoTable[index]._ingredientID.value);
                        harvestIngredientInfo._labelIngredientNum.text = infoTable[index]._quantity.value.ToString();
                        // The new icon shows for ingredients that the save data has not recorded
                        // as obtained.
                        harvestIngredientInfo._objectNewIcon.SetActive(!Backup.BackupData.recordInfo.IsGetIngredientID(infoTable[(int)index]._ingredientID.value));
                        harvestIngredientInfo._ingredientInfo = infoTable[index];
                    }
                    else
                    {
                        _harvestIngredientInfoTable[index].gameObject.SetActive(false);
                    }
                }

                _gridIngredientList.enabled = true;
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
