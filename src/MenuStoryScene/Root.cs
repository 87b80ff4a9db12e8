/*
 * Builds the story-record menu. It requests the player's area data from the server and turns the
 * reply into a list of area rows. It then fades the scene in and waits for a click, which records
 * the chosen area and view type in PlayData and loads the prologue scene. Update runs a State
 * machine, and while it is in ReceiveMessage it polls a second ReceiveState machine. That machine
 * sends the request once, then waits for ResponseGetAreaListCallback to raise _bReceiveSuccess.
 * The callback fills the list by reusing the serialized template row for the first entry and
 * cloning it for the rest.
 */
using UnityEngine;
using Evlalin;
using Game;
using GameNetworkCommand = Game.GameNetworkCommand;

namespace MenuStoryScene
{
	public class Root : RootMenuSceneRoot
	{
		private enum State
		{
			Setup,
			ReceiveMessage,
			FadeIn,
			Main,
			ChangeScene,
			Exit,
		}

		private enum ReceiveState
		{
			GetAreaData,
			WaitAreaData,
			End,
		}

		private enum NextScene
		{
			Prologue,
			Epilogue,
			None,
		}

		private State				_state			= State.Setup;
		private ReceiveState		_receiveState 	= ReceiveState.GetAreaData;
		private NextScene			_nextScene		= NextScene.None;
		/// <summary>
		/// Set by the network callback and reset by ReceiveMessage once consumed; it is the only
		/// link between the asynchronous reply and the per-frame polling.
		/// </summary>
		private bool				_bReceiveSuccess= false;

		[SerializeField] private GameObject 	_goListItem;
		[SerializeField] private GameObject 	_goSpace;
		[SerializeField] private UIScrollView	_scrollView;
		[SerializeField] private UITable		_table;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();

			// Setup spends one frame before the request goes out. Main idles until a click handler
			// switches to ChangeScene, and ChangeScene moves straight on to Exit so the scene load
			// is issued only once.
			switch (_state) {
			case State.Setup:
				_state = State.ReceiveMessage;
				break;
			case State.ReceiveMessage:
				if (ReceiveMessage()) {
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
				ChangeScene();
				_state = State.Exit;
				break;
			case State.Exit:
				break;
			}
		}
		/// <summary>
		/// Setting transform.parent keeps world space, so the local position and scale are copied
		/// afterwards to place the clone exactly where the template sits under the same parent.
		/// </summary>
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
		/// <summary>
		/// Unparents go and returns its former parent so the caller can reattach it later; go must
		/// have a parent, because that parent's gameObject is read first.
		/// </summary>
		private GameObject DettachHierarchy(GameObject go)
		{
			GameObject	parent	= go.transform.parent.gameObject;
			go.transform.parent = null;
			return parent;
		}

		private bool ReceiveMessage()
		{
			switch (_receiveState) {
			case ReceiveState.GetAreaData:
				GameNetworkRequestSet.GetAreaData(ResponseGetAreaListCallback, GameNetworkManager.ConnectingWindowType.Mask);
				// Advancing with ++ relies on the declaration order GetAreaData, WaitAreaData,
				// End, so the request is sent only on the first call.
				++_receiveState;
				break;
			case ReceiveState.WaitAreaData:
				if (_bReceiveSuccess) {
					++_receiveState;
					_bReceiveSuccess = false;
				}
				break;
			case ReceiveState.End:
				// Returns true on every later call too, since nothing moves _receiveState back.
				return true;
			default:
				break;
			}
			return false;
		}

		public void ResponseGetAreaListCallback(GameNetworkCommand.ResponseUserAreaList areaList)
		{
			// _goSpace is taken out of the hierarchy while rows are created and put back
			// afterwards; the scroll view and table are then reset so the new rows are laid out
			// from the top.
			GameObject  parent	= DettachHierarchy(_goSpace);
			OpenArea[]	array	= GetOpenAreaList(Defines.AreaIDNormalAreaStart, areaList);
			for (int ii = 0; ii < array.Length; ii++) {
				// The template itself becomes the first row and each further row is a clone under
				// the template's parent; with three open areas the template plus two clones are
				// filled.
				GameObject   go   	 = (ii == 0) ? _goListItem : CloneObject(_goListItem);
				Item        item	 = go.GetComponent<Item>();
				item.Set(array[ii]._areaID, array[ii]._bOpenEpilogue);
			}
			// With no open areas the unused template row is destroyed rather than left in the
			// list.
			if (array.Length == 0) {
				GameObject.Destroy(_goListItem);
			}
			AttachHierarchy(_goSpace, parent);
			_scrollView.ResetPosition();
			_table.Reposition();
			_bReceiveSuccess = true;
		}

