/*
 * Switches the situation message area between a short single log line and an expanded, scrollable
 * full log.
 */
using UnityEngine;
using PlayData;

namespace DungeonPlayScene
{
	public class SituationMessageLogView : MonoBehaviour
	{
		public UISprite _characterBgSprite;
		public UITweener _characterMaskTween;
		public UITweener _bgMaskTween;
		public GameObject _labelLog;
		public GameObject _scrollView;
		public UIScrollBar _scrollBar;
		public GameObject _characterBgLogOpenButton;
		public GameObject _characterBgLogCloseButton;
		public Collider _characterBgLogOpenCollider;
		public Collider _characterBgLogCloseCollider;
		public UILabel _logLabel;
		public BoxCollider _logCollider;

		private const int openBGHeight = 1098;
		private const int closeBGHeight = 240;

		void Start ()
		{
	
		}
		
		void Update ()
		{
		}

		public void SetEnable(bool enable)
		{
			// All three colliders switch together, so both buttons and the log area ignore input
			// when disabled.
			_characterBgLogOpenCollider.enabled = enable;
			_characterBgLogCloseCollider.enabled = enable;
			_logCollider.enabled = enable;
		}

		public void OnClickButtonOpen()
		{
			// The mask objects are activated before their tweens play forward; the OnFinished
			// methods below hide them again.
			_characterMaskTween.transform.gameObject.SetActive(true);
			_bgMaskTween.transform.gameObject.SetActive(true);
			_characterBgSprite.height = openBGHeight;
			_characterMaskTween.Play(true);
			_bgMaskTween.Play(true);

			_labelLog.SetActive(false);
			_scrollView.SetActive(true);
			_scrollBar.gameObject.SetActive(true);

			_characterBgLogOpenButton.SetActive(false);
			_characterBgLogCloseButton.SetActive(true);

			_logCollider.gameObject.SetActive(true);
			// The full log text is read from the dungeon's situation message logger each time the
			// view opens, then the scroll bar is set to 1.0.
			_logLabel.text = DungeonData.GetSituationMessageLogger().GetAll();
			_scrollBar.value = 1.0f;
		}

		public void OnClickButtonClose()
		{
			_characterBgSprite.height = closeBGHeight;
			// The tweens play backward while their objects stay active; the background shrinks to
			// its closed height at once.
			_characterMaskTween.Play(false);
			_bgMaskTween.Play(false);

			_labelLog.SetActive(true);
			_scrollView.SetActive(false);
			_scrollBar.gameObject.SetActive(false);

			_characterBgLogOpenButton.SetActive(true);
			_characterBgLogCloseButton.SetActive(false);
			_logCollider.gameObject.SetActive(false);
		}

		private void OnFinishedSkillMaskTween()
		{
			_characterMaskTween.transform.gameObject.SetActive(false);
		}

		private void OnFinishedBGMaskTween()
		{
			_bgMaskTween.transform.gameObject.SetActive(false);
		}
	}
}
