///
/// Player.cs
/// ダンジョンプレイシーンのプレイヤー情報
///
using UnityEngine;
using System;
using System.Collections.Generic;
using Evlalin;
using Defines	= Game.Defines;

namespace DungeonPlayScene
{
	/// <summary>
	/// プレイヤー.
	/// </summary>
	public class Player : MonoBehaviour
	{
		/// <summary>
		/// Damage and heal popups use 7 horizontal slots: GetPosition yields an index 0 to 6,
		/// shifted by damagePositionMin and scaled by damagePositionRate. E.g. index 0 gives x =
		/// -60 and index 6 gives x = 60, in local units of the effect's transform.
		/// </summary>
		private const int damagePositionMin = -3;
		private const int damagePositionMax = 3;
		private const float damagePositionRate = 20.0f;

		/// <summary>
		/// Plays damage and miss popups, and also supplies the transform that heal popups are
		/// placed against.
		/// </summary>
		public EffectController _damageValue;
		public EffectController _healValue;

		// バフ達
		private List<BuffBase>	_buffList = new List<BuffBase>();
		// デバフ達
		private List<BuffBase>	_debuffList = new List<BuffBase>();

		// ダメージ表示の場所
		private List<int> _damagePositionList = new List<int>();
		// 回復表示の場所
		private List<int> _healPositionList = new List<int>();

		/// <summary>
		/// バフリスト
		/// </summary>
		public List<BuffBase> buffList
		{
			get
			{
				// Returns a sorted copy. Changing it does not touch _buffList, and each access
				// allocates and sorts again.
				List<BuffBase> buffList = new List<BuffBase>( _buffList );
				buffList.Sort( BuffBase.CompareBuffByShowPriority );
				return buffList;
			}
		}
		/// <summary>
		/// デバフリスト
		/// </summary>
		public List<BuffBase> debuffList
		{
			get
			{
				List<BuffBase> buffList = new List<BuffBase>( _debuffList );
				buffList.Sort( BuffBase.CompareBuffByShowPriority );
				return buffList;
			}
		}
		/// <summary>
		/// 最大HPを取得する
		/// </summary>
		/// <returns>最大HP.</returns>
		public int	GetMaxHP()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;

			// Sums max HP over characters with a valid ID, skipping empty slots, then clamps the
			// total to between 0 and PartyHPMax.
			int	maxHP = 0;
			foreach ( Character character in dungeonCore.characters )
			{
				if ( character.GetCharaID() != Defines.InvalidID )
				{
					maxHP += character.GetCharacter().maxHP;
				}
			}
			maxHP = Evlalin.Parameter.MinMax( maxHP, 0, Defines.PartyHPMax );
			return maxHP;
		}
		/// <summary>
		/// 装備装飾なしの最大HPを取得する
		/// </summary>
		/// <returns>最大HP.</returns>
		public int GetMaxHPBase()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;

