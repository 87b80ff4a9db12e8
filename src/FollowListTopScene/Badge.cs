/*
 * Shows a count badge. The badge object is active only for positive counts; it shows the number
 * for 1 to 99 and switches to the MAX object from 100 upward.
 */
using UnityEngine;

namespace FollowListTopScene
{
    public class Badge : MonoBehaviour
    {
        //テキスト
        public UILabel _uiLabelNum;

        //MAX表示
        public GameObject _gameObjectMax;

        int _num;   //数値


        void Awake()
        {

        }

        void Start()
        {

        }

        void Update()
        {
        }

        public void SetNum(int num)
        {
            _num = num;

            // For zero or negative values the badge is hidden, and its number and MAX children
            // keep whatever state they had.
            gameObject.transform.gameObject.SetActive(_num > 0);

            if (_num > 0)
            {
                if (_num < 100)
                {
                    _gameObjectMax.SetActive(false);
                    
                    _uiLabelNum.gameObject.SetActive(true);
                    _uiLabelNum.text = _num.ToString();
                }
                else
                {
                    _gameObjectMax.SetActive(true);
                    _uiLabelNum.gameObject.SetActive(false);
                }
            }
        }
    }
}
