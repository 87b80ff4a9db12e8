/*
 * Window that plays an item-get sound once after it first reaches the Wait state, and closes with
 * result 0 from its title button.
 */
using UnityEngine;
using Evlalin;

namespace Game.Prefab
{
    public class WindowEnqueteSend : Evlalin.Window
    {
        private bool _SEPlayed = false;
        protected override void Update()
        {
            base.Update();
            if (!_SEPlayed)
            {
                if (_state == WindowState.Wait)
                {
                    SoundManager.PlaySE("SE_TOWN_COMMON_ITEM_GET");
                    // Latch so the many later frames spent in Wait do not replay the sound.
                    _SEPlayed = true;
                }
            }
        }

        public void OnClickButtonTitle()
        {
            _manager.CloseWindow(0);
        }
    }
}
