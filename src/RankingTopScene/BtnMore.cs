/*
 * Switches a "more" button between its normal look and a loading look. PlayLoading hides the
 * button, shows the loading object, plays List_Loading and starts a tween bundle on this object,
 * and EndLoading reverses the visibility and stops the tween. Both need Start to have run first,
 * since the tween is created there.
 */
using UnityEngine;

namespace RankingTopScene
{
    public class BtnMore : MonoBehaviour
    {
        [SerializeField]
        private GameObject _goLoading;
        [SerializeField]
        private GameObject _goButton;
        [SerializeField]
        private Animator _animator;

        private Evlalin.BundleTween _tween;

        // Use this for initialization
        void Start()
        {
            _tween = new Evlalin.BundleTween(gameObject);
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void PlayLoading()
        {
            _goLoading.SetActive(true);
            _goButton.SetActive(false);
            _animator.Play("List_Loading");
            _tween.Play();
        }

        public void EndLoading()
        {
            _goLoading.SetActive(false);
            _goButton.SetActive(true);
            _tween.Stop(0.0f);
        }
    }
}
