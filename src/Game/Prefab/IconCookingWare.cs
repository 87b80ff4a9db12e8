/*
 * Shows a cookware icon from an options array laid out as count, new flag, then caller values.
 * SetParamater shows a count with its x label only when the count is nonzero, shows the new mark,
 * and picks the background sprite by cookware rarity when the table ID is valid. Two empty modes
 * reuse the base SetEmpty and differ only in whether the background stays visible. The image
 * texture is loaded by table ID, and a late load for an ID the icon no longer shows is ignored.
 */
using System;
using UnityEngine;

namespace Game.Prefab
{
	public class IconCookingWare : IconBase
	{
		public UISprite _spriteBG;

		public GameObject _newMark;

		public UILabel _labelNum;

		public GameObject _labelX;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
		}

		public void SetParamater(uint tableID, int[] options)
		{
			this.SetParamater(tableID, Defines.InvalidID, options);
		}

		public void SetParamater(uint tableID, uint managementID, int[] options)
		{
			base.SetParamater(tableID, managementID, options);
			int num = IconCookingWare.Options.GetNum(this._options);
			bool flag = IconCookingWare.Options.IsNew(this._options);
			// A count of 0 hides both the number and the x label and clears the text.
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
			this._newMark.gameObject.SetActive(flag);
			this._spriteBG.gameObject.SetActive(true);
			// Rarity is only looked up for a valid ID. For an invalid ID, or a rarity not listed
			// below, the background keeps its previous sprite name.
			if (Table.ConvertID.IsValid(tableID))
			{
				MinoType.CookwareRarity cookwareRarity = Table.CookwareTable.GetCookwareRarity(tableID);
				switch (cookwareRarity)
				{
				case MinoType.CookwareRarity.Rare1:
					this._spriteBG.spriteName = "CKWbase001";
					break;
				case MinoType.CookwareRarity.Rare2:
					this._spriteBG.spriteName = "CKWbase002";
					break;
				case MinoType.CookwareRarity.Rare3:
					this._spriteBG.spriteName = "CKWbase003";
					break;
				}
			}
		}

		public void SetEmptyForCookingWare()
		{
			this.SetEmpty();
			this._spriteBG.gameObject.SetActive(false);
			this._spriteIcon.spriteName = "CKWEmpty";
		}

		/// <summary>
		/// Unlike SetEmptyForCookingWare, this keeps the background visible and gives it the same
		/// empty sprite as the icon.
		/// </summary>
		public void SetDisplayEmptyForCookingWare()
		{
			this.SetEmpty();
			this._spriteBG.gameObject.SetActive(true);
			this._spriteIcon.spriteName = "CKWEmpty";
			this._spriteBG.spriteName = "CKWEmpty";
		}

		protected override UIAtlas GetAtlas(uint tableID)
		{
			return TextureLoader<IconTextureLoader>.GetTexture(tableID, new TextureLoader<IconTextureLoader>.LoadTextureEndCallback(this.SetTexture), true);
		}

		private void SetTexture(UIAtlas atlas, uint tableID)
		{
			if (this._tableID.value == tableID)
			{
				this._spriteIcon.atlas = atlas;
			}
		}

		public void SetLongPressTime(float time)
		{
			// Has no effect when no LongPress component sits on this GameObject.
			Evlalin.LongPress component = base.GetComponent<Evlalin.LongPress>();
			if (component != null)
			{
				component._pressTimeActionSecond = time;
			}
		}

		public static class Options
		{
			private enum Type
			{
				Num,
				New,
				UserOptionStart
			}

			/// <summary>
			/// Generate(3, true, {7}) gives {3, 1, 7}. GenerateNormal fixes the count at 0, while
			/// GenerateResult passes it through.
			/// </summary>
			public static int[] Generate(int Num, bool isNew, int[] userOptions = null)
			{
				int num = (userOptions != null) ? userOptions.Length : 0;
				int[] array = new int[2 + num];
				array[0] = Num;
				array[1] = ((!isNew) ? 0 : 1);
				for (int i = 0; i < num; i++)
				{
					array[2 + i] = userOptions[i];
				}
				return array;
			}

			public static int[] GenerateNormal(bool isNew = false, int[] userOptions = null)
			{
				return IconCookingWare.Options.Generate(0, isNew, userOptions);
			}

			public static int[] GenerateResult(int Num, bool isNew, int[] userOptions = null)
			{
				return IconCookingWare.Options.Generate(Num, isNew, userOptions);
			}

			public static int GetUserOption(int[] options, int index)
			{
				Evlalin.Debug.Assert(options != null);
				if (options == null)
				{
					return 0;
				}
				if (options.Length == 0)
				{
					return 0;
				}
				// User values start at index 2, so on a length 3 array index 0 reads element 2 and
				// index 1 returns 0.
				if (options.Length <= 2 + index)
				{
					return 0;
				}
				return options[2 + index];
			}

			public static bool IsNew(int[] options)
			{
				// A null array counts as new; GetNum returns 0 for it and SetNum does nothing.
				if (options == null)
				{
					return true;
				}
				return options[1] == 1;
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
		}
	}
}
