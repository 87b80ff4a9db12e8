/*
 * Drives one gacha result icon. Initialize loads the owned character by management ID and sets the
 * icon and its rarity stars. PlayInAnimation starts a delay, after which Update plays the
 * in-animation for that rarity, and isFinishedInAnimation reports when it has ended. Until
 * Initialize is called, the animation and button methods do nothing and isFinishedInAnimation
 * returns true, so an unused icon never holds up a caller that waits for every icon.
 */
using UnityEngine;

namespace OrderResultScene
{
	public class IconGachaResult : MonoBehaviour
	{
		public GameObject		_gameObjectSendMessage;
		public string			_releaseMethodName;
		public Game.Prefab.IconChara		_iconChara;
		public Game.Prefab.CharaRarityStar	_charaRarityStar;

		private bool				_isInitialized;
		private MinoType.CharaRarity		_rarity;
		private Backup.BackupData.MyCharaInfo.MyChara _charaInfo;
		public Backup.BackupData.MyCharaInfo.MyChara charaInfo{ get{ return _charaInfo; } }
		private Animator			_animator;
		/// <summary>
		/// Wait stays idle until PlayInAnimation is called. Deray counts down the delay, Play waits
		/// for the animator, and Finish is final.
		/// </summary>
		private enum AnimeStep
		{
			Wait,
			Deray,
			Play,
			Finish
		}
		private AnimeStep		_animeStep;
		private float				_timeStart;
		private float				_derayTime		= 0.0f;

		private void Start()
		{
			// Child box colliders start disabled, so the icon ignores taps until they are turned
			// back on.
			Evlalin.Utility.SetBoxColliderEnableChildrenAll( gameObject, false );

			_animator = gameObject.GetComponent< Animator >();
		}

		private void Update()
		{
			if ( !_isInitialized )
			{
				return;
			}

			UpdateAnimation();
		}

		public void Initialize( uint managementID, bool isNew )
		{
			_isInitialized = true;

			// 所持キャラ情報
			Backup.BackupData.myCharaInfo.GetMyChara( managementID, out _charaInfo );

			int[] _condition = Game.Prefab.IconChara.Options.Generate( isNew, null );

			// The character ID comes from the owned-character record fetched just above, so that
			// fetch must come first.
			_iconChara.SetChara( _charaInfo.charaID.value, managementID, _condition );

			// レアリティ
			_rarity = Table.CharaTable.GetCharaRarity( _charaInfo.charaID.value );
			_charaRarityStar.SetRarity( _rarity, Game.Prefab.CharaRarityStar.Pivot.Center );
		}

		public void PlayInAnimation( float derayTime )
		{
			if ( !_isInitialized )
			{
				return;
			}

			// 再生開始
			_animeStep = AnimeStep.Deray;
			// The delay is measured in Time.time seconds from this call. For example, a call at
			// 10.0 with a delay of 1.5 plays on the first Update at or after 11.5.
			_timeStart = Time.time;

			//遅延時間を指定値で開始....
			_derayTime = derayTime;
		}

		public bool isFinishedInAnimation()
		{
			if ( !_isInitialized )
			{
				return true;
			}

			return ( _animeStep == AnimeStep.Finish );
		}

		public void SkipAnimation()
		{
			if ( !_isInitialized )
			{
				return;
			}

			// With the delay at zero, the next Update in the Deray step plays the animation at
			// once. An animation already playing runs to its end. A later PlayInAnimation call
			// sets the delay again.
			_derayTime = 0.0f;
		}

		public void ButtonReactionCharacter()
		{
			if ( !_isInitialized )
			{
				return;
			}

			// The owned-character record is passed as the message argument, and nothing is sent
			// when no target object is assigned.
			if ( _gameObjectSendMessage )
			{
				_gameObjectSendMessage.SendMessage( _releaseMethodName, _charaInfo );
			}
		}

		private void UpdateAnimation()
		{
			switch ( _animeStep )
			{
			case AnimeStep.Wait:
				break;
			case AnimeStep.Deray:
				if ( Time.time - _timeStart >= _derayTime )
				{
					_animeStep = AnimeStep.Play;

					PlayInAnimationCore();

					_animeStep = AnimeStep.Play;
				}
				break;
			case AnimeStep.Play:
				// The step ends on the first frame the animator no longer reports the rarity's
				// state as playing.
				if ( !IsPlayingInAnimationCore() )
				{
					_animeStep = AnimeStep.Finish;
				}
				break;
			case AnimeStep.Finish:
				break;
			}
		}

		private void PlayInAnimationCore()
		{
			// Each rarity from Rare1 to Rare6 has its own state name. Any other rarity plays
			// nothing, and IsPlayingInAnimationCore then returns false, so the icon goes straight
			// to Finish.
			switch ( _rarity )
			{
			case MinoType.CharaRarity.Rare1:
				_animator.Play( "Chara_In_1" );
				break;
			case MinoType.CharaRarity.Rare2:
				_animator.Play( "Chara_In_2" );
				break;
			case MinoType.CharaRarity.Rare3:
				_animator.Play( "Chara_In_3" );
				break;
			case MinoType.CharaRarity.Rare4:
				_animator.Play( "Chara_In_4" );
				break;
			case MinoType.CharaRarity.Rare5:
				_animator.Play( "Chara_In_5" );
				break;
			case MinoType.CharaRarity.Rare6:
				_animator.Play( "Chara_In_6" );
				break;
			}
		}

		private bool IsPlayingInAnimationCore()
		{
			switch ( _rarity )
			{
			case MinoType.CharaRarity.Rare1:
				return Evlalin.Utility.AnimatorIsPlaying( _animator, "Chara_In_1" );
			case MinoType.CharaRarity.Rare2:
				return Evlalin.Utility.AnimatorIsPlaying( _animator, "Chara_In_2" );
			case MinoType.CharaRarity.Rare3:
				return Evlalin.Utility.AnimatorIsPlaying( _animator, "Chara_In_3" );
			case MinoType.CharaRarity.Rare4:
				return Evlalin.Utility.AnimatorIsPlaying( _animator, "Chara_In_4" );
			case MinoType.CharaRarity.Rare5:
				return Evlalin.Utility.AnimatorIsPlaying( _animator, "Chara_In_5" );
			case MinoType.CharaRarity.Rare6:
				return Evlalin.Utility.AnimatorIsPlaying( _animator, "Chara_In_6" );
			}

			return false;
		}

		private void SkipAnimationCore()
		{
			// Rare1 to Rare4 share one wait state, and Rare5 and Rare6 share another.
			switch ( _rarity )
			{
			case MinoType.CharaRarity.Rare1:
			case MinoType.CharaRarity.Rare2:
			case MinoType.CharaRarity.Rare3:
			case MinoType.CharaRarity.Rare4:
				_animator.Play( "Chara_Wait_4_3_2_1" );
				break;
			case MinoType.CharaRarity.Rare5:
			case MinoType.CharaRarity.Rare6:
				_animator.Play( "Chara_Wait_6_5" );
				break;
			}
		}
	}
}
