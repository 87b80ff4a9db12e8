/*
 * A numbered sound list button: Set stores its number, a label formatted from program text entry
 * 16 and a click callback. A click plays the alpha tween and then reports the number to that
 * callback. PlayAnimation and StopAnimation show or hide the tweened object while starting or
 * stopping its tween.
 */
using UnityEngine;

namespace RecordScene
{
    public class ListItemSound : MonoBehaviour
    {
        public delegate void OnClickCallback(int number);

        private int _soundNumber;

        public UILabel _labelSoundNumber;
        public GameObject _tweenAlphaObject;
        private Evlalin.BundleTween _tween;
        private OnClickCallback _onClickCallback;

        public void Awake()
        {
            // The tween bundle is built in Awake, so the play and stop calls depend on Awake
            // having run first.
            _tween = new Evlalin.BundleTween(_tweenAlphaObject);
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        public void Set(int number, Evlalin.ProgramText programText, OnClickCallback callback)
        {
            _soundNumber = number;
            _labelSoundNumber.text = string.Format(programText.GetText(16, false), number);
            _onClickCallback = callback;
        }
  
        /// <summary>
        /// ボタンを押したとき
        /// </summary>
        public void OnClickButton()
        {
            PlayAnimation();

            // The callback is stored only by Set, so Set must run before the first click.
            _onClickCallback(_soundNumber);
        }

        public void PlayAnimation()
        {
            _tweenAlphaObject.SetActive(true);
            _tween.Play();
        }

        public void StopAnimation()
        {
            _tweenAlphaObject.SetActive(false);
            _tween.Stop();
        }
    }
}
