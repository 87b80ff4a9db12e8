/*
 * Holds inspector-assigned references for a tutorial overlay: a mask, the SolcheS objects with two
 * balloon labels, a step counter, a target with red frame, finger and touch cues, and a skip
 * collider. Start sets the overlay's initial look and prepares a tween on the current-step label.
 * TouchReaction only raises _isTouched, a public field that is read elsewhere.
 */
using UnityEngine;
using System;
using Evlalin;
using Game;

namespace TutorialAdditiveScene
{
public class Root : MonoBehaviour
    {
		public Camera _camera = null;

		public GameObject _gameObjectMaskRoot = null;
		public Animator _animatorMaskRoot = null;
		public GameObject _gameObjectMaskHoleSquare = null;

		public GameObject _gameObjectSolcheS = null;
		public Animator _animatorSolcheS = null;
		public UISprite _spriteSolcheS = null;

		public GameObject _gameObjectBalloonS = null;
		public UILabel _labelBalloonS_1 = null;
		public UILabel _labelBalloonS_2 = null;

		public GameObject _gameObjectStep = null;
		public UILabel _labelSolcheSStepTotal = null;
		public UILabel _labelSolcheSStepNow = null;
		public UILabel _labelSolcheSStepTitle = null;

		public GameObject _gameObjectTargetRoot = null;
		public Animator _animatorTargetRedframe = null;
		public GameObject _gameObjectTargetRedframe = null;
		public UISprite _spriteTargetRedframe = null;
		public GameObject _gameObjectTargetAttention = null;
		public GameObject _gameObjectTargetTouch = null;
		public Animator _animatorTargetFinger = null;
		public GameObject _gameObjectTargetFinger = null;

		public BoxCollider[] _boxColliderRedframeOuts = null;

		public GameObject _gameObjectTouchMark = null;
		public Animator _animatorTouchMark = null;

		public BoxCollider _boxColliderSkip = null;

		/// <summary>
		/// NonSerialized keeps these runtime values out of Unity's serialisation, so each run
		/// starts from the initialisers and Start.
		/// </summary>
		[NonSerialized] public bool _isTouched = false;
		[NonSerialized] public BundleTween _tweenSolcheSStep = null;

        protected void Start()
        {
			// The mask hole, touch cue and both balloon labels start hidden, the attention cue
			// starts shown, and the skip collider starts enabled.
			_gameObjectMaskHoleSquare.SetActive (false);
			_gameObjectTargetAttention.SetActive (true);
			_gameObjectTargetTouch.SetActive (false);

			_labelBalloonS_1.gameObject.SetActive (false);
			_labelBalloonS_2.gameObject.SetActive (false);

			_boxColliderSkip.enabled = true;

			// The tween is bound to the current-step label's GameObject, which is only available
			// once the inspector references are assigned.
			_tweenSolcheSStep = new BundleTween(_labelSolcheSStepNow.gameObject);
		}

		public void TouchReaction()
		{
			// Nothing here resets the flag, so it stays true after the first touch.
			_isTouched = true;
		}

	}
}
