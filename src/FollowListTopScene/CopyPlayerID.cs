/*
 * Copies the source label's text to the clipboard and shows a tweened notice that hides itself
 * again. In the Show phase, Update hides the notice after textShowTime seconds, or on any touch
 * once the show tween has finished. Hiding plays the tween in reverse. EndTextAnimation, hooked to
 * the tween's finish in Start, deactivates the notice only when the phase is Hide.
 */
using UnityEngine;

namespace FollowListTopScene
{
    public class CopyPlayerID : MonoBehaviour
    {
        private const float textShowTime = 3.0f;

        //コピー元テキスト
        public UILabel _uiLabelSource;

        //コピー元テキスト表示用ゲームオブジェクト
        public GameObject _gameObjectText;

        enum Phase
        {
            Hide,
            Show,
        }

        Phase _phase = Phase.Hide;

        bool _plaingShowAnime;  //Showアニメ中かどうか
        float _showTextTimer;   //遷移フェイズからの経過時間


        void Awake()
        {
        
        }

        void Start()
        {
            var tw = this._gameObjectText.GetComponentInChildren<UITweener>();
            // One callback serves both the forward and reverse tween ends, and _phase tells them
            // apart.
            EventDelegate.Add(tw.onFinished, new EventDelegate.Callback(EndTextAnimation));

            _gameObjectText.SetActive(false);
        }

        void Update()
        {
            switch(_phase)
            {
                case Phase.Show:
                    _showTextTimer += Time.deltaTime;

                    //一定時間が経ったら消える
                    if(_showTextTimer >= textShowTime)
                    {
                        HideText();
                    }

                    //Showアニメーション終了後に画面をタップしたとき、Hideに遷移する
                    if(Input.touchCount > 0 && !_plaingShowAnime)
                    {
                        HideText();
                    }
                    break;

                case Phase.Hide:break;
            }

         
        }

        public void Copy()
        {
            UniClipboard.SetText(_uiLabelSource.text);

            ShowText();
        }

        public void EndTextAnimation()
        {
            if(_phase == Phase.Show)
            {
                _plaingShowAnime = false;
            }
            else
            {
                _gameObjectText.SetActive(false);
            }

        }

        public void ShowText()
        {
            _gameObjectText.SetActive(true);

            _gameObjectText.GetComponentInChildren<UITweener>().ResetToBeginning();
            _gameObjectText.GetComponentInChildren<UITweener>().PlayForward();

            _plaingShowAnime = true;
            // Reset so each copy restarts the full three seconds.
            _showTextTimer = 0;

            _phase = Phase.Show;

        }

        public void HideText()
        {
            // Prevents a second reverse when both the timer and a touch trigger in the same frame.
            if (_phase == Phase.Hide) { return; }

            _gameObjectText.GetComponentInChildren<UITweener>().PlayReverse();
            _phase = Phase.Hide;
        }
    }
}
