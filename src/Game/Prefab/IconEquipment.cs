/*
 * Shows an equipment icon: SetParamater hands the ID and options to the base setup, names the
 * background after the equipment's rarity and shows the new mark. Options are laid out as quality
 * value, new flag, then caller values. The image texture is loaded by table ID, immediately or
 * through the delayed loader when _isDelay is set. SetTexture drops a load whose ID no longer
 * matches the icon.
 */
using System;
using UnityEngine;

namespace Game.Prefab
{
	public class IconEquipment : IconBase
	{
		public UISprite _spriteBG;

		public GameObject _newMark;

		public bool _isDelay;

		private string GetBGSpriteName(uint tableID)
		{
			// The rarity's enum value plus one, padded to three digits: value 0 gives EQPbase001,
			// and value 11 gives EQPbase012.
			int num = (int)Table.EquipmentTable.GetEquipmentRarity(tableID);
			return string.Format("EQPbase{0:000}", num + 1);
		}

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
			bool active = IconEquipment.Options.IsNew(this._options);
			this._spriteBG.spriteName = this.GetBGSpriteName(tableID);
			this._newMark.gameObject.SetActive(active);
		}

		private void ReactionReleaseButtonRelease(int property)
		{
			base.ReactionLongPress(property);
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

		public static class Options
		{
			private enum Type
			{
				QualityValue,
				New,
				UserOptionStart
			}

			/// <summary>
			/// Indexes of the user options: a palette cell gives { page, index in page }.
			/// </summary>
			public enum UserOption
			{
				NowinPage = 0,
				CurrentSlot = 1,
			}

			public static int[] Generate(bool isNew, int qualityValue, int[] userOptions = null)
			{
				int num = (userOptions != null) ? userOptions.Length : 0;
				int[] array = new int[2 + num];
				// Slots are filled out of order but land at index 1 for the flag and index 0 for
				// quality. For example, Generate(true, 4, {2, 5}) gives {4, 1, 2, 5}.
				array[1] = ((!isNew) ? 0 : 1);
				array[0] = qualityValue;
				for (int i = 0; i < num; i++)
				{
					array[2 + i] = userOptions[i];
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
				// Returns 0 for a null array or for an index past the end.
				if (options.Length <= 2 + index)
				{
					return 0;
				}
				return options[2 + index];
			}

			public static int GetQualityValue(int[] options)
			{
				if (options == null)
				{
					return 0;
				}
				return options[0];
			}

			public static bool IsNew(int[] options)
			{
				// A null array counts as new, and SetNew does nothing for one.
				if (options == null)
				{
					return true;
				}
				return options[1] == 1;
			}

			public static void SetNew(int[] options, bool isNew)
			{
				if (options != null)
				{
					options[1] = ((!isNew) ? 0 : 1);
				}
			}
		}
	}
}
