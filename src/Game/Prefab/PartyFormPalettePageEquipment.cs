using Game.Utility;


namespace Game.Prefab
{
	public class PartyFormPalettePageEquipment : PartyFormPalettePageBase
	{
		// １ページ当たりの情報数
		const int WIDTH_ITEM_NUM = 5;
		const int HEIGHT_ITEM_NUM = 3;
		/// <summary>
		/// 5 columns times 3 rows gives 15; this must match the chara page size used for page
		/// counting.
		/// </summary>
		public const int ITEM_NUM = WIDTH_ITEM_NUM * HEIGHT_ITEM_NUM;

		// Use this for initialization
		protected override void Awake()
		{
			base.Awake();
			Evlalin.Debug.Assert(_grid != null);
		}
		// Use this for initialization
		protected override void Start()
		{
			base.Start();
		}
	}
}
