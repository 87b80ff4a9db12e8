/*
 * Asks the server for the user's character or equipment list and checks it against the locally
 * backed-up data, reporting the result through a callback. Each public check stores the caller's
 * callback in the shared static field and then sends the request. The matching response handler
 * reads that field when the reply arrives. Because the field is shared, starting a second check
 * before the first reply comes back replaces the first caller's callback.
 */
namespace Game
{
	using UnityEngine;

	public class CheckConsistency
	{
		public delegate void CheckConsistencyCallback(bool success);
		private static CheckConsistencyCallback _callback;

		public CheckConsistency()
		{
		}

		public static void CheckChara(CheckConsistencyCallback callback, GameNetworkManager.ConnectingWindowType windowType)
		{
			CheckConsistency._callback = callback;

			GameNetworkRequestSet.GetCharaList(ResponseGetCharaListCallback, windowType, null);
		}

		private static void ResponseGetCharaListCallback(GameNetworkCommand.ResponseUserCharaList charaList)
		{
			// A null response is reported as a mismatch.
			if (charaList != null)
			{
				Backup.BackupData.MyCharaInfo myCharaInfo = Backup.BackupData.GetMyCharaInfo();

				// Counts must match first, because the loop below only checks that each server
				// entry exists locally. With equal counts, every server entry found means success,
				// even if the server list repeats an entry.
				if (charaList._MCharaIDs.Length == myCharaInfo.GetMyCharaNum())
				{
					for (int index = 0; index < charaList._MCharaIDs.Length; index++)
					{
						if (myCharaInfo.IsExistMyChara(charaList._MCharaIDs[index].value) == false)
						{
							CheckConsistency._callback(false);

							return;
						}
					}

					CheckConsistency._callback(true);
				}
				else
				{
					CheckConsistency._callback(false);
				}
			}
			else
			{
				CheckConsistency._callback(false);
			}
		}

		public static void CheckEquipment(CheckConsistencyCallback callback, GameNetworkManager.ConnectingWindowType windowType)
		{
			CheckConsistency._callback = callback;

			GameNetworkRequestSet.GetEquipmentList(ResponseGetEquipmentListCallback, windowType, null);
		}

		private static void ResponseGetEquipmentListCallback(GameNetworkCommand.ResponseUserEquipmentList equipmentList)
		{
			if (equipmentList != null)
			{
				Backup.BackupData.MyEquipmentInfo myEquipmentInfo = Backup.BackupData.GetMyEquipmentInfo();

				if (equipmentList._MEquipmentIDs.Length == myEquipmentInfo.GetMyEquipmentManagementIDList().Length)
				{
					for (int index = 0; index < equipmentList._MEquipmentIDs.Length; index++)
					{
						if (myEquipmentInfo.IsExistMyEquipment(equipmentList._MEquipmentIDs[index].value) == false)
						{
							CheckConsistency._callback(false);

							return;
						}
					}

					CheckConsistency._callback(true);
				}
				else
				{
					CheckConsistency._callback(false);
				}
			}
			else
			{
				CheckConsistency._callback(false);
			}
		}
	}
}
