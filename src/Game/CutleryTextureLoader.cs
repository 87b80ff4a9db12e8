namespace Game
{
	public class CutleryTextureLoader : TextureLoader<CutleryTextureLoader>
	{
		public CutleryTextureLoader()
			: base()
		{
		}

		/// <summary>
		/// Every cutlery ID shares one atlas, so tableID is ignored.
		/// </summary>
		protected override string GetFilePath(uint tableID)
		{
			return "Atlas/Cutlery/CutleryAllAtlas";
		}
	}
}
