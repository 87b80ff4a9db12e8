/*
 * Draws one sell-mode character cell: a lock icon, a selected frame, a mask for items that cannot
 * be picked, premium point text, and a release button carrying the item's managementID. Awake
 * checks the serialized references and hides all overlays. Initialize resets the button, and Set
 * refreshes everything from an ItemData, playing the frame tween only when the item becomes
 * selected.
 */
using Game.Prefab;
using static Game.Utility.DropdownListSort;
using UnityEngine;
using Evlalin;
using Debug = Evlalin.Debug;

namespace SellModeScene
{
    public class PaletteItemChara : PartyFormPaletteItemChara
    {
        [SerializeField]
        private UISprite _lockIcon;

        [SerializeField]
        private UISprite _selectableMask;

        [SerializeField]
        private GameObject _selectedFrame;

        [SerializeField]
        private GameObject _selectedFrameTweenTarget;

        [SerializeField]
        private ReleaseButton _releaseButton;
        
        [SerializeField]
        private Evlalin.ProgramText _programText;

        /// <summary>
        /// フレームのトゥイーン
        /// </summary>
        private BundleTween _tween;
        
        /// <summary>
        /// 前回の選択状態
        /// </summary>
        private bool _prevSelected;

        protected override void Awake()
        {
            base.Awake();

            Debug.Assert(_lockIcon != null);
            Debug.Assert(_selectableMask != null);
            Debug.Assert(_selectedFrame != null);
            Debug.Assert(_selectedFrameTweenTarget != null);
            Debug.Assert(_releaseButton != null);
            Debug.Assert(_programText != null);
            
            // The tween is stopped right after it is created, so it only runs when Set sees a new
            // selection.
            _tween = new BundleTween(_selectedFrameTweenTarget);
            _tween.Stop(0);
            
            _lockIcon.gameObject.SetActive(false);
            _selectableMask.gameObject.SetActive(false);
            _selectedFrame.SetActive(false);
        }

        public override void Initialize(int idxPage, int idxInPage)
        {
            base.Initialize(idxPage, idxInPage);
            // Until Set runs, the release button carries InvalidID instead of an item's
            // managementID.
            _releaseButton._sendProperty = (int)Game.Defines.InvalidID;
        }

        public override bool IsEnabledDragDrop()
        {
            return true;
        }

        /// <summary>
        /// オプション表示の設定
        /// </summary>
        protected override void SetOptionParameter(ItemData data)
        {
            // The sort parameter label is always shown here and holds the premium point text,
            // whatever the chosen sort option.
            _sortParameter.gameObject.SetActive(true);
            _sortParameter.text = _programText.GetText(2, false, data.premiumPoint);

            // Character cells pass None, so no equipment category icon is shown.
            SetParameterEquipmentIcon(MinoType.EquipmentCategory.None);
            if (data.optionType == (int)PartyFormPaletteDropdownChara.ParameterType.LimitBroke)
            {
                // The limit-broken marker is shown only while the list is sorted by limit break.
                _limitBrokeParameter.SetActive(data.bLimitBroke);
            }
            else
            {
                _limitBrokeParameter.SetActive(false);
            }
        }

        public override void Set(ItemData data)
        {
            base.Set(data);
            _lockIcon.gameObject.SetActive(data.bLock);
            _selectedFrame.SetActive(data.bSelected);
            _releaseButton._sendProperty = (int)data.managementID;

            // The mask shows only when the item is neither selectable, locked, nor on the profile;
            // for example, a locked but unselectable item stays unmasked.
            if(data.bSelectable)
            {
                _selectableMask.gameObject.SetActive(false);
            }
            else if (data.bLock)
            {
                _selectableMask.gameObject.SetActive(false);
            }
            else if (data.bInProfile)
            {
                _selectableMask.gameObject.SetActive(false);
            }
            else
            {
                _selectableMask.gameObject.SetActive(true);
            }

            // The tween plays only on a false-to-true change: Set with bSelected true after false
            // plays it, and a second Set with true does not. _prevSelected belongs to this cell,
            // not to the ItemData.
            if (!_prevSelected && data.bSelected)
            {
                _tween.Play();
            }

            _prevSelected = data.bSelected;
        }
    }
}
