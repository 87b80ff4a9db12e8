/*
 * Shows an auto-skill icon whose options array carries a level at index 0 and caller values after
 * it. A nonzero level shows the level label and its base, and zero hides both. The image texture
 * is looked up directly by table ID, immediately or delayed depending on _isDelay, and the load
 * callback only replaces the atlas.
 */
using System;
using UnityEngine;

namespace Game.Prefab
{
	public class IconCharaAutoSkill : IconBase
	{
		public UISprite _spriteBG;

		public UILabel _labelLv;

		public GameObject _goBase;

		public bool _isDelay;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// Shows the skill without a level.
		/// </summary>
		public void SetParamater(uint tableID)
		{
			this.SetParamater(tableID, IconCharaAutoSkill.Options.Generate(0));
		}

		public void SetParamater(uint tableID, int[] options)
		{
			this.SetParamater(tableID, Defines.InvalidID, options);
		}

		private void SetParamater(uint tableID, uint managementID, int[] options)
		{
			// Reads the level from the options argument before the base call. When _labelLv is
			// absent, the label and _goBase are left untouched.
			int level = IconCharaAutoSkill.Options.GetLevel(options);
			base.SetParamater(tableID, managementID, options);
			if (this._labelLv != null)
			{
				this._labelLv.text = level.ToString();
				this._labelLv.gameObject.SetActive(level != 0);
				this._goBase.SetActive(level != 0);
			}
		}

		protected override UIAtlas GetAtlas(uint tableID)
		{
			if (this._isDelay)
			{
				return TextureLoader<IconTextureLoader>.GetTextureDelay(tableID, new TextureLoader<IconTextureLoader>.LoadTextureEndCallback(this.SetTexture), true);
			}
			return TextureLoader<IconTextureLoader>.GetTexture(tableID, new TextureLoader<IconTextureLoader>.LoadTextureEndCallback(this.SetTexture), true);
		}

		private void SetTexture(UIAtlas atlas, uint tableID)
		{
			// Ignores a finished load for a table ID the icon no longer shows.
			if (this._tableID.value == tableID)
			{
				this._spriteIcon.atlas = atlas;
			}
		}

		public static class Options
		{
			private enum Type
			{
				Level,
				UserOptionStart
			}

			public static int[] Generate(int level, int[] userOptions = null)
			{
				int num = (userOptions != null) ? userOptions.Length : 0;
				int[] array = new int[1 + num];
				array[0] = level;
				for (int i = 0; i < num; i++)
				{
					array[1 + i] = userOptions[i];
				}
				return array;
			}

			public static int GetUserOption(int[] options, int index)
			{
				Evlalin.Debug.Assert(options != null);
				if (options == null)
				{
					return 0;
				}
				// Returns 0 for a null array or an index past the end, for example index 2 on a
				// length 3 array.
				if (options.Length <= 1 + index)
				{
					return 0;
				}
				return options[1 + index];
			}

			public static int GetLevel(int[] options)
			{
				if (options == null)
				{
					return 0;
				}
				return options[0];
			}
		}
	}
}
