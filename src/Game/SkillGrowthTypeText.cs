/*
 * Sets the bottom gradient colour of this object's UILabel from a skill growth type, indexing a
 * two-entry colour table by the enum's integer value.
 */
using MinoType;
using UnityEngine;

namespace Game
{
	public class SkillGrowthTypeText : MonoBehaviour {

		private static readonly Color32[] bottomColor = {
			new Color32 (209, 0, 0, 255),
			new Color32 (  0, 115, 255, 255)
		};


		public void SetSkillGrowthType(SkillGrowthType skillGrowthType)
		{
			if (gameObject == null)
			{
				return;
			}

			UILabel label = gameObject.GetComponent<UILabel>();
			if (label != null) {
				label.gradientBottom = bottomColor[(int)skillGrowthType];
			}
		}
	}
}
