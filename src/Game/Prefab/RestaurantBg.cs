/*
 * Restaurant background that picks its sprites from the player's current restaurant rank when it
 * starts. Start looks up two IDs for that rank in the rank table, one for the background and one
 * for the fence. For each, it finds an already loaded asset bundle named after the ID's atlas path
 * and takes the UIAtlas from its prefab; if the bundle is not loaded, the sprite gets a null
 * atlas. After that the Animator drives the background, and PlayAnimation and IsPlay serve callers
 * that start or wait on animations.
 */
using UnityEngine;
using System;
using Backup;
using Table;
using Evlalin;

namespace Game.Prefab
{
  public class RestaurantBg : MonoBehaviour
  {
    [SerializeField]
    private UISprite _spriteBg;

    [SerializeField]
    private UISprite _spriteBgFence;

    [SerializeField]
    private Animator _animator;


    //開始
    void Start()
    {
      // 文字列の表用
      const int kRankPos   = 0;
      // Position 0 of the rank entry is the background ID and position 1 the fence ID.
      const int kFencePos  = 1;

      var restaurantInfo   = BackupData.restaurantInfo;
      int restRank         = restaurantInfo.GetRank();
      uint bgId            = RestaurantRankTable.GetRestaurantBGID(restRank, kRankPos);
      uint bgIdFence       = RestaurantRankTable.GetRestaurantBGID(restRank, kFencePos);
      string bgIdString    = ConvertID.ToString(bgId);
      string bgIdFenceString = ConvertID.ToString(bgIdFence);

      string path          = "Assets/Resources/Atlas/RestaurantBg/";
      string fullPath      = path + bgIdString + "Atlas";
      string fullPathFence = path + bgIdFenceString + "Atlas";

      string url;
      // Bundles are looked up by the lowercased path, while the asset inside is loaded by the
      // original-case path plus .prefab.
      var bundle  = AssetBundleManager.GetLoadedAssetBundle(fullPath.ToLower(), out url);
      var atlas   = bundle != null ? bundle.LoadAsset<GameObject>(fullPath + ".prefab").GetComponent<UIAtlas>() : null;
      var bundle2 = AssetBundleManager.GetLoadedAssetBundle(fullPathFence.ToLower(), out url);
      var atlas2  = bundle2 != null ? bundle2.LoadAsset<GameObject>(fullPathFence + ".prefab").GetComponent<UIAtlas>() : null;

      _spriteBg.atlas      = atlas;
      // The sprite inside each atlas is named by the same ID string that names the atlas.
      _spriteBg.spriteName = bgIdString;

      _spriteBgFence.atlas      = atlas2;
      _spriteBgFence.spriteName = bgIdFenceString; 

      _animator.Play("RestaurantBg_Wait");
    }

    public void PlayAnimation(string animeName)
    {
      _animator.Play(animeName);
    }

    public bool IsPlay()
    {
      // Only layer 0 is checked; normalizedTime reaches 1 at the end of a state's first pass, so a
      // looping state also reports not playing after one cycle.
      return _animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f;
    }
  }
}
