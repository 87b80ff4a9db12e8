/*
 * Shows a scrolling list of tips and opens a detail window when one is clicked. Start fills the
 * list from TipsTable, using the serialized template row for index 0 and clones for the rest. It
 * also points the window manager at the scene's own camera. Once the root menu reports its
 * settings available, Update swaps in the root menu's UI camera and starts the fade-in. Item holds
 * one tip ID and shows that tip's title.
 */
using UnityEngine;
using Evlalin;
using Game;
using Game.Prefab;
using Game.Utility;

namespace MenuTipsScene
{
	public class Item : MonoBehaviour
	{
		[SerializeField]
		private UILabel		_title;
		/// <summary>
		/// Stays InvalidID until Set is called, so with an empty tips table the template row is
		/// never filled.
		/// </summary>
		public uint			_tipsID	= Defines.InvalidID;

		public void Set(uint tipsID)
		{
			_tipsID		= tipsID;
			_title.text	= Table.TipsTable.GetTitle(_tipsID);
		}
	}
	public class Root : RootMenuSceneRoot
	{
		enum State
		{
			Setup,
			FadeIn,
			Main,
			ChangeScene,
			Exit,
		}

		enum WindowType
		{
			Tips,
			None,
		}

		private State				_state	= State.Setup;
		private WindowType			_openWindowType = WindowType.None;

		[SerializeField]
		private UICamera				_camera;
		[SerializeField] private GameObject 	_goListItem;
		[SerializeField] private GameObject 	_goSpace;
		[SerializeField] private UIScrollView	_scrollView;
		[SerializeField] private WindowManager	_windowManager;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
			_windowManager.Initialize();
			_windowManager.SetRootMenuCamera(_camera);

			GameObject  parent	= DettachHierarchy(_goSpace);
			int			count	= Table.TipsTable.GetSize();
			for (int ii = 0; ii < count; ii++) {
				GameObject   go   	 = (ii == 0) ? _goListItem : CloneObject(_goListItem);
				Item        item	 = go.GetComponent<Item>();
				// Table indices 0 to count-1 are mapped to tip IDs through GetID rather than being
				// used as IDs directly.
				item.Set(Table.TipsTable.GetID((uint)ii));
			}
			AttachHierarchy(_goSpace, parent);
			_scrollView.ResetPosition();
		}

		protected override void Update()
		{
			base.Update();

			switch (_state) {
			case State.Setup:
				if (RootMenu.GetInstance().IsSceneSettingAvailable()) {
					_windowManager.SetRootMenuCamera(RootMenu.GetInstance().GetUICamera());
					SceneManager.GetInstance().SetSceneFadeInStart();
					_state = State.FadeIn;
				}
				break;
			case State.FadeIn:
				if (SceneManager.GetInstance().IsSceneChangeFade()) {
					_state = State.Main;
				}
				break;
			case State.Main:
				break;
			case State.ChangeScene:
				_state = State.Exit;
				break;
			case State.Exit:
				break;
			}
		}
		private GameObject CloneObject(GameObject go)
		{
			GameObject		clone	= (GameObject)Instantiate(go);
			clone.transform.parent = go.transform.parent;
			clone.transform.localPosition = go.transform.localPosition;
			clone.transform.localScale = go.transform.localScale;
			return clone;
		}
		private void AttachHierarchy(GameObject go, GameObject parent)
		{
			go.transform.parent = parent.transform;
		}
		private GameObject DettachHierarchy(GameObject go)
		{
			GameObject	parent	= go.transform.parent.gameObject;
			go.transform.parent = null;
			return parent;
		}

		public void OnClickButtonTips(uint tipsID)
		{
			_openWindowType			= WindowType.Tips;
			// The WindowType value doubles as the window index in WindowManager, so Tips (0) opens
			// the first registered window.
			Window	window			= _windowManager.ShowWindow((int)_openWindowType);
			WindowMenuTips menuTips	= window.GetComponent<WindowMenuTips>();
			menuTips.SetWindowParamater(tipsID);
		}

		public void CloseReactionWindow(int value)
		{
			WindowType	type	= _openWindowType;
			switch (type) {
			case WindowType.Tips:
				break;
			}
		}
	}
}
