/*
 * Shows a food icon through a UISprite. SetSprite takes the atlas from the icon texture loader,
 * names the sprite as the food ID string plus "icon", and sets a child grade badge. The loader
 * also receives SetTexture as a callback that reassigns the atlas when it supplies one, and
 * _isDelay picks the delayed loader call.
 */
using UnityEngine;
using Table;

namespace Game.Utility
{
    public class SpriteFood : MonoBehaviour
    {
        [SerializeField]
        private UISprite _sprite;

        /// <summary>
        /// Must be set before SetSprite runs, since it is read only while the atlas is fetched.
        /// </summary>
        public bool _isDelay = false;

        /// <summary>
        /// 画像設定.
        /// </summary>
        /// <param name="foodID">Food Identifier.</param>
        public void SetSprite(uint foodID)
        {
            // Atlas 情報を取得する.
            _sprite.atlas = GetAtlas(foodID);

            // Sprite 名を指定する.
            _sprite.spriteName = GetSpriteName(foodID);

            // 料理グレード取得.
            MinoType.FoodGrade foodGrade = FoodTable.GetFoodGrade(foodID);

            // Quality 色設定.
            UISprite[] sprites = _sprite.GetComponentsInChildren<UISprite>(true);
            // The search includes inactive children, and only children named Sprite_Event_Icon are
            // changed: they are shown for Quality2 to Quality5 and hidden for any other grade.
            foreach (UISprite childSprite in sprites)
            {
                if (childSprite.gameObject.name == "Sprite_Event_Icon")
                {
                    childSprite.gameObject.SetActive(true);

                    switch (foodGrade)
                    {
                        case MinoType.FoodGrade.Quality2:
                            childSprite.spriteName = "Quality2";
                            break;
                        case MinoType.FoodGrade.Quality3:
                            childSprite.spriteName = "Quality3";
                            break;
                        case MinoType.FoodGrade.Quality4:
                            childSprite.spriteName = "Quality4";
                            break;
                        case MinoType.FoodGrade.Quality5:
                            childSprite.spriteName = "Quality5";
                            break;
                        default:
                            childSprite.gameObject.SetActive(false);
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// 画像の表示状態を設定.
        /// </summary>
        /// <param name="set">true.</param>
        public void SetActive(bool set)
        {
            // 表示状態を設定する.
            _sprite.gameObject.SetActive(set);
        }

        private UIAtlas GetAtlas( uint foodID )
        {
            if (_isDelay)
            {
                return TextureLoader<IconTextureLoader>.GetTextureDelay( foodID, SetTexture, true );
            }
            
            return TextureLoader<IconTextureLoader>.GetTexture( foodID, SetTexture, true );
        }

        private void SetTexture( UIAtlas atlas, uint tableID )
        {
            _sprite.atlas = atlas;
        }

        protected string GetSpriteName( uint foodID )
        {
            // For example, the string form from ConvertID followed by "icon" gives the sprite name
            // looked up in the atlas.
            return ConvertID.ToString( foodID ) + "icon";
        }
    }
}
