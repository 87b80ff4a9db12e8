/*
 * Lays out one dungeon floor on the 5-column by 6-row board held by DungeonCore.Instance. It
 * builds the floor either fresh from a floor data record (public SetupFloor) or from the saved
 * progress in Backup.BackupData (ResumeFloor). Both entry points record the floor count, clear the
 * ten object managers and cover the board with panels. They then place stairs, return circles,
 * monsters, items, ingredients, cookware, gold and equipment, and call core.SetupIndication last.
 * The fresh path chooses between a randomised layout and four fixed tutorial layouts. Static
 * helpers walk the same floor data to gather monster skill effects, buff IDs, auto skills and
 * summon chains, and to count pending icon texture loads in two static fields.
 */
using System;
using System.Collections.Generic;
using Game;
using Game.GameNetworkCommand;
using GameDefines = Game.Defines;
using UnityEngine;

namespace DungeonPlayScene
{
    /// <summary>
    /// ダンジョン生成クラス
    /// </summary>
    public class DungeonBuilder
    {
        /// <summary>
        /// Signature of the parameterless callback that InitializeIconTexture stores and
        /// LoadTextureEndCallback invokes once every counted icon load has finished.
        /// </summary>
        public delegate void LoadedIconTextureCallback ();

        #region 変数

        /// <summary>
        /// Callback for the current icon load batch. It is static, so a second
        /// InitializeIconTexture call replaces the first caller's callback. LoadTextureEndCallback
        /// clears it right after invoking it, so a stored callback fires at most once.
        /// </summary>
        private static DungeonBuilder.LoadedIconTextureCallback _loadedIconTextureCallback;

        /// <summary>
        /// Number of icon textures still counted as loading. InitializeIconTexture resets it to 0
        /// and adds one for each null GetTexture result. LoadTextureEndCallback subtracts one per
        /// completion and fires the callback when it reaches 0.
        /// </summary>
        private static int _loadingIconTextureCount = 0;

        #endregion

        #region 関数
        
        /// <summary>
        /// スタート時フロアのセットアップ.
        /// </summary>
        /// <param name="floorData">フロア情報</param>
        /// <param name="fixedBlockPlace">固定ブロック配置</param>
        /// <param name="tutorialType">チュートリアルタイプ</param>
        public static void SetupFloor (ResponseUserDungeonHierarchyFloorData floorData, FixedBlockPlace fixedBlockPlace, Tutorial.TutorialType tutorialType)
        {
            // Without a core there is no board to fill, so the method logs and returns before
            // touching PlayData, the backup or any manager.
            DungeonCore core = DungeonCore.Instance;

            if (core == null) {
                Evlalin.Debug.Log ("Invalid core instance.");
                return;
            }

            // A floor count of 0 marks an unknown floor ID, but it is only logged. The count 0 is
            // still stored below and setup carries on.
            int currentFloorCount = DungeonCore.SerchFloorCount (floorData._floorID.value);
            if (currentFloorCount == 0) {
                Evlalin.Debug.LogWarning ("Invalid floorID");
            }

            // The floor count goes to PlayData and the status display, and the floor ID to the
            // backup record, before any object is built. GetAddMonstersFromChara later reads the
            // current floor back through PlayData.DungeonData.GetCurrentFloor.
            PlayData.DungeonData.SetCurrentFloor (currentFloorCount);
            core.statusView.SetFloor (currentFloorCount);

            Backup.BackupData.dungeonProcessInfo.floorInfo.floorID.value = floorData._floorID.value;

            // Every manager is cleared before anything is located, so objects from the previous
            // floor do not stay on the board. ResumeFloor clears the same ten managers in the same
            // way.
            core.panelManager.Clear ();
            core.fixedPanelManager.Clear ();
            core.stairsManager.Clear ();
            core.returnCircleManager.Clear ();
            core.monsterManager.Clear ();
            core.itemManager.Clear ();
            core.ingredientManager.Clear ();
            core.equipmentManager.Clear ();
            core.cookwareManager.Clear ();
            core.goldManager.Clear ();

            // 表示リセット
            core.SetContinuedTactical (true);
            // A fresh floor always starts with the continued-tactical flag on and the tacticaled
            // and complete-bonus flags off. ResumeFloor instead restores these from the saved
            // party info.
            core.SetTacticaled (false);
            core.SetGotCompleteBonus (false);

            Evlalin.Debug.Log ("fixed block placeID: " + floorData._fixedBlockPlaceID.value);
            // 開始フロアにする
            for (int row = 0; row < 6; row++) {
                // The board is 6 rows by 5 columns; flags is indexed [row][col] while Locate takes
                // (col, row). With no fixed block placement, each of the 30 squares gets a normal
                // panel. Otherwise flag 0 gives a normal panel, flag 1 a fixed panel, and any
                // other value leaves the square without a panel. Example: flags[2][4] == 1 puts a
                // fixed panel at column 4, row 2.
                for (int col = 0; col < 5; col++) {
                    if (fixedBlockPlace == null) {
                        Panel panel = core.panelManager.Locate (col, row);
                        panel.SetBeginning (true);
                        continue;
                    }

                    switch (fixedBlockPlace.flags [row] [col]) {
                    case 0:
                        Panel panel = core.panelManager.Locate (col, row);
                        panel.SetBeginning (true);
                        break;
                    case 1:
                        FixedPanel fixedPanel = core.fixedPanelManager.Locate (col, row);
                        fixedPanel.SetBeginning (true);
                        break;
                    }
                }
            }

            // Tutorial types 1-1, 1-2, 2-1 and 2-2 use hard-coded squares; every other
            // TutorialType value goes to the randomised SetupFloor overload. All of them run after
            // the panels are laid, and SetupIndication runs after them.
            switch (tutorialType) {
            case Tutorial.TutorialType.Dungeon1_1:
                SetupFloorTutorial1_1 (floorData);
                break;

            case Tutorial.TutorialType.Dungeon1_2:
                SetupFloorTutorial1_2 (floorData);
                break;

            case Tutorial.TutorialType.Dungeon2_1:
                SetupFloorTutorial2_1 (floorData);
                break;

            case Tutorial.TutorialType.Dungeon2_2:
                SetupFloorTutorial2_2 (floorData);
                break;

            default:
                SetupFloor (floorData);
                break;
            }
            
            // オブジェクトの表示セットアップ
            core.SetupIndication ();
        }


