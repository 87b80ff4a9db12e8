/*
 * Shows up to four buff icons in a row for an item, a monster or a character, and opens a balloon
 * window describing a buff while its icon is held. Awake creates the icon objects once under _root
 * and wires their long-press events. SetParameter then fills them from table data, merging
 * repeated buffs and hiding unused icons. Handlers given to SetCallBack are attached only if they
 * are set before Awake runs; after that, AddLongPressEventHandler attaches further handlers to the
 * existing icons. The balloon is opened and closed through _windowManager at the
 * _ballonBuffWindowIndex slot.
 */
using UnityEngine;
using System.Collections.Generic;
using Evlalin;

namespace Game
{
	public class UseBuffView : MonoBehaviour
	{
		[SerializeField]
		public BuffIconPositionInfo _buffIconPositionInfo = new BuffIconPositionInfo();

		public GameObject _root;
		public GameObject _prefabBuffIcon;
		public WindowManager _windowManager;
		public int _ballonBuffWindowIndex;

		/// <summary>
		/// Fixed number of icon objects; buffs past this count after merging get no icon.
		/// </summary>
		private static readonly int buffObjectMax = 4; //	表示バフ最大数
		private static readonly float buffIconBaloonOffset = 30.0f;	//	バフアイコンからバルーンバフ表示までのオフセット
		/// <summary>
		/// Filled once in Awake; every other method indexes it up to buffObjectMax and relies on
		/// Awake having run.
		/// </summary>
		private GameObject[] _gameObjectBuffs = new GameObject[buffObjectMax];	//	バフアイコンオブジェクト

		private List<Table.CharaSkillTable.UseBuffData> _viewBuffData;	//	表示バフ情報

		private DungeonPlayScene.BuffIcon.LongPressStartEventHandler _longPressCallBack = null;
		private DungeonPlayScene.BuffIcon.LongPressReleaseEventHandler _releaseCallBack = null;

		void Awake()
		{
			for(int i = 0; i < buffObjectMax; i++)
			{
				// Each icon is offset horizontally by its index. With the default info, x = 28 +
				// 68 * i, so icon 3 sits at x = 232, y = 4.
				GameObject buffObject = Instantiate( _prefabBuffIcon ) as GameObject;
				buffObject.transform.SetParent(_root.transform);
				buffObject.transform.localPosition = new Vector3( _buffIconPositionInfo.pos.x + _buffIconPositionInfo.horizontalInterval * i, _buffIconPositionInfo.pos.y, _buffIconPositionInfo.pos.z);
				buffObject.transform.localScale = Vector3.one;
				buffObject.transform.localRotation = Quaternion.identity;

				// Cleared first so a new icon shows no stale buff before SetParameter is called.
				buffObject.GetComponent<DungeonPlayScene.BuffIcon>().Clear();

				//長押し時のアクション
				buffObject.GetComponent<DungeonPlayScene.BuffIcon>().LongPressStarting += new DungeonPlayScene.BuffIcon.LongPressStartEventHandler(OnLongPressBuffIcon);
				// _longPressCallBack is non-null here only if SetCallBack ran before this Awake;
				// later calls to SetCallBack do not reach these icons.
				if(_longPressCallBack != null)
				{
					buffObject.GetComponent<DungeonPlayScene.BuffIcon>().LongPressStarting += _longPressCallBack;
				}

				//長押し終了時のアクション
				buffObject.GetComponent<DungeonPlayScene.BuffIcon>().LongPressReleased += new DungeonPlayScene.BuffIcon.LongPressReleaseEventHandler(OnReleaseBuffIcon);
				if(_releaseCallBack != null)
				{
					buffObject.GetComponent<DungeonPlayScene.BuffIcon>().LongPressReleased += _releaseCallBack;
				}

				//depth調整
				buffObject.GetComponent<DungeonPlayScene.BuffIcon>()._iconSprite.GetComponent<UISprite>().depth = _buffIconPositionInfo.depth;
				buffObject.GetComponent<DungeonPlayScene.BuffIcon>()._parameterLabel.GetComponent<UILabel>().depth = _buffIconPositionInfo.depth;
				buffObject.transform.Find("Sprite_Buff_01/Sprite_Buff_Sheet_01").GetComponent<UISprite>().depth = _buffIconPositionInfo.depth - 1;
				buffObject.transform.Find("Sprite_Buff_01/Sprite_Buff_Sheet_01/Label_Buff_01").GetComponent<UILabel>().depth = _buffIconPositionInfo.depth + 1;

				//オブジェクト登録
				_gameObjectBuffs[i] = buffObject;
			}
		}

		public void SetParameter(uint ID)
		{
			// Only item and monster IDs are handled; any other ID type leaves the current display
			// as it was.
			switch(Table.ConvertID.GetIDType( ID ))
			{
			case MinoType.IDType.ItemID:
				SetParameter( Table.ItemTable.GetBuffInfo(ID) );
				break;
			case MinoType.IDType.MonsterID:
				SetParameter( Table.MonsterTable.GetBuffInfo(ID) );
				break;
			}
		}

		public void SetParameter(DungeonPlayScene.Monster monster)
		{
			SetParameter( monster.GetMonsterID() );
		}

		public void SetParameter(Character chara)
		{
			// The buff list comes from the character's skill, evaluated with its level, its max
			// level and its soul boost count.
			SetParameter( Table.CharaSkillTable.GetBuffInfo( Table.CharaTable.GetCharaSkillID( chara.charaID ), chara.level, Table.CharaTable.GetMaxLevel(chara.charaID), chara.soulBoostCount ) );
		}

