/*
 * Computes a group's gold and item rewards for three steady rankings and returns them by ranking
 * type and rank. The first Initialize adds the local player's three scores to those of every
 * listed player whose group flag is set. It then passes the totals and the area rate to the second
 * Initialize. That overload picks one reward-table row per ranking type, turns the capped group
 * score into a gold pot, and splits it across five placement slots plus a lucky slot. GetGold and
 * GetItem only read the filled arrays, so Initialize must be called before them.
 */
using UnityEngine;
using Game;
using GameNetworkCommand = Game.GameNetworkCommand;

namespace RankingTopScene
{
    public class GroupReward
    {
        /// <summary>
        /// Slot indices into each per-type reward array: Rank1 to Rank5 are placements 0 to 4,
        /// RankLucky is 5, and Max (6) is the array length.
        /// </summary>
        public enum Rank
        {
            Rank1,
            Rank2,
            Rank3,
            Rank4,
            Rank5,
            RankLucky,
            Max
        }

        /// <summary>
        /// The outer index is the ranking type cast to int, for three types. Initialize creates
        /// each inner array with one entry per Rank below Max.
        /// </summary>
        public int[][] _goldRewords = new int[3][];
        public uint[][] _itemRewords = new uint[3][];

        public GroupReward()
        {
        }

        public void Initialize(GameNetworkCommand.ResponseUserRankingNormal normalRanking)
        {
            // Slot 0 holds share-food popularity, slot 1 the dungeon clear floor and slot 2 the
            // ingredient count. The second overload reads them by casting the ranking type to int,
            // so this order must match those type values.
            int[] totalScore = new int[3];
            totalScore[0] =
                normalRanking._myData._shareFoodPopularity.value;
            totalScore[1] =
                normalRanking._myData._challengeDungeonClearFloor.value;
            totalScore[2] =
                normalRanking._myData._getIngredientNum.value;

            for (int n = 0; n < normalRanking._playerDatas.Length; n++)
            {
                if (normalRanking._playerDatas[n]._groupFlag == true)
                {
                    totalScore[0] +=
                        normalRanking._playerDatas[n]._shareFoodPopularity.value;
                    totalScore[1] +=
                        normalRanking._playerDatas[n]._challengeDungeonClearFloor.value;
                    totalScore[2] +=
                        normalRanking._playerDatas[n]._getIngredientNum.value;
                }
            }

            Initialize(normalRanking._areaRate.value, totalScore);
        }

        public void Initialize(int areaRate, int[] totalScores)
        {
            for (MinoType.SteadyRankingType type = MinoType.SteadyRankingType.ShareFoodRanking;
                 (int)type < 3; type++)
            {
                _goldRewords[(int)type] = new int[(int)GroupReward.Rank.Max];
                _itemRewords[(int)type] = new uint[(int)GroupReward.Rank.Max];

                // 報酬データ情報から対象データを検索..
                int hitRewardInfo = 0;

                // The first row whose ranking type and area progress number both match is used. If
                // no row matches, hitRewardInfo stays 0 and row 0 of the table is used.
                for (int search = 0; search < Table.SteadyRankingRewardTable.GetSize(); search++)
                {
                    MinoType.SteadyRankingType selectType = Table.SteadyRankingRewardTable.GetSteadyRankingType(search);
                    if (type == selectType)
                    {
                        int areaProgressNo = Table.SteadyRankingRewardTable.GetAreaProgressNo(search);
                        if (areaProgressNo == areaRate)
                        {
                            hitRewardInfo = search;
                            break;
                        }
                    }
                }

                // グループのスコアを
                int rewardMaxScore = Table.SteadyRankingRewardTable.GetReachRewardScoreMax(hitRewardInfo);

                float addGoldRate = Table.SteadyRankingRewardTable.GetAddGoldRewardRate(hitRewardInfo);
                // The score is capped at the table maximum before scaling. For example, rate 0.5,
                // group score 300 and cap 200 give 100 gold; with base gold 50 the pot is 150, and
                // a slot rate of 0.4 yields FloorToInt(60) = 60.
                int scoreToGold = (int)(addGoldRate * ((totalScores[(int)type] < rewardMaxScore) ?
                    totalScores[(int)type] : rewardMaxScore));

                int totalGold = Table.SteadyRankingRewardTable.GetBaseGoldReward(hitRewardInfo) + scoreToGold;

                // Table order entries 0 to 4 fill Rank1 to Rank5.
                for (int n = 0; n < 5; n++)
                {
                    Table.SteadyRankingRewardTable.OrderRewardInfo rewardInfo =
                        Table.SteadyRankingRewardTable.GetOrderRewardInfo(hitRewardInfo, n);

                    _goldRewords[(int)type][n] = Mathf.FloorToInt(rewardInfo._goldRewardRate.value * totalGold);
                    _itemRewords[(int)type][n] = rewardInfo._rewadID.value;
                }

                {
                    Table.SteadyRankingRewardTable.OrderRewardInfo rewardInfo =
                    Table.SteadyRankingRewardTable.GetLuckyRewardInfo(hitRewardInfo);

                    _goldRewords[(int)type][(int)GroupReward.Rank.RankLucky] = Mathf.FloorToInt(rewardInfo._goldRewardRate.value * totalGold);
                    _itemRewords[(int)type][(int)GroupReward.Rank.RankLucky] = rewardInfo._rewadID.value;
                }
            }
        }

        public int GetGold(MinoType.SteadyRankingType type, Rank rank)
        {
            return _goldRewords[(int)type][(int)rank];
        }

        public uint GetItem(MinoType.SteadyRankingType type, Rank rank)
        {
            return _itemRewords[(int)type][(int)rank];
        }
    }
}