        /// <summary>
        /// Randomised layout, placed in a fixed order: floor move objects, boss, monsters, items,
        /// ingredients, cookware, gold, equipment. The order matters because the boss and the first
        /// monsters are put on the squares of the stairs and return circles placed first. Every
        /// later category asks GetEmptySquare, with CheckSquareNoFixedPanel, for a square. When
        /// GetEmptySquare returns false the entry is skipped, so fewer objects than floorData lists
        /// can end up on the board. A null array for any category is only logged.
        /// </summary>
        private static void SetupFloor (ResponseUserDungeonHierarchyFloorData floorData)
        {
            DungeonCore core = DungeonCore.Instance;

            // 床アイテム
            if (floorData._floorMoveObjects != null) {
                Evlalin.Debug.Log ("numFloorMoveObject:" + floorData._floorMoveObjects.Length);
                foreach (ResponseUserDungeonHierarchyFloorMoveObject floorMoveObject in floorData._floorMoveObjects) {
                    int col = 0;
                    int row = 0;
                    
                    // 空いているマスを探して、そこに設置をする。
                    if (core.floorManager.GetEmptySquare(out col, out row, DungeonCore.CheckSquareNoFixedPanel)) {
                        switch ((MinoType.MoveFloorObjectType)floorMoveObject._floorMoveObjectType.value) {
                        case MinoType.MoveFloorObjectType.Stair:
                        {
                            Stairs stairs = core.stairsManager.Locate (col, row);
                            stairs.SetVisible (false);
                            stairs.SetHereMarkVisible (false);
                        }
                            break;

                        case MinoType.MoveFloorObjectType.ReternCircle:
                        {
                            ReturnCircle returnCircle = core.returnCircleManager.Locate (col, row);
                            returnCircle.SetVisible (false);
                            returnCircle.SetEffectActive (false);
                            returnCircle.SetHereMarkVisible (false);
                        }
                            break;

                        default:
                            Evlalin.Debug.Log ("FloorMoveObject Invalid type:" + floorMoveObject._floorMoveObjectType.value);
                            break;
                        }
                    }

                    // The log uses 1-based coordinates: col 2, row 3 is printed as X3, Y4.
                    Evlalin.Debug.Log ("FloorMoveObject type:" + floorMoveObject._floorMoveObjectType.value + " <color=#92D050ff>position:X" + (col + 1) + ", Y" + (row + 1) + "</color>");
                }
            } else {
                Evlalin.Debug.Log ("No FloorMoveObject.");
            }

            // ボスモンスター
            if (floorData._bossMonster != null && floorData._bossMonster._monsterID.value != GameDefines.InvalidID) {
                Evlalin.Debug.Log ("Boss monster Locate.");
                int col = 0;
                int row = 0;
                // The locatable stairs and return circles are fetched after the floor move objects
                // above were located, so the boss search sees the objects just placed.
                Stairs[] stairs = core.stairsManager.GetLocatableObjects ();
                ReturnCircle[] rcs = core.returnCircleManager.GetLocatableObjects ();
                
                // 空きマスを探して設置
                if (stairs.Length > 0) {
                    // UnityEngine.Random.Range with int arguments excludes the upper bound, so num
                    // runs from 0 to Length - 1; with 3 stairs it is 0, 1 or 2. The boss thus
                    // shares a square with a random stairs. It falls back to a return circle only
                    // when no stairs is locatable, and to GetEmptySquare only when neither is;
                    // that call's return value is not checked.
                    int num = UnityEngine.Random.Range (0, stairs.Length);
                    col = stairs [num].col;
                    row = stairs [num].row;
                } else if (rcs.Length > 0) {
                    int num = UnityEngine.Random.Range (0, rcs.Length);
                    col = rcs [num].col;
                    row = rcs [num].row;
                } else {
                    core.floorManager.GetEmptySquare (out col, out row, DungeonCore.CheckSquareNoFixedPanel);
                }
                
                LocateMonster (floorData._bossMonster, col, row, true);
            } else {
                Evlalin.Debug.Log ("No Boss Monster.");
            }

            // モンスター
            if (floorData._monsters != null) {
                Evlalin.Debug.Log ("numMonster:" + floorData._monsters.Length);
                // monsterList is a copy of floorData._monsters, so removing placed monsters from
                // it leaves the floor data untouched. Whatever remains after the stairs and return
                // circle passes is scattered over empty squares at the end.
                List<ResponseUserDungeonHierarchyMonster> monsterList = new List<ResponseUserDungeonHierarchyMonster> (floorData._monsters);
                List<ResponseUserDungeonHierarchyMonster> normalMonsterList;
                if (floorData._floorType.value == 3) {
                    // ガチャダンジョンでは全モンを通常配置する
                    normalMonsterList = new List<ResponseUserDungeonHierarchyMonster> (monsterList);
                } else {
                    // Otherwise only monsters that IsNormalMonster accepts for this floor ID are
                    // candidates for stairs and return circles. The rejected ones never go there
                    // and are handled by the empty-square loop below.
                    normalMonsterList = new List<ResponseUserDungeonHierarchyMonster> (monsterList.FindAll (monster => {
                        return IsNormalMonster (monster, floorData._floorID.value);
                    }));
                }

                // 階段にモンスター設置
                if (normalMonsterList.Count > 0) {
                    Stairs[] stairs = core.stairsManager.GetLocatableObjects ();
                    ReturnCircle[] returnCircleArray = core.returnCircleManager.GetLocatableObjects ();
                    int col = 0;
                    int row = 0;
                    // A monster is placed on a stairs only when the square's floor object type
                    // still reads Stairs and a roll of 0 to 99 falls below
                    // parameter.locateMonsterOnStairRate. The rate therefore acts as a percentage:
                    // 25 puts a monster on roughly a quarter of the stairs, 0 on none, and 100 or
                    // more on every qualifying one.
                    for (int i = 0; i < stairs.Length; i++) {
                        col = stairs [i].col;
                        row = stairs [i].row;
                        if (core.floorManager.GetFloorObjectType (col, row) == Defines.FloorObjectManagerType.Stairs && UnityEngine.Random.Range (0, 100) < core.parameter.locateMonsterOnStairRate) {
                            // The candidate count is checked only after a successful roll, so the
                            // loop ends once every normal candidate has been used.
                            if (normalMonsterList.Count <= 0) {
                                break;
                            }

                            // A random candidate is taken. It is removed from both lists only when
                            // its ID is valid, so it is neither chosen again nor placed a second
                            // time by the final loop. A candidate with InvalidID leaves the square
                            // empty and stays in the lists.
                            int num = UnityEngine.Random.Range (0, normalMonsterList.Count);
                            ResponseUserDungeonHierarchyMonster monster = normalMonsterList [num];
                            if (monster._monsterID.value != GameDefines.InvalidID) {
                                LocateMonster (monster, col, row, false);
                                normalMonsterList.Remove (monster);
                                monsterList.Remove (monster);
                            }
                        }
                    }

                    // Return circles are tried only when there are no locatable stairs at all,
                    // with the same rate roll and candidate handling. A floor with both uses the
                    // stairs alone.
                    if (stairs.Length == 0) {
                        for (int i = 0; i < returnCircleArray.Length; i++) {
                            col = returnCircleArray [i].col;
                            row = returnCircleArray [i].row;
                            if (core.floorManager.GetFloorObjectType (col, row) == Defines.FloorObjectManagerType.ReturnCircle && UnityEngine.Random.Range (0, 100) < core.parameter.locateMonsterOnStairRate) {
                                if (normalMonsterList.Count <= 0) {
                                    break;
                                }

                                int num = UnityEngine.Random.Range (0, normalMonsterList.Count);
                                ResponseUserDungeonHierarchyMonster monster = normalMonsterList [num];
                                if (monster._monsterID.value != GameDefines.InvalidID) {
                                    LocateMonster (monster, col, row, false);
                                    normalMonsterList.Remove (monster);
                                    monsterList.Remove (monster);
                                }
                            }
                        }
                    }
                   
                }

                // 残りは空きマスの適当な場所に設置
                foreach (ResponseUserDungeonHierarchyMonster monster in monsterList) {
                    // Every remaining monster with a valid ID, normal or not, goes to a square
                    // from GetEmptySquare. When no square is found, that monster is dropped
                    // without a log.
                    if (monster._monsterID.value != GameDefines.InvalidID) {
                        int col = 0;
                        int row = 0;
                        if (core.floorManager.GetEmptySquare (out col, out row, DungeonCore.CheckSquareNoFixedPanel)) {
                            LocateMonster (monster, col, row, false);
                        }
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Monster.");
            }

            // アイテム
            if (floorData._items != null) {
                Evlalin.Debug.Log ("numItem:" + floorData._items.Length);
                // Items, ingredients, cookware, gold and equipment below follow one pattern. Each
                // entry gets its own GetEmptySquare search, is located there, receives its data
                // and is hidden with SetVisible(false). No ID filtering happens here, unlike
                // ResumeFloor, so every entry competes for a square.
                foreach (ResponseUserDungeonHierarchyItem item in floorData._items) {
                    int col = 0;
                    int row = 0;
                    if (core.floorManager.GetEmptySquare (out col, out row, DungeonCore.CheckSquareNoFixedPanel)) {
                        Item itemTile = core.itemManager.Locate (col, row);
                        itemTile.SetItem (item._itemID.value);
                        itemTile.SetVisible (false);
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Item.");
            }
            
            // 食材
            if (floorData._ingredients != null) {
                Evlalin.Debug.Log ("numIngredient:" + floorData._ingredients.Length);
                foreach (ResponseUserDungeonHierarchyIngredient ingredient in floorData._ingredients) {
                    int col = 0;
                    int row = 0;
                    if (core.floorManager.GetEmptySquare (out col, out row, DungeonCore.CheckSquareNoFixedPanel)) {
                        Ingredient ingredientTile = core.ingredientManager.Locate (col, row);
                        // The special ingredient flag from the floor data goes into the second
                        // argument, the slot ResumeFloor fills from the saved high quality flag.
                        ingredientTile.SetIngredient (ingredient._ingredientID.value, ingredient._specialIngredientFlag);
                        ingredientTile.SetVisible (false);
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Ingredient.");
            }
            
            // 料理
            if (floorData._cookwares != null) {
                Evlalin.Debug.Log ("numCookware:" + floorData._cookwares.Length);
                foreach (ResponseUserDungeonHierarchyCookware cookware in floorData._cookwares) {
                    int col = 0;
                    int row = 0;
                    if (core.floorManager.GetEmptySquare (out col, out row, DungeonCore.CheckSquareNoFixedPanel)) {
                        Cookware cookwareTile = core.cookwareManager.Locate (col, row);
                        cookwareTile.SetCookware (cookware._cookwareID.value);
                        cookwareTile.SetVisible (false);
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Cookware.");
            }
            
            // 金
            if (floorData._golds != null) {
                Evlalin.Debug.Log ("numGold:" + floorData._golds.Length);
                foreach (ResponseUserDungeonHierarchyGold gold in floorData._golds) {
                    int col = 0;
                    int row = 0;
                    if (core.floorManager.GetEmptySquare (out col, out row, DungeonCore.CheckSquareNoFixedPanel)) {
                        Gold goldTile = core.goldManager.Locate (col, row);
                        // A price of 0 is still placed here, whereas ResumeFloor restores gold
                        // only when its saved price is above 0.
                        goldTile.SetGold (gold._price.value);
                        goldTile.SetVisible (false);
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Gold.");
            }
            
            // 装備
            if (floorData._equipments != null) {
                Evlalin.Debug.Log ("numEquipment:" + floorData._equipments.Length);
                foreach (ResponseUserDungeonHierarchyEquipment equipment in floorData._equipments) {
                    int col = 0;
                    int row = 0;
                    if (core.floorManager.GetEmptySquare (out col, out row, DungeonCore.CheckSquareNoFixedPanel)) {
                        Equipment equipmentTile = core.equipmentManager.Locate (col, row);
                        // The correction value from the floor data becomes the second argument; on
                        // resume the saved quality value fills that slot.
                        equipmentTile.SetEquipment (equipment._equipmentID.value, equipment._correctionValue.value);
                        equipmentTile.SetVisible (false);
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Equipment.");
            }
        }
        
        /// <summary>
        /// チュートリアル 1-1のスタート時フロアの初期化
        /// </summary>
        /// <param name="floorData">フロア情報</param>
        private static void SetupFloorTutorial1_1 (ResponseUserDungeonHierarchyFloorData floorData)
        {
            // Tutorial 1-1 places only stairs and ingredients, at fixed squares written as {col,
            // row}. Monsters, boss, gold, items, cookware and equipment from floorData are not
            // placed. Every Stair entry goes to column 3, row 5, and other move object types are
            // ignored.
            DungeonCore core = DungeonCore.Instance;

            // 床アイテム
            if (floorData._floorMoveObjects != null) {
                Evlalin.Debug.Log ("numFloorMoveObject:" + floorData._floorMoveObjects.Length);
                int[] pos = { 3, 5 };
                foreach (ResponseUserDungeonHierarchyFloorMoveObject floorMoveObject in floorData._floorMoveObjects) {
                    MinoType.MoveFloorObjectType type = (MinoType.MoveFloorObjectType)floorMoveObject._floorMoveObjectType.value;
                    
                    switch (type) {
                    case MinoType.MoveFloorObjectType.Stair:
                        {
                            Stairs stairs = core.stairsManager.Locate (pos[0], pos[1]);
                            stairs.SetVisible (false);
                        }
                        break;

                    default:
                        break;
                    }

                }
            } else {
                Evlalin.Debug.Log ("No FloorMoveObject.");
            }

            // 食材
            if (floorData._ingredients != null) {
                Evlalin.Debug.Log ("numIngredient:" + floorData._ingredients.Length);
                // Ingredients fill the listed squares in order: the first at (3, 3), the second at
                // (1, 1). A third or later ingredient hits the num >= pos.Length check and is not
                // placed.
                int[][] pos = { new int[] { 3, 3 }, new int[] { 1, 1 } };
                int num = 0;
                foreach (ResponseUserDungeonHierarchyIngredient ingredient in floorData._ingredients) {

                    if (num >= pos.Length)
                        break;

                    Ingredient ingredientTile = core.ingredientManager.Locate (pos[num][0], pos[num][1]);
                    ingredientTile.SetIngredient (ingredient._ingredientID.value, ingredient._specialIngredientFlag);
                    ingredientTile.SetVisible (false);
                    num++;
                }
            } else {
                Evlalin.Debug.Log ("No Ingredient.");
            }
        }

        /// <summary>
        /// チュートリアル 1-2のスタート時フロアの初期化
        /// </summary>
        /// <param name="floorData">フロア情報</param>
        private static void SetupFloorTutorial1_2 (ResponseUserDungeonHierarchyFloorData floorData)
        {
            // Tutorial 1-2 places a return circle, up to two monsters and gold at fixed {col, row}
            // squares. Stairs, boss, items, ingredients, cookware and equipment from floorData are
            // not placed. Only ReternCircle move objects are handled, each at column 2, row 1.
            DungeonCore core = DungeonCore.Instance;

            // 床アイテム
            if (floorData._floorMoveObjects != null) {
                Evlalin.Debug.Log ("numFloorMoveObject:" + floorData._floorMoveObjects.Length);
                int[] pos = { 2, 1 };
                foreach (ResponseUserDungeonHierarchyFloorMoveObject floorMoveObject in floorData._floorMoveObjects) {
                    MinoType.MoveFloorObjectType type = (MinoType.MoveFloorObjectType)floorMoveObject._floorMoveObjectType.value;
                    
                    switch (type) {
                    case MinoType.MoveFloorObjectType.ReternCircle:
                        {
                            ReturnCircle returnCircle = core.returnCircleManager.Locate (pos[0], pos[1]);
                            returnCircle.SetVisible (false);
                            returnCircle.SetEffectActive (false);
                            returnCircle.SetHereMarkVisible (false);
                        }
                        break;
                            
                    default:
                        break;
                    }
                }
            } else {
                Evlalin.Debug.Log ("No FloorMoveObject.");
            }
            
            // モンスター
            if (floorData._monsters != null) {
                Evlalin.Debug.Log ("numMonster:" + floorData._monsters.Length);
                // The first monster goes to (2, 3) and the second to (2, 1), the return circle's
                // square; further monsters are skipped. They are located in list order with the
                // boss flag false.
                int[][] pos = { new int[] { 2, 3 }, new int[] { 2, 1 } };
                int num = 0;
                foreach (ResponseUserDungeonHierarchyMonster monster in floorData._monsters) {

                    if (num >= pos.Length)
                        break;

                    LocateMonster (monster, pos[num][0], pos[num][1], false);
                    num++;
                }
            } else {
                Evlalin.Debug.Log ("No Monster.");
            }
            
            // 金
            if (floorData._golds != null) {
                Evlalin.Debug.Log ("numGold:" + floorData._golds.Length);
                // Every gold entry targets column 1, row 0, so several gold records all go to that
                // one square.
                int[] pos = { 1, 0 };
                foreach (ResponseUserDungeonHierarchyGold gold in floorData._golds) {
                    Gold goldTile = core.goldManager.Locate (pos[0], pos[1]);
                    goldTile.SetGold (gold._price.value);
                    goldTile.SetVisible (false);
                }
            } else {
                Evlalin.Debug.Log ("No Gold.");
            }
        }

        /// <summary>
        /// チュートリアル 2-1のスタート時フロアの初期化
        /// </summary>
        /// <param name="floorData">フロア情報</param>
        private static void SetupFloorTutorial2_1 (ResponseUserDungeonHierarchyFloorData floorData)
        {
            // Tutorial 2-1 fixes stairs, two monsters and gold at {col, row} squares, then
            // scatters ingredients with GetEmptySquare after the fixed objects stand on the board.
            // Stair entries go to column 3, row 0.
            DungeonCore core = DungeonCore.Instance;
            
            // 床アイテム
            if (floorData._floorMoveObjects != null) {
                Evlalin.Debug.Log ("numFloorMoveObject:" + floorData._floorMoveObjects.Length);
                int[] pos = { 3, 0 };
                foreach (ResponseUserDungeonHierarchyFloorMoveObject floorMoveObject in floorData._floorMoveObjects) {
                    MinoType.MoveFloorObjectType type = (MinoType.MoveFloorObjectType)floorMoveObject._floorMoveObjectType.value;
                    
                    switch (type) {
                    case MinoType.MoveFloorObjectType.Stair:
                    {
                        Stairs stairs = core.stairsManager.Locate (pos[0], pos[1]);
                        stairs.SetVisible (false);
                    }
                        break;
                        
                    default:
                        break;
                    }
                    
                }
            } else {
                Evlalin.Debug.Log ("No FloorMoveObject.");
            }

            // モンスター
            if (floorData._monsters != null) {
                Evlalin.Debug.Log ("numMonster:" + floorData._monsters.Length);
                // The first monster is at (2, 0) and the second at (3, 0), the stairs square; a
                // third or later one is skipped.
                int[][] pos = { new int[] { 2, 0 }, new int[] { 3, 0 } };
                int num = 0;
                foreach (ResponseUserDungeonHierarchyMonster monster in floorData._monsters) {
                    
                    if (num >= pos.Length)
                        break;
                    
                    LocateMonster (monster, pos[num][0], pos[num][1], false);
                    num++;
                }
            } else {
                Evlalin.Debug.Log ("No Monster.");
            }
            
            // 金
            if (floorData._golds != null) {
                Evlalin.Debug.Log ("numGold:" + floorData._golds.Length);
                // Every gold entry targets column 4, row 5.
                int[] pos = { 4, 5 };
                foreach (ResponseUserDungeonHierarchyGold gold in floorData._golds) {
                    Gold goldTile = core.goldManager.Locate (pos[0], pos[1]);
                    goldTile.SetGold (gold._price.value);
                    goldTile.SetVisible (false);
                }
            } else {
                Evlalin.Debug.Log ("No Gold.");
            }
            
            // 食材
            if (floorData._ingredients != null) {
                Evlalin.Debug.Log ("numIngredient:" + floorData._ingredients.Length);
                foreach (ResponseUserDungeonHierarchyIngredient ingredient in floorData._ingredients) {
                    int col = 0;
                    int row = 0;
                    if (core.floorManager.GetEmptySquare (out col, out row, DungeonCore.CheckSquareNoFixedPanel)) {
                        Ingredient ingredientTile = core.ingredientManager.Locate (col, row);
                        ingredientTile.SetIngredient (ingredient._ingredientID.value, ingredient._specialIngredientFlag);
                        ingredientTile.SetVisible (false);
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Ingredient.");
            }
        }

        /// <summary>
        /// チュートリアル 2-2のスタート時フロアの初期化
        /// </summary>
        /// <param name="floorData">フロア情報</param>
        private static void SetupFloorTutorial2_2 (ResponseUserDungeonHierarchyFloorData floorData)
        {
            // Tutorial 2-2 puts a return circle and the boss together on column 0, row 0, one
            // monster at (1, 2) and one gold at (2, 1). It then scatters ingredients on squares
            // from GetEmptySquare.
            DungeonCore core = DungeonCore.Instance;
            
            // 床アイテム
            if (floorData._floorMoveObjects != null) {
                Evlalin.Debug.Log ("numFloorMoveObject:" + floorData._floorMoveObjects.Length);
                int[] pos = { 0, 0 };
                foreach (ResponseUserDungeonHierarchyFloorMoveObject floorMoveObject in floorData._floorMoveObjects) {
                    MinoType.MoveFloorObjectType type = (MinoType.MoveFloorObjectType)floorMoveObject._floorMoveObjectType.value;
                    
                    switch (type) {
                    case MinoType.MoveFloorObjectType.ReternCircle:
                    {
                        ReturnCircle returnCircle = core.returnCircleManager.Locate (pos[0], pos[1]);
                        returnCircle.SetVisible (false);
                        returnCircle.SetEffectActive (false);
                        returnCircle.SetHereMarkVisible (false);
                    }
                        break;
                        
                    default:
                        break;
                    }
                }
            } else {
                Evlalin.Debug.Log ("No FloorMoveObject.");
            }
            
            // ボスモンスター
            if (floorData._bossMonster != null && floorData._bossMonster._monsterID.value != GameDefines.InvalidID) {
                Evlalin.Debug.Log ("Boss monster Locate.");
                // The one-element pos array and the num counter follow the shape of the monster
                // loops. Exactly one boss is located, at (0, 0), with the boss flag true, and only
                // when its ID is valid.
                int[][] pos = { new int[] { 0, 0 } };
                int num = 0;
                {
                    ResponseUserDungeonHierarchyMonster monster = floorData._bossMonster;
                    
                    LocateMonster (monster, pos [num] [0], pos [num] [1], true);
                    num++;
                }
            } else {
                Evlalin.Debug.Log ("No Boss Monster.");
            }
            
            // モンスター
            if (floorData._monsters != null) {
                Evlalin.Debug.Log ("numMonster:" + floorData._monsters.Length);
                // Only the first monster is placed, at (1, 2); the one-element pos array stops the
                // loop at the second.
                int[][] pos = { new int[] { 1, 2 } };
                int num = 0;
                foreach (ResponseUserDungeonHierarchyMonster monster in floorData._monsters) {
                    
                    if (num >= pos.Length)
                        break;
                    
                    LocateMonster (monster, pos[num][0], pos[num][1], false);
                    num++;
                }
            } else {
                Evlalin.Debug.Log ("No Monster.");
            }
            
            // 金
            if (floorData._golds != null) {
                Evlalin.Debug.Log ("numGold:" + floorData._golds.Length);
                int[] pos = { 2, 1 };
                foreach (ResponseUserDungeonHierarchyGold gold in floorData._golds) {
                    Gold goldTile = core.goldManager.Locate (pos[0], pos[1]);
                    goldTile.SetGold (gold._price.value);
                    goldTile.SetVisible (false);
                    // The break ends the loop after the first record, so at most one gold is
                    // placed.
                    break;
                }
            } else {
                Evlalin.Debug.Log ("No Gold.");
            }
            
            // 食材
            if (floorData._ingredients != null) {
                Evlalin.Debug.Log ("numIngredient:" + floorData._ingredients.Length);
                foreach (ResponseUserDungeonHierarchyIngredient ingredient in floorData._ingredients) {
                    int col = 0;
                    int row = 0;
                    if (core.floorManager.GetEmptySquare (out col, out row, DungeonCore.CheckSquareNoFixedPanel)) {
                        Ingredient ingredientTile = core.ingredientManager.Locate (col, row);
                        ingredientTile.SetIngredient (ingredient._ingredientID.value, ingredient._specialIngredientFlag);
                        ingredientTile.SetVisible (false);
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Ingredient.");
            }
        }
        
        /// <summary>
        /// 途中フロアのセットアップ.
        /// </summary>
        /// <param name="isDungeonContinue">ダンジョン続きプレイフラグ</param>
        public static void ResumeFloor (bool isDungeonContinue)
        {
            Backup.BackupData.DungeonProcessInfo info = Backup.BackupData.dungeonProcessInfo;
            Backup.BackupData.DungeonProcessInfo.FloorInfo floorInfo = info.floorInfo;
            // Rebuilds the floor from the saved dungeon progress instead of floor data.
            // isDungeonContinue changes several restored values: the tactical flags, panel
            // transparency and beginning state, and whether saved monster HP, stat additions and
            // buffs are reapplied.
            DungeonCore core = DungeonCore.Instance;

            if (core == null) {
                Evlalin.Debug.Log ("Invalid core instance.");
                return;
            }

            // As in SetupFloor, a floor count of 0 is only logged. The floor ID comes from the
            // backup here, and the backup's floor ID is not rewritten.
            int currentFloorCount = DungeonCore.SerchFloorCount (floorInfo.floorID.value);
            if (currentFloorCount == 0) {
                Evlalin.Debug.LogWarning ("Invalid floorID");
            }
            
            PlayData.DungeonData.SetCurrentFloor (currentFloorCount);
            core.statusView.SetFloor (currentFloorCount);
            
            core.panelManager.Clear ();
            core.fixedPanelManager.Clear ();
            core.stairsManager.Clear ();
            core.returnCircleManager.Clear ();
            core.monsterManager.Clear ();
            core.itemManager.Clear ();
            core.ingredientManager.Clear ();
            core.equipmentManager.Clear ();
            core.cookwareManager.Clear ();
            core.goldManager.Clear ();

            // 表示リセット
            core.SetContinuedTactical (info.partyInfo.continuedTactical || isDungeonContinue);
            // Continuing forces continued-tactical on and tacticaled off, whatever was saved;
            // otherwise both follow the saved party info. Example: a saved tacticaled of true with
            // isDungeonContinue true gives false. The complete-bonus flag is always the saved one.
            core.SetTacticaled (info.partyInfo.tacticaled && !isDungeonContinue);
            core.SetGotCompleteBonus (info.partyInfo.gotFloorCompleteBonus);

            // パネル
            if (floorInfo.panels != null) {
                // Only panels not yet opened are rebuilt, so an opened square stays without a
                // panel, which later decides monster and object visibility. Panel type 0 restores
                // a normal panel with its saved noMonsterMark and monsterMark flags, transparency
                // and beginning state. Type 1 restores a fixed panel, and other types are skipped.
                // When continuing, normal panels come back non-transparent and in their beginning
                // state.
                foreach (Backup.BackupData.DungeonProcessInfo.FloorInfo.FloorPanelInfo panel in floorInfo.panels) {
                    
                    // 表示
                    if (!panel.isOpen) {
                        switch (panel.panelType.value) {
                        case 0:
                            Panel panelTile = core.panelManager.Locate (panel.col.value, panel.row.value);
                            panelTile.SetVisibleFlashObject (panel.noMonsterMark);
                            panelTile.SetVisibleMonsterMark (panel.monsterMark);
                            panelTile.SetTransparent (panel.isTransparent && !isDungeonContinue);
                            panelTile.SetBeginning (panel.beginning || isDungeonContinue);
                            break;

                        case 1:
                            FixedPanel fixedPanelTile = core.fixedPanelManager.Locate (panel.col.value, panel.row.value);
                            fixedPanelTile.SetBeginning (panel.beginning);
                            break;
                        }
                    }
                }

                // When continuing, every square left with neither a normal nor a fixed panel gets
                // a new beginning panel, so the whole 5 by 6 board is covered again. This runs
                // only when the saved panel list is not null.
                if (isDungeonContinue) {
                    //表面上でのスタート時巨大モンスターがフロア復帰時にパネルがフロアにあたっていない場合
                    for (int row = 0; row < 6; ++row) {
                        for (int col = 0; col < 5; ++col) {
                            if (core.panelManager [col, row] == null && core.fixedPanelManager [col, row] == null) {
                                Panel panelTile = core.panelManager.Locate (col, row);
                                panelTile.SetBeginning (true);
                            }
                        }
                    }
                }
            }
            
            // ボスモンスター
            if (floorInfo.bossMonster.monsterID.value != GameDefines.InvalidID) {
                Evlalin.Debug.Log ("Boss monster Locate.");
                Backup.BackupData.DungeonProcessInfo.FloorInfo.FloorMonsterInfo monster = floorInfo.bossMonster;
                
                Monster monsterTile = core.monsterManager.Locate (monster.col.value, monster.row.value);
                monsterTile.SetMonster (monster.monsterID.value, monster.level.value, true, monster.dropRewardID.value, monster.dropIngredient.ingredientID.value, monster.dropIngredient.highQualityFlag, monster.mimicking, monster.summoned,
                    core.panelManager[monster.col, monster.row] != null && !monster.mimicking);

                // A continued run keeps only what SetMonster sets up. Saved HP, attack and
                // avoidance additions, buff and debuff are restored only when not continuing. Buff
                // and debuff are re-created from their saved ID, force value and remaining turns,
                // and skipped when the ID is InvalidID.
                if (!isDungeonContinue) {
                    monsterTile.SetHP (monster.hp.value);
                    monsterTile.AddAttack (monster.attackAppendValue.value);
                    monsterTile.AddAvoidance (monster.avoidRateAppendValue.value);
                    if (monster.buff.buffID.value != GameDefines.InvalidID) {
                        MonsterBuff buff = new MonsterBuff (monster.buff.buffID.value, monster.buff.forceValue.value, monster.buff.leftTurnNum.value);
                        monsterTile.AddBuff (buff, true);
                    }
                    if (monster.debuff.buffID.value != GameDefines.InvalidID) {
                        MonsterDebuff debuff = new MonsterDebuff (monster.debuff.buffID.value, monster.debuff.forceValue.value, monster.debuff.leftTurnNum.value);
                        monsterTile.AddDebuff (debuff, true);
                    }
                }
                
                // A monster is visible when no normal panel covers it or the covering panel is
                // transparent, and it counts as appeared only when uncovered. When continuing with
                // a saved panel list, every square without a fixed panel ends up under a normal
                // panel, so monsters on those squares start as not appeared.
                Panel monsterTilePanel = core.panelManager[monster.col, monster.row];
                monsterTile.SetVisible (monsterTilePanel == null || monsterTilePanel.IsTransparent ());
                monsterTile.SetAppeared (monsterTilePanel == null);
            } else {
                Evlalin.Debug.Log ("No Boss Monster.");
            }

            // モンスター
            if (floorInfo.monsters != null) {
                Evlalin.Debug.Log ("numMonster:" + floorInfo.monsters.Length);
                foreach (Backup.BackupData.DungeonProcessInfo.FloorInfo.FloorMonsterInfo monster in floorInfo.monsters) {
                    // Regular monsters follow the same restore steps as the boss, with boss set
                    // false, and entries with InvalidID are skipped. Monsters are restored before
                    // the floor move objects so that the return circle step below can see a
                    // monster standing on its square.
                    if (monster.monsterID.value != GameDefines.InvalidID) {
                        Monster monsterTile = core.monsterManager.Locate (monster.col.value, monster.row.value);
                        monsterTile.SetMonster (monster.monsterID.value, monster.level.value, false, monster.dropRewardID.value, monster.dropIngredient.ingredientID.value, monster.dropIngredient.highQualityFlag, monster.mimicking, monster.summoned,
                            core.panelManager[monster.col, monster.row] != null && !monster.mimicking);

                        if (!isDungeonContinue) {
                            monsterTile.SetHP (monster.hp.value);
                            monsterTile.AddAttack (monster.attackAppendValue.value);
                            monsterTile.AddAvoidance (monster.avoidRateAppendValue.value);
                            if (monster.buff.buffID.value != GameDefines.InvalidID) {
                                MonsterBuff buff = new MonsterBuff (monster.buff.buffID.value, monster.buff.forceValue.value, monster.buff.leftTurnNum.value);
                                monsterTile.AddBuff (buff, true);
                            }
                            if (monster.debuff.buffID.value != GameDefines.InvalidID) {
                                MonsterDebuff debuff = new MonsterDebuff (monster.debuff.buffID.value, monster.debuff.forceValue.value, monster.debuff.leftTurnNum.value);
                                monsterTile.AddDebuff (debuff, true);
                            }
                        }
                        
                        Panel monsterTilePanel = core.panelManager[monster.col, monster.row];
                        monsterTile.SetVisible (monsterTilePanel == null || monsterTilePanel.IsTransparent ());
                        monsterTile.SetAppeared (monsterTilePanel == null);
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Monster.");
            }
            
            // 床アイテム
            if (floorInfo.floorMoveObjects != null) {
                Evlalin.Debug.Log ("numFloorMoveObject:" + floorInfo.floorMoveObjects.Length);
                foreach (Backup.BackupData.DungeonProcessInfo.FloorInfo.FloorMoveObjectInfo floorMoveObject in floorInfo.floorMoveObjects) {
                    // NotFind entries are skipped before the switch, so they neither locate an
                    // object nor reach the log line at the end of the loop.
                    if (floorMoveObject.type.value == (uint)MinoType.MoveFloorObjectType.NotFind) {
                        continue;
                    }

                    switch ((MinoType.MoveFloorObjectType)floorMoveObject.type.value) {
                    case MinoType.MoveFloorObjectType.Stair:
                    {
                        // Stairs are hidden only when a normal panel covers the square; the
                        // here-mark is turned off either way.
                        Stairs stairs = core.stairsManager.Locate (floorMoveObject.col.value, floorMoveObject.row.value);

                        if (core.panelManager [floorMoveObject.col, floorMoveObject.row] != null) {
                            stairs.SetVisible (false);
                        }
                        stairs.SetHereMarkVisible (false);

                        if (stairs == null || core.stairsManager.GetUnused ().Length > 0) {
                            Evlalin.Debug.LogWarning ("no stairs.");
                        }
                    }
                        break;

                    case MinoType.MoveFloorObjectType.ReternCircle:
                    {
                        // A covered return circle is hidden with its effect off. An uncovered one
                        // with a restored monster on it stays visible but with its effect off. An
                        // uncovered, empty one keeps its effect.
                        ReturnCircle returnCircle = core.returnCircleManager.Locate (floorMoveObject.col.value, floorMoveObject.row.value);

                        if (core.panelManager [floorMoveObject.col, floorMoveObject.row] != null) {
                            returnCircle.SetVisible (false);
                            returnCircle.SetEffectActive (false);
                        } else if (core.monsterManager [floorMoveObject.col, floorMoveObject.row] != null) {
                            returnCircle.SetEffectActive (false);
                        }
                        returnCircle.SetHereMarkVisible (false);

                        if (returnCircle == null || core.returnCircleManager.GetUnused ().Length > 0) {
                            Evlalin.Debug.LogWarning ("no return circles.");
                        }
                    }
                        break;

                    default:
                        Evlalin.Debug.Log ("FloorMoveObject Invalid type:" + floorMoveObject.type.value);
                        break;
                    }

                    // As in SetupFloor, the logged position is 1-based.
                    Evlalin.Debug.Log ("FloorMoveObject type:" + floorMoveObject.type.value + " position:X" + (floorMoveObject.col.value + 1) + ", Y" + (floorMoveObject.row.value + 1));
                }
            } else {
                Evlalin.Debug.Log ("No FloorMoveObject.");
            }

            // アイテム
            if (floorInfo.items != null) {
                Evlalin.Debug.Log ("numItem:" + floorInfo.items.Length);
                foreach (Backup.BackupData.DungeonProcessInfo.FloorInfo.FloorItemInfo item in floorInfo.items) {
                    // Items, ingredients, cookware, gold and equipment are restored at their saved
                    // squares, and entries with InvalidID are skipped. Each is hidden only when a
                    // normal panel covers its square, so objects on uncovered squares stay
                    // visible.
                    if (item.itemID.value != GameDefines.InvalidID) {
                        Item itemTile = core.itemManager.Locate (item.col.value, item.row.value);
                        itemTile.SetItem (item.itemID.value);
                        
                        if (core.panelManager [item.col, item.row] != null) {
                            itemTile.SetVisible (false);
                        }
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Item.");
            }

            // 食材
            if (floorInfo.ingredients != null) {
                Evlalin.Debug.Log ("numIngredient:" + floorInfo.ingredients.Length);
                foreach (Backup.BackupData.DungeonProcessInfo.FloorInfo.FloorIngredientInfo ingredient in floorInfo.ingredients) {
                    if (ingredient.ingredientID.value != GameDefines.InvalidID) {
                        Ingredient ingredientTile = core.ingredientManager.Locate (ingredient.col.value, ingredient.row.value);
                        ingredientTile.SetIngredient (ingredient.ingredientID.value, ingredient.highQualityFlag);
                        
                        if (core.panelManager [ingredient.col, ingredient.row] != null) {
                            ingredientTile.SetVisible (false);
                        }
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Ingredient.");
            }

            // 料理
            if (floorInfo.cookwares != null) {
                Evlalin.Debug.Log ("numCookware:" + floorInfo.cookwares.Length);
                foreach (Backup.BackupData.DungeonProcessInfo.FloorInfo.FloorCookwareInfo cookware in floorInfo.cookwares) {
                    if (cookware.cookwareID.value != GameDefines.InvalidID) {
                        Cookware cookwareTile = core.cookwareManager.Locate (cookware.col.value, cookware.row.value);
                        cookwareTile.SetCookware (cookware.cookwareID.value);
                        
                        if (core.panelManager [cookware.col, cookware.row] != null) {
                            cookwareTile.SetVisible (false);
                        }
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Cookware.");
            }

            // 金
            if (floorInfo.golds != null) {
                Evlalin.Debug.Log ("numGold:" + floorInfo.golds.Length);
                foreach (Backup.BackupData.DungeonProcessInfo.FloorInfo.FloorGoldInfo gold in floorInfo.golds) {
                    // Gold is filtered by price instead of ID: only a saved price above 0 is
                    // restored.
                    if (gold.price.value > 0) {
                        Gold goldTile = core.goldManager.Locate (gold.col.value, gold.row.value);
                        goldTile.SetGold (gold.price.value);
                        if (core.panelManager [gold.col, gold.row] != null) {
                            goldTile.SetVisible (false);
                        }
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Gold.");
            }

            // 装備
            if (floorInfo.equipments != null) {
                Evlalin.Debug.Log ("numEquipment:" + floorInfo.equipments.Length);
                foreach (Backup.BackupData.DungeonProcessInfo.FloorInfo.FloorEquipmentInfo equipment in floorInfo.equipments) {
                    if (equipment.equipmentID.value != GameDefines.InvalidID) {
                        Equipment equipmentTile = core.equipmentManager.Locate (equipment.col.value, equipment.row.value);
                        // The saved quality value fills the same argument that the floor data's
                        // correction value fills in SetupFloor.
                        equipmentTile.SetEquipment (equipment.equipmentID.value, equipment.qualityValue.value);
                        
                        if (core.panelManager [equipment.col, equipment.row] != null) {
                            equipmentTile.SetVisible (false);
                        }
                    }
                }
            } else {
                Evlalin.Debug.Log ("No Equipment.");
            }
            
            // オブジェクトの表示セットアップ
            core.SetupIndication ();
        }

        /// <summary>
        /// モンスターアイコンテクスチャの非同期読み込み初期化
        /// </summary>
        /// <param name="floorData">フロア情報</param>
        /// <param name="callback">テクスチャ読み込み完了時コールバック</param>
        /// <returns>非同期読み込み数</returns>
        public static int InitializeIconTexture (ResponseUserDungeonHierarchyFloorData floorData, DungeonBuilder.LoadedIconTextureCallback callback)
        {
            // The counter is reset and the callback stored before any GetTexture call, so
            // completions for this batch decrement a fresh count. A null result from GetTexture
            // counts as one pending load; any other result is treated as available and not
            // counted. Example: a boss plus three monsters with two textures missing returns 2,
            // and the callback fires after the second LoadTextureEndCallback. The boss is
            // requested only with a valid ID, while every listed monster ID is requested.
            _loadingIconTextureCount = 0;
            _loadedIconTextureCallback = callback;
            // ボスモンスター
            if (floorData._bossMonster != null && floorData._bossMonster._monsterID.value != GameDefines.InvalidID) {
                if (TextureLoader<IconTextureLoader>.GetTexture (floorData._bossMonster._monsterID.value, LoadTextureEndCallback, true) == null) {
                    _loadingIconTextureCount++;
                }
            }
            
            // モンスター
            if (floorData._monsters != null) {
                foreach (ResponseUserDungeonHierarchyMonster monster in floorData._monsters) {
                    if (TextureLoader<IconTextureLoader>.GetTexture (monster._monsterID.value, LoadTextureEndCallback, true) == null) {
                        _loadingIconTextureCount++;
                    }
                }
            }
            
            return  _loadingIconTextureCount;
        }
        
        /// <summary>
        /// ダンジョンで使うモンスター全てのスキルで使う（毎ターン終了時以外の）エフくリソースデータの取得
        /// </summary>
        /// <param name="floorData">フロア情報</param>
        /// <returns></returns>
        public static Action.EffectResourceData[] GetMonsterSkillEffectResources (ResponseUserDungeonHierarchyFloorData floorData)
        {
            // Effect resources are gathered for the boss when its ID is valid, each listed monster
            // with a valid ID, and extra monsters. The extras are the IDs the party characters'
            // skills call out and every monster reachable through GetAddMonsters summon chains.
            // IDs are not de-duplicated, so a monster that appears twice contributes its resources
            // twice.
            List<Action.EffectResourceData> resourceList = new List<Action.EffectResourceData> ();
            
            // ボスモンスター.
            if (floorData._bossMonster != null && floorData._bossMonster._monsterID.value != GameDefines.InvalidID) {
                resourceList.AddRange (Monster.GetSkillEffectResourceData (floorData._bossMonster._monsterID.value));
            }
            
            // モンスター.
            if (floorData._monsters != null) {
                foreach (ResponseUserDungeonHierarchyMonster monster in floorData._monsters) {
                    if (monster._monsterID.value != GameDefines.InvalidID) {
                        resourceList.AddRange (Monster.GetSkillEffectResourceData (monster._monsterID.value));
                    }
                }
            }

            // 出現モンスター
            List<uint> addMonsterIDList = new List<uint> ();

            DungeonCore core = DungeonCore.Instance;
            foreach (Character character in core.characters) {
                addMonsterIDList.AddRange (GetAddMonstersFromChara (character));
            }
            
            // Character-called IDs come first, then the summon chain IDs; both share one list, and
            // InvalidID entries from either are skipped. This reads
            // DungeonCore.Instance.characters, so the core and its characters must exist when the
            // method is called.
            addMonsterIDList.AddRange (GetAddMonsters (floorData));
            foreach (uint monsterID in addMonsterIDList) {
                if (monsterID != GameDefines.InvalidID) {
                    resourceList.AddRange (Monster.GetSkillEffectResourceData (monsterID));
                }
            }

            return resourceList.ToArray ();
        }
        
        /// <summary>
        /// ダンジョンでアイテムで使うくバフデータのIDリストを取得
        /// </summary>
        /// <param name="floorData">フロア情報</param>
        /// <returns>くバフデータID取得</returns>
        public static uint[] GetItemUseBuffs (ResponseUserDungeonHierarchyFloorData floorData)
        {
            // Concatenates the buff IDs that Item.GetSkillUseBuffData reports for each floor item
            // with a valid ID. Repeated items repeat their IDs, and a null item array gives an
            // empty result.
            List<uint> buffIDList = new List<uint> ();
            
            // アイテム.
            if (floorData._items != null) {
                foreach (ResponseUserDungeonHierarchyItem item in floorData._items) {
                    if (item._itemID.value != GameDefines.InvalidID) {
                        buffIDList.AddRange (Item.GetSkillUseBuffData (item._itemID.value));
                    }
                }
            }

            return buffIDList.ToArray ();
        }

        /// <summary>
        /// ダンジョンで使うモンスター全てのスキルで使うくバフデータのIDリストを取得
        /// </summary>
        /// <param name="floorData">フロア情報</param>
        /// <returns>くバフデータID取得</returns>
        public static uint[] GetMonsterSkillUseBuffs (ResponseUserDungeonHierarchyFloorData floorData)
        {
            // Unlike the effect and auto skill lists, this covers only the boss and the listed
            // monsters. Monsters from summon chains or character skills are not included, and buff
            // IDs are concatenated without removing repeats.
            List<uint> buffIDList = new List<uint> ();

            // ボスモンスター.
            if (floorData._bossMonster != null && floorData._bossMonster._monsterID.value != GameDefines.InvalidID) {
                buffIDList.AddRange (Monster.GetSkillUseBuffData (floorData._bossMonster._monsterID.value));
            }

            // モンスター.
            if (floorData._monsters != null) {
                foreach (ResponseUserDungeonHierarchyMonster monster in floorData._monsters) {
                    if (monster._monsterID.value != GameDefines.InvalidID) {
                        buffIDList.AddRange (Monster.GetSkillUseBuffData (monster._monsterID.value));
                    }
                }
            }
            
            return buffIDList.ToArray ();
        }

        /// <summary>
        /// ダンジョンで使うモンスターID全てのオートスキルIDリストを取得
        /// </summary>
        /// <param name="floorData">フロア情報</param>
        /// <returns>オートスキルID取得</returns>
        public static uint[] GetMonsterAutoSkills (ResponseUserDungeonHierarchyFloorData floorData)
        {
            // Builds the auto skill ID list from the same monster set as
            // GetMonsterSkillEffectResources: boss, listed monsters, character-called monsters and
            // summon chains, each with a valid ID. The result may repeat IDs.
            List<uint> skillList = new List<uint> ();

            // ボスモンスター.
            if (floorData._bossMonster != null && floorData._bossMonster._monsterID.value != GameDefines.InvalidID) {
                uint monsterID = floorData._bossMonster._monsterID.value;
                if(monsterID != GameDefines.InvalidID) {
                    skillList.AddRange (Monster.GetAutoSkills (monsterID));
                }
            }

            // モンスター.
            if (floorData._monsters != null) {
                foreach (ResponseUserDungeonHierarchyMonster monster in floorData._monsters) {
                    uint monsterID = monster._monsterID.value;
                    if (monsterID != GameDefines.InvalidID) {
                        skillList.AddRange (Monster.GetAutoSkills (monsterID));
                    }
                }
            }

            // 出現モンスター
            List<uint> addMonsterIDList = new List<uint> ();

            DungeonCore core = DungeonCore.Instance;
            foreach (Character character in core.characters) {
                addMonsterIDList.AddRange (GetAddMonstersFromChara (character));
            }
            
            addMonsterIDList.AddRange (GetAddMonsters (floorData));
            foreach (uint monsterID in addMonsterIDList) {
                if (monsterID != GameDefines.InvalidID) {
                    skillList.AddRange (Monster.GetAutoSkills (monsterID));
                }
            }
            
            return skillList.ToArray ();
        }
        
        /// <summary>
        /// 出現モンスターID取得
        /// </summary>
        /// <param name="floorData">フロア情報</param>
        /// <returns>出現モンスターIDリスト</returns>
        private static uint[] GetAddMonsters (ResponseUserDungeonHierarchyFloorData floorData)
        {
            // monsterIDList collects every monster ID reachable by summoning. currentIDList holds
            // the frontier of one round, seeded from what the boss and listed monsters summon. The
            // seeds themselves are added only if some summon reaches them.
            List<uint> monsterIDList = new List<uint> ();
            List<uint> currentIDList = new List<uint> ();

            // ボスモンスター.
            if (floorData._bossMonster != null && floorData._bossMonster._monsterID.value != GameDefines.InvalidID) {
                currentIDList.AddRange (GetAddMonstersFromMonster (floorData._bossMonster._monsterID.value));
            }

            // モンスター.
            if (floorData._monsters != null) {
                foreach (ResponseUserDungeonHierarchyMonster monster in floorData._monsters) {
                    if (monster._monsterID.value != GameDefines.InvalidID) {
                        currentIDList.AddRange (GetAddMonstersFromMonster (monster._monsterID.value));
                    }
                }
            }


            // Each round appends the frontier to the result, expands each of its IDs through
            // GetAddMonstersFromMonster and drops IDs already collected. The loop stops once a
            // round finds nothing new, which also ends summon cycles. Example: the boss summons B,
            // and B summons the boss and C. Round 1 adds B and finds the boss and C; round 2 adds
            // them and finds only B, which is removed. IDs repeated within one round are all
            // added.
            while (currentIDList.Count > 0) {
                List<uint> nextIDList = new List<uint>(currentIDList);
                monsterIDList.AddRange (currentIDList);

                currentIDList.Clear ();
                foreach(uint monsterID in nextIDList) {
                    currentIDList.AddRange (GetAddMonstersFromMonster (monsterID));
                }
                currentIDList.RemoveAll (id => monsterIDList.Contains (id));
            }

            return monsterIDList.ToArray ();
        }

        /// <summary>
        /// 出現モンスターID取得
        /// </summary>
        /// <param name="character">キャラクター</param>
        /// <returns>出現モンスターIDリスト</returns>
        private static uint[] GetAddMonstersFromChara (Character character)
        {
            // Only skill parts with ID 400065 contribute. Each adds the monster ID that
            // CharaSkillParts_400065.GetTargetMonsterID returns for the floor ID, which
            // SerchFloorID derives from PlayData's current floor count. The result therefore
            // follows the floor count last set by SetupFloor or ResumeFloor.
            List<uint> monsterIDList = new List<uint> ();

            Table.CharaSkillTable.SkillPartsInfo[] skillPartsInfo = character.GetSkillPartsInfos ();
                                    
            foreach (Table.CharaSkillTable.SkillPartsInfo skillParts in skillPartsInfo) {
                switch (skillParts._charaSkillPartsID.value) {
                case 400065:    // 呼び出し
                    int count;
                    uint monsterID = CharaSkillParts_400065.GetTargetMonsterID(DungeonCore.SerchFloorID(PlayData.DungeonData.GetCurrentFloor()), out count);
                    monsterIDList.Add (monsterID);
                    break;
                default:
                    break;
                }
            }
            
            return monsterIDList.ToArray ();
        }
        
        
        /// <summary>
        /// 出現モンスターID取得
        /// </summary>
        /// <param name="itemID">アイテムID</param>
        /// <returns>出現モンスターIDリスト</returns>
        private static uint[] GetAddMonstersFromItem (uint itemID)
        {
            // Looks up skill parts through Monster.GetSkillPartsInfos with the given ID and adds
            // the first parameter, cast to uint, of each part whose ID is 400065. An InvalidID
            // input returns an empty array.
            List<uint> monsterIDList = new List<uint> ();

            if (itemID != GameDefines.InvalidID) {
                Table.MonsterSkillTable.SkillPartsInfo[] skillPartsInfo = Monster.GetSkillPartsInfos (itemID);

                foreach (Table.MonsterSkillTable.SkillPartsInfo skillParts in skillPartsInfo) {
                    switch (skillParts._monsterSkillPartsID.value) {
                    case 400065:    // 呼び出し
                        monsterIDList.Add ((uint)skillParts._parameters [0].value);
                        break;
                    default:
                        break;
                    }
                }
            }
            
            return monsterIDList.ToArray ();
        }

        /// <summary>
        /// 出現モンスターID取得
        /// </summary>
        /// <param name="monsterID">モンスターID</param>
        /// <returns>出現モンスターIDリスト</returns>
        private static uint[] GetAddMonstersFromMonster (uint monsterID)
        {
            // Summoned IDs come from two tables. Skill parts with ID 1100004, 1100015 or 1100022
            // add their first parameter. Buff parts with ID 1500037 add their first parameter,
            // while 1500059 adds parameters 4 through 9, six IDs. The list can contain InvalidID
            // or repeats; GetAddMonsters passes them on, and the effect and auto skill methods
            // skip InvalidID. An InvalidID input returns an empty array.
            List<uint> monsterIDList = new List<uint> ();
            
            if (monsterID != GameDefines.InvalidID) {
                Table.MonsterSkillTable.SkillPartsInfo[] skillPartsInfo = Monster.GetSkillPartsInfos (monsterID);

                foreach (Table.MonsterSkillTable.SkillPartsInfo skillParts in skillPartsInfo) {
                    
                    switch (skillParts._monsterSkillPartsID.value) {
                    case 1100004:
                        monsterIDList.Add ((uint)skillParts._parameters [0].value);
                        break;
                    case 1100015:
                    case 1100022:
                        monsterIDList.Add ((uint)skillParts._parameters [0].value);
                        break;
                    default:
                        break;
                    }
                }
                
                Table.MonsterAutoSkillTable.BuffPartsInfo[] buffPartsInfo = Monster.GetBuffPartsInfos (monsterID);
                
                foreach (Table.MonsterAutoSkillTable.BuffPartsInfo buffParts in buffPartsInfo) {
                    
                    switch (buffParts._monsterBuffPartsID.value) {
                    case 1500037: // 出現
                        monsterIDList.Add ((uint)buffParts._parameters [0].value);
                        break;
                    case 1500059: // アリスジン用（1ターン毎に配下ジンを召喚する能力）
                        // Indexes 4 to 9 are read, so a 1500059 part needs at least ten
                        // parameters.
                        for (int i = 4; i < 10; i++) {
                            monsterIDList.Add ((uint)buffParts._parameters [i].value);
                        }
                        break;
                    }
                }
            }
            
            return monsterIDList.ToArray ();
        }
        
        /// <summary>
        /// テクスチャ読み込み完了時コールバック
        /// </summary>
        /// <param name="atlas">アトラス</param>
        /// <param name="tableID">テーブルID</param>
        private static void LoadTextureEndCallback (UIAtlas atlas, uint tableID)
        {
            // Each finished load lowers the counter. When it reaches 0, the stored callback runs
            // once and is then cleared, so a later completion cannot invoke it again. Example:
            // with a count of 2, the first completion leaves 1 and nothing happens; the second
            // reaches 0 and fires the callback.
            _loadingIconTextureCount--;
            
            if (_loadingIconTextureCount == 0) {
                // 全てのテクスチャが読み込まれたのでコールバックを通知
                if (_loadedIconTextureCallback != null) {
                    _loadedIconTextureCallback ();
                }
                _loadedIconTextureCallback = null;
            }
        }

        /// <summary>
        /// ノーマルモンスターかどうかを取得
        /// </summary>
        /// <param name="monster">ゲーム通信モンスター型</param>
        /// <param name="floorID">フロアID.</param>
        /// <returns><c>true</c> if this instance is normal monster the specified monster; otherwise, <c>false</c>.</returns>
        private static bool IsNormalMonster (ResponseUserDungeonHierarchyMonster monster, uint floorID)
        {
            // 強敵モンスターのデータ数を確認
            int reaMonsterNum = Table.FloorTable.GetAppearReaMonsterInfoNum (floorID);
            
            // Scans every rea monster entry listed for the floor ID and returns false at the first
            // one with the same monster ID. With no entries or no match, the monster counts as
            // normal. Example: if the floor lists monster 7, a monster with ID 7 returns false.
            for (int i = 0; i < reaMonsterNum; i++) {
                Table.FloorTable.AppearReaMonsterInfo appearReaMonsterInfo = Table.FloorTable.GetAppearReaMonsterInfo (floorID, i);
                
                // モンスターが強敵だった場合
                if (appearReaMonsterInfo._monsterID.value == monster._monsterID.value) {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// モンスターの配置
        /// </summary>
        /// <param name="monsterData">モンスター配置情報</param>
        /// <param name="col">列 0:列</param>
        /// <param name="row">行 0:行</param>
        /// <param name="boss">ボスフラグ</param>
        private static Monster LocateMonster (ResponseUserDungeonHierarchyMonster monsterData, int col, int row, bool boss)
        {
            // Locates a monster at (col, row), hides it and returns it, though every caller here
            // ignores the return value. The mimicry flag is true when the monster table gives any
            // type other than None. That flag goes to SetMonster, summoned is always false, and
            // the last argument is the flag's negation.
            DungeonCore core = DungeonCore.Instance;
         
            Monster monster = core.monsterManager.Locate (col, row);
            bool mimicry = Table.MonsterTable.GetMonsterMimicryType (monsterData._monsterID.value) != MinoType.MonsterMimicryType.None;
            monster.SetMonster (monsterData._monsterID.value, monsterData._level.value, boss, monsterData._dropRewardID.value, monsterData._dropIngredientID.value, monsterData._specialIngredientFlag, mimicry, false, !mimicry);
            monster.SetVisible (false);

            return monster;
        }
        #endregion
    }
}
