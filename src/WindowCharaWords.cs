using UnityEngine;
using Table;
using Evlalin;
using Game.Utility;

/// <summary>
/// キャラセリフウインドウ
/// </summary>
public class WindowCharaWords : Evlalin.Window
{
	public enum TypeSerif
	{
		Skill,
		Cooking,
		Gacha,
		
		Max
	}

	[SerializeField]
	private UILabel			_labelSerif;

	private uint _charaID = Game.Defines.InvalidID;
	private CharaVoice.VoiceType _voiceType = CharaVoice.VoiceType.Skill;
	[System.NonSerialized] private uint[] _tableVoiceCharacterID;					// 反映するためのキャラID
	[System.NonSerialized] private CharaVoice.VoiceType[] _tableVoiceType;			// 反映するためのIDボイスタイプ

	/// <summary>
	/// 決定ボタンを押した際に受け取るレスポンス
	/// </summary>
	public void ResponsePushButtonSkillCallback()
	{
		_manager.CloseWindow(0);

		// ボイスを停止する
		if(CharaVoice.IsPlay(_charaID, _voiceType))
		{
			// 停止し、BGMを反映する
			CharaVoice.Stop(_charaID, _voiceType);
			// The music volume is matched to the passed character IDs and voice types after the voice
			// stops.
			CharaVoice.ChangeBGMVolume(_tableVoiceCharacterID, _tableVoiceType);
		}
	}

	/// <summary>
	/// 各ウインドウ情報を設定する
	/// </summary>
	public void SetInfo(uint charaID, TypeSerif type, uint[] tableCharaVoiceID = null, CharaVoice.VoiceType[] tableVoiceType = null)
	{
		// 各パターンが存在するか調べる
		bool isExistVoiceSkill  = Table.CharaTable.IsExistVoiceSkill(charaID);
		bool isExistVoiceCooking = Table.CharaTable.IsExistVoiceCook(charaID);
		bool isExistVoiceGacha  = Table.CharaTable.IsExistVoiceGacha(charaID);

		// ボイスID同期
		_tableVoiceCharacterID = tableCharaVoiceID;
		_charaID = charaID;

		switch(type)
		{
		case TypeSerif.Skill:
			// スキル時にセリフを設定する
			_labelSerif.text	= Table.CharaTable.GetWordSkill(charaID);

			// スキルセリフを再生する
			if(isExistVoiceSkill)
			{
				CharaVoice.Play(charaID, CharaVoice.VoiceType.Skill);
			}
			_voiceType = CharaVoice.VoiceType.Skill;
			break;
		case TypeSerif.Cooking:
			// 料理時にセリフを設定する
			_labelSerif.text	= Table.CharaTable.GetWordCook(charaID);

			// 料理セリフを再生する
			if(isExistVoiceCooking)
			{
				CharaVoice.Play(charaID, CharaVoice.VoiceType.Cook);
			}
			_voiceType = CharaVoice.VoiceType.Cook;
			break;
		case TypeSerif.Gacha:
			// ガチャ時にセリフを設定する
			_labelSerif.text	= Table.CharaTable.GetWordGacha(charaID);

			// ガチャセリフを再生する
			if(isExistVoiceGacha)
			{
				CharaVoice.Play(charaID, CharaVoice.VoiceType.Gacha);
			}
			_voiceType = CharaVoice.VoiceType.Gacha;
			break;
		default:
			Evlalin.Debug.Assert(false, "Not Found Type");
			break;
		}

		// The passed voice types are kept, paired with the character IDs for volume handling.
		_tableVoiceType = tableVoiceType;
	}

	/// <summary>
	/// ウインドウのStart関数
	/// </summary>
	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// ウインドウのUpdate関数
	/// </summary>
	protected override void Update()
	{
		base.Update();
		
		// ウインドウ操作中は音量下げ状態を維持する
		if((_tableVoiceCharacterID != null) && (_tableVoiceType != null))
		{
			// Called every frame while open so the music stays lowered while the line plays.
			CharaVoice.ChangeBGMVolume(_tableVoiceCharacterID, _tableVoiceType);
		}
	}
}