		private OpenArea[] GetOpenAreaList(uint topAreaID, GameNetworkCommand.ResponseUserAreaList areaList)
		{
			System.Collections.Generic.List<OpenArea>	list	= new System.Collections.Generic.List<OpenArea>();
			list.Clear();

			Evlalin.Debug.Log(string.Format("TopAreaID={0}", topAreaID));

			// Follows the area chain from topAreaID. Each pass scans the reply for the current ID
			// with its prologue flag set, adds it with its clear flag, and steps to AreaTable's
			// next ID. The walk ends at the first ID that is absent or unflagged: for a chain 10,
			// 11, 12 where 12 lacks the flag, the result is [10, 11] even if later areas are
			// flagged.
			uint	nextAreaID	= topAreaID;
			bool	bEnd		= false;
			while (!bEnd) {
				bEnd = true;
				for (int ii = 0; ii < areaList._areaDatas.Length; ii++) {
					if (areaList._areaDatas[ii]._areaID.value == nextAreaID && areaList._areaDatas[ii]._prologueFlag == true) {
						list.Add(new OpenArea(areaList._areaDatas[ii]._areaID.value, areaList._areaDatas[ii]._clearFlag));
						Evlalin.Debug.Log(string.Format("[{0}]", nextAreaID));
						nextAreaID = Table.AreaTable.GetNextAreaID(nextAreaID);
						bEnd = false;
						break;
					}
				}
			}
			return list.ToArray();
		}

		public void OnClickSummary()
		{
			// InvalidID makes SetViewArea skip the area selection, leaving the current one
			// unchanged, so only the summary view type is stored.
			SetViewArea(Defines.InvalidID, PlayData.MenuData.AreaPrologueInfo.SceneType.RecordViewMainStory);
			_nextScene			= NextScene.Epilogue;
			_state				= State.ChangeScene;
		}

		public void OnClickPrologue(uint areaID)
		{
			SetViewArea(areaID, PlayData.MenuData.AreaPrologueInfo.SceneType.RecordViewPrologue);
			_nextScene			= NextScene.Prologue;
			_state				= State.ChangeScene;
		}

		public void OnClickEpilogue(uint areaID)
		{
			SetViewArea(areaID, PlayData.MenuData.AreaPrologueInfo.SceneType.RecordViewEpiLogue);
			_nextScene			= NextScene.Epilogue;
			_state				= State.ChangeScene;
		}

		private void SetViewArea(uint areaID, PlayData.MenuData.AreaPrologueInfo.SceneType sceneType)
		{
			if (areaID != Defines.InvalidID) {
				PlayData.MenuData.SelectAreaDungeonInfo	areaInfo	= PlayData.MenuData.GetSelectAreaDungeon();
				areaInfo.SetAreaID(areaID);
				areaInfo.SetDungeonID(Defines.InvalidID);
				areaInfo.UpdateBackgroundTexture();
				PlayData.MenuData.SetSelectAreaDungeonInfo(areaInfo);
			}
			PlayData.MenuData.AreaPrologueInfo	areaPrologueInfo	= new PlayData.MenuData.AreaPrologueInfo()
			{
				sceneType		= sceneType,
			};
			PlayData.MenuData.SetAreaPrologueInfo(areaPrologueInfo);
		}

		private void ChangeScene()
		{
			// Prologue and Epilogue load the same scene; the click handlers differ only in the
			// area and view type they wrote to PlayData beforehand, and the root menu is reserved
			// for release before the load.
			switch (_nextScene) {
			case NextScene.Prologue:
			case NextScene.Epilogue:
				SceneManager.GetInstance().SetRootMenuReleaseReserve(true);
				SceneManager.GetInstance().LoadNewScene("DungeonAreaPrologueScene", true, true);
				break;
			case NextScene.None:
				Evlalin.Debug.Assert(false);
				break;
			}
		}
	}
}
