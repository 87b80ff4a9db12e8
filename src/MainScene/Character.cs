/*
 * Fills one party slot in the main scene: SetCharaData picks the filled or empty view, loads the
 * character's bust-up art, applies rarity-based frame, background and stars, and shows the level,
 * while OnClick reports the slot index to the root object. The object hides itself on Start and
 * reappears once SetCharaData accepts an index.
 */
using UnityEngine;
using MinoType;

namespace MainScene
{
	public class Character : MonoBehaviour
	{
		public GameObject _gameObjectRoot;

		public GameObject _gameObjectChara;
		public GameObject _gameObjectNonChara;
		public Game.Prefab.CharaRarityStar _charaRarityStar;
		public UISprite _spriteBG;
		public UISprite _spriteFrame;
		public UISprite _spriteChara;
		public UILabel _labelLevel;
		public Evlalin.ProgramText _programText;

		private uint _index;

		// レアリティごとにフレームを変える
		private string[] frameSpriteNameTable = new string[(int)CharaRarity.Max]{
			"Chara_Frame_Black",
			"Chara_Frame_Black",

			"Chara_Frame_Copper",
			"Chara_Frame_Silver",
			"Chara_Frame_Gold",

			"Chara_Frame_Rainbow",
		};

		/// <summary>
		/// Both sprite tables hold CharaRarity.Max entries and are indexed by the rarity cast to
		/// int, so their order must follow the enum's order.
		/// </summary>
		private string[] BGSpriteNameTable = new string[(int)CharaRarity.Max]{
			"Chara_BG_Black",
			"Chara_BG_Black",

			"Chara_BG_Copper",
			"Chara_BG_Silver",
			"Chara_BG_Gold",

			"Chara_BG_Rainbow",
		};

		void Awake()
		{
		}

		// Use this for initialization
		void Start()
		{
			gameObject.SetActive(false);
		}
		
		// Update is called once per frame
		void Update()
		{
			
		}
		
		public void SetCharaData(uint index, Game.Character character)
		{
			// Indexes up to and including PartyMyCharaNum pass; larger ones are logged and leave
			// the slot untouched.
			if(index > Game.Defines.PartyMyCharaNum){
				Evlalin.Debug.LogFormat("<color=red>MainScene.Root.OnClickCharacter()不正な番号を検知しました。-> {0}</color>", index);
				return;
			}

			gameObject.SetActive(true);

			if(character.charaID != Game.Defines.InvalidID){
				_gameObjectChara.SetActive(true);
				_gameObjectNonChara.SetActive(false);

				uint graphicID = Table.CharaTable.GetCharaGraphicID(character.charaID);

				// バストアップ取得
				UIAtlas textureAtlas = Game.TextureLoader<Game.BustUpTextureLoader>.GetTexture(graphicID, SetPicture);
				if(textureAtlas != null){
					SetPicture(textureAtlas, graphicID);
				}

				MinoType.CharaRarity rarity = Table.CharaTable.GetCharaRarity(character.charaID);
				_spriteFrame.spriteName = frameSpriteNameTable[(int)rarity];
				_spriteBG.spriteName = BGSpriteNameTable[(int)rarity];
				_charaRarityStar.SetRarity(rarity, Game.Prefab.CharaRarityStar.Pivot.Center);

				_labelLevel.text = string.Format(_programText.GetText(1), character.level);

				// 最大レベルの時だけ色を変える
				if(character.level >= Table.CharaTable.GetMaxLevel(character.charaID))
				{
					// 色設定
					_labelLevel.gradientTop = new Color32(3, 63, 0, 255);
					_labelLevel.gradientBottom = new Color32(26, 154, 0, 255);
					_labelLevel.effectColor = new Color32(229, 232, 152, 255);
				}
			}
			else{
				_gameObjectChara.SetActive(false);
				_gameObjectNonChara.SetActive(true);
			}

			_index = index;
		}

		public void StartIn()
		{
			UITweener[] tweens = GetComponentsInChildren<UITweener>();
			foreach(UITweener tween in tweens){
				tween.PlayForward();
			}
		}

		private void SetPicture(UIAtlas atlas, uint charaID)
		{
			// Receives the graphic ID, despite the parameter name, and selects the sprite named by
			// its converted form plus bustup.
			string text = Table.ConvertID.ToString(charaID);
			_spriteChara.GetComponent<UISprite>().atlas = atlas;
			_spriteChara.GetComponent<UISprite>().spriteName = text + "bustup";
		}

		public void OnClick()
		{
			// DontRequireReceiver means no error is raised if the root has no OnClickCharacter
			// handler.
			_gameObjectRoot.SendMessage("OnClickCharacter", _index, SendMessageOptions.DontRequireReceiver);
		}
	}
}
