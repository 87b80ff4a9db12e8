/*
 * Drives a two-phase mark on a monster. Play shows the mark and starts the wait alpha and scale
 * tweens. Out stops those and starts the out tweens. Update deactivates the mark once no tween
 * from either phase is still running.
 */
using UnityEngine;

using Evlalin;

namespace DungeonPlayScene
{
	public class MonsterStateEffect : MonoBehaviour
	{
		public TweenAlpha _waitTweenAlpha;
		public TweenScale _waitTweenScale;
		public TweenAlpha _outTweenAlpha;
		public TweenScale _outTweenScale;

		public void Update()
		{
			// The wait visual is hidden once all four tweens have stopped.
			if (_waitTweenAlpha.gameObject.activeSelf && !_waitTweenAlpha.enabled && !_waitTweenScale.enabled && !_outTweenAlpha.enabled && !_outTweenScale.enabled)
			{
				_waitTweenAlpha.gameObject.SetActive(false);
			}
		}

		public void Play()
		{
			// The out tweens are stopped first so a fade-out in progress does not keep running
			// against the wait tweens.
			_outTweenAlpha.enabled = false;
			_outTweenScale.enabled = false;
			_waitTweenAlpha.gameObject.SetActive(true);
			// PlayForward first sets the forward direction, so ResetToBeginning rewinds to the
			// start of a forward run before the second PlayForward restarts it.
			_waitTweenAlpha.PlayForward();
			_waitTweenAlpha.ResetToBeginning();
			_waitTweenAlpha.PlayForward();
			_waitTweenScale.PlayForward();
			_waitTweenScale.ResetToBeginning();
			_waitTweenScale.PlayForward();
		}

		public void Out()
		{
			// The wait tweens stop where they are, while the out tweens restart from their own
			// beginnings.
			_waitTweenAlpha.enabled = false;
			_waitTweenScale.enabled = false;
			_outTweenAlpha.PlayForward();
			_outTweenAlpha.ResetToBeginning();
			_outTweenAlpha.PlayForward();
			_outTweenScale.PlayForward();
			_outTweenScale.ResetToBeginning();
			_outTweenScale.PlayForward();
		}
	}
}
