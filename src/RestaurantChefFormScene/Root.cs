/*
 * Chef form screen built on the eat-character form scene. It changes only the program text
 * indices, the sort-to-option mapping for the chef dropdown, and the network step, which it skips.
 */
using System.Collections;
using System.Collections.Generic;
using Evlalin;
using UnityEngine;
using MinoType;
using Game;
using Game.Utility;
using Game.Prefab;
using RootMenuAddtiveScene;

namespace RestaurantChefFormScene
{
    public class Root : EatCharaFormScene.Root
    {

        /// <summary>
        /// Both overrides choose program text index 1, for character text and for equipment text.
        /// </summary>
        public override uint GetProgramTextIdx4Chara()
        {
            return 1u;
        }
        public override uint GetProgramTextIdx4Equipment()
        {
            return 1u;
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
            base.Update();
        }

        public override void OnSelectDropdownChara(Game.Utility.DropdownItem item)
        {
            // The dropdown value is cast to the chef sort type. Technique, Selectivity,
            // Originality and CookingCount each pick the matching option parameter, and any other
            // sort leaves None before the party set is updated.
            Game.Prefab.PartyFormPaletteDropdownChef.SortType sort = (Game.Prefab.PartyFormPaletteDropdownChef.SortType)item.value;
            PartySetUtility.OptionParameter option = PartySetUtility.OptionParameter.None;

            if (sort == Game.Prefab.PartyFormPaletteDropdownChef.SortType.Technique)
            {
                option = PartySetUtility.OptionParameter.Technique;
            }
            else if (sort == Game.Prefab.PartyFormPaletteDropdownChef.SortType.Selectivity)
            {
                option = PartySetUtility.OptionParameter.Selectivity;
            }
            else if (sort == Game.Prefab.PartyFormPaletteDropdownChef.SortType.Originality)
            {
                option = PartySetUtility.OptionParameter.Originality;
            }
            else if (sort == Game.Prefab.PartyFormPaletteDropdownChef.SortType.CookingCount)
            {
                option = PartySetUtility.OptionParameter.CookingCount;
            }

            this._partySet.UpdateOptionParameter(option);

        }

        protected override IEnumerator GetNetworkDataCoroutine()
        {
            // Returns at once if the flag is already set; otherwise no data is requested and the
            // state moves straight to InitializeScene.
            if (_isStartedCoroutine)
            {
                yield break;
            }

            _state = State.InitializeScene;
            _isStartedCoroutine = false;

        }


    }
}
