///
/// InputController.cs
/// オブジェ操作の入力管理
///
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// オブジェ操作を制御するコントローラー
	/// </summary>
	public class InputController
	{
		/// <summary>
		/// オブジェ操作パターン
		/// プレイヤーの行動パターン
		/// </summary>
		public enum InputMode
		{
			All,
			/// <summary>
			/// Noting is row 1 of inputTable, where every input type is disabled.
			/// </summary>
			Noting,

			Max
		}

		/// <summary>
		/// Each value before Max is a column index into inputTable and a case in SetMode's switch,
		/// so the order of these values must match the column order of every table row.
		/// </summary>
		public enum InputType
		{
			Panel,
			Monster,
			Item,
			Gold,
			Ingredient,
			Equipment,
			Cookware,
			Stairs,
			ReturnCircle,
			Character,
			Menu,
			Log,
			KeepItem,
			BuffIcon,
			AutoSoulBoost,

			Max
		}

		private InputMode _inputMode = InputMode.All;
		/// <summary>
		/// Rows are indexed by (int)InputMode and columns by (int)InputType, and each row holds 15
		/// flags, one per InputType before Max. A new mode needs a new row, and a new type needs a
		/// new column in every row.
		/// </summary>
		private readonly bool[][] inputTable = new bool[][]
		{ 
			new bool[]{true,true,true,true,true,true,true,true,true,true,true,true,true,true,true},
			new bool[]{false,false,false,false,false,false,false,false,false,false,false,false,false,false,false},
		};
		/// <summary>
		///直前のオブジェ操作モードを返して、更新する
		/// </summary>
		/// <returns>直前のオブジェ操作.</returns>
		/// <param name="mode">現在のオブジェ操作.</param>
		public InputMode SetMode(InputMode mode)
		{
			DungeonCore dungeonCore = DungeonCore.Instance;
			InputMode reserveMode = _inputMode;
			_inputMode = mode;
			// Walks every input type and pushes that type's flag from the selected row to the
			// manager or view that owns that input.
			for(InputType type = InputType.Panel; type < InputType.Max; ++type)
			{
				bool enable = inputTable[(int)mode][(int)type];
				switch(type)
				{
				case InputType.Panel:
					dungeonCore.panelManager.SetEnable(enable);
					break;
				case InputType.Monster:
					dungeonCore.monsterManager.SetEnable(enable);
					break;
				case InputType.Item:
					dungeonCore.itemManager.SetEnable(enable);
					break;
				case InputType.Gold:
					dungeonCore.goldManager.SetEnable(enable);
					break;
				case InputType.Ingredient:
					dungeonCore.ingredientManager.SetEnable(enable);
					break;
				case InputType.Equipment:
					dungeonCore.equipmentManager.SetEnable(enable);
					break;
				case InputType.Cookware:
					dungeonCore.cookwareManager.SetEnable(enable);
					break;
				case InputType.Stairs:
					dungeonCore.stairsManager.SetEnable(enable);
					break;
				case InputType.ReturnCircle:
					dungeonCore.returnCircleManager.SetEnable(enable);
					break;
				case InputType.Character:
					// Characters have no single manager, so each entry in dungeonCore.characters
					// gets the flag on its own.
					foreach ( Character character in dungeonCore.characters )
					{
						character.SetEnable(enable);
					}
					break;
				case InputType.Menu:
					dungeonCore.statusView.SetEnableMenu(enable);
					break;
				case InputType.Log:
					dungeonCore.situationMessageLogView.SetEnable(enable);
					break;
				case InputType.KeepItem:
					dungeonCore.statusView.SetEnableKeepItem(enable);
					break;
				case InputType.BuffIcon:
					dungeonCore.statusView.buffViewer.SetEnable(enable);
					break;
				case InputType.AutoSoulBoost:
					dungeonCore.autoSoulBoost.SetEnable(enable);
					break;
				}
			}
			// This runs after the table loop so that, in a tutorial, the menu stays disabled even
			// when the chosen mode's Menu flag is true.
			if ( dungeonCore.IsTutorial() )
			{
				dungeonCore.statusView.SetEnableMenu(false);
			}
			// Returning the previous mode lets a caller restore it, e.g. prev = SetMode(Noting)
			// and later SetMode(prev).
			return reserveMode;
		}
		/// <summary>
		/// 現在の操作パターンを返す
		/// </summary>
		/// <returns>operationmode.</returns>
		public InputMode GetMode()
		{
			return _inputMode;
		}
	}
}
