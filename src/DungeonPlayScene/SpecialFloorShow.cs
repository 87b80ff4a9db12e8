/*
 * Announces a special floor. Each FloorType value indexes parallel tables of background sprite,
 * title sprite, text ID, gradient colour, outline colour and sound. Normal returns early, so index
 * 0 of each table is never read. The tables hold four entries, so a FloorType above 3 throws
 * IndexOutOfRangeException.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class SpecialFloorShow : MonoBehaviour
	{
		public UISprite _bgSprite;
		public UISprite _textSprite;
		public UILabel _contentLabel;
		private readonly string[] bgSpriteName = { string.Empty, "ExFloor_Monster_Sheet", "ExFloor_Golden_Sheet", "ExFloor_Serpent_Sheet" };
		private readonly string[] textSpriteName = { string.Empty, "ExFloor_Monster_Txt", "ExFloor_Golden_Txt", "ExFloor_Serpent_Txt" };
		private readonly string[] seName = { string.Empty, "ME_DUNGEON_COMMON_SPECIAL_FLOOR_01", "ME_DUNGEON_COMMON_SPECIAL_FLOOR_02", "ME_DUNGEON_COMMON_SPECIAL_FLOOR_03" };
		private readonly uint[] contentText = { 14, 14, 15, 16 };
		private readonly Color32[] bottomColor = { new Color32(0, 0, 0, 0), new Color32(255, 221, 223, 255), new Color32(255, 240, 159, 255), new Color32(202, 243, 255, 255) };
		private readonly Color32[] aroundColor = { new Color32(0, 0, 0, 0), new Color32(115, 0, 15, 255), new Color32(102, 59, 0, 255), new Color32(10, 85, 160, 255) };
		private UITweener[] _tweens;
		
		public void Play(MinoType.FloorType floorType)
		{
			if (floorType == MinoType.FloorType.Normal)
			{
				return;
			}

			DungeonCore dungeonCore = DungeonCore.Instance;
			_bgSprite.spriteName = bgSpriteName[(int)floorType];
			_textSprite.spriteName = textSpriteName[(int)floorType];
			_contentLabel.text = dungeonCore.programText.GetText(contentText[(int)floorType], false);
			_contentLabel.gradientBottom = bottomColor[(int)floorType];
			_contentLabel.effectColor = aroundColor[(int)floorType];
			gameObject.SetActive(true);
			// Tweens are collected on the first Play, after SetActive(true), because
			// GetComponentsInChildren skips inactive objects.
			if (_tweens == null)
			{
				_tweens = GetComponentsInChildren<UITweener>();
			}
			foreach (var tween in _tweens)
			{
				// Resetting and then calling Play(true) restarts each tween forward from its start
				// on every announcement.
				tween.ResetToBeginning();
				tween.Play(true);
			}
			Evlalin.SoundManager.PlaySE(seName[(int)floorType], 0.0f, -1);
		}
		
		public bool IsPlaying()
		{
			// Before the first Play no tweens are collected, so nothing counts as playing.
			if (_tweens == null)
			{
				return false;
			}
			
			// Only the first tween found decides the result, so other tweens may still be running
			// when this returns false.
			return _tweens[0].enabled;
		}
	}
}
