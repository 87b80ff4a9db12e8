/*
 * One-shot effect that plays a tween on a target object and then hides itself. Awake records the
 * original parent before Start moves the object under the drag-drop root, or the scene root when
 * there is none. This lets Play still place the effect at the original parent's position. Update
 * hides the effect as soon as the tween stops.
 */
using UnityEngine;
using Evlalin;
using Debug = Evlalin.Debug;

namespace Game.Prefab
{
  public class PartySetEffect : MonoBehaviour
  {
    [SerializeField]
    private GameObject _targetObject;

    private BundleTween _tweem;
    private Transform   _masterParent;

    void Awake()
    {
      Debug.Assert(_targetObject != null);
      _tweem = new BundleTween(_targetObject);

      _masterParent = transform.parent;
    }

    // Use this for initialization
    void Start()
    {
      if (UIDragDropRoot.root != null)
      {
        transform.SetParent(UIDragDropRoot.root, false);
      }
      else
      {
        transform.SetParent(transform.root, false);
      }

      // 初期非表示
      gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
      if (_tweem.IsPlaying())
      {
        return;
      }

      // Update only runs while the object is active, so once hidden nothing happens until Play
      // activates it again.
      gameObject.SetActive(false);
    }

    //再生
    public void Play()
    {
      gameObject.SetActive(true);
      transform.position = _masterParent.transform.position;

      _tweem.Play();
    }
  }
}
