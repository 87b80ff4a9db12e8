/*
 * Sits on a notice list row's object, holds the IDs that the row sets on it, and forwards the
 * row's button press to WindowNotice.OnClickDetail.
 */
using UnityEngine;
using Evlalin;

namespace Game
{
    namespace Prefab
    {
        public class WindowNoticeListItemReactioner : MonoBehaviour
        {
            //送り先
            public WindowNotice _sendTarget;

            private int _infoID;
            /// <summary>
            /// Starts at the default value of 0 and changes only through SetEventID.
            /// </summary>
            private uint _eventID;

            public void SetInfoID(int infoID)
            {
                _infoID = infoID;
            }

            public void SetEventID(uint eventID)
            {
                _eventID = eventID;
            }

            //----------------------------------------------
            // お知らせボタン反応
            //----------------------------------------------
            public void ReactionButtonInfo()
            {
                // When no target is assigned, the press is ignored.
                if (_sendTarget != null)
                {
                    _sendTarget.OnClickDetail(_infoID, _eventID);
                }
            }
        }
    }
}
