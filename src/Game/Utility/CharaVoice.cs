/*
 * Builds a sound label from a character ID and a voice category (gacha, skill, cooking) using the
 * character table, then loads, plays, stops or queries that label through SoundManager. An
 * instance keeps everything its Load call brings in, so that Unload can release the same set. The
 * static Load overloads load at once and return the list for the caller to unload. ChangeBGMVolume
 * lowers BGM, SE and ME while any listed voice plays, and restores them afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using Table;
using Evlalin;

namespace Game.Utility
{
	public class CharaVoice
	{
		public enum VoiceType
		{
			Gacha		= 0,
			Skill		= 1,
			Cook		= 2,
		};

		/// <summary>
		/// Collects every info loaded through the instance Load; Unload releases it and then
		/// empties it.
		/// </summary>
		private SoundLoadInfoList _soundLoadInfoList = new SoundLoadInfoList(); 

		public CharaVoice()
		{
		}

		/// <summary>
		/// A second call appends to what is already held rather than replacing it.
		/// </summary>
		public void Load(uint[] gachaCharaIDs, uint[] skillCharaIDs, uint[] cookCharaIDs)
		{
			//ガチャ
			_soundLoadInfoList.AddRange( Load(gachaCharaIDs, VoiceType.Gacha) );
			//スキル
			_soundLoadInfoList.AddRange( Load(skillCharaIDs, VoiceType.Skill) );
			//料理
			_soundLoadInfoList.AddRange( Load(cookCharaIDs, VoiceType.Cook) );
		}

		public void Unload()
		{
			if( _soundLoadInfoList != null )
			{
				SoundManager.UnLoadSoundData(_soundLoadInfoList);
				_soundLoadInfoList.Clear();
			}
		}

		/// <summary>
		/// Returns null without loading when the ID is invalid; otherwise at most one label is
		/// loaded.
		/// </summary>
		public static SoundLoadInfoList Load(uint charaID, VoiceType voiceType)
		{
			SoundLoadInfoList loadInfoList = GetSoundLoadInfoList(charaID, voiceType);
			if(loadInfoList == null)
				return null;

			SoundManager.LoadSoundData(loadInfoList);

			return loadInfoList;
		}
		
		/// <summary>
		/// Invalid IDs are skipped, and all labels found are loaded in one call, even when the list
		/// is empty.
		/// </summary>
		public static SoundLoadInfoList Load(uint[] charaIDs, VoiceType voiceType)
		{
			SoundLoadInfoList loadInfoList = new SoundLoadInfoList();

			foreach(uint charaID in charaIDs)
			{
				SoundLoadInfoList soundLoadInfo = GetSoundLoadInfoList(charaID, voiceType);
				if( soundLoadInfo == null )
					continue;

				loadInfoList.AddRange(soundLoadInfo);
			}

			SoundManager.LoadSoundData(loadInfoList);

			return loadInfoList;
		}

		/// <summary>
		/// Gives null for an invalid ID and an empty list when the table has no voice of that
		/// category.
		/// </summary>
		static SoundLoadInfoList GetSoundLoadInfoList(uint charaID, VoiceType voiceType)
		{
			SoundLoadInfoList soundLoadInfos = new SoundLoadInfoList();

			if(charaID == Defines.InvalidID)
				return null;

			string label = GetLabel(charaID, voiceType);
			if(label != null)
			{
				soundLoadInfos.Add( new SoundManager.LoadInfo(label, true) );
			}

			return soundLoadInfos;
		}

		public static bool IsLoading()
		{
			return SoundManager.IsLoadingPriorityHight();
		}
		
		public static void Play(uint charaID, VoiceType voiceType)
		{
			//音量が0なら再生しない
			if( SoundManager.GetCategoryVolumeForSetting(SoundType.VOICE) == 0f )
				return;

			string label = GetLabel(charaID, voiceType);

			if(label != null)
			{
				//再生中の場合は再生しない
				if( IsPlay(charaID, voiceType) )
					return;

				SoundManager.PlayVoice(label);
			}
		}
		
		public static bool IsPlay(uint charaID, VoiceType voiceType)
		{
			string label = GetLabel(charaID, voiceType);

			if(label != null)
			{
				return SoundManager.IsPlayingVoice(label);
			}
			
			return false;
		}
		
		public static void Stop(uint charaID, VoiceType voiceType)
		{
			string label = GetLabel(charaID, voiceType);
			
			if(label != null)
			{
				SoundManager.StopVoice(label);
			}
		}

		/// <summary>
		/// The label uses the voice ID the table maps charaID to, so several characters can share
		/// one label. For example, a skill voice becomes "VOICE_" + converted ID + "_SKILL". Null
		/// means there is no such voice.
		/// </summary>
		public static string GetLabel(uint charaID, VoiceType voiceType)
		{
			if( charaID != Defines.InvalidID )
			{
				switch(voiceType)
				{
				case VoiceType.Gacha:
					if( CharaTable.IsExistVoiceGacha(charaID) )
						return "VOICE_" + ConvertID.ToString(CharaTable.GetVoiceGachaCharaID(charaID)) + "_GACHA";
					break;
				case VoiceType.Skill:
					if( CharaTable.IsExistVoiceSkill(charaID) )
						return "VOICE_" + ConvertID.ToString(CharaTable.GetVoiceSkillCharaID(charaID)) + "_SKILL";
					break;
				case VoiceType.Cook:
					if( CharaTable.IsExistVoiceCook(charaID) )
						return "VOICE_" + ConvertID.ToString(CharaTable.GetVoiceCookCharaID(charaID)) + "_COOKING";
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Scanning stops at the first pair that is playing. Ducking starts only on a channel that
		/// is not mid-fade and still at level 1. Restoring to 1 starts only on a channel that is
		/// not mid-fade and below 1, so repeated calls never restart a fade.
		/// </summary>
		public static void ChangeBGMVolume(uint[] charaIDs, VoiceType[] voiceTypes)
		{
			bool isPlay = false;

			foreach(uint charaID in charaIDs)
			{
				if(charaID == Defines.InvalidID)
					continue;

				foreach(VoiceType voiceType in voiceTypes)
				{
					if( IsPlay(charaID, voiceType) )
					{
						isPlay = true;
						break;
					}
				}

				if(isPlay)
					break;
			}

			if(isPlay)
			{
				if( SoundManager.IsFadingBGMTemporarily() == false && SoundManager.GetFadingBGMTemporarily() == 1f)
				{
					SoundManager.FadeBGMTemporarily(Defines.CharacterVoiceDuckingVolume, 2);
				}
				if(SoundManager.IsFadingSETemporarily() == false && SoundManager.GetFadingSETemporarily() == 1f)
				{
					SoundManager.FadeSETemporarily(Defines.CharacterVoiceDuckingSEVolume, 2);
				}
				if(SoundManager.IsFadingMETemporarily() == false && SoundManager.GetFadingMETemporarily() == 1f)
				{
					SoundManager.FadeMETemporarily(Defines.CharacterVoiceDuckingVolume, 2);
				}
			}
			else
			{
				if( SoundManager.IsFadingBGMTemporarily() == false && SoundManager.GetFadingBGMTemporarily() != 1f)
				{
					SoundManager.FadeBGMTemporarily(1f, 6);
				}
				if(SoundManager.IsFadingSETemporarily() == false && SoundManager.GetFadingSETemporarily() != 1f)
				{
					SoundManager.FadeSETemporarily(1f, 6);
				}
				if(SoundManager.IsFadingMETemporarily() == false && SoundManager.GetFadingMETemporarily() != 1f)
				{
					SoundManager.FadeMETemporarily(1f, 6);
				}
			}
		}
	}
}
