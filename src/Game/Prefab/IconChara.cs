/*
 * Shows a character icon: SetChara passes the ID and options to the base setup, then picks
 * background and frame sprites by rarity, shows the new mark and the rarity effect, and starts the
 * effect tweens at a random point. The image texture is keyed by the character's graphic ID. While
 * the loader has nothing, a fallback atlas and a loading sprite stand in until the SetTexture
 * callback swaps in the real ones. The nested Options class packs the new flag and caller values
 * into an int array.
 */
using System;
using UnityEngine;

namespace Game.Prefab
{
	public class IconChara : IconBase
	{
		/// <summary>
		/// True while the placeholder is shown: GetAtlas sets it, SetTexture clears it and
		/// GetSpriteName reads it. Meanwhile _iconCharaAtlas, taken from the icon sprite in Awake,
		/// serves as the fallback atlas.
		/// </summary>
		private bool _isLoading;

		private UIAtlas _iconCharaAtlas;

		[SerializeField]
		private UITweener[] _effectTweens = new UITweener[0];

		public UISprite _spriteBG;

		public UISprite _spriteFrame;

		public GameObject _newMark;

		public GameObject _rarityEffect;

		public bool _isDelay;

		private bool _isUseEffect = true;

		private void SetTweenFactor(float factor)
		{
			for (int i = 0; i < this._effectTweens.Length; i++)
			{
				this._effectTweens[i].tweenFactor = factor;
			}
		}

		protected override void Awake()
		{
			this._isLoading = false;
			this._iconCharaAtlas = this._spriteIcon.atlas;
			base.Awake();
		}

		private new void SetParamater(uint tableID, uint managementID, int[] options = null)
		{
			base.SetParamater(tableID, managementID, options);
		}

		public void SetChara(uint charaID, int[] options)
		{
			this.SetChara(charaID, Defines.InvalidID, options);
		}

		public void SetChara(uint charaID, uint managementID, int[] options)
		{
			base.SetParamater(charaID, managementID, options);
			// A null options array counts as new, so the mark shows.
			bool active = IconChara.Options.IsNew(this._options);
			this._newMark.gameObject.SetActive(active);
			bool active2 = false;
			MinoType.CharaRarity charaRarity = Table.CharaTable.GetCharaRarity(this._tableID.value);
			// Rare1 and Rare2 share the black set. Only Rare5 and Rare6 can show the rarity
			// effect, and only while _isUseEffect is true. Any other value leaves the sprite names
			// from the previous call.
			switch (charaRarity)
			{
			case MinoType.CharaRarity.Rare1:
				this._spriteBG.spriteName = "CharaIcon_BG_Black";
				this._spriteFrame.spriteName = "CharaIcon_Frame_Black";
				break;
			case MinoType.CharaRarity.Rare2:
				this._spriteBG.spriteName = "CharaIcon_BG_Black";
				this._spriteFrame.spriteName = "CharaIcon_Frame_Black";
				break;
			case MinoType.CharaRarity.Rare3:
				this._spriteBG.spriteName = "CharaIcon_BG_Copper";
				this._spriteFrame.spriteName = "CharaIcon_Frame_Copper";
				break;
			case MinoType.CharaRarity.Rare4:
				this._spriteBG.spriteName = "CharaIcon_BG_Silver";
				this._spriteFrame.spriteName = "CharaIcon_Frame_Silver";
				break;
			case MinoType.CharaRarity.Rare5:
				this._spriteBG.spriteName = "CharaIcon_BG_Gold";
				this._spriteFrame.spriteName = "CharaIcon_Frame_Gold";
				active2 = this._isUseEffect;
				break;
			case MinoType.CharaRarity.Rare6:
				this._spriteBG.spriteName = "CharaIcon_BG_Rainbow";
				this._spriteFrame.spriteName = "CharaIcon_Frame_Rainbow";
				active2 = this._isUseEffect;
				break;
			}
			this._spriteIcon.gameObject.SetActive(true);
			this._spriteFrame.gameObject.SetActive(true);
			this._spriteBG.gameObject.SetActive(true);
			this._rarityEffect.SetActive(active2);
			// Starting each icon's tweens at a random point between 0 and 1 keeps many icons on
			// screen from animating in step.
			this.SetTweenFactor(UnityEngine.Random.Range(0f, 1f));
		}

		public void SetDepth(int root, int bg, int icon, int frame)
		{
			base.gameObject.GetComponent<UIWidget>().depth = root;
			this._spriteBG.depth = bg;
			this._spriteIcon.depth = icon;
			this._spriteFrame.depth = frame;
		}

