/*
 * Shows an ingredient icon from an options array laid out as count, special, obtained, new and
 * just-size flags, then caller values. SetParamater turns each slot into visible state: the count
 * label, the special effect, either the nutrient mark with full color and long press or a question
 * mark with a darkened icon and long press off, a base sprite by grade, the new mark, and
 * optionally a square panel. The texture is loaded by table ID, immediately or delayed, and a late
 * load for another ID is ignored.
 */
using System;
using UnityEngine;

namespace Game.Prefab
{
	public class IconIngredient : IconBase
	{
		private const byte defaultClorR = 255;

		private const byte defaultClorG = 255;

		private const byte defaultClorB = 255;

		private const byte defaultClorA = 255;

		private const byte notObtainClorR = 0;

		private const byte notObtainClorG = 0;

		private const byte notObtainClorB = 0;

		private const byte notObtainClorA = 102;

		[SerializeField]
		public GameObject _objEffect;

		[SerializeField]
		public Animator _animatorEffect;

		[SerializeField]
		public UISprite _spriteTypeIcon;

		[SerializeField]
		public GameObject _newMark;

		[SerializeField]
		public UILabel _labelNum;

		[SerializeField]
		public GameObject _labelX;

		[SerializeField]
		public UISprite _spriteQuestion;

		[SerializeField]
		public UISprite _spriteBase;

		[SerializeField]
		public UIPanel _panel;

		public bool _isDelay;

		private string GetGoodNutrientTypeSpriteName(MinoType.GoodNutrientType type, bool isSpecial)
		{
			// Concatenating the enum uses its member name, so a type named T gives INGmarkT, or
			// INGmarkT_High when special.
			return "INGmark" + type + ((!isSpecial) ? string.Empty : "_High");
		}

		public void SetParamater(uint tableID, int[] options)
		{
			this.SetParamater(tableID, Defines.InvalidID, options);
		}

		public void SetParamater(uint tableID, uint managementID, int[] options)
		{
			base.SetParamater(tableID, managementID, options);
			int num = IconIngredient.Options.GetNum(this._options);
			bool flag = IconIngredient.Options.IsSpecial(this._options);
			bool flag2 = IconIngredient.Options.IsObtain(this._options);
			bool flag3 = IconIngredient.Options.IsNew(this._options);
			// Grades 2 and above use the event base sprite instead of the plain one.
			bool flag4 = 2 <= (int)Table.IngredientTable.GetIngredientGrade(tableID);
			bool flag5 = IconIngredient.Options.IsJustSizePanel(this._options);
			if (num == 0)
			{
				this._labelNum.text = string.Empty;
				this._labelNum.gameObject.SetActive(false);
				this._labelX.SetActive(false);
			}
			else
			{
				this._labelX.SetActive(true);
				this._labelNum.gameObject.SetActive(true);
				this._labelNum.text = num.ToString();
			}
			if (flag)
			{
				this._objEffect.SetActive(true);
				// Restarts ItemIcon_Loop from its beginning each time the icon is set up with the
				// special flag.
				this._animatorEffect.Play("ItemIcon_Loop", -1, 0f);
			}
			else
			{
				this._objEffect.SetActive(false);
			}
			if (flag2)
			{
				this._spriteQuestion.gameObject.SetActive(false);
				this._spriteTypeIcon.gameObject.SetActive(true);
				this._spriteTypeIcon.spriteName = this.GetGoodNutrientTypeSpriteName(Table.IngredientTable.GetGoodNutrientType(tableID), flag);
				this._spriteIcon.color = new Color32(255, 255, 255, 255);
				base.SetActiveLongPress(true);
			}
			else
			{
				this._spriteQuestion.gameObject.SetActive(true);
				this._spriteTypeIcon.gameObject.SetActive(false);
				// Draws the icon black at alpha 102 of 255, about 40 percent opacity.
				this._spriteIcon.color = new Color32(0, 0, 0, 102);
				base.SetActiveLongPress(false);
			}
			if (flag4)
			{
				this._spriteBase.spriteName = "INGbase_Event";
			}
			else
			{
				this._spriteBase.spriteName = "INGbase";
			}
			this._newMark.gameObject.SetActive(flag3);
			if (flag5)
			{
				// Resizes the panel to a square whose sides equal the current view height, so a
				// 120 by 80 view becomes 80 by 80 at 0, 0. When the flag is off, the panel keeps
				// its previous rect.
				this._panel.SetRect(0f, 0f, this._panel.GetViewSize().y, this._panel.GetViewSize().y);
			}
		}

