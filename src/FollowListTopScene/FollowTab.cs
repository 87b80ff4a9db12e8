/*
 * Holds a follow tab's current count and maximum and writes each one as plain text into its own
 * label when it is set.
 */
using UnityEngine;

namespace FollowListTopScene
{
    public class FollowTab : MonoBehaviour
    {
        //テキスト
        public UILabel _uiLabelNum;
        public UILabel _uiLabelMax;

        int _num;   //数値
        int _max;   //最大値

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
            _uiLabelNum.text = _num.ToString();
        }

        public void SetMax(int max)
        {
            _max = max;
            _uiLabelMax.text = _max.ToString();
        }
    }
}
