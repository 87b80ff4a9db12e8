/*
 * Builds a goods icon whose sprite name is the converted table ID plus a letter chosen by the
 * variation at index 0 of the options. Apart from this sprite name, the icon relies on the base
 * class.
 */
using System;

namespace Game.Prefab
{
	public class IconGoods : IconBase
	{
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

		protected override string GetSpriteName(uint tableID)
		{
			int variation = IconGoods.Options.GetVariation(this._options);
			// 97 is the char code of 'a', so variation 0 appends 'a' and variation 2 appends 'c'.
			// A null options array gives variation 0.
			int num = 97;
			char c = (char)(num + variation);
			return Table.ConvertID.ToString(tableID) + c;
		}

		public static class Options
		{
			private enum Type
			{
				Variation,
				UserOptionStart
			}

			public static int[] Generate(int variation = 0, int[] userOptions = null)
			{
				int num = (userOptions != null) ? userOptions.Length : 0;
				int[] array = new int[1 + num];
				array[0] = variation;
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
				// Caller values start at index 1, and out of range reads return 0.
				if (options.Length <= 1 + index)
				{
					return 0;
				}
				return options[1 + index];
			}

			public static int GetVariation(int[] options)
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
