/*
 * Turns an integer code into a MoveFloorObjectType; any code of 2 or more is logged in red and
 * falls back to Stair.
 */
using Evlalin;

namespace MinoType
{
	/// <summary>
	/// [フロア移動オブジェクト種別]の定義を列挙体に変換します。
	/// </summary>
	public class ConvertMoveFloorObjectType
	{
		public static MoveFloorObjectType Convert(int num)
		{
			// [フロア移動オブジェクト種別]の定義は最大2。
			if (num >= 2)
			{
				Debug.LogFormat("<color=red>MinoType.ConvertMoveFloorObjectType.Convert() " +
					"[フロア移動オブジェクト種別]の定義の変換に失敗しました。-> {0}</color>", num);
				return MoveFloorObjectType.Stair;
			}

			// Only codes 0 and 1 reach this cast, each unchanged.
			return (MoveFloorObjectType)num;
		}
	}
}
