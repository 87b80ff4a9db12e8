/*
 * Turns one helper entry from the server's helper list into the saved-game helper record used for
 * dungeon runs, along with group and real-friend flags. The default constructor gives an
 * initialized helper with both flags false. The second constructor copies the reply's fields and
 * checks the follow list to mark followed and real-friend helpers.
 */
namespace DungeonHelperSelectScene
{
	public class HelperData
	{
		public Backup.BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo _helperInfo;
		//フレンド「はい」いいえ
		public bool _bRealFriend;
		public bool _bGroup;

		public HelperData()
		{
			this._helperInfo = new Backup.BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo();
			this._helperInfo.Initialize();
			this._bRealFriend = false;
			this._bGroup = false;
		}

		public HelperData(
			Game.GameNetworkCommand.ResponseUserHelperListHelperData helperData,
			Game.GameNetworkCommand.ResponseUserFollowList followList)
		{
			this._helperInfo = new Backup.BackupData.DungeonProcessInfo.CharaInfo.HelperCharaInfo();
			this._helperInfo.Initialize();
			this._helperInfo.charaID = helperData._charaID;
			this._helperInfo.playerName = helperData._name;
			this._helperInfo.level = helperData._level;
			this._helperInfo.playerID = helperData._helperPlayerID;
			this._helperInfo.NPCFlag = helperData._NPCFlag;
			this._bGroup = helperData._groupFlag;
			this._helperInfo.followFlag = false;
			this._bRealFriend = false;
			//フレンドを返す
			if (helperData._NPCFlag == false)
			{
				for (int i = 0; i < followList._userDatas.Length; i++)
				{
					if (this._helperInfo.playerID.value == followList._userDatas[i]._playerID.value)
					{
						this._bRealFriend = followList._userDatas[i]._realFriendFlag;
						this._helperInfo.followFlag = true;
					}
				}
			}

			//以下は料理人助っ人部分を表示するから必要な情報だけ
			this._helperInfo.nutrientInfo.fish = helperData._fish;
			this._helperInfo.nutrientInfo.meat = helperData._meat;
			this._helperInfo.nutrientInfo.vegetable = helperData._vegetable;
			this._helperInfo.restaurantRank.value = (int)helperData._restaurantRank.value;
			this._helperInfo.lastLoginTime = helperData._lastLoginTime;
			this._helperInfo.solcheType = helperData._solcheType;
			//必須ではないが一応入れておく
			for (int i = 0; i < this._helperInfo.equipmentInfo.Length; i++)
			{
				if (i < helperData._equipmentDatas.Length)
				{
					this._helperInfo.equipmentInfo[i].equipmentID.value = helperData._equipmentDatas[i]._equipmentID.value;
					this._helperInfo.equipmentInfo[i].qualityValue.value = helperData._equipmentDatas[i]._correctionValue.value;
				}
				else
				{
					this._helperInfo.equipmentInfo[i].equipmentID.value = Game.Defines.InvalidID;
					this._helperInfo.equipmentInfo[i].qualityValue.value = 0;
				}
			}
			//必須ではないが一応入れておく
			for (int i = 0; i < this._helperInfo.autoSkillInfo.Length; i++)
			{
				if (i < helperData._autoSkillDatas.Length)
				{
					this._helperInfo.autoSkillInfo[i].autoSkillID.value = helperData._autoSkillDatas[i]._autoSkillID.value;
					this._helperInfo.autoSkillInfo[i].level.value = helperData._autoSkillDatas[i]._level.value;
				}
				else
				{
					this._helperInfo.autoSkillInfo[i].autoSkillID.value = Game.Defines.InvalidID;
					this._helperInfo.autoSkillInfo[i].level.value = 0;
				}
			}
			// Values are indexed by CookingActionType, so the reply's array must hold an entry for
			// each type read here.
			this._helperInfo.cookingArtsInfo.bake = helperData._cookParameters[(int)MinoType.CookingActionType.Bake];
			// お吸い物→デバッグ時にお吸い物と表示されているが、本来「煮込み」です
			this._helperInfo.cookingArtsInfo.boil = helperData._cookParameters[(int)MinoType.CookingActionType.Boil];
			this._helperInfo.cookingArtsInfo.fly = helperData._cookParameters[(int)MinoType.CookingActionType.Fly];
			this._helperInfo.cookingArtsInfo.mix = helperData._cookParameters[(int)MinoType.CookingActionType.Mix];
			this._helperInfo.cookingArtsInfo.setout = helperData._cookParameters[(int)MinoType.CookingActionType.Setout];
			// お茶漬け→デバッグ時にお茶漬けと表示されているが、本来「煮つけ」です
			this._helperInfo.cookingArtsInfo.simmer = helperData._cookParameters[(int)MinoType.CookingActionType.Simmer];
			// Originality comes from the character table rather than the reply; selectivity is
			// read from GetNumCookingTequnique after the six arts above are set.
			this._helperInfo.cookingArtsInfo.originality = Table.CharaTable.GetCookParameter((uint)this._helperInfo.charaID.value)._originality;
			this._helperInfo.cookingArtsInfo.selectivity.value = this._helperInfo.cookingArtsInfo.GetNumCookingTequnique();
			this._helperInfo.cookingArtsInfo.cookingCount = helperData._cookingCount;
		}
	}
}
