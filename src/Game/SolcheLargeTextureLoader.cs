/*
 * Maps a solche type number to the resource path of its large atlas for the TextureLoader base
 * class. Meat, Fish and Vegeta each get their own path.
 */
using UnityEngine;
using MinoType;


namespace Game {
    /**
	 * @class  SolcheLargeTextureLoader
	 * @brief  ソルチェ画像で使われるソルチェテクスチャをロードするクラス
	 */  
    public class SolcheLargeTextureLoader : TextureLoader<SolcheLargeTextureLoader> {
       

        /**
		  * @brief   ソルチェ画像で使われるソルチェテクスチャのファイルパスを取得する
		  * @param   solcheType  読み込みたいソルチェ画像のタイプ
		  * @return  ソルチェ画像で使われるソルチェテクスチャのファイルパス
		  */
        override protected string GetFilePath(uint solcheType) {
            // Any value not matched in the switch falls through and returns this empty string.
            string filePath = string.Empty;
            switch(solcheType) {
            case (uint)SolcheType.Meat:     filePath = "Atlas/Solche_L/Solche_L_Meat_Atlas";    break;
            case (uint)SolcheType.Fish:     filePath = "Atlas/Solche_L/Solche_L_Fish_Atlas";    break;
            case (uint)SolcheType.Vegeta:filePath = "Atlas/Solche_L/Solche_L_Vegetable_Atlas"; break;
            }


            return filePath;
        }
    }
}
