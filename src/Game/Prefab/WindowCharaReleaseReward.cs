/*
 * Shows the gem reward for a character's rarity breakthrough. SetInfo builds the message and gem
 * count from a per-rarity table, places a gem icon under its parent object and adds the gems to
 * the user's property. Update plays a notice sound once, after the window is open, and the OK
 * button closes the window with result 0.
 */
using System;
using UnityEngine;


namespace Game.Prefab
{
	/// <summary>
	/// 突破時の宝石授与ウィンドウ
	/// </summary>
	public class WindowCharaReleaseReward : Evlalin.Window
	{
		[Tooltip("")]
		[Header("●Object Property")]
		[SerializeField] private GameObject _prefabGoodsIcon = null;				//!< アイコン化したいオブジェクトのプレハブデータ
		[Tooltip("")] [SerializeField] private GameObject _rootObjectGoodsIcon = null;				//!< ペアレントにしたいオブジェクト
		[Tooltip("")] [SerializeField] private Evlalin.ProgramText _programText = null;				//!< プログラムテキスト
		[SerializeField] [Tooltip("")] private UILabel _labelMainText = null;						//!< メインテキスト

		[Tooltip("")] [SerializeField] private UILabel _labelGem = null;								//!< 宝石の個数

		[NonSerialized] private IconGoods _componentGoodsIcon = null;
		/// <summary>
		/// Gem amounts indexed by the rarity before breakthrough; index 2 gives 50 gems. Any index
		/// outside 0 to 5 throws an index exception.
		/// </summary>
		[NonSerialized] private int[] rarityGemTable = new int[]{ 0, 30, 50, 100, 150, 0 };
		/// <summary>
		/// Set after the first play, so Update plays the sound only once for each window instance.
		/// </summary>
		[NonSerialized] private bool _isComplatePlaySE = false;


		/// <summary>
		/// 決定ボタンを押した際に受け取るレスポンス
		/// </summary>
		public void PushButtonOKCallback()
		{
			_manager.CloseWindow(0);
		}

		public void SetInfo(uint charaID, MinoType.CharaRarity beforeBreakThroughRarity)
		{
			// The text shows the rarity after breakthrough, one above the input, while gems are
			// looked up with the input itself: input index 2 displays 3 and grants 50.
			int setRarity = (int)beforeBreakThroughRarity + 1;
			string text = string.Format(_programText.GetText(0, false), setRarity, Table.CharaTable.GetName(charaID), rarityGemTable[(int)beforeBreakThroughRarity]);
			_labelMainText.text = text;

			// 宝石表示関連
			_labelGem.text = rarityGemTable[(int)beforeBreakThroughRarity].ToString();

			// アイコンの生成
			var obj = (GameObject)GameObject.Instantiate(_prefabGoodsIcon);
			if(obj != null)
			{
				_componentGoodsIcon = obj.GetComponent<IconGoods>();
				_componentGoodsIcon.SetParamater(PlayData.MenuData.userPropertyInfo.goodsGemID.value, IconGoods.Options.Generate(0, null));

				// アイコン専用設定
				_rootObjectGoodsIcon.SetActive(true);	// Prefabのペアレントにしたいオブジェクトを表示
				obj.transform.SetParent(_rootObjectGoodsIcon.transform, false);	// localを弄らずに親を変えちゃう
			}

			// ユーザーのジェムを増やす
			PlayData.MenuData.userPropertyInfo.AddGem(rarityGemTable[(int)beforeBreakThroughRarity], 0);
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();

			// ファンファーレが鳴ったことがなければ
			if(IsOpen() && (_isComplatePlaySE == false))
			{
				Evlalin.SoundManager.PlaySE("SE_TOWN_COMMON_NOTICE_HAPPY");
				_isComplatePlaySE = true;
			}
		}
	}
}
