/*
 * Holds the inspector-wired widgets of one dungeon row and offers one helper that switches the
 * row's ingredient and reward buttons on or off together.
 */
using UnityEngine;

namespace DungeonStageSelectScene
{
	/// <summary>
	/// ダンジョンリストの1行：ダンジョン選択シーン専用
	/// The parts of one dungeon row that Root fills from the dungeon list.
	/// </summary>
	public class ListButtonInfo : MonoBehaviour
	{//==========================================

		//Inspector接続

		/// <summary>行のアニメーター(開く・ロック解除・待機)</summary>
		public Animator _animator;
		/// <summary>ダンジョンを選ぶボタン</summary>
		public UIButton _releaseButton;
		/// <summary>デイリーダンジョンのロックマスク</summary>
		public GameObject _maskLockDaily;

		public UISprite _spriteBG;
		public UISprite _spriteEffe2;
		public UILabel _labelDungeonName;
		public UILabel _labelFloor;
		public UILabel _labelFloorNum;

		/// <summary>NEW / CLEAR 表示</summary>
		public GameObject _objectNew;
		public GameObject _objectClear;

		/// <summary>ミッション達成の石(3つ)</summary>
		public GameObject _spriteMissonStone01;
		public GameObject _spriteMissonStone02;
		public GameObject _spriteMissonStone03;

		/// <summary>入手食材ボタンと報酬ボタン</summary>
		public GameObject _gameObjectButtonIngredient;
		public GameObject _gameObjectButtonReward;

		/// <summary>挑戦ダンジョンの到達報酬・踏破報酬ボタンと到達階</summary>
		public UIButton _buttonArrivalReward;
		public UIButton _buttonClearReward;
		public UILabel _labelReachFloorNum;
		public UILabel _labelMaxFloorNum;

		/// <summary>グループランキング対象の印</summary>
		public GameObject _gameObjectTargetGroupRanking;

		/// <summary>
		/// 入手食材ボタンと報酬ボタンの有効・無効
		/// </summary>
		public void SetEnableButton(bool enable)
		{
			// Searches include inactive children (true), so buttons under hidden objects are set
			// too; only the UIButton components change, and the GameObjects keep their active
			// state.
			foreach (UIButton button in _gameObjectButtonIngredient.GetComponentsInChildren<UIButton>(true))
			{
				button.enabled = enable;
			}
			foreach (UIButton button in _gameObjectButtonReward.GetComponentsInChildren<UIButton>(true))
			{
				button.enabled = enable;
			}
		}
	}
}
