/*
 * Shows a character's auto-skill slots, up to three, and shows a None marker when the character
 * has no slots. The number of usable slots comes from Table.CharaTable for the character ID and is
 * zero for the invalid ID. Set hides every slot and then shows only the slots below that count.
 * Each CharaAutoSkillSlot owns a holder object, a frame and an icon. SetIcon can swap in an icon
 * created elsewhere by reparenting it into the slot.
 */
using UnityEngine;

namespace Game.Utility
{
	/// <summary>
	/// キャラクターのオートスキルセット.
	/// </summary>
	public class CharaAutoSkills : MonoBehaviour
	{
		private const int CharaAutoSkillMax = 3;

		[SerializeField] private GameObject _charaAutoSkillNone = null;
		[SerializeField] private CharaAutoSkillSlot[] _charaAutoSkills = new CharaAutoSkillSlot[CharaAutoSkillMax];

		/// <summary>
		/// スロット数を返す.
		/// ※所持できるスロット数
		/// </summary>
		/// <param name="charaID">CharaID.</param>
		private int GetActiveSlotCount(uint charaID)
		{
			// The invalid ID has no slots, which makes SetCharaAutoSkillNone show the None marker.
			if (charaID == Defines.InvalidID)
			{
				return 0;
			}

			return Table.CharaTable.GetAutoSkillSlotNum(charaID);
		}

		/// <summary>
		/// キャラクター オートスキルのセットNoneの有効/無効状態の更新。
		/// </summary>
		/// <param name="charaID">CharaID.</param>
		private void SetCharaAutoSkillNone(uint charaID)
		{
			// The None object is optional here; when it is assigned, it is shown only when the
			// slot count is zero.
			if (_charaAutoSkillNone != null)
			{
				_charaAutoSkillNone.SetActive(0 == GetActiveSlotCount(charaID));
			}
		}

		/// <summary>
		/// Awake this instance.
		/// </summary>
		void Awake ()
		{
			Evlalin.Debug.Assert(_charaAutoSkills != null);
			Evlalin.Debug.Assert(_charaAutoSkills.Length == CharaAutoSkillMax);
		}

		/// <summary>
		/// キャラクターのオートスキルにアイコンをセットする。
		/// </summary>
		/// <param name="slot">スロット</param>
		/// <param name="charaID">CharaID</param>
		/// <param name="iconObject">セットしたいIconObject</param>
		public void SetIcon(int slot, uint charaID, GameObject iconObject)
		{
			// Slots outside 0 to 2 are ignored without logging.
			if (slot < 0)
			{
				return;
			}

			if (slot >= CharaAutoSkillMax)
			{
				return;
			}

			Evlalin.Debug.Assert(slot <= _charaAutoSkills.Length);
			_charaAutoSkills[slot].SetIcon(iconObject);
		}

		/// <summary>
		/// キャラクターのオートスキルにアイコンをセットする。
		/// </summary>
		/// <param name="slot">スロット</param>
		/// <param name="charaID">CharaID</param>
		/// <param name="iconComponent">セットしたいIconComponent</param>
		public void SetIcon(int slot, uint charaID, Prefab.IconCharaAutoSkill iconComponent)
		{
			if (slot < 0)
			{
				return;
			}

			if (slot >= CharaAutoSkillMax)
			{
				return;
			}

			Evlalin.Debug.Assert(slot <= _charaAutoSkills.Length);
			_charaAutoSkills[slot].SetIcon(iconComponent);
		}

		/// <summary>
		/// Holds the data for one slot: an auto-skill table ID and its options. The empty form has
		/// the invalid ID and null options, which a slot displays as an empty holder with no icon.
		/// </summary>
		public class Paramater
		{
			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="tableID">TableID</param>
			/// <param name="options">オプション</param>
			public Paramater(uint tableID, int[] options)
			{
				_tableID = tableID;
				_options = options;
			}

			/// <summary>
			/// コンストラクタ(空のコンストラクタ)
			/// </summary>
			public Paramater()
			{
				_tableID = Defines.InvalidID;
				_options = null;
			}
			public uint tableID { get { return _tableID; } }
			public int[] options { get { return _options; } }

			uint _tableID;
			int[] _options;
		}

		/// <summary>
		/// キャラクターのオートスキル設定する。
		/// </summary>
		/// <param name="charaID">CharaID.</param>
		/// <param name="paramaters">セットしたいオートスキルパラメータ配列</param>
		public void Set(uint charaID, Paramater[] paramaters)
		{
			SetCharaAutoSkillNone(charaID);

			// All slots are hidden first, so a shorter parameter list leaves no earlier slot
			// visible.
			foreach (var charaAutoSkill in _charaAutoSkills)
			{
				charaAutoSkill.SetActive(false);
			}

			int activeSkillCount = GetActiveSlotCount(charaID);
			int index = 0;
			// Parameters map to slots by position, and those at or past the slot count are
			// skipped. With a count of 2 and three parameters, slots 0 and 1 are filled and slot 2
			// stays hidden.
			foreach (Paramater paramater in paramaters)
			{
				if (index < activeSkillCount)
				{
					_charaAutoSkills[index].SetActive(true);
					_charaAutoSkills[index].Set(paramater.tableID, paramater.options);
				}
				++index;
			}
		}