		private void SetParameter(List<Table.CharaSkillTable.UseBuffData> useBuffDatas)
		{
			// バフをまとめる( 途中の処理で参照先を重複させたくないための値の複製です )
			List<Table.CharaSkillTable.UseBuffData> viewBuffDatas = new List<Table.CharaSkillTable.UseBuffData>();
			// An entry is dropped when an already kept entry has the same buff ID and its
			// parameter values compare equal with ==. The first occurrence keeps its place, so
			// display order follows the input order.
			foreach(Table.CharaSkillTable.UseBuffData useBuff in useBuffDatas)
			{
				bool isAdd = true;
				// バフIDが重複していて、数値も同じであればまとめる
				foreach(Table.CharaSkillTable.UseBuffData viewBuff in viewBuffDatas)
				{
					if(useBuff._buffID == viewBuff._buffID && useBuff._parameterValues == viewBuff._parameterValues)
					{
						isAdd = false;
						break;
					}
				}
				if(isAdd){ viewBuffDatas.Add(useBuff); }
			}

			// _viewBuffData keeps the merged list, and the root is shown only when that list holds
			// at least one buff.
			_viewBuffData = viewBuffDatas;

			// 表示
			_root.SetActive(_viewBuffData.Count > 0);

			// パラメータ代入
			for(int i = 0; i < buffObjectMax; i++)
			{
				// Icons past the merged count are hidden. With two buffs, icons 0 and 1 are filled
				// and icons 2 and 3 are hidden; a fifth merged buff is never shown.
				if(i < _viewBuffData.Count)
				{
					_gameObjectBuffs[i].GetComponent<DungeonPlayScene.BuffIcon>().SetBuff(_viewBuffData[i]._buffID, _viewBuffData[i]._parameterValues, false);
				}
				else
				{
					_gameObjectBuffs[i].GetComponent<DungeonPlayScene.BuffIcon>().Hide();
				}
			}
		}

		//	バフアイコン長押し時(長押し開始時)呼び出される
		private void OnLongPressBuffIcon(DungeonPlayScene.BuffIcon buffIcon)
		{
			// The window opened at _ballonBuffWindowIndex is cast to BalloonBuff, so that index
			// must refer to a balloon window.
			Game.Prefab.BalloonBuff balloonBuff = (Game.Prefab.BalloonBuff)_windowManager.ShowWindow(_ballonBuffWindowIndex);
			balloonBuff.SetParameter( buffIcon.GetBuffID(), buffIcon.parameter );

			// Takes the point 30 units above the icon in its local space and converts it to world
			// space. It then subtracts the root transform's position, which places the balloon
			// relative to the UI root.
			Vector3 posOffset = buffIcon.transform.TransformPoint(0.0f, UseBuffView.buffIconBaloonOffset, 0.0f) - buffIcon.transform.root.position;
			balloonBuff.SetPosition( posOffset.x, posOffset.y );
		}

		//	バフアイコン長押し時(長押し終了時)呼び出される
		private void OnReleaseBuffIcon(DungeonPlayScene.BuffIcon buffIcon)
		{
			// Closes the same window index that OnLongPressBuffIcon opened.
			_windowManager.CloseWindow( _ballonBuffWindowIndex );
		}

		//	長押しのイベントをセットする（バフアイコン生成前）
		public void SetCallBack(DungeonPlayScene.BuffIcon.LongPressStartEventHandler longPressCallBack, DungeonPlayScene.BuffIcon.LongPressReleaseEventHandler releaseCallBack)
		{
			// Only stored here; Awake reads these when it creates the icons, so they take effect
			// only if set before Awake.
			_longPressCallBack = longPressCallBack;
			_releaseCallBack = releaseCallBack;
		}

		//	長押しのイベントを追加する（バフアイコン生成後）
		public void AddLongPressEventHandler(DungeonPlayScene.BuffIcon.LongPressStartEventHandler startEvent, DungeonPlayScene.BuffIcon.LongPressReleaseEventHandler releaseEvent)
		{
			for(int i = 0; i < buffObjectMax; i++)
			{
				DungeonPlayScene.BuffIcon buffIcon = _gameObjectBuffs[i].GetComponent<DungeonPlayScene.BuffIcon>();
				// Handlers are added on top of those already attached, so calling this twice
				// attaches the same handler twice.
				buffIcon.LongPressStarting += startEvent;
				buffIcon.LongPressReleased += releaseEvent;
			}
		}

		/// <summary>
		/// ガチャTOPのリミットカウントダウン用のバフアイコンを削除する
		/// </summary>
		public void DestroyBuffIconAnimatorForGachaTop()
		{
			for(int i = 0; i < buffObjectMax; i++)
			{
				// Removes each icon's animator component and disables its BuffIcon script, for all
				// four icons, shown or not.
				DungeonPlayScene.BuffIcon buffIcon = _gameObjectBuffs[i].GetComponent<DungeonPlayScene.BuffIcon>();

				//アニメーションコンポーネントを削除する
				Destroy(buffIcon._animator);
				//念のためスクリプトを停止する
				buffIcon.enabled = false;
			}
		}

		[System.Serializable]
		public class BuffIconPositionInfo
		{
			/// <summary>
			/// Defaults used when the inspector supplies no values; pos is the local position of
			/// the first icon.
			/// </summary>
			public Vector3 pos = new Vector3(28, 4, 0);	// 位置
			public float horizontalInterval = 68;	// 水平間隔
			public int depth = 210;	// depth
		}
	}
}
