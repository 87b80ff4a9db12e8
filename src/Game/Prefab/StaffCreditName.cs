/*
 * Credit list entry whose Set writes a name into its label; Start and Update do nothing.
 */
using UnityEngine;

namespace Game.Prefab
{
  public class StaffCreditName : MonoBehaviour
  {
    [SerializeField]
    private UILabel _labelName;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Set(string name)
    {
      _labelName.text = name;
    }
  }
}