		/// <summary>
		/// Shifts all four depths by the same offset, keeping their order: 10, 11, 12, 13 with
		/// offset 5 become 15, 16, 17, 18.
		/// </summary>
		public void SetDepth(int offset)
		{
			base.gameObject.GetComponent<UIWidget>().depth += offset;
			this._spriteBG.depth += offset;
			this._spriteIcon.depth += offset;
			this._spriteFrame.depth += offset;
		}

		/// <summary>
		/// The loader reports the graphic ID it finished, so this compares it with the current
		/// character's graphic ID and drops a load for a character the icon no longer shows.
		/// _isLoading is cleared before GetSpriteName is asked, so the real name replaces the
		/// placeholder.
		/// </summary>
		private void SetTexture(UIAtlas atlas, uint charaGraphicID)
		{
			if (Table.CharaTable.GetCharaGraphicID(this._tableID.value) == charaGraphicID)
			{
				this._isLoading = false;
				this._spriteIcon.atlas = atlas;
				this._spriteIcon.spriteName = this.GetSpriteName(this._tableID.value);
			}
		}

		protected override UIAtlas GetAtlas(uint charaID)
		{
			uint charaGraphicID = Table.CharaTable.GetCharaGraphicID(charaID);
			UIAtlas uIAtlas = (!this._isDelay) ? TextureLoader<IconTextureLoader>.GetTexture(charaGraphicID, new TextureLoader<IconTextureLoader>.LoadTextureEndCallback(this.SetTexture), true) : TextureLoader<IconTextureLoader>.GetTextureDelay(charaGraphicID, new TextureLoader<IconTextureLoader>.LoadTextureEndCallback(this.SetTexture), true);
			// A null result means the texture is not ready yet, so the fallback atlas and the
			// loading flag cover the gap until SetTexture runs.
			if (uIAtlas == null)
			{
				uIAtlas = this._iconCharaAtlas;
				this._isLoading = true;
			}
			else
			{
				this._isLoading = false;
			}
			return uIAtlas;
		}

		protected override string GetSpriteName(uint charaID)
		{
			// Depends on _isLoading as left by the latest GetAtlas, so it must follow GetAtlas for
			// the same ID. Otherwise the name is the converted graphic ID plus "icon".
			if (this._isLoading)
			{
				return "CharaIcon_BG_Loading";
			}
			uint charaGraphicID = Table.CharaTable.GetCharaGraphicID(charaID);
			return Table.ConvertID.ToString(charaGraphicID) + "icon";
		}

		private void ReactionReleaseButtonRelease(int property)
		{
			base.ReactionLongPress(property);
		}

		public void SetEmptyForCharaIcon()
		{
			this.SetEmpty();
			this._spriteIcon.gameObject.SetActive(false);
			this._spriteFrame.gameObject.SetActive(false);
			this._spriteBG.gameObject.SetActive(true);
			this._spriteBG.spriteName = "Base_CharaIcon";
		}

		/// <summary>
		/// Layout: index 0 holds the new flag as 1 or 0, and caller values start at index 1.
		/// </summary>
		public static class Options
		{
			private enum Type
			{
				New,
				UserOptionStart
			}

			/// <summary>
			/// Indexes of the user options: a party slot gives { slot, level, page }, a palette
			/// cell gives { page, index in page }.
			/// </summary>
			public enum UserOption
			{
				Slot = 0,
				Page = 2,
				NowinPage = 0,
				CurrentSlot = 1,
			}

			public static int[] Generate(bool isNew = false, int[] userOptions = null)
			{
				// Generate(true, {3, 5, 2}) gives {1, 3, 5, 2}; without user options only the flag
				// remains.
				int num = (userOptions != null) ? userOptions.Length : 0;
				int[] array = new int[1 + num];
				array[0] = ((!isNew) ? 0 : 1);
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
				if (options.Length == 0)
				{
					return 0;
				}
				// Reads past the end return 0: on a length 4 array, index 2 reads element 3 while
				// index 3 gives 0.
				if (options.Length <= 1 + index)
				{
					return 0;
				}
				return options[1 + index];
			}

			public static bool IsNew(int[] options)
			{
				if (options == null)
				{
					return true;
				}
				return options[0] == 1;
			}

			public static void SetNew(int[] options, bool isNew)
			{
				if (options != null)
				{
					options[0] = ((!isNew) ? 0 : 1);
				}
			}
		}
	}
}
