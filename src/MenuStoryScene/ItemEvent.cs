/*
 * Builds one list entry for an event group: a title label plus one prologue button per event ID,
 * where the first button is the one placed in the scene and each further button is a clone shifted
 * lower. Each button gets its event ID and a name from program text entry 0, with a per-index
 * character appended when the group is flagged multiple holding. OpenEvent pairs such an ID list
 * with that flag. programText must be assigned before Set, which reads it on every iteration.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MenuStoryScene
{
    /// <summary>
    /// イベントグループ登録用スクリプト
    /// </summary>
    public class ItemEvent : MonoBehaviour
    {
        /// <summary>
        /// アイテム名ラベル
        /// </summary>
        [SerializeField]
        private UILabel _title;

        /// <summary>
        /// 初回Prologue再生ボタン
        /// </summary>
        [SerializeField]
        private GameObject _goPrologueBtn;

        /// <summary>
        /// Prologueデータのケース
        /// </summary>
        private Evlalin.ProgramText _programText;

        /// <summary>
        /// プロローグボタン配列
        /// </summary>
        private List<GameObject> _goPrologueBtns = new List<GameObject>();

        public uint[] _eventIDs;

        public Evlalin.ProgramText programText
        {
            set { _programText = value; }
        }

        /// <summary>
        /// 登録
        /// </summary>
        /// <param name="name">ItemName</param>
        public void Set(string name, uint[] eventIDs, bool multipleHolding)
        {
            _eventIDs = eventIDs;
            _title.text = name;

            int offset = 0;
            for (int i = 0; i < eventIDs.Length; i++)
            {
                if (i == 0)
                {
                    _goPrologueBtns.Add(_goPrologueBtn);
                }else{
                    // Cumulative offset: index 1 sits 96 units below the original and index 2 sits
                    // 192 below, each keeping the original's parent and scale.
                    offset -= 96;
                    _goPrologueBtns.Add(CloneObject(_goPrologueBtn, offset));
                }

                // Overwrites the name parameter, so the caller's name reaches only the title
                // label.
                name =  _programText.GetText(0, false);
                if (multipleHolding)
                {
                    // Builds a hex code point from a fixed prefix and the index: i = 1 gives
                    // "2161", parsed as 0x2161 = 8545 and appended as that char; from i = 10 the
                    // string has five digits, beyond the char range, and Convert.ToChar throws.
                    string strBin = "216" + i.ToString();
                    int ret = System.Convert.ToInt32(strBin, 16);
                    char asc = System.Convert.ToChar(ret);
                    name += asc;
                }
                _goPrologueBtns[i].SetActive (true);
                _goPrologueBtns[i].GetComponent<Item>().Set(_eventIDs[i], name);
            }
        }

        /// <summary>
        /// プロローグボタンのクローン生成
        /// </summary>
        /// <param name="origin">複製元ボタン</param>
        /// <param name="offset">Y方向のオフセット</param>
        private GameObject CloneObject(GameObject origin, int offset)
        {
            GameObject instance = GameObject.Instantiate(origin) as GameObject;
            instance.transform.parent = origin.transform.parent;
            instance.transform.localScale = origin.transform.localScale;
            instance.transform.localPosition = new Vector3(origin.transform.localPosition.x, origin.transform.localPosition.y + offset);
            return instance;
        }
    }

    public class OpenEvent
    {
        public List<uint> _eventIDs;
        public bool _multipleHolding;

        public OpenEvent()
        {
            _eventIDs = new List<uint>();
            _multipleHolding = false;
        }
    }
}
