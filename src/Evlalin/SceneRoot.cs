/*
 * When its level finishes loading, this scene component passes its loading-display flag to the
 * scene manager and, if enabled, starts the automatic fade-in.
 */
namespace Evlalin
{
    public class SceneRoot : UnityEngine.MonoBehaviour
    {
        public bool SceneInFadeAutomatic = true;
        public bool ShowLoading = true;

        public SceneRoot()
        {
        }

        protected virtual void OnLevelWasLoaded()
        {
            SceneManager.GetInstance().SetShowLoading(this.ShowLoading);
            if (this.SceneInFadeAutomatic)
                SceneManager.GetInstance().SetSceneFadeInStart();
        }
    }
}
