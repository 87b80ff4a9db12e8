/*
 * A scene root that makes sure the shared root menu gets loaded and registered. In Start, if no
 * root menu object exists yet, it starts the additive load and tells the Evlalin scene manager the
 * menu is loaded. Update then searches each frame for the "RootMenuAdditive" object and hands it
 * to RootMenu.SetupRootMenu once.
 */
using UnityEngine;

namespace Game
{
public class RootMenuSceneRoot : SceneRoot {
        // Rootオブジェクトの名前
        private const string nameRootMenuObj = "RootMenuAdditive";

        // Rootのロードを行ったかどうかのフラグ
        private bool _isRootMenuLoad;

        // Rootの初期化が完了したかどうかのフラグ
        private bool _isRootMenuInitialize;

		/**
		 * @brief   初期化
		 */
        override protected void Awake() {

            base.Awake();
        }

		/**
		 * @brief   開始
		 */
        override protected void Start() {

            base.Start();

            // フラグを初期化
            _isRootMenuLoad = false;
            _isRootMenuInitialize = false;

            // RootMenuクラスにシーンを読み込んで初期化
            if (Game.RootMenu.GetInstance().IsExist() == false) {

                // load
                RootMenu.GetInstance().LoadRootMenu();

                // フラグを更新
                _isRootMenuLoad = true;
                Evlalin.SceneManager.GetInstance().SetRootMenuLoaded(true);
            }
        }

		/**
		 * @brief   毎フレームアップデート関数
		 */
        override protected void Update() {

            base.Update();

            // Polls only in the instance that started the load, and stops after the first
            // successful hand-off. If the object never appears, GameObject.Find keeps running
            // every frame.
            if(_isRootMenuLoad && _isRootMenuInitialize == false) {

                // 指定オブジェクトを検索
                GameObject obj = GameObject.Find(nameRootMenuObj);

                // 見つかったら初期化
                if(obj != null) {

                    // セットアップ
                    RootMenu.GetInstance().SetupRootMenu(obj);

                    // RootMenu初期化成功フラグ
                    _isRootMenuInitialize = true;
                }
            }
        }

        override protected void OnLevelWasLoaded() {
            base.OnLevelWasLoaded();
        }
    }
} // Game
