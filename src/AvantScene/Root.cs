/*
 * Shows an intro scene. On start it registers a local notification through the game plugin. Each
 * frame it waits until the incoming fade and both animators have finished, then starts a single
 * white fade into SolcheSelectScene.
 */
using UnityEngine;

namespace AvantScene
{
    public class Root : Game.SceneRoot
    {
        public Animator _animator1;
        public Animator _animator2;

        /// <summary>
        /// Set once the change begins, so later frames never request the scene change again.
        /// </summary>
        bool _isChangeScene;

        protected void Start()
        {
            base.Start();
            Game.Utility.Plugin.SetLocalNotification(MinoType.LocalNotificationType.UnFixedSolche);
        }
        
        protected void Update()
        {
            base.Update();

            // シーンの遷移が始まっていたらreturn
            if (_isChangeScene) { return; }
            // The change is refused while the fade into this scene still runs, so it waits for that.
            if (Evlalin.SceneManager.GetInstance().IsSceneChangeFade()) { return; }
            
            // アニメーションの再生が終わっていなかったらreturn
            if(Evlalin.Utility.AnimatorIsPlaying(_animator1, 1f) 
            || Evlalin.Utility.AnimatorIsPlaying(_animator2, 1f))
            { return; }

            // シーンの遷移を開始する
            _isChangeScene = true;
            Evlalin.SceneManager.GetInstance().SetNextFadeColor(Color.white);
            Evlalin.SceneManager.GetInstance().ChangeScene("SolcheSelectScene", true, true);
        }
    }
}
