/*
 * Shows one character's level, rarity stars, auto skills, icon, change-button text and nutrient
 * graph, and lets the player cycle through a list of candidates. The two-argument Set builds that
 * list from a party plus an optional extra character and selects the requested one. The
 * one-argument Set fills the views for a single character. Reflesh, SetNextChara and
 * SetBeforeChara re-run it on the current index, and they read _characters, so the list must be
 * built first. The next and previous callbacks fire after the views update.
 */
using RestaurantEatScene;
using UnityEngine;

namespace RestaurantFoodSelectScene 
{
	public class EatCharaViewHelper : MonoBehaviour 
	{
		#region - Delegate -

		public delegate void CallbackPushButtonBefore();
		public delegate void CallbackPushButtonNext();

		#endregion

		#region - SerializeField -

		[SerializeField]
		public Game.Utility.LabelCharaLevel _labelCharaLevel = null;

		[SerializeField]
		public Game.Prefab.CharaRarityStar _charaRarityStar = null;

		[SerializeField]
		public Game.Prefab.IconChara _iconChara = null;

		[SerializeField]
		public Game.Utility.CharaAutoSkills _charaAutoSkills = null;

		[SerializeField]
		private UILabel _labelCharaAutoSkillNone = null;
	
		[SerializeField]
		private UILabel _labelChangeButton = null;
		
		[SerializeField]
		public Game.Prefab.NutrientGraphController _nutrientGraph;

		[SerializeField]
		private Evlalin.ProgramText _programText = null;

		#endregion

		#region - Var -

		/// <summary>
		/// Candidate list: only the first _selectIndexMax entries are filled, and _selectIndex
		/// stays below that count.
		/// </summary>
		private Game.Character[] _characters = null;
		private int _selectIndex = 0;
		private int _selectIndexMax = 0;
		/// <summary>
		/// Result of RestaurantCalculate.CheckNutrientMax for the character last shown; each Set
		/// resets it to 0 first.
		/// </summary>
		private int _flagNutrientMax = 0;

		public CallbackPushButtonNext _eventPushButtonNext;
		public CallbackPushButtonBefore _eventPushButtonBefore;

		#endregion

		#region - Function -

	    public void Set( Game.Character character )
	    {
			uint charaID = character.charaID;

			_flagNutrientMax = 0;

			// An InvalidID character gets the empty state; views that are not assigned are
			// skipped.
			if (charaID != Game.Defines.InvalidID)
			{
				// レベル
				if( _labelCharaLevel ) _labelCharaLevel.SetRestaurantColor( charaID, character.level );
	
				// 星数
				if( _charaRarityStar ) _charaRarityStar.SetRarity( Table.CharaTable.GetCharaRarity(charaID), Game.Prefab.CharaRarityStar.Pivot.Center );

				// オートスキル
				if( _charaAutoSkills )
				{ 
					// Fills one icon per slot, so autoSkillInfo must hold at least
					// CharacterAutoSkillSlotNum entries.
					for( int i=0; i<Game.Defines.CharacterAutoSkillSlotNum; ++i )
					{ 
						var options = Game.Prefab.IconCharaAutoSkill.Options.Generate( character.autoSkillInfo[ i ].level.value );
						_charaAutoSkills.Set( i, charaID, character.autoSkillInfo[ i ].autoSkillID.value, options );
					}
				}

				// アイコン
				if( _iconChara ) 
				{
					var options = Game.Prefab.IconChara.Options.Generate( false );
					_iconChara.SetChara( charaID, character.managementCharaID, options );
				}

				// 文言
				if ( _labelChangeButton && _programText ) _labelChangeButton.text = _programText.GetText( 0 );

				// ゲージ
				if( _nutrientGraph ) _nutrientGraph.SetDataForRestaurant( character );

				_flagNutrientMax = Game.Utility.RestaurantCalculate.CheckNutrientMax( character );
			}
			else
			{
				// Without _programText the empty state is not drawn, and the previous character's
				// views stay as they were.
				if ( !_programText ) return;

				// レベル
				if( _labelCharaLevel ) _labelCharaLevel.ResetRestaurantDefColor( string.Empty, string.Empty );

				// 星数
				if( _charaRarityStar ) _charaRarityStar.gameObject.SetActive( false );

				// オートスキル
				if( _charaAutoSkills )
				{ 
					_charaAutoSkills.SetNone();
					// Text 2 fills the no-skill label; texts 0 and 1 are the change-button wording
					// for a filled or an empty slot.
					_labelCharaAutoSkillNone.text = _programText.GetText( 2 );
				}

				// アイコン
				if( _iconChara ) 
				{
					// The empty icon's collider is disabled so it takes no touch input.
					_iconChara.GetComponent< BoxCollider >().enabled = false;
					_iconChara.SetEmptyForCharaIcon();
				}

				// 文言
				if ( _labelChangeButton ) _labelChangeButton.text = _programText.GetText( 1 );

				// ゲージ
				if( _nutrientGraph ) _nutrientGraph.Clear();
			}
		}

