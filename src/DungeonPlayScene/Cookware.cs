/*
 * Places a cookware item on a dungeon floor square. SetCookware records the ID, asks the icon
 * loader for the atlas, and picks a base frame by rarity. If the loader returns an atlas, the icon
 * is applied at once; SetTexture is also handed to the loader as its callback. _ready stays false
 * until the icon is set. A tap raises Taped with this instance, a long press opens a cookware info
 * balloon above the object, and releasing the press closes it.
 */
using UnityEngine;
using Game;
using Game.Prefab;

namespace DungeonPlayScene
{
	public class Cookware : FloorObject
	{
		/// <summary>
		/// Height in the object's local space at which the info balloon is placed above the
		/// cookware.
		/// </summary>
		private const float baloonOffset = 70;
		public UISprite _iconSprite;
		public UISprite _baseSprite;
		private uint _cookwareID;
		public delegate void TapEventHandler(Cookware cookware);

		public event TapEventHandler Taped;
		
		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();
		}

		public void SetCookware(uint cookwareID)
		{
			string[] backgroundSpriteName = { "CKWbase001", "CKWbase002", "CKWbase003" };
			
			_ready = false;
			_cookwareID = cookwareID;
			UIAtlas atlas = TextureLoader<IconTextureLoader>.GetTexture(_cookwareID, SetTexture);
			if (atlas != null)
			{
				SetTexture(atlas, _cookwareID);
			}
			// The rarity value indexes the three base frames, so it must be 0 to 2; any other
			// value throws IndexOutOfRangeException.
			_baseSprite.spriteName = backgroundSpriteName[(int)Table.CookwareTable.GetCookwareRarity(_cookwareID)];
		}
		
		public uint GetCookwareID()
		{
			return _cookwareID;
		}
		
		private void SetTexture(UIAtlas atlas, uint cookwareID)
		{
			_iconSprite.atlas = atlas;
			_iconSprite.spriteName = Table.ConvertID.ToString(cookwareID) + "icon";
			_ready = true;
		}
		
		protected override void OnTap()
		{
			base.OnTap();
			if (Taped != null)
			{
				Taped(this);
			}
		}

		protected override void OnLongPressStart()
		{
			DungeonCore mapCore = DungeonCore.Instance;
			base.OnLongPressStart();
			BalloonCookingware mapBalloonCookware = mapCore.ShowBalloon(Defines.BalloonType.CookwareInfo) as BalloonCookingware;
			mapBalloonCookware.SetParameter(_cookwareID);
			// TransformPoint lifts a point baloonOffset units up in local space, and subtracting
			// the root position makes it relative to the root before its x and y go to
			// SetPosition.
			Vector3 balloonPosition = transform.TransformPoint(0, baloonOffset, 0) - transform.root.position;
			mapBalloonCookware.SetPosition(balloonPosition.x, balloonPosition.y);
		}

		protected override void OnLongPressRelease()
		{
			DungeonCore mapCore = DungeonCore.Instance;
			base.OnLongPressRelease();
			mapCore.CloseBalloon(0);
		}
	}
}
