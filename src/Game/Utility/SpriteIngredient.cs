/*
 * Points a serialized UI sprite at an ingredient's icon. The atlas comes from the icon texture
 * loader, which is also handed SetTexture as a callback that replaces the atlas when it is
 * invoked. The sprite name is the converted ID string followed by "icon".
 */
using UnityEngine;

namespace Game.Utility
{
    public class SpriteIngredient : MonoBehaviour
    {
        [SerializeField]
        private UISprite _sprite;

        public void SetSprite(uint ingredientID)
        {
            _sprite.atlas = GetAtlas(ingredientID);
            _sprite.spriteName = GetSpriteName(ingredientID);
        }

        UIAtlas GetAtlas(uint ingredientID)
        {
            return TextureLoader<IconTextureLoader>.GetTexture(ingredientID, this.SetTexture, true);
        }

        void SetTexture(UIAtlas atlas, uint tableID)
        {
            _sprite.atlas = atlas;
        }

        protected string GetSpriteName(uint ingredientID)
        {
            return Table.ConvertID.ToString(ingredientID) + "icon";
        }
    }
}
