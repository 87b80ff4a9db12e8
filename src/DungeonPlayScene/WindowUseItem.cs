/*
 * Shows an item's icon, name, text and buff preview, with use, keep or change buttons chosen by
 * the view type. The caller fills the window with SetParameter. ReactionButton turns each button
 * name into a ButtonType and passes its integer value to the window manager when closing. Unknown
 * names and the Android back key close with Close.
 */
using UnityEngine;
using Game;
using Table;
using Evlalin;
using Debug = Evlalin.Debug;

namespace DungeonPlayScene
{
	public class WindowUseItem : Window
	{
		public enum ViewType
		{
			Use = 0,			// 使用
			KeepOrUse,			// 所持or使用
			ChangeOrUse,		// 交換or使用
			Max,
		};

		public enum ButtonType
		{

			Use = 0,
			Keep,		// 使用しない
			Change,		// 転職
			Close,
			Max,
		};

		public GameObject _gameObjectButtonUseSimple;
		public GameObject _gameObjectButtonUseMulti;
		public GameObject _gameObjectButtonKeep;
		public GameObject _gameObjectButtonChange;
		public UISprite _spriteIcon;
		public UILabel _labelName;
		public UILabel _labelText;
		public GameObject _gameObjectMaskKeep;
		public Collider _colliderButtonKeep;
		public UseBuffView _useBuffView;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
			// Registers with the WindowManager on the same GameObject.
			InitializePileUpManager(gameObject.GetComponent<WindowManager>());
		}

		public void ReactionButton(string buttonObjectName)
		{
			ButtonType type = ButtonType.Close;

			switch(buttonObjectName)
			{
			case "Btn_Use":
			// Both use button variants, simple and paired, report Use.
			case "Btn_Use_r":
				type = ButtonType.Use;
				break;
			case "Btn_Keep":
				type = ButtonType.Keep;
				break;
			case "Btn_Change":
				type = ButtonType.Change;
				break;
			case "Btn_Close":
				type = ButtonType.Close;
				break;
			default:
				Debug.LogFormat("<color=red>DungeonPlayScene.WindowUseSkill.ReactionButton() 不正なボタンを検知しました。-> {0}</color>", buttonObjectName);
				break;
			}

			_manager.CloseWindow((int)type);
		}

		public void SetParameter(uint itemID, ViewType viewType, bool enableKeep)
		{
			// An invalid ID is logged and every field keeps its previous content.
			if(itemID == Defines.InvalidID)
			{
				Debug.LogFormat("<color=red>DungeonPlayScene.WindowUseSkill.SetParameter() 不正なアイテムIDを検知しました。-> {0}</color>", itemID);
				return;
			}
			// The atlas may be returned at once and applied here, or delivered later through the
			// SetTexture callback.
			var atlas = TextureLoader<IconTextureLoader>.GetTexture(itemID, SetTexture, true);
			if(atlas != null)
			{
				SetTexture(atlas, itemID);
			}
			_labelName.text = ItemTable.GetName(itemID);
			_labelText.text = ItemTable.GetText(itemID);

			// When keeping is not allowed, the mask covers the keep button and its collider is
			// off, so it cannot be pressed.
			_gameObjectMaskKeep.SetActive(!enableKeep);
			_colliderButtonKeep.enabled = enableKeep;

			_useBuffView.SetParameter(itemID);

			// Use shows the single use button. The other two types show the paired use button next
			// to either keep or change.
			switch(viewType)
			{
			case ViewType.Use:
				_gameObjectButtonUseSimple.SetActive(true);
				_gameObjectButtonUseMulti.SetActive(false);
				_gameObjectButtonKeep.SetActive(false);
				_gameObjectButtonChange.SetActive(false);
				break;
			case ViewType.KeepOrUse:
				_gameObjectButtonUseSimple.SetActive(false);
				_gameObjectButtonUseMulti.SetActive(true);
				_gameObjectButtonKeep.SetActive(true);
				_gameObjectButtonChange.SetActive(false);
				break;
			case ViewType.ChangeOrUse:
				_gameObjectButtonUseSimple.SetActive(false);
				_gameObjectButtonUseMulti.SetActive(true);
				_gameObjectButtonKeep.SetActive(false);
				_gameObjectButtonChange.SetActive(true);
				break;
			default:
				Debug.LogFormat("<color=red>DungeonPlayScene.WindowUseSkill.ReactionButton() 不正な表示種別を検知しました。-> {0}</color>", viewType.ToString());
				break;
			}
		}

		private void SetTexture(UIAtlas atlas, uint itemID)
		{
			_spriteIcon.atlas = atlas;
			// The sprite is looked up in the atlas by the item ID's string form.
			_spriteIcon.spriteName = ConvertID.ToString(itemID);
		}

		protected override void OnAndroidBackKey()
		{
			ReactionButton("Btn_Close");
		}
			

	}
}