		public void SetLongPressActionTime(float timeSec)
		{
			// _longPress comes from the base class, and when it is null the call has no effect.
			if (this._longPress != null)
			{
				this._longPress._pressTimeActionSecond = timeSec;
			}
		}

		protected override UIAtlas GetAtlas(uint tableID)
		{
			UIAtlas result = (!this._isDelay) ? TextureLoader<IconTextureLoader>.GetTexture(tableID, new TextureLoader<IconTextureLoader>.LoadTextureEndCallback(this.SetTexture), true) : TextureLoader<IconTextureLoader>.GetTextureDelay(tableID, new TextureLoader<IconTextureLoader>.LoadTextureEndCallback(this.SetTexture), true);
			return result;
		}

		private void SetTexture(UIAtlas atlas, uint tableID)
		{
			if (this._tableID.value == tableID)
			{
				this._spriteIcon.atlas = atlas;
			}
		}

		public void SetDirty()
		{
			// Only active panels under this object, including one on the object itself, are found
			// and marked dirty.
			UIPanel[] componentsInChildren = base.gameObject.GetComponentsInChildren<UIPanel>();
			foreach (UIPanel uIPanel in componentsInChildren)
			{
				uIPanel.SetDirty();
			}
		}

		public static class Options
		{
			private enum Type
			{
				Num,
				Special,
				Obtain,
				New,
				JustSizePanel,
				UserOptionStart
			}

			/// <summary>
			/// Generate(3, true, true, false) gives {3, 1, 1, 0, 0}.
			/// </summary>
			public static int[] Generate(int num, bool isSpecial, bool isObtain, bool isNew, bool isJustSizePanel = false, int[] userOptions = null)
			{
				int num2 = (userOptions != null) ? userOptions.Length : 0;
				int[] array = new int[5 + num2];
				array[0] = num;
				array[1] = ((!isSpecial) ? 0 : 1);
				array[2] = ((!isObtain) ? 0 : 1);
				array[3] = ((!isNew) ? 0 : 1);
				array[4] = ((!isJustSizePanel) ? 0 : 1);
				for (int i = 0; i < num2; i++)
				{
					array[5 + i] = userOptions[i];
				}
				return array;
			}

			/// <summary>
			/// GenerateNormal assumes the ingredient is obtained. GenerateObtain sets only the
			/// obtained flag, and GenerateViewPresent marks it obtained with a just-size panel and
			/// no count.
			/// </summary>
			public static int[] GenerateNormal(int num, bool isSpecial, bool isNew, int[] userOptions = null)
			{
				return IconIngredient.Options.Generate(num, isSpecial, true, isNew, false, userOptions);
			}

			public static int[] GenerateObtain(bool isObtain, int[] userOptions = null)
			{
				return IconIngredient.Options.Generate(0, false, isObtain, false, false, userOptions);
			}

			public static int[] GenerateViewPresent()
			{
				return IconIngredient.Options.Generate(0, false, true, false, true, null);
			}

			public static int GetUserOption(int[] options, int index)
			{
				Evlalin.Debug.Assert(options != null);
				if (options == null)
				{
					return 0;
				}
				// Caller values start at index 5, and out of range reads return 0.
				if (options.Length <= 5 + index)
				{
					return 0;
				}
				return options[5 + index];
			}

			public static int GetNum(int[] options)
			{
				if (options == null)
				{
					return 0;
				}
				return options[0];
			}

			public static void SetNum(int[] options, int num)
			{
				if (options == null)
				{
					return;
				}
				options[0] = num;
			}

			public static bool IsSpecial(int[] options)
			{
				// Null defaults differ by flag. A null array is not special, but reads as
				// obtained, new and just-size, so it gets full color, the new mark and a resized
				// panel.
				if (options == null)
				{
					return false;
				}
				return options[1] == 1;
			}

			public static bool IsObtain(int[] options)
			{
				if (options == null)
				{
					return true;
				}
				return options[2] == 1;
			}

			public static bool IsNew(int[] options)
			{
				if (options == null)
				{
					return true;
				}
				return options[3] == 1;
			}

			public static void SetNew(int[] options, bool visible)
			{
				if (options == null)
				{
					return;
				}
				options[3] = ((!visible) ? 0 : 1);
			}

			public static bool IsJustSizePanel(int[] options)
			{
				if (options == null)
				{
					return true;
				}
				return options[4] == 1;
			}

			public static void SetJustSizePanel(int[] options, bool visible)
			{
				if (options == null)
				{
					return;
				}
				options[4] = ((!visible) ? 0 : 1);
			}
		}
	}
}
