/*
 * Lists several received presents. SetParameter can merge duplicate entries, then clones the
 * hidden template row once per present into the grid, lays the grid out again, resets the scroll
 * and arms the opening sound. Update plays that sound once the window reaches Wait. Initialize
 * should run first so the template itself stays hidden.
 */
using System.Collections.Generic;
using Evlalin;
using static Network.NetworkCommand;
using UnityEngine;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
	public class WindowReceivePlurality : Window
	{
		[SerializeField]
		private GameObject _masterPresentList;
		[SerializeField]
		private UIGrid _grid;
		[SerializeField]
		private UIScrollView _scrollView;
		[SerializeField]
		private UIScrollBar _scrollBar;

		[SerializeField]
		private string _opendSE = "SE_TOWN_COMMON_ITEM_GET";

		private bool _playOpenedSE;
		private PresentBoxUnit[] _presents;

		public WindowReceivePlurality()
		{
		}

		protected override void Awake()
		{
			Debug.Assert(this._masterPresentList != null);
			Debug.Assert(this._grid != null);
			Debug.Assert(this._scrollView != null);
			Debug.Assert(this._scrollBar != null);

			base.Awake();
		}

		protected override void Update()
		{
			base.Update();

			if (this._state != Window.WindowState.Wait)
			{
				return;
			}

			//NOTE: 開封時にSEを再生します.
			if (this._playOpenedSE)
			{
				SoundManager.PlaySE(this._opendSE);
				this._playOpenedSE = false;
			}
		}

		public void OnClickButtonOK()
		{
			this._manager.CloseWindow(0);
		}

		public void Initialize()
		{
			// The template stays inactive, and each clone is activated on its own.
			this._masterPresentList.SetActive(false);
		}

		public void SetParameter(PresentBoxUnit[] presents, bool isRoundUp)
		{
			this._presents = null;

			// Merging combines entries with the same present ID, and for ingredients the same
			// first state value; for example, counts 2 and 3 of one ID become a single entry with
			// count 5.
			if (isRoundUp)
			{
				List<PresentBoxUnit> list = new List<PresentBoxUnit>();

				for (int i = 0; i < presents.Length; i++)
				{
					PresentBoxUnit target = presents[i];

					PresentBoxUnit get = this.GetContainsUnit(list, target);

					if (get == null)
					{
						list.Add(target);
					}
					else
					{
						get.networkData._count.value = get.networkData._count.value + target.networkData._count.value;
						// The merged entry is new if any of its parts is new.
						if (target.IsNew())
						{
							get.SetNew(true);
						}
					}
				}

				this._presents = list.ToArray();
			}
			else
			{
				this._presents = presents;
			}

			for (int i = 0; i < this._presents.Length; i++)
			{
				PresentBoxUnit origin = this._presents[i];
				GameObject list1 = (GameObject)GameObject.Instantiate(this._masterPresentList);

				PresentBoxUnit presentInfo = list1.GetComponent<PresentBoxUnit>();
				// Each clone copies the ID type, data, icon and date text, and then the new flag.
				presentInfo.Initialize(origin.idType, origin.networkData, origin.masterIcon, origin.textDateTime);
				presentInfo.SetNew(origin.IsNew());

				list1.SetActive(true);
				// Clones go under the grid with their local values, and Reposition then lays them
				// out.
				list1.transform.SetParent(this._grid.gameObject.transform, false);
			}

			this._grid.Reposition();
			this._scrollView.ResetPosition();

			//NOTE: 開封SE
			this._playOpenedSE = ((this._opendSE != null && this._opendSE.Length > 0) ? true : false);
		}

		/// <summary>
		/// A linear search by present ID; ingredients that differ in their first state value count
		/// as different.
		/// </summary>
		private PresentBoxUnit GetContainsUnit(List<PresentBoxUnit> list, PresentBoxUnit target)
		{
			for (int i = 0; i < list.Count; i++)
			{
				PresentBoxUnit unit = list[i];

				if (unit.networkData._presentID.value == target.networkData._presentID.value)
				{
					if (target.idType == MinoType.IDType.IngredientID)
					{
						if (target.networkData._stateValues[0].value == unit.networkData._stateValues[0].value)
						{
							return list[i];
						}
					}
					else
					{
						return list[i];
					}
				}
			}

			// Null means no matching entry, so the caller adds the target as a new one.
			return null;
		}
	}
}
