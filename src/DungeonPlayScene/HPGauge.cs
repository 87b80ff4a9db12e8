/*
 * Animates an HP bar toward a new ratio after an optional delay and tints it by how full it is.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class HPGauge : MonoBehaviour
	{
		public UIProgressBar _progressBar;
		public UISprite _progressBarOverlay;
		public float _changeRatioSecond = 0.6f;
		public bool _changeColor = true;

		private float _toRate;
		private float _updateWait;

		protected virtual void Awake()
		{
			// Update runs only while a change is in progress; Renew turns it on and reaching the
			// target turns it off.
			enabled = false;
		}

		protected virtual void Start()
		{
		}

		protected virtual void Update()
		{
			_updateWait -= Time.deltaTime;

			if(_updateWait < 0.0f)
			{
				float rate = _progressBar.value;
				bool finishFlag = false;

				if(rate < _toRate)
				{
					// The bar moves _changeRatioSecond of its full length per second: at 0.6,
					// going from 1.0 to 0.4 takes one second.
					rate += _changeRatioSecond * Time.deltaTime;
					if(rate >= _toRate)
					{
						finishFlag = true;
					}
				}
				else
				{
					rate -= _changeRatioSecond * Time.deltaTime;
					if(rate <= _toRate)
					{
						finishFlag = true;
					}
				}

				if(finishFlag)
				{
					rate = _toRate;
					enabled = false;
				}

				SetGauge(rate);
			}

		}

		public virtual void Renew(int hp, int maxHp, float waitSec = 0.0f)
		{
			_toRate = (float)hp / (float)maxHp;
			_updateWait = waitSec;
			enabled = true;
		}

		public virtual void RenewDirect(int hp, int maxHp)
		{
			SetGauge((float)hp / (float)maxHp);
			enabled = false;
		}

		protected void SetGauge(float rate)
		{
			_progressBar.value = rate;

			if(_changeColor)
			{
				// At 0.25 or less the overlay is red, up to 0.5 orange, and above that green.
				if(rate <= 0.25)
				{
					_progressBarOverlay.color = new Color( 1.0f, 0.0f, 0.0f );
				}
				else if(rate <= 0.5)
				{
					_progressBarOverlay.color = new Color( 1.0f, 0.5f, 0.0f );
				}
				else
				{
					_progressBarOverlay.color = new Color( 0.25f, 1.0f, 0.25f );
				}

			}
		}
	}
}
