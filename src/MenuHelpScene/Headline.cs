/*
 * Sets a help-list heading label to the program text for the category that a help ID belongs to in
 * the help table.
 */
using UnityEngine;

namespace MenuHelpScene
{
	// 見出し
	public class Headline : MonoBehaviour 
	{
		[SerializeField] private UILabel _text = null;
		[SerializeField] private Evlalin.ProgramText _programText = null;

		// 表示テキストID
		private readonly uint[] programTextIDs = new uint[(int)MinoType.HelpCategory.Max]
		{
			0,1,2,3,4,
		};
		
		// 見出し名前設定
		public void Set( uint helpID )
		{
			MinoType.HelpCategory helpCategory  = Table.HelpTable.GetNoValue( helpID );

			// The category indexes programTextIDs, whose five initializers fix HelpCategory.Max at
			// 5.
			_text.text = _programText.GetText( programTextIDs[(int)helpCategory] );
		}
	}
}
