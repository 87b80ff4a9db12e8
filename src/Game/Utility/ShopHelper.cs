/*
 * Reports whether any gem-exchange sale is running now by scanning every sale table entry and
 * testing the server-based current time against that entry's start and end times.
 */
using UnityEngine;

using Time = System.DateTime;
using Table;

namespace Game.Utility
{
	public static class ShopHelper
	{
        /// <summary>
		///期間限定セールがあるかないか.
		/// </summary>
		/// <returns> ある場合  true ない場合 false </returns>
        public static bool IsExistSaleGoods()
        {
            Time now = GameNetworkManager.GetNowTime();
            var saleGoodsNum = GemExchangeGoodsSaleTable.GetSize();
            for (uint id = 0; id < saleGoodsNum; ++id)
            {
                var checkID = GemExchangeGoodsSaleTable.GetID(id);

                Time startTime = GemExchangeGoodsSaleTable.GetStartTime(checkID);
                Time endTime = GemExchangeGoodsSaleTable.GetEndTime(checkID);

                //　今の時間がセール品の販売期間内か判定.
                if (startTime <= now
                    && now <= endTime)
                {
                    // Both bounds are inclusive, and the first active sale ends the scan.
                    return true;
                }
            }

            return false;
        }

    }
}
