/*
 * Title bar for party selection and formation screens, showing a fixed title or the
 * profile-character label and letting the player rename the current party. Initialize must run
 * first: it stores the party count, clears and hides the labels and name input, and caches the
 * backup party info that names are read from and written to. SetPartySetNum picks what to show for
 * a party number according to _useScene. Update watches the input's focus, and when focus is lost
 * FixedName validates and stores the typed name. A sound plays when editing starts and when an
 * edit is rejected.
 */
using UnityEngine;
using System;
using Backup;
using Evlalin;

namespace Game.Prefab
{
  public class PartySetTitleText : MonoBehaviour
  {
    public enum UseScene
    {
      MenberSelect,
      PartyForm,
    }

    public GameObject _labelTitle;
    public UILabel    _labelSetNum;
    public UILabel    _labelSetMax;
    public GameObject _labelProfileChara;

    /// <summary>
    /// Chooses the layout in SetPartySetNum; FixedName only saves a name in PartyForm.
    /// </summary>
    public UseScene _useScene;

    public UIInput _inputName;

    private int  _partySetMax = 0;
    private int  _partySetNow = 0;
    /// <summary>
    /// Set once a rename is stored; nothing in this class clears it, so it reports whether any
    /// rename has happened since the object was created.
    /// </summary>
    private bool _isChangedName = false;
    /// <summary>
    /// True while the input has focus, so Update reacts only to the change of focus, not on every
    /// frame.
    /// </summary>
    private bool _isChangeingName = false;
    private BackupData.PartyInfo _backupPartyInfo;

    //初期化
    public void Initialize(int partySetMax)
    {
      _partySetMax          = partySetMax;
      _partySetNow          = 0;
      _labelSetNum.text     = string.Empty;
      _labelSetNum.gameObject.SetActive(false);
      _labelSetMax.text     = string.Empty;
      _labelSetMax.gameObject.SetActive(false);
      if (_inputName)
      {
        _inputName.label.text = string.Empty;
        _inputName.defaultText = string.Empty;
        _inputName.gameObject.SetActive(false);
      }
      _backupPartyInfo = BackupData.partyInfo;
    }

    //番号の更新
    public void SetPartySetNum(int partySetNum)
    {
      // Clamped to the range 0 to _partySetMax; only the PartyForm branch reads the clamped value.
      _partySetNow = Mathf.Clamp(partySetNum, 0, _partySetMax);

      switch (_useScene)
      {
        // The input is filled with the name for the raw party number but kept hidden, so names
        // cannot be edited in this scene.
        case UseScene.MenberSelect:
          _labelTitle.SetActive(true);
          _labelProfileChara.SetActive(false);
          if (_inputName)
          {
            _inputName.value = _backupPartyInfo.GetName(partySetNum);
            _inputName.defaultText = _inputName.value;
            _inputName.gameObject.SetActive(false);
          }
          break;

        case UseScene.PartyForm:
          {
            // Number 0 is the profile character view here; party numbers start at 1 and read the
            // backup name one lower, so number 3 reads name index 2.
            if (_partySetNow == 0)
            {
              _labelTitle.SetActive(false);
              _labelProfileChara.SetActive(true);
              if (_inputName)
              {
                _inputName.gameObject.SetActive(false);
              }
            }
            else
            {
              _labelTitle.SetActive(true);
              _labelProfileChara.SetActive(false);
              if (_inputName)
              {
                _inputName.value = _backupPartyInfo.GetName(_partySetNow - 1);
                _inputName.defaultText = _inputName.value;
                _inputName.gameObject.SetActive(true);
              }
            }
          }
          break;
      }
    }

    public bool IsChangedPartySetName()
    {
      return _isChangedName;
    }

    public void OnSubmit()
    {
      if (_inputName == null)
      {
        return;
      }

      // Dropping focus lets Update see the change on its next frame and commit the name there.
      _inputName.RemoveFocus();
    }

    private bool FixedName()
    {
      if (_inputName == null)
      {
        return false;
      }

      if (_useScene == UseScene.PartyForm)
      {
        // Empty or invalid text restores defaultText, the last shown or saved name, and returns
        // false so Update plays the cancel sound.
        if (string.IsNullOrEmpty(_inputName.value))
        {
          _inputName.value = _inputName.defaultText;
          return false;
        }

        if (!Evlalin.CharacterCodeChecker.IsValid(_inputName.value))
        {
          _inputName.value = _inputName.defaultText;
          return false;
        }

        // An unchanged name counts as success without writing anything or setting the changed
        // flag.
        if (_inputName.value.Equals(_backupPartyInfo.GetName(_partySetNow - 1)))
        {
          return true;
        }

        if (!_inputName.value.Equals(_backupPartyInfo.GetName(_partySetNow - 1)))
        {
          // Names longer than Defines.PartySetNameLengthMax are cut before saving, and the cut
          // name becomes the new default that later rejections revert to.
          int nameLength = Mathf.Min(_inputName.value.Length, Defines.PartySetNameLengthMax);
          var partySetName = _inputName.value.Substring(0, nameLength);
          _backupPartyInfo.SetName(_partySetNow - 1, partySetName);
          _inputName.value = partySetName;
          _inputName.defaultText = _inputName.value;
          _isChangedName = true;
          return true;
        }
      }

      // A missing input or any scene other than PartyForm returns false, so losing focus there
      // plays the cancel sound.
      return false;
    }

    private void Update()
    {
      if (_inputName)
      {
        if (_inputName.isSelected && !_isChangeingName)
        {
          // Gaining focus plays the enter sound and returns, so the commit check waits for a later
          // frame.
          _isChangeingName = true;
          SoundManager.PlaySE("SE_UICOMMON_ENTER_01");
          return;
        }

        if (!_inputName.isSelected && _isChangeingName)
        {
          _isChangeingName = false;
          if (!FixedName())
          {
            SoundManager.PlaySE("SE_UICOMMON_CANCEL_01");
          }
        }
      }

    }
  }
}