		/// <summary>
		/// キャラクターのオートスキル設定する。
		/// </summary>
		/// <param name="slot">Slot.</param>
		/// <param name="charaID">CharaID.</param>
		/// <param name="tableID">オートスキルTableID</param>
		/// <param name="options">オプション</param>
		public void Set(int slot, uint charaID, uint tableID, int[] options)
		{
			if (slot < 0)
			{
				return;
			}

			if (slot >= CharaAutoSkillMax)
			{
				return;
			}

			SetCharaAutoSkillNone(charaID);

			int maxActiveSlot = GetActiveSlotCount(charaID);

			// A slot the character does not have is hidden instead of filled.
			if (slot < maxActiveSlot)
			{
				_charaAutoSkills[slot].SetActive(true);
				_charaAutoSkills[slot].Set(tableID, options);
			}
			else
			{
				_charaAutoSkills[slot].SetActive(false);
			}
		}

		/// <summary>
		/// キャラクターのオートスキルスロットの長押し時間をセットする
		/// </summary>
		/// <param name="slot">スロット</param>
		/// <param name="time">セットしたい時間</param>
		public void SetLongPressTime(int slot, float time)
		{
			// Slot indexes outside 0 to 2 are ignored.
			if (slot >= 0 && slot < CharaAutoSkillMax)
			{
				_charaAutoSkills[slot].SetLongPressTime(time);
			}
		}

		/// <summary>
		/// キャラクターのオートスキルセットをNONEの状態にします。　全てのオートスキルスロットを非表示にし、Noneを表示状態に変更します。　データベースを参照しません。
		/// </summary>
		public void SetNone()
		{
			// Does not consult the table, and expects _charaAutoSkillNone to be assigned.
			foreach (var charaAutoSkill in _charaAutoSkills)
			{
				charaAutoSkill.SetActive(false);
			}
			_charaAutoSkillNone.SetActive(true);
		}

		/// <summary>
		/// Use this for initialization
		/// </summary>
		void Start ()
		{
		
		}
	
		/// <summary>
		/// Update is called once per frame
		/// </summary>
		void Update ()
		{
		
		}

		[System.SerializableAttribute()]
		public class CharaAutoSkillSlot
		{
			[SerializeField] private GameObject _holder = null;
			[SerializeField] private GameObject _frame = null;
			[SerializeField] private Prefab.IconCharaAutoSkill _icon = null;

			/// <summary>
			/// 設定する。
			/// </summary>
			/// <param name="tableID">TableID.</param>
			/// <param name="options">Options.</param>
			public void Set(uint tableID, int[] options)
			{
				Evlalin.Debug.Assert(_holder);
				Evlalin.Debug.Assert(_frame);
				Evlalin.Debug.Assert(_icon);

				// The frame is shown in both branches. An invalid table ID shows the empty holder
				// and hides the icon; otherwise the icon is shown and filled.
				_frame.SetActive(true);

				if (tableID == Defines.InvalidID)
				{
					_holder.gameObject.SetActive(true);
					_icon.gameObject.SetActive(false);
				}
				else
				{
					_icon.gameObject.SetActive(true);
					_icon.SetParamater(tableID, options);
				}
			}

			/// <summary>
			/// 有効/無効を設定する。
			/// 特にスロットの解放通知に使われます
			/// </summary>
			/// <param name="bActive">有効にする場合はtrue</param>
			public void SetActive(bool bActive)
			{
				Evlalin.Debug.Assert(_holder);
				// Only the holder is toggled. An icon passed to SetIcon is parented under the
				// holder, so it hides along with it.
				_holder.SetActive(bActive);
			}

			/// <summary>
			/// アイコンをセットする
			/// </summary>
			/// <param name="iconObject">セットしたいIconObject</param>
			public void SetIcon(GameObject iconObject)
			{
				SetIcon(iconObject.GetComponent<Prefab.IconCharaAutoSkill>());
			}

			/// <summary>
			/// アイコンをセットする
			/// </summary>
			/// <param name="iconComponent">セットしたいIconObject</param>
			public void SetIcon(Prefab.IconCharaAutoSkill iconComponent)
			{
				// The new icon replaces the serialized one. It is parented under the holder
				// without keeping its world position, then takes the frame's local position and
				// scale so it sits where the frame is.
				_icon = iconComponent;
				Evlalin.Debug.Assert(_icon != null);
				_icon.transform.SetParent(_holder.transform, false);
				_icon.transform.localPosition = _frame.transform.localPosition;
				_icon.transform.localScale = _frame.transform.localScale;
			}

			/// <summary>
			/// アイコンの長押し時間をセットする
			/// </summary>
			/// <param name="time">セットしたい時間</param>
			public void SetLongPressTime(float time)
			{
				// Icons without a LongPress component are left unchanged.
				Evlalin.LongPress longPress = _icon.GetComponent<Evlalin.LongPress>();
				if (longPress != null)
				{
					longPress._pressTimeActionSecond = time;
				}
			}
		}
	}
}
