using UnityEngine;

/// <summary>
/// プロローグ用のタイプライター表示。早送りの速さと、タップでの一括表示を持つ TypewriterEffect
/// </summary>
public class TypewriterEffectCustom : TypewriterEffect
{
	/// <summary>
	/// 早送り時の1秒あたりの文字数
	/// </summary>
	public int fastCharsPerSecond = 60;

	// 通常時の1秒あたりの文字数
	private int _normalCharsPerSecond;

	void Awake()
	{
		_normalCharsPerSecond = charsPerSecond;
	}

	/// <summary>
	/// 早送りの切り替え
	/// </summary>
	public void UseFastSpeed(bool useFastSpeed)
	{
		charsPerSecond = useFastSpeed ? fastCharsPerSecond : _normalCharsPerSecond;
	}

	/// <summary>
	/// 一括表示。true なら表示中の文章を最後まで出す
	/// </summary>
	public void SetUseBlockSkip(bool useBlockSkip)
	{
		if (useBlockSkip)
		{
			Finish();
		}
	}
}
