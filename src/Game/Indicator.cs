/*
 * Draws a row of NGUI indicator sprites and lights the one whose position matches the centered
 * child of a linked object. Initialize must run first: it takes the sprite count from the link's
 * child count, builds the sprites, hooks UICenterOnChild.onCenter, and lights sprite 0. PreDestroy
 * removes that hook again.
 */
using System;
using UnityEngine;

namespace Game
{
	public class Indicator : MonoBehaviour
	{
		[Serializable]
		public class nodeInfo
		{
			public string _spriteName = null;
		}

		public nodeInfo	_nodeInfoON = new nodeInfo();
		public nodeInfo _nodeInfoOFF = new nodeInfo();

		public GameObject _linkObject = null;
		public UIAtlas _usingAtlas = null;
		public int _nodeDepth = 0;

		public float _indentSpace = 0;

		private UISprite[]	_nodeSprites = null;
		private int _nodeNum = 0;
		/// <summary>
		/// Starts at -1 so that the first SetIndex(0) is not skipped by the equality check.
		/// </summary>
		private int _currentIndex = -1;

		public int nodeNum
		{
			get { return _nodeNum; }
			set { _nodeNum = value; }
		}

		void Awake()
		{

		}

		public void Initialize()
		{
			if(_linkObject != null) {
				_nodeNum = _linkObject.transform.childCount;
			}

			MakeNode();

			if(_linkObject != null) {
				_linkObject.GetComponent<UICenterOnChild>().onCenter += OnCenterCallback;
			}

			SetIndex(0);
		}

		void Update()
		{

		}

		public void SetIndex(int index)
		{
			// An out-of-range index is only logged; the loop then turns every sprite off, because
			// no i can equal it.
			if(index < 0 || index >= nodeNum) {
				Evlalin.Debug.LogFormat("<color=red>Game.Indicator.SetIndex() 不正な番号です。-> {0}</color>", index);
			}

			if(index == _currentIndex) {
				return;
			}

			_currentIndex = index;

			for(int i = 0; i < nodeNum; ++i) {
				UISprite sprite = _nodeSprites[i];

				if(i == index) {
					sprite.spriteName = _nodeInfoON._spriteName;
				}
				else {
					sprite.spriteName = _nodeInfoOFF._spriteName;
				}

				sprite.MakePixelPerfect();
			}
		}

		void MakeNode()
		{
			// Centers the row on the object's origin: with 4 sprites and _indentSpace 20, startPos
			// is -30 and the sprites sit at -30, -10, 10 and 30.
			float startPos = ((-1.0f) * (_indentSpace * 0.5f * (nodeNum - 1)));

			_nodeSprites = new UISprite[nodeNum];

			for(var i = 0; i < nodeNum; ++i) {
				UISprite newSprite = NGUITools.AddSprite(gameObject, _usingAtlas, string.Empty);

				newSprite.transform.localPosition = new Vector3((startPos + (_indentSpace * i)), 0.0f);
				newSprite.transform.localRotation = Quaternion.identity;
				newSprite.transform.localScale = Vector3.one;

				newSprite.depth = _nodeDepth;

				_nodeSprites[i] = newSprite;
			}
		}

		void OnCenterCallback(GameObject gameObject)
		{
			// The sibling index of the centered child is its position among the link's children,
			// which matches one sprite per child as counted in Initialize.
			SetIndex(gameObject.transform.GetSiblingIndex());
		}

		public void PreDestroy()
		{
			if(_linkObject != null) {
				var centerOnChild = _linkObject.GetComponent<UICenterOnChild>();
				if(centerOnChild != null) {
					centerOnChild.onCenter -= OnCenterCallback;
				}
			}
		}
	}
}
