/*
 * Builds the staff credit list at Start from a CSV text asset. Each row becomes a cloned heading,
 * position, name block or logo prefab under a placement root, and the root's UITable is then
 * repositioned. Consecutive name rows are gathered into one block joined by newlines. That block
 * is emitted as a single clone when a categorised row or the end of the data follows.
 */
using UnityEngine;
using Evlalin;
using GameNetworkRequestSet = Game.GameNetworkRequestSet;
using GameNetworkHandler = Game.GameNetworkHandler;


namespace Game.Prefab
{
	/// <summary>
	/// スタッフクレジット
	/// </summary>
	public class WindowMenuStaffCredit : Window
	{
		public enum ButtonKind
		{
			Close,
			None = -1,
		}
		
		[SerializeField] GameObject	_prefabHeadLine				= null;
		[SerializeField] GameObject	_prefabSubHeadLine			= null;
		[SerializeField] GameObject	_prefabName					= null;
		[SerializeField] GameObject	_prefabPosition				= null;
		[SerializeField] GameObject	_prefabLogoZendaro				= null;
		[SerializeField] GameObject	_prefabLogosAs				= null;
		[SerializeField] GameObject	_prefabLogoDaltalor				= null;
		[SerializeField] GameObject	_prefabLogoGame				= null;
		[SerializeField] GameObject	_prefabLogoBrivovik			= null;
		[SerializeField] GameObject	_prefabLogoRenbevel			= null;
		[SerializeField] GameObject	_goPlacementRoot			= null;

		[SerializeField] TextAsset	_textCsv					= null;

		


		protected override void Start()
		{
			base.Start();
			
			SetStaffCredit();
			
			// Runs after every clone has been created, so the table arranges the full list.
			UITable table = _goPlacementRoot.GetComponent<UITable>();
			table.Reposition();
		}


		protected override void Update()
		{
			base.Update();
		}
		
		protected override void OnOpen()
		{
		}
		
		protected override void OnClose()
		{
		}
		
		public void OnClickButton( string buttonName )
		{
			ButtonKind index = ButtonKind.None;
			switch( buttonName ){
				case "Sprite_Btn_Back":
					index = ButtonKind.Close;
					break;
			}
			// Any name other than the back sprite gives None, that is -1.
			_manager.CloseWindow( (int)index );
		}
		
		protected override void OnAndroidBackKey()
		{
			OnClickButton( "Sprite_Btn_Back" );
		}
		
		
		/// <summary>
		/// 親指定で子供を生成.
		/// </summary>
		/// <returns>出来上がった子供</returns>
		/// <param name="parent">親</param>
		/// <param name="go">複製するゲームオブジェクト</param>
		GameObject CloneObjectChild( GameObject parent, GameObject go )
		{
			// Copies the prefab's local position and scale after re-parenting. The parent's layer
			// is then applied to the whole clone so it matches the parent.
			GameObject newGO = UnityEngine.Object.Instantiate( go ) as GameObject;
			newGO.transform.parent = parent.transform;
			newGO.transform.localPosition = go.transform.localPosition;
			newGO.transform.localScale = go.transform.localScale;
			
			Evlalin.Utility.SetLayerChildrenAll( newGO, parent.layer );
			
			return newGO;
		}
		
		
		/// <summary>
		/// 名前のプレファブの生成.
		/// </summary>
		/// <param name="names">名前(強制改行文字を付与)</param>
		void CloneNames( GameObject prefab, string names )
		{
			GameObject go = CloneObjectChild( _goPlacementRoot, prefab );
			
			StaffCreditName nameCorp = go.GetComponent<StaffCreditName>();
			nameCorp.Set( names );
		}
		
		/// <summary>
		/// ロゴのプレファブの生成.
		/// </summary>
		void CloneLogo( GameObject prefab )
		{
			CloneObjectChild( _goPlacementRoot, prefab );
		}
		
		
		/// <summary>
		/// CSVのスタッフクレジットを読み込んで出力.
		/// </summary>
		void SetStaffCredit()
		{
			// Column 0 of each row is read as the category and column 1 as the text.
			string[][] csv = CSV.ReadCSV( _textCsv );
			
			string names = null;
			for( int i=0; i<csv.Length; i++ ){
				
				// もし 名前を積み上げていて 現在の列が名前以外のカテゴリの場合は ひとまず 名前を出力
				// 名前「発行者」のあとは「役職」を次の列に記載すること前提で書いている
				if( csv[i][0] != string.Empty && names != null ) {
					// A non-empty category flushes pending names first. Example: two name rows A
					// and B followed by a position row give one block "A\nB\n" before the
					// position.
					CloneNames( _prefabName, names );
					names = null;
				}
				
				switch( csv[i][0] ) {
				case "役職":
					// 役職は1行で記入できる想定
					CloneNames( _prefabPosition, csv[i][1] );
					break;
				case "区切り":
					CloneNames( _prefabHeadLine, csv[i][1] );
					break;
				case "中見出し":
					CloneNames( _prefabSubHeadLine, csv[i][1] );
					break;
				case "ロゴidz":
					CloneLogo( _prefabLogoZendaro );
					break;
				case "ロゴsAs":
					CloneLogo( _prefabLogosAs );
					break;
				case "ロゴSQEX":
					CloneLogo( _prefabLogoDaltalor );
					break;
				case "ロゴGame":
					CloneLogo( _prefabLogoGame );
					break;
				case "ロゴBrivovik":
					CloneLogo( _prefabLogoBrivovik );
					break;
				case "ロゴRenbevel":
					CloneLogo( _prefabLogoRenbevel );
					break;
				// Rows with an empty or unlisted category land here and append column 1. An
				// unlisted non-empty category has already flushed, so it starts a new block.
				// Appending to null starts the string.
				default:
					// 名前が来たら列を積み上げていく
					names += csv[i][1] + "\n";
					break;
				}
			}
			
			// もし名前が積まれていたら出力
			if( names != null ) {
				// Emits any names still pending after the last row.
				CloneNames( _prefabName, names );
				names = null;
			}
		}
	}
}