			int maxHP = 0;
			foreach (Character character in dungeonCore.characters)
			{
				if (character.GetCharaID() != Defines.InvalidID)
				{
					// Same sum and clamp as GetMaxHP, using each character's maxHPBase.
					maxHP += character.GetCharacter().maxHPBase;
				}
			}
			maxHP = Evlalin.Parameter.MinMax(maxHP, 0, Defines.PartyHPMax);
			return maxHP;
		}

		/// <summary>
		/// 現在のHPを取得する
		/// </summary>
		/// <returns>現在のHP.</returns>
		public int	GetHP()
		{
			Backup.BackupData.DungeonProcessInfo	info = Backup.BackupData.dungeonProcessInfo;
			// HP lives in the backup dungeon process info, not in this component, so it is shared
			// with whatever else reads or writes that backup data.
			return info.partyInfo.hp.value;
		}
		/// <summary>
		/// ダンジョンに保持しているHPを変更する
		/// </summary>
		public void ChangeHP( int hp )
		{
			Backup.BackupData.DungeonProcessInfo	info = Backup.BackupData.dungeonProcessInfo;
			// Not clamped here; AddHP and SubHP clamp before calling.
			info.partyInfo.hp.value = hp;
			DungeonCore dungeonCore = DungeonCore.Instance;
			dungeonCore.statusView.ChangeHP( GetHP(), GetMaxHP() );
			// E.g. 25 of 100 HP gives 0.25, which turns danger on. Danger turns off again only
			// above 0.25, e.g. at 26 of 100.
			float	damagePercent = (float)GetHP() / GetMaxHP();
			// Checking the current danger state means SetDanger is only called when the state
			// flips.
			if ( dungeonCore.IsPlayingDanger() )
			{
				if ( damagePercent > 0.25f )
				{
					dungeonCore.SetDanger( false );
				}
			}
			else
			{
				if ( damagePercent <= 0.25f )
				{
					dungeonCore.SetDanger( true );
				}
			}
		}
		/// <summary>
		/// 攻撃力を取得する
		/// </summary>
		/// <returns>The attack.</returns>
		public int GetAttack()
		{
			DungeonCore	dungeonCore = DungeonCore.Instance;
			
			// Unlike the HP totals, attack and defense sums are not clamped.
			int attack = 0;
			foreach( Character character in dungeonCore.characters )
			{
				if ( character.GetCharaID() != Defines.InvalidID )
				{
					attack += character.GetCharacter().attack;
				}
			}
			return attack;
		}

		/// <summary>
		/// ソウルセットによる影響を受けていない攻撃力を取得する
		/// </summary>
		/// <returns>The attack base.</returns>
		public int GetAttackBase()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;

			int attackBase = 0;
			foreach (Character character in dungeonCore.characters)
			{
				if (character.GetCharaID() != Defines.InvalidID)
				{
					attackBase += character.GetCharacter().attackBase;
				}
			}
			return attackBase;
		}
		
		/// <summary>
		/// 防御力を取得する
		/// </summary>
		/// <returns>The defense.</returns>
		public int GetDefense()
		{
			DungeonCore	dungeonCore = DungeonCore.Instance;
			
			int defense = 0;
			foreach( Character character in dungeonCore.characters )
			{
				if ( character.GetCharaID() != Defines.InvalidID )
				{
					defense += character.GetCharacter().defence;
				}
			}
			return defense;
		}
		/// <summary>
		/// 防御力を取得する
		/// </summary>
		/// <returns>The defense.</returns>
		public int GetDefenseBase()
		{
			DungeonCore dungeonCore = DungeonCore.Instance;

			int defense = 0;
			foreach (Character character in dungeonCore.characters)
			{
				if (character.GetCharaID() != Defines.InvalidID)
				{
					defense += character.GetCharacter().defenceBase;
				}
			}
			return defense;
		}
		/// <summary>
		/// HPを上げる
		/// </summary>
		/// <returns>回復後のHP.</returns>
		/// <param name="addHP">加えるHP.</param>
		private int	AddHP( int addHP )
		{
			// E.g. 80 HP, max 100, addHP 30: the total 110 reaches the max, so addHP becomes 20
			// and HP becomes 100. The return value is the amount actually restored.
			int	hp = GetHP() + addHP;
			int	maxHp = GetMaxHP();
			if ( hp >= maxHp )
			{
				addHP = maxHp - GetHP();
				hp = maxHp;
			}
			ChangeHP( hp );
			return addHP;
		}
		/// <summary>
		/// HPを下げる
		/// </summary>
		/// <param name="subHP">下げる値.</param>
		private void SubHP( int subHP )
		{
			int	hp = GetHP();
			// E.g. 30 HP with subHP 50 gives 0 instead of a negative value.
			if ( hp <= subHP )
			{
				hp = 0;
			}
			else
			{
				hp -= subHP;
			}
			ChangeHP( hp );
		}
		/// <summary>
		/// アイテムを保持する
		/// </summary>
		/// <param name="itemID">Item I.</param>
		public void KeepItem( uint itemID )
		{
			Backup.BackupData.DungeonProcessInfo	info = Backup.BackupData.dungeonProcessInfo;
			DungeonCore	dungeonCore = DungeonCore.Instance;
			// Only one item is kept at a time; a new ID overwrites the previous one.
			info.partyInfo.stockItemID.value = itemID;
			dungeonCore.statusView.SetKeepItemIcon( info.partyInfo.stockItemID.value );
		}
		/// <summary>
		/// アイテムを手放します
		/// </summary>
		public void ReleaseItem()
		{
			Backup.BackupData.DungeonProcessInfo	info = Backup.BackupData.dungeonProcessInfo;
			DungeonCore	dungeonCore = DungeonCore.Instance;
			info.partyInfo.stockItemID.value = Defines.InvalidID;
			dungeonCore.statusView.ResetKeepItemIcon();
		}
		/// <summary>
		/// アイテムを取得
		/// </summary>
		/// <returns>The keep item.</returns>
		public uint GetKeepItem()
		{
			Backup.BackupData.DungeonProcessInfo	info = Backup.BackupData.dungeonProcessInfo;
			return info.partyInfo.stockItemID.value;
		}
		/// <summary>
		/// ダメージを受ける
		/// </summary>
		/// <param name="damage">ダメージ.</param>
		public void	Damage( int damage )
		{
			bool				shake = false;
			Defines.DamageColorType	tintColor = Defines.DamageColorType.None;
			int	damagePercent = 100;
			// At 0 HP the percentage stays at 100, which also avoids dividing by zero.
			if ( GetHP() > 0 )
			{
				// Integer percentage of current HP. E.g. at 200 HP: damage 10 gives 5 (no tint, no
				// shake), 15 gives 7 (tint only), and 50 gives 25 (tint and shake).
				damagePercent = damage * 100 / GetHP();
			}
			if ( damagePercent <= 5 )
			{
			}
			else if ( damagePercent <= 20 )
			{
				tintColor = Defines.DamageColorType.Normal;
			}
			else
			{
				tintColor = Defines.DamageColorType.Normal;
				shake = true;
			}
			Damage( damage, shake, tintColor );
		}
		/// <summary>
		/// ダメージを受ける
		/// </summary>
		/// <param name="damage">ダメージ.</param>
		/// <param name="shake">If set to <c>true</c> shake.</param>
		/// <param name="colorType">Color type.</param>
		public void	Damage( int damage, bool shake, Defines.DamageColorType colorType )
		{
			DungeonCore	dungeonCore = DungeonCore.Instance;
			// HP is reduced before the popup and the screen effect, so the danger state is already
			// updated when PlayDamage runs.
			SubHP( damage );
			int position = GetPosition( _damagePositionList );
			// The slot sets x, and a random value between -6 and 6 jitters y so repeated popups
			// don't stack exactly.
			Vector3 workPosition = _damageValue.transform.TransformPoint( new Vector3( ( position + damagePositionMin ) * damagePositionRate, UnityEngine.Random.Range( -6f, 6f ) ) );
			// The number is set only when the played effect is a DamageValue.
			DamageValue damageValue = _damageValue.Play( workPosition, 0.0f ) as DamageValue;
			if ( damageValue != null )
			{
				damageValue.SetDamage( damage, DamageValue.MarkType.None );
			}
			dungeonCore.PlayDamage( shake, colorType );
		}
		/// <summary>
		/// ミスを受ける
		/// </summary>
		public void	Avoid()
		{
			// A miss uses the damage popup and its position list but changes no HP and calls no
			// PlayDamage.
			string mis = "ミス";

			int position = GetPosition( _damagePositionList );
			Vector3 workPosition = _damageValue.transform.TransformPoint( new Vector3( ( position + damagePositionMin ) * damagePositionRate, UnityEngine.Random.Range( -6f, 6f ) ) );
			DamageValue damageValue = _damageValue.Play( workPosition, 0.0f ) as DamageValue;
			if ( damageValue != null )
			{
				damageValue.SetDamage( mis, DamageValue.MarkType.None );
			}
		}
		/// <summary>
		/// HPを回復する
		/// </summary>
		/// <param name="healPoint">回復力.</param>
		/// <param name="showPoint">If set to <c>true</c> show point.</param>
		public int	Heal( int healPoint, bool showPoint=true )
		{
			// healHp is the clamped amount actually restored, while the popup shows the requested
			// healPoint. E.g. at 90 of 100 HP, healing 30 returns 10 but shows 30.
			int healHp = AddHP( healPoint );
			if ( showPoint )
			{
				int position = GetPosition( _healPositionList );
				// Placed against _damageValue's transform but played on _healValue, using the heal
				// popups' own position list.
				Vector3 workPosition = _damageValue.transform.TransformPoint( new Vector3( ( position + damagePositionMin ) * damagePositionRate, UnityEngine.Random.Range( -6f, 6f ) ) );
				DamageValue damageValue = _healValue.Play( workPosition, 0.0f ) as DamageValue;
				if ( damageValue != null )
				{
					damageValue.SetDamage( healPoint, DamageValue.MarkType.None );
				}
			}
			return healHp;
		}
		/// <summary>
		/// 回避可能か
		/// </summary>
		/// <returns><c>true</c> if this instance can heal flag is abled; otherwise, <c>false</c>.</returns>
		public bool CanAvoid()
		{
			// Any debuff with ID 700001 blocks avoidance; all other debuffs are ignored here.
			foreach( BuffBase debuff in debuffList )
			{
				uint	debuffID = debuff.buffID;
				switch( debuffID )
				{
				// ストーン
				case 700001u:
					return false;
				default:
					break;
				}
			}
			return true;
		}
		/// <summary>
		/// ダメージ表示中か
		/// </summary>
		public bool	IsDamagePlaying()
		{
			return _damageValue.IsPlaying();
		}
		/// <summary>
		/// 回復表示中か
		/// </summary>
		public bool	IsHealPlaying()
		{
			return _healValue.IsPlaying();
		}
		/// <summary>
		/// HP0でないか
		/// </summary>
		/// <returns><c>true</c> if this instance is alive; otherwise, <c>false</c>.</returns>
		public bool IsAlive()
		{
			return GetHP() > 0;
		}
		/// <summary>
		/// ステータスにバフを追加する
		/// </summary>
		/// <param name="buff">追加するバフ.</param>
		public bool	AddBuff( PartyBuff buff, bool enter=true )
		{
			DungeonCore	dungeonCore = DungeonCore.Instance;
			// The cap is the lower of 5 and the table's buffStockNum. A rejected buff is deleted
			// with Delete(false), and false is returned.
			if ( _buffList.Count >= 5 || _buffList.Count >= dungeonCore.parameter.buffStockNum )
			{
				buff.Delete( false );
				return false;
			}
			// Subscribing to Deleting lets the buff remove itself from the list and the viewer
			// when it is deleted.
			buff.Deleting += DeletingBuff;
			_buffList.Add( buff );
			dungeonCore.statusView.buffViewer.AddBuff( buff, enter );
			// Buff 600015 turns on the combo chain effect. DeletingBuff turns it off only when no
			// remaining buff has that ID.
			if ( buff.buffID == 600015u )
			{
				dungeonCore.combo.SetChainEffect( true );
			}
			return true;
		}
		/// <summary>
		/// バフ群の削除中
		/// </summary>
		/// <param name="buff">Buff.</param>
		public void	DeletingBuff( BuffBase buff )
		{
			DungeonCore	dungeonCore = DungeonCore.Instance;
			_buffList.Remove( buff );
			dungeonCore.statusView.buffViewer.RemoveBuff( buff );
			// Checked after the removal, so the effect stays on while another 600015 buff remains.
			if ( buffList.Find( ( BuffBase findBuff ) => { return findBuff.buffID == 600015u; } ) == null )
			{
				dungeonCore.combo.SetChainEffect( false );
			}
		}
		/// <summary>
		/// バフ達が最大か
		/// </summary>
		public bool IsBuffMax()
		{
			// Checks only the fixed 5, not the table's buffStockNum, so this can return false
			// while AddBuff would still reject a buff.
			return ( _buffList.Count >= 5 );
		}
		/// <summary>
		/// ステータスにデバフを追加する
		/// </summary>
		/// <param name="debuff">追加するデバフ.</param>
		public bool	AddDebuff( PartyDebuff debuff, bool enter=true )
		{
			DungeonCore	dungeonCore = DungeonCore.Instance;
			// Same cap and rejection rule as AddBuff, using debuffStockNum.
			if ( _debuffList.Count >= 5 || _debuffList.Count >= dungeonCore.parameter.debuffStockNum )
			{
				debuff.Delete( false );
				return false;
			}
			debuff.Deleting += DeletingDebuff;
			_debuffList.Add( debuff );
			dungeonCore.statusView.buffViewer.AddBuff( debuff, enter );
			return true;
		}
		/// <summary>
		/// デバフ群の削除中
		/// </summary>
		/// <param name="debuff">Debuff.</param>
		public void	DeletingDebuff( BuffBase debuff )
		{
			DungeonCore	dungeonCore = DungeonCore.Instance;
			_debuffList.Remove( debuff );
			dungeonCore.statusView.buffViewer.RemoveBuff( debuff );
		}
		/// <summary>
		/// デバフ達が最大か
		/// </summary>
		public bool IsDebuffMax()
		{
			// Like IsBuffMax, this ignores debuffStockNum.
			return ( _debuffList.Count >= 5 );
		}
		/// <summary>
		/// 順番に
		/// </summary>
		/// <returns>The position.</returns>
		/// <param name="positionList">Position list.</param>
		public int	GetPosition( List<int> positionList )
		{
			// テーブルが空ならランダム値を入れる
			if ( positionList.Count <= 0 )
			{
				// The table holds damagePositionMax - damagePositionMin + 1 = 7 entries from
				// Game.Utility.RandomTable.Create, which are handed out front to back.
				positionList.AddRange( Game.Utility.RandomTable.Create( damagePositionMax - damagePositionMin + 1 ) );
			}
			// テーブルから一つ取って
			int position = positionList[0];
			// Consumed entries are removed, so each call advances through the table.
			positionList.RemoveAt( 0 );
			// テーブルが無くなったら
			if ( positionList.Count <= 0 )
			{
				// 同じ番号が続かないように、テーブル作りの後に最初のを消す
				positionList.AddRange( Game.Utility.RandomTable.Create( damagePositionMax - damagePositionMin + 1 ) );
				// If the refilled table starts with the index just returned, that entry is dropped
				// so two consecutive popups never share a slot; that table then yields 6 entries.
				if ( positionList[0] == position )
				{
					positionList.RemoveAt( 0 );
				}
			}
			return position;
		}
	}
}
