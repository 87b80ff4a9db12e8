/*
 * Counts four reward figures up on labels, one label after another, once StartIndent is called.
 * Start loads the targets: killed monsters, gold from monsters, total gold, and obtained gold as
 * total minus monster gold. Update raises the current label by _AddValue every _intervalFrame
 * frames and then moves to the next label. After the last label it stops the counter sound and
 * sends AnimationFinishReaction to _objCallbackFor. SkipFinished stops the counting and shows
 * every final value at once.
 */
using UnityEngine;
using Evlalin;

namespace DungeonResultScene {
    public class GoldIndent : MonoBehaviour {
        //討伐数-１体
        //＋Ｇ
        //＝Ｇ
        private const int _KilledMonster = 0;
        private const int _MonsterIntoGold = 1;
        private const int _GetGold = 2;
        private const int _TotalGold = 3;
        private const int _Max = 4;
        public UILabel[] _lbls = new UILabel[_Max];
        public int _AddValue = 5;
        public int _intervalFrame = 2;
        public GameObject _objCallbackFor;
        private int _indentCounter;
        private int _intervalCounter;
        private int _step;
        private int[] _nums = new int[_Max];
        private bool _indentIsActive;

        // Use this for initialization
        void Start () {
            for (int i = 0; i < _Max; i++) {
                // _indentCounter is still 0 here, so every label starts at "0".
                _lbls [i].text = _indentCounter.ToString ();
            }

            // 実値のセット
            _nums[_KilledMonster] = (int)Backup.BackupData.dungeonProcessInfo.rewardInfo.GetRewardTotalKilledMonsterCount ();
            _nums[_MonsterIntoGold] = PlayData.DungeonData.GetKillMonsterNumConvertGold ();
            _nums[_TotalGold] = PlayData.DungeonData.GetGold ();
            // For example, a total of 300 with 120 from monsters shows 180 obtained.
            _nums[_GetGold] = _nums[_TotalGold] - _nums[_MonsterIntoGold];
        }

        void Update () {
            if (_indentIsActive == false) {
                return;
            }
            // Once _step reaches _Max this block is skipped, so the finish message is sent only
            // once even though _indentIsActive stays true.
            if (_step < _Max) {
                _intervalCounter += 1;
                if (_intervalCounter >= _intervalFrame) {
                    _intervalCounter = 0;
                } else {
                    return;
                }
                // With a target of 12 and _AddValue 5, the label shows 5, 10, then 12. The next
                // tick moves to the next label. A target of 0 is skipped at once, so its label
                // keeps its "0".
                if (_indentCounter >= _nums [_step]) {
                    _indentCounter = 0;
                    _step += 1;
                }
                if (_step >= _Max) {
                    //アニメーションの終了
                    SoundManager.StopSE("SE_UICOMMON_COUNTER_01");
                    _objCallbackFor.SendMessage ("AnimationFinishReaction");
                    return;
                }
                _indentCounter += _AddValue;
                if (_indentCounter >= _nums [_step]) {
                    _indentCounter = _nums [_step];
                }
                _lbls [_step].text = _indentCounter.ToString ();
            }
        }

        public void StartIndent(){
            _indentIsActive = true;
            _indentCounter = 0;
            _intervalCounter = 0;
            _step = 0;

            //ドロップが０個ならSEはいらない
            if(_nums[_TotalGold] != 0){
                SoundManager.PlaySE ("SE_UICOMMON_COUNTER_01");
            }

            Evlalin.Debug.Log ("StartIndent()");
        }
        public void SkipFinished(){
            // Counting stops here without sending AnimationFinishReaction.
            _indentIsActive = false;
            for (int i = 0; i < _Max; i++) {
                _lbls [i].text = _nums [i].ToString ();
            }
            SoundManager.StopSE("SE_UICOMMON_COUNTER_01");

            Evlalin.Debug.Log ("SkipFinished()");
        }
    }
}
