/*
 * Shows a damage number as a tween effect, with an optional resist or weakness mark. Every
 * SetDamage overload ends in the string, colour and scale version. That version writes the label,
 * picks and toggles the mark sprite, tints the text and scales the object. Play sets the value and
 * then starts the tweens.
 */
using Evlalin;
using UnityEngine;

namespace DungeonPlayScene
{
    public class DamageValue : TweenEffect
    {
		public UILabel _damageLabel;
		public UISprite _markSprite;
		private readonly Color defaultColor = Color.white;

		public void Play(int damege, MarkType markType)
		{
			SetDamage(damege, markType);
			Play(this.transform.localPosition);
		}

		public void SetDamage(int damege, MarkType markType = MarkType.None)
		{
			SetDamage(damege.ToString(), markType);
		}

		public void SetDamage(string damege, MarkType markType = MarkType.None)
		{
			SetDamage(damege, markType, defaultColor);
		}

		public void SetDamage(int damege, MarkType markType, Color color, float scale = 1.0f)
		{
			SetDamage(damege.ToString(), markType, color, scale);
		}

		public void SetDamage(string damege, MarkType markType, Color color, float scale = 1.0f)
		{
			_damageLabel.text       = string.Empty + damege;
			_damageLabel.gameObject.SetActive(true);
			if (_markSprite != null)
			{
				// The mark is hidden for None, and the switch has no None case, so the previous
				// sprite name stays but is not shown.
				_markSprite.gameObject.SetActive(markType != MarkType.None);
				switch (markType)
				{
					case MarkType.Resist:	_markSprite.spriteName = "Damage_Resist";	break;
					case MarkType.Week:		_markSprite.spriteName = "Damage_Weak";		break;
					case MarkType.Week10:		_markSprite.spriteName = "Damage_Weak_10";		break;
				}
			}
			_damageLabel.color = color;
			// Z stays 1 so only the on-screen size changes; with the default scale of 1 the size
			// is unchanged.
			this.transform.localScale = new Vector3(scale, scale, 1.0f);
		}

		public enum MarkType
		{
			None,
			Resist,
			Week,
			Week10
		}
    }
}
