/*
 * Carries out the protective part of a party buff. When the status view has an icon for the owning
 * buff, it plays a protection effect there and waits briefly. It then asks the interrupted action
 * to cancel and puts a log message. Without an icon, the effect and the wait are skipped, but the
 * cancel still happens.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	/// <summary>
	/// パーティーバフパーツ：その他：ホーリーウォールの部分
	/// </summary>
	public class PartyBuffParts_800001 : BuffPartsBase
	{
		/// <summary>
		/// 状態
		/// </summary>
		protected enum State
		{
			SkillPartsEffect,
			SkillPartsEffectWait,
			Protect,
			Log,

			End,
		}

		/// <summary>
		/// Because it is above 0, SkillPartsEffectWait returns false at least once before Protect
		/// runs.
		/// </summary>
		protected const float skillEffectWait = 0.01f;

		protected State _state;		//状態
        protected BuffIcon _targetBuffIcon;
		protected EffectBase _skillEffect;		//攻撃エフェクトの情報
		protected float _effectWait;							//エフェクトが再生中はWait

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PartyBuffParts_800001( uint partsID, float[] parameters, Action interruptedAction, PartyBuffBase owner )
            : base( partsID, parameters, interruptedAction, owner )
        {
			_state = State.SkillPartsEffect;
		}

        /// <summary>
        /// エフェクト初期設定データ取得
        /// </summary>
        /// <returns>エフェクト初期設定データ</returns>
        private static readonly Action.EffectResourceData[] effectFileInfos = new Action.EffectResourceData[]
        { 
              new Action.EffectResourceData( "SkillTakeProtection", 6 )
        };

        /// <summary>
        /// バフを使用しているか
        /// </summary>
        /// <returns>バフを使用しているか</returns>
        private static readonly uint[] useBuffData = new uint[]
        {
        };

        /// <summary>
        /// エフェクト初期設定データ取得
        /// </summary>
        /// <returns>エフェクト初期設定データ</returns>
        public static Action.EffectResourceData[] GetEffectResourceData()
        {
            // Returns the shared static array instance.
            return( effectFileInfos );
        }

        /// <summary>
        /// バフを使用しているか
        /// </summary>
        /// <returns>バフを使用しているか</returns>
        public static uint[] GetUseBuffData()
        {
            return( useBuffData );
        }

        /// <summary>
		/// 更新
		/// </summary>
		public override bool Update()
		{
			DungeonCore core = DungeonCore.Instance;

			switch( _state )
			{
			case State.SkillPartsEffect:		//攻撃エフェクト表示自体の発動
                // The icon is looked up by ownerPartyBuff, and a null result skips straight to
                // Protect.
                _targetBuffIcon = core.statusView.buffViewer.GetBuffIcon( ownerPartyBuff );
                if( _targetBuffIcon != null )
                {
                    _skillEffect = core.floorSkillEffectManager.Play( effectFileInfos[0], _targetBuffIcon.transform.position ); 

				    _effectWait = skillEffectWait;

				    _state = State.SkillPartsEffectWait;
                }
                else
                {
                    _state = State.Protect;
                }
				break;
			case State.SkillPartsEffectWait:
				if( _effectWait <= 0 )
				{
					_state = State.Protect;
				}
				else
				{
					_effectWait -= Time.deltaTime;
					return false;
				}
				break;
			case State.Protect:
                // The protection works by requesting cancellation of the interrupted action, and
                // it runs whether or not the effect was shown.
                _interruptedAction.RequestCancel();

                _state = State.Log;
				break;
			case State.Log:			//SKILL文言をログ発生
                PutSituationMessage( 0 );
                _state = State.End;
				break;
			}
			return true;
		}

		/// <summary>
		/// 終了
		/// </summary>
		public override bool IsEnd()
		{
			return _state == State.End;
		}

		///	<summary>
		///	モンスターが死亡しているかのチェック処理
		///	</summary>
		///	<param name="monster"></param>
		///	<returns></returns>
		private static bool IsDead( Monster monster )
		{
            return !monster.IsAlive();
		}
	}
}
