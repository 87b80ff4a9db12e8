/*
 * Shows one hit against a monster over two Update calls. The first queues a ReleaseMimicry action
 * if the target is mimicking. The second computes damage through the base action's damage object,
 * applies it and spawns a floating damage number. The colour constructor adds tint, scale and a
 * rotating offset, so successive numbers appear at different points around the monster.
 */
using System;
using Defines = Game.Defines;

namespace DungeonPlayScene
{
	public class DamageMonster : UtilityActionBase
	{
		protected enum State
		{
			ReleaseMimicry,
			Damage,
			End,
		}

		protected State		_state;

		protected Action		_baseAction;
		protected bool			_hit;
		protected bool			_criticalHit;

		protected Defines.DamageType			_damageType;
		protected Evlalin.ValueInt				_damageMax;

		protected bool			_setColor	= false;
		protected UnityEngine.Color				_color;

		protected float			_scale;

        protected bool          _aroundPosition;

        public DamageMonster( Action action, bool hit, bool criticalHit, Defines.DamageType damageType, int damageMax = 9999 ) : 
			base( action)
		{
			_state			= State.ReleaseMimicry;
			_baseAction		= action;
			_hit			= hit;
			_criticalHit	= criticalHit;

			_damageType		= damageType;
			// The first constructor caps damage at 9999 unless told otherwise, and the colour
			// overload always keeps that default.
			_damageMax.value = damageMax;

			targetMonster	= _baseAction.targetMonster;
		}

		public DamageMonster( Action action, bool hit, bool criticalHit, Defines.DamageType damageType, UnityEngine.Color color, float scale = 1.0f, bool aroundPosition = false ) :
			this( action, hit, criticalHit, damageType )
		{
			_setColor = true;
			_color = color;

			_scale = scale;

            _aroundPosition = aroundPosition;
		}

        /// <summary>
        /// These offsets are in the monster's local space, and TransformPoint turns the chosen one
        /// into a world position.
        /// </summary>
        private readonly UnityEngine.Vector3[] aroundAddPosition = new UnityEngine.Vector3[]
        {
            new UnityEngine.Vector3( 58.0f, -58.0f ),
            new UnityEngine.Vector3( -34.0f, -67.0f ),
            new UnityEngine.Vector3( -100.0f, -14.0f ),
            new UnityEngine.Vector3( -56.0f, 62.0f ),
            new UnityEngine.Vector3( 40.0f, 54.0f ),
        };

        /// <summary>
        /// This index is static, so every DamageMonster instance shares one offset cycle. Five
        /// around-position hits in a row, from any sources, use offsets 0 through 4 and then wrap
        /// to 0.
        /// </summary>
        protected static int _aroundPositionIndex = 0;

        public override bool Update()
		{
			DungeonCore	dungeonCore	= DungeonCore.Instance;
			switch ( _state )
			{
			case State.ReleaseMimicry:
				{
					if ( targetMonster.IsMimicking() )
					{
						ActionManager.Add( new ReleaseMimicry( targetMonster ) );
						dungeonCore.SetContinuedTactical( false );		
					}

					_state	= State.Damage;
				}
				break;

			case State.Damage:
				{
					string	dmgstr			= "ミス";
					DamageValue.MarkType	markType	= DamageValue.MarkType.None;

					if ( _hit )
					{
						// GetDamage fills lastDamage. The monster's Damage call is skipped for a
						// zero result, but 0 is still shown.
						_baseAction.damage.GetDamage( _criticalHit, _damageMax.value );
						if ( _baseAction.damage.lastDamage != 0 )
						{
							targetMonster.Damage( _baseAction.damage.lastDamage, _damageType );
						}

						dmgstr		= "" + _baseAction.damage.lastDamage;
						bool	is10	= false;
						foreach ( uint id in Defines.week10ShowMonsterIDs )
						{
							if ( targetMonster.GetMonsterID() == id )
							{
								is10	= true;
								break;
							}
						}

						// A monster listed in week10ShowMonsterIDs with resist 10 or more gets
						// Week10. Otherwise resist above 1 gets Week and below 1 gets Resist, and
						// exactly 1 leaves None. A listed monster at 4.0 gets Week.
						if ( is10 && _baseAction.damage.elementResist >= 10.0f )			markType	= DamageValue.MarkType.Week10;
						else if ( _baseAction.damage.elementResist > 1.0f )					markType	= DamageValue.MarkType.Week;
						else if ( _baseAction.damage.elementResist < 1.0f )					markType	= DamageValue.MarkType.Resist;
					}

                    UnityEngine.Vector3 position = targetMonster.transform.position;
                    if (_aroundPosition)
                    {
                        position = targetMonster.transform.TransformPoint(aroundAddPosition[_aroundPositionIndex]);
                        _aroundPositionIndex++;

                        if (_aroundPositionIndex >= aroundAddPosition.Length)
                            _aroundPositionIndex = 0;
                    }

					// If the effect is not a DamageValue, no text is set, but the state still
					// ends.
					DamageValue	damageValue	= dungeonCore.effectManager.Play( EffectManager.EffectType.Damage, position, 0.0f ) as DamageValue;
					if ( damageValue != null )
					{
						if ( _setColor )	damageValue.SetDamage( dmgstr, markType, _color, _scale );
						else				damageValue.SetDamage( dmgstr, markType );
					}

					_state	= State.End;
				}
				break;
			}

			return	true;
		}

		public override bool IsEnd()
		{
			return	_state == State.End;
		}
	}
}
