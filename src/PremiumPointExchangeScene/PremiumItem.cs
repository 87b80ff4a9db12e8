/*
 * Drives one prize row in the premium-point exchange list. SetParameter stores the prize data and
 * fills the icon, remaining-count, cost and owned-count labels. ReduceRemainingNum lowers the
 * local exchange count and refreshes the labels and button. The exchange button is disabled when
 * the user's premium points fall below the cost or the count reaches zero.
 */
using UnityEngine;



using Game;
using Game.Utility;
using Game.Prefab;
using Evlalin;
using GameNetworkCommand = Game.GameNetworkCommand;

namespace PremiumPointExchangeScene
{
    public class PremiumItem : MonoBehaviour
    {
		public Root _root;
		public ViewPresent _viewPresent;
		public IconCharaAutoSkill _iconCharaAutoSkill;
		public UILabel _labelRemainingNum;  // 残り購入可能個数
		public UILabel _labelHaveNum;  // 所持数
		public UILabel _labelHaveNum1;  // 所持数1
		public UILabel _labelHaveNum2;  // 所持数2
		public UILabel _labelNeedPoint;  // 必要なプレミアムポイント
		public UIButton _buttonExchange;
        public GameObject _gameObjectSoldout;

		/// <summary>
		/// Kept for GetPrizData and for the cost check in UpdateExchangeButton.
		/// </summary>
		private GameNetworkCommand.ResponseUserPremiumPointListPrizeData _prizeData;

		private int _exchangeNum;  // 交換回数
		private Evlalin.ProgramText _programText;  // 汎用テキスト

		/// <summary>
		/// 賞品データの取得
		/// </summary>
		public GameNetworkCommand.ResponseUserPremiumPointListPrizeData GetPrizData()
        {
            return _prizeData;
        }

		void Start()
        {
		}

		public void SetParameter(GameNetworkCommand.ResponseUserPremiumPointListPrizeData data, UIScrollView scrollTarget, Evlalin.ProgramText programText)
		{
			_prizeData = data;
			_programText = programText;

            // 賞品情報
			uint rewardTargetID = Table.RewardTable.GetTargetID(_prizeData._rewardID.value);

            // A negative count means unlimited, and ReduceRemainingNum never decrements it.
            _exchangeNum = _prizeData._exchangeNum.value;

		// アイコン
			// アイテム吹き出しの親オブジェクトの登録
			_iconCharaAutoSkill.SetMessageParameter(_root.gameObject, "OpenBalloon", "CloseBalloon");
			// Both the skill icon and the present icon report balloon open and close messages to
			// the root object.
			_iconCharaAutoSkill.SetOffsetToBalloon(46.0f);
			// アイテム吹き出しの親オブジェクトの登録
			_viewPresent.SetMessageParameter(64.0f, _root.gameObject, "OpenBalloon", "CloseBalloon");
			// プレゼント情報のセット
			_viewPresent.SetPresentParamater(rewardTargetID, 1, scrollTarget);

        // 交換可能個数
			UpdateExchangeNum();

		// ボタンの処理を更新
			UpdateExchangeButton();

        // 必要なプレミアムポイント
			_labelNeedPoint.text = _prizeData._exchangePoint.value.ToString();

        // アイテム所持数
			if(Table.ConvertID.IsIDType(rewardTargetID, MinoType.IDType.FoodID))
			{  // 食材の場合
				// Food rewards hide all three owned-count labels, matching the zero that
				// GetHaveNum returns for food.
				_labelHaveNum.gameObject.SetActive(false);
				_labelHaveNum1.gameObject.SetActive(false);
				_labelHaveNum2.gameObject.SetActive(false);
			}
			else
			{  // 食材以外の場合
				_labelHaveNum.text = GetHaveNum(rewardTargetID).ToString();
			}

		// スキルの親オブジェクトの登録
			if(Table.ConvertID.IsIDType(rewardTargetID, MinoType.IDType.FoodID))
			{  // 食材の場合
				// The auto-skill icon is only shown for food that has a valid auto-skill ID
				// registered.
				uint charaAutoSkillID = Table.FoodTable.GetCharaAutoSkill(rewardTargetID);

				if(Table.ConvertID.IsValid(charaAutoSkillID))
				{  // 自動スキルが登録されている場合
					_iconCharaAutoSkill.SetParamater(charaAutoSkillID);
				}
				else
				{  // 自動スキルが登録されていない場合
					_iconCharaAutoSkill.gameObject.SetActive(false);
				}
			}
			else
			{  // 食材以外の場合
				_iconCharaAutoSkill.gameObject.SetActive(false);
			}

			// 使用素材の場合はアイコンの深度を設定
			if(Table.ConvertID.IsIDType(rewardTargetID, MinoType.IDType.IngredientID))
			{
				_viewPresent.iconGameObject.GetComponentInChildren<UIPanel>().depth = 2;
			}

			// アイコンにLongPressが付いている場合は、長押し時間を短縮する
			LongPress longPressIcon = _viewPresent.iconGameObject.GetComponent<LongPress>();
			// Both icons shorten the long press to a quarter second so the detail balloon opens
			// quickly.
			if (longPressIcon != null) longPressIcon._pressTimeActionSecond = 0.25f;

			LongPress longPressCharaIcon = _iconCharaAutoSkill.GetComponent<LongPress>();
			if (longPressCharaIcon != null) longPressCharaIcon._pressTimeActionSecond = 0.25f;

		}

