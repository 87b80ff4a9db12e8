/*
 * Shows a gained-soul count in one of two styles. SetSoul enables exactly one label and tween
 * pair, default or combo, and writes the number to both labels. Only the default label passes
 * through ConvertWidth.
 */
using UnityEngine;

using Evlalin;

namespace DungeonPlayScene
{
	public class EffectSoulNum : TweenEffect
	{
		public UILabel _defaultSoulLabel;
		public UITweener _defaultSoulTween;
		public UILabel _comboSoulLabel;
		public UITweener _comboSoulTween;

		public void SetSoul(int soulNum, bool combo)
		{
			_defaultSoulLabel.gameObject.SetActive(!combo);
			_defaultSoulTween.enabled = !combo;
			_comboSoulLabel.gameObject.SetActive(combo);
			_comboSoulTween.enabled = combo;
			_defaultSoulLabel.text = Evlalin.Utility.ConvertWidth(soulNum.ToString());
			_comboSoulLabel.text = soulNum.ToString();
		}
	}
}