		/// <summary>
		/// キャラをいろいろ設定する
		/// </summary>
		public void Set( uint managementID, Game.GameNetworkCommand.ResponseUserPartyListPartySetData partyData)
		{
			bool isDefault = false;

			// One slot more than the party size leaves room for the requested character when it is
			// not a party member.
			_characters = new Game.Character[Game.Defines.PartyCharaNum + 1];
			_selectIndexMax = 0;
			_selectIndex = 0;
			
			//パーティー中にキャラクターが存在するか否か
			for (int i = 0; i < partyData._partyCharaDatas.Length; ++i)
			{
				if (partyData._partyCharaDatas[i]._MCharaID.value == managementID)
				{
					isDefault = true;
					break;
				}
			}
			
			// パーティー中にキャラクターが存在しないなら生成
			if (!isDefault)
			{
				// A character outside the party goes first, at index 0.
				_characters[_selectIndexMax++] = Game.Character.CreateFromManagementChara(managementID);
			}
			// パーティーにいるキャラを代入
			for (int i = 0; i < partyData._partyCharaDatas.Length; ++i)
			{
				if (partyData._partyCharaDatas[i]._MCharaID.value != Game.Defines.InvalidID)
				{
					_characters[_selectIndexMax++] = Game.Character.CreateFromManagementChara(partyData._partyCharaDatas[i]._MCharaID.value);
				}
			}
			//パーティー中にキャラクターが存在するか否か
			for (int i = 0; i < _selectIndexMax; ++i)
			{
				if( _characters[ i ].managementCharaID == managementID )
				{
					_selectIndex = i;
				}
			}

			Set( _characters[ _selectIndex ] );
		}

		/// <summary>
		/// 情報の更新
		/// </summary>
		public void Reflesh()
		{
			Set( _characters[ _selectIndex ] );
		}
		
		/// <summary>
		/// じゃあ次のキャラ
		/// </summary>
		public void SetNextChara()
		{
			// Wraps forward: with three candidates, index 2 becomes 0.
			_selectIndex++;

			if ( _selectIndex >= _selectIndexMax )
			{
				_selectIndex = 0;
			}

			Set(_characters[_selectIndex]);

			if ( _eventPushButtonNext != null ) _eventPushButtonNext();
		}

		public void SetBeforeChara()
		{
			// Wraps backward: with three candidates, index 0 becomes 2.
			_selectIndex--;

			if ( _selectIndex < 0 )
			{
				_selectIndex = _selectIndexMax - 1;
			}

			Set(_characters[_selectIndex]);

			if ( _eventPushButtonBefore != null ) _eventPushButtonBefore();
		}

		public Game.Character GetSelectChara()
		{
			if( _characters != null )
			{
				return _characters[_selectIndex];
			}
			return null;
		}

		/// <summary>
		/// Returns the stored flag of the character shown, and -1 while no characters are loaded.
		/// </summary>
		public int GetFlagNutrientMax()
		{
			if( _characters == null )
			{
				return -1;
			}
			return _flagNutrientMax;
		}

		#endregion
	}
}