		/// <summary>
		/// 交換可能個数を減らす
		/// </summary>
		public void ReduceRemainingNum()
        {
			if(_exchangeNum > 0)
			{
				_exchangeNum--;
				UpdateExchangeNum();
				UpdateExchangeButton();
			}
        }

		/// <summary>
		/// ボタンの処理を更新
		/// </summary>
		public void UpdateExchangeButton()
        {
			// プレミアムポイントが足りなかったら選択不可にする
			if(_prizeData._exchangePoint.value > PlayData.MenuData.userPropertyInfo.GetPremiumPoint())
			{
				((BoxCollider)_buttonExchange.GetComponent<BoxCollider>()).enabled = false;
				_buttonExchange.SetState(UIButtonColor.State.Disabled, false);
			}
		}

		/// <summary>
		/// ボタンの当たり判定の変化
		/// </summary>
		public void ButtonReactionChange()
        {
			// The root is told which row asked, so it can adjust button reactions for that item.
			_root.ButtonReactionChange(this);
		}

		/// <summary>
		/// 交換可能個数の更新
		/// </summary>
		private void UpdateExchangeNum()
        {
			// For example, 3 shows "3", 0 shows "0" and marks the row sold out, and a negative
			// count shows the first program text.
			if(_exchangeNum >= 0)
			{  // 交換可能回数が0以上
				_labelRemainingNum.text = _exchangeNum.ToString();
			}
			else
			{  // 交換可能回数が-1（無制限）
				_labelRemainingNum.text = _programText.GetText(1);
			}

			// 交換可能回数が0になったら選択不可にしてグレー背景を表示
			if(_exchangeNum == 0)
			{
				((BoxCollider)_buttonExchange.GetComponent<BoxCollider>()).enabled = false;
				_buttonExchange.SetState(UIButtonColor.State.Disabled, false);

				// The sold-out overlay appears together with the disabled button.
				_gameObjectSoldout.SetActive(true);
			}
		}


		/// <summary>
		/// アイテムの所持数の取得
		/// </summary>
		/// <param name="rewardTargetID"></param> 報酬テーブルのID
		private int GetHaveNum(uint rewardTargetID)
        {
			int haveNum = 0;

			// The owned count is looked up in the backup store or play data that holds each reward
			// type.
			switch(Table.ConvertID.GetIDType(rewardTargetID))
            {
				case MinoType.IDType.CookwareID:
					haveNum = Backup.BackupData.myCookwareInfo.GetMyCookwareNum(rewardTargetID);
					break;
				case MinoType.IDType.EquipmentID:
					uint[] equipmentIdList = Backup.BackupData.myEquipmentInfo.GetMyEquipmentManagementIDList();
					// Equipment is counted by scanning every managed entry for a matching
					// equipment ID, so three owned copies give 3.
					for(uint i = 0; i < equipmentIdList.Length; i++)
                    {
						Backup.BackupData.MyEquipmentInfo.MyEquipment myEquipment;
						Backup.BackupData.myEquipmentInfo.GetMyEquipment(equipmentIdList[i], out myEquipment);
						if(rewardTargetID == myEquipment.equipmentID.value) { haveNum++; }
                    }
					break;
				case MinoType.IDType.GoodsID:
					haveNum = PlayData.MenuData.userPropertyInfo.GetGoodsNum(rewardTargetID);
					break;
				case MinoType.IDType.FoodID:  // 食材の場合は常に非表示にする
					break;
				case MinoType.IDType.IngredientID:
					// Normal and high-quality stock are summed, so 4 normal plus 2 HQ gives 6.
					haveNum = Backup.BackupData.myIngredientInfo.GetMyIngredientNumNormal(rewardTargetID) + Backup.BackupData.myIngredientInfo.GetMyIngredientNumHQ(rewardTargetID);
					break;
				default:
					// Unknown ID types trip the debug assertion and return 0.
					Evlalin.Debug.Assert(false);
					break;
			}

			return haveNum;
		}
    }
}
