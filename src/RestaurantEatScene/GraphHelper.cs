/*
 * Holds the nutrition graph's level labels, animator and two colour sets, one for level-up and one
 * for the maximum level, all assigned in the inspector. None of these are read inside this class.
 * On Start it puts the graph into its hidden clip. SetSkip jumps the graph's "In" clip to its last
 * frame.
 */
using UnityEngine;
using Table;

namespace RestaurantEatScene
{
	/// <summary>
	/// このスクリプトはインアウトGOにつけること
	/// </summary>
	public class GraphHelper : MonoBehaviour
	{
		[SerializeField][Tooltip("")]
		public UILabel _labelLevel;

		[SerializeField][Tooltip("")]
		public UILabel _labelCurrentLevel;

		[SerializeField][Tooltip("")]
		public UILabel _labelMaxLevel;

		[SerializeField][Tooltip("")]
		public Animator _animatorGraph;

		[Space(5)]
		[SerializeField][ColorUsage(true)][Tooltip("レベルアップ時の表示ベース色")]
		public Color _colorBaseLevelUp;

		[SerializeField][ColorUsage(true)][Tooltip("レベルアップ時の表示上端色")]
		public Color _colorGradientTopLevelUp;

		[SerializeField][ColorUsage(true)][Tooltip("レベルアップ時の表示下端色")]
		public Color _colorGradientBottomLevelUp;
		
		[SerializeField][ColorUsage(true)][Tooltip("レベルアップ時の表示エフェクト色")]
		public Color _colorEffectLevelUp;

		[Space(5)]
		[SerializeField][ColorUsage(true)][Tooltip("レベル最大時の表示ベース色")]
		public Color _colorBaseLevelMax;

		[SerializeField][ColorUsage(true)][Tooltip("レベル最大時の表示上端色")]
		public Color _colorGradientTopLevelMax;

		[SerializeField][ColorUsage(true)][Tooltip("レベル最大時の表示下端色")]
		public Color _colorGradientBottomLevelMax;
		
		[SerializeField][ColorUsage(true)][Tooltip("レベル最大時の表示エフェクト色")]
		public Color _colorEffectLevelMax;

		//////////////////////////////////////////////////////////////////////////
		// 更新
		//////////////////////////////////////////////////////////////////////////
		public void SetSkip()
		{
			UIWidget widget = gameObject.GetComponent<UIWidget>();
			if ( widget != null ){
				// Runs only when this GameObject has a UIWidget. A start time of 1.0 shows the
				// clip's final frame, and alpha is forced to 1 so the graph is fully visible even
				// if the fade never played.
				_animatorGraph.Play("RestaurantEatScene_Nutrition_Graph_In", 0, 1.0f);
				widget.alpha = 1.0f;
			}
		}
		
		private void Start()
		{
			// The graph stays in its hidden state until some other code plays another clip or
			// calls SetSkip.
			_animatorGraph.Play("RestaurantEatScene_Nutrition_Graph_Hide");
		}

		void Update()
		{
		}
	}
}
