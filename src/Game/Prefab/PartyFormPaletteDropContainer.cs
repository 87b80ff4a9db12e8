/*
 * Records which kind of drop target this is (character, left or right equipment, palette, or
 * unset) and which character slot it belongs to. Both are set on the prefab and exposed read-only.
 */
using UnityEngine;
using System;
using Table;

namespace Game.Prefab
{
	public class PartyFormPaletteDropContainer : UIDragDropContainer
	{
		// 定数定義.

		public enum Type
		{
			Chara,      // キャラ.
			EquipmentL, // 装備.
			EquipmentR, // 装備.
			Palette,    // 装備一覧.

			/// <summary>
			/// Default when the prefab sets nothing; drag items skip collider changes for this
			/// kind.
			/// </summary>
			Unknown, // 不定.
		}


		// プレハブからのパラメータ初期化.
		[SerializeField] protected PartyFormPaletteDropContainer.Type      _type          = PartyFormPaletteDropContainer.Type.Unknown;
		[SerializeField] protected PartySetCharaSlotDrag                   _charaSlot     = null;


		// パブリック変数定義.
		public PartyFormPaletteDropContainer.Type type
		{
			get
			{
				return _type;
			}
		}

		public PartySetCharaSlotDrag charSlot
		{
			get
			{
				return _charaSlot;
			}
		}


	}

} // namespace Game.Prefab
