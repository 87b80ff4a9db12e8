/*
 * Holds one dungeon parameter ID and exposes the dungeon parameter table's values for it as
 * read-only properties. Nothing is cached: every getter queries Table.DungeonParameterTable with
 * the ID current at the time of the read, so a later SetParameter changes what every property
 * returns. Until SetParameter is called, the ID is Game.Defines.InvalidID, and the values returned
 * depend on how the table handles that ID.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// ダンジョンプレイデータ
	/// </summary>
	public class Parameter
	{
		/// <summary>
		/// Read by every property below on each access.
		/// </summary>
		private uint _dungeonParameterID = Game.Defines.InvalidID;
		/// <summary>
		/// 初期化
		/// </summary>
		public Parameter()
		{
		}
		/// <summary>
		/// ダンジョンプレイをパラメータ設定する.
		/// </summary>
		/// <param name="dungeonParameterID">Dungeon parameter I.</param>
		public void	SetParameter( uint dungeonParameterID )
		{
			// Stored without validation; lookups with an unknown ID are left to the table.
			_dungeonParameterID = dungeonParameterID;
		}
		/// <summary>
		/// 階段はモンスター発生の確率
		/// </summary>
		public float locateMonsterOnStairRate
		{
			get
			{
				return Table.DungeonParameterTable.GetLocateMonsterOnStairRate( _dungeonParameterID );
			}
		}
		/// <summary>
		/// モンスターがドロップするソウルの数
		/// </summary>
		public int monsterDropSoulNum
		{
			get
			{
				return Table.DungeonParameterTable.GetMonsterDropSoulNum( _dungeonParameterID );
			}
		}
		/// <summary>
		/// 板がオープンした時の回復する％
		/// </summary>
		public float openPanelHPRecoverPercent
		{
			get
			{
				return Table.DungeonParameterTable.GetOpenPanelHPRecoverPercent( _dungeonParameterID );
			}
		}
		/// <summary>
		/// 板がオープンした時の回復するスキルの値
		/// </summary>
		public int openPanelChargeSkillNum
		{
			get
			{
				return Table.DungeonParameterTable.GetOpenPanelChargeSkillNum( _dungeonParameterID );
			}
		}
		/// <summary>
		/// スキルの初期値
		/// </summary>
		public int skillStockInitial
		{
			get
			{
				return Table.DungeonParameterTable.GetSkillStockInitial( _dungeonParameterID );
			}
		}
		/// <summary>
		/// スキルの最大値
		/// </summary>
		public int skillStockMax
		{
			get
			{
				return Table.DungeonParameterTable.GetSkillStockMax( _dungeonParameterID );
			}
		}
		/// <summary>
		/// バフの最大数
		/// </summary>
		public int buffStockNum
		{
			get
			{
				// Player.AddBuff rejects new buffs once the count reaches either this value or a
				// fixed 5, so a value above 5 has no further effect there.
				return Table.DungeonParameterTable.GetBuffStockNum( _dungeonParameterID );
			}
		}
		/// <summary>
		/// デバフの最大数
		/// </summary>
		public int debuffStockNum
		{
			get
			{
				// Player.AddDebuff applies the same limit to debuffs: the lower of this value and
				// 5.
				return Table.DungeonParameterTable.GetDebuffStockNum( _dungeonParameterID );
			}
		}
		/// <summary>
		/// 敵の命中率値
		/// </summary>
		public float attackHitRate
		{
			get
			{
				return Table.DungeonParameterTable.GetAttackHitRate( _dungeonParameterID );
			}
		}
		/// <summary>
		/// 敵のクリティカル率値
		/// </summary>
		public float attackCriticalRate
		{
			get
			{
				return Table.DungeonParameterTable.GetAttackCriticalRate( _dungeonParameterID );
			}
		}
		/// <summary>
		/// プレイヤーの回避率
		/// </summary>
		public float avoidanceRate
		{
			get
			{
				return Table.DungeonParameterTable.GetAvoidanceRate( _dungeonParameterID );
			}
		}
		/// <summary>
		/// ボスの出現フラグ
		/// </summary>
		public bool bossEnableFlag
		{
			get
			{
				return Table.DungeonParameterTable.GetIsEnableBoss( _dungeonParameterID );
			}
		}
		/// <summary>
		/// アイテム設置の可否判定
		/// </summary>
		public bool itemKeepEnableFlag
		{
			get
			{
				return Table.DungeonParameterTable.GetIsEnableItemKeep( _dungeonParameterID );
			}
		}
		/// <summary>
		/// 最終補正のコンボIDを取得する
		/// </summary>
		public uint specialComboBonusID
		{
			get
			{
				return Table.DungeonParameterTable.GetSpecialComboBonusID( _dungeonParameterID );
			}
		}
		/// <summary>
		/// 踏破報酬、回復する％
		/// </summary>
		public int floorCompleteBonusHealRate
		{
			get
			{
				// Returned as an int percentage, unlike openPanelHPRecoverPercent, which is a
				// float.
				return Table.DungeonParameterTable.GetFloorCompleteBonusHPRecoverPercent( _dungeonParameterID );
			}
		}
		/// <summary>
		/// 戦術ボーナスゲットする確率ソウルの数
		/// </summary>
		public int tacticalBonusSoulNum
		{
			get
			{
				return Table.DungeonParameterTable.GetTacticalBonusRewardSoulNum( _dungeonParameterID );
			}
		}
		/// <summary>
		/// パネルの表示パターン
		/// </summary>
		public uint panelID
		{
			get
			{
				return Table.DungeonParameterTable.GetPanelID(_dungeonParameterID);
			}
		}
	}
}
