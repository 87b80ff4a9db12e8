/*
 * Exercises party formation and the solche choice end to end. WithSession points the client's
 * NetworkManager at a newly started GameServer that has its own new state file path. It opens a
 * session, then hands the test a request chain whose last callback calls done, and pumps frames
 * until that happens. The network tests read the results their callbacks captured only after
 * WithSession returns. The other tests skip the network: they load the table bundle and reset the
 * static BackupData through LoadTablesForANewPlayer, register owned characters and equipment
 * there, and call the party logic and a page component directly.
 */
using System;
using System.Collections.Generic;
using Game.Utility;
using Network;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class PartyTests
	{
		/// <summary>Runs one command chain through the client's network layer against a server stand-in of a new player.</summary>
		static void WithSession(string address, Action<Action> start)
		{
			// Both variables are set before Server.Start is called. The state path is a new
			// Guid-based name under the temp directory, so no two sessions share a state file.
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				// Only the callback passed to start sets this. The test body must call it after
				// its last request, or the wait below runs out and the assert fails.
				bool done = false;
				NetworkManager.SetHostServer(address);
				// The three session requests run strictly in order, each issued from the previous
				// one's callback. Their results are ignored, and the test body starts only after
				// the update answers.
				NetworkManager.RequestSessionCreate(r1 =>
					NetworkManager.RequestSessionGateway("uuid-1", r2 =>
						NetworkManager.RequestSessionUpdate(r3 => start(() => done = true))));
				// Pumps at most 1000 frames with a 5 ms sleep after each, about five seconds plus
				// frame time, and stops early once done is true. A chain that never completes
				// fails at Assert.True.
				for (int i = 0; i < 1000 && !done; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				Assert.True(done);
			}
			finally
			{
				// Runs whether the chain finished or an assertion threw, so the server is always
				// stopped.
				server.Stop();
			}
		}

		/// <summary>The tables as LoginScene loads them, and the new player's characters and equipment as the restore keeps them.</summary>
		internal static void LoadTablesForANewPlayer()
		{
			// The manager must report itself initialized before the table bundle is requested, and
			// the bundle must be loaded before LoadAllTable runs. Each wait is capped at 600
			// frames.
			Evlalin.AssetBundleManager.Initialize();
			for (int i = 0; i < 600 && !Evlalin.AssetBundleManager.IsInitialized(); i++) Host.RunFrame();
			Evlalin.AssetBundleManager.StartLoadingAssetBundle("assets/resources/_crypt/table");
			string error;
			for (int i = 0; i < 600 && Evlalin.AssetBundleManager.GetLoadedAssetBundle("assets/resources/_crypt/table", out error) == null; i++) Host.RunFrame();
			TableLoad.LoadAllTable(true);
			// These BackupData members are reached through the type, so they are shared by every
			// test. Each is replaced with a new, initialized instance, so characters or equipment
			// that an earlier test added with AddMyChara or AddMyEquipment do not carry over.
			Backup.BackupData.recordInfo = new Backup.BackupData.RecordInfo();
			Backup.BackupData.recordInfo.Initialize();
			Backup.BackupData.SetMyCharaInfo(new Backup.BackupData.MyCharaInfo());
			Backup.BackupData.myCharaInfo.Initialize();
			Backup.BackupData.SetMyEquipmentInfo(new Backup.BackupData.MyEquipmentInfo());
			Backup.BackupData.myEquipmentInfo.Initialize();
		}

		[Fact]
		public void APartySentIsTheOneReadBackWithOnlyOwnedCharactersAndEquipment()
		{
			// Sends one party set with two slots. The first names character 1002 with equipment
			// 2001 and a 0 second equipment. The second uses 9999 both as the character and as its
			// first equipment, next to 2002.
			NetworkCommand.RequestUserPartyListUpdate update = new NetworkCommand.RequestUserPartyListUpdate();
			update.partySetDatas = new[] { new NetworkCommand.RequestUserPartyListUpdatePartySetData() };
			update.partySetDatas[0].partyCharaDatas = new[]
			{
				new NetworkCommand.RequestUserPartyListUpdatePartyCharaData { MCharaID = 1002, MEquipmentIDs = new uint[] { 2001, 0 } },
				new NetworkCommand.RequestUserPartyListUpdatePartyCharaData { MCharaID = 9999, MEquipmentIDs = new uint[] { 9999, 2002 } },
			};
			// The callbacks fill these, and they are read only after WithSession has asserted that
			// the chain completed.
			NetworkCommand.ResponseResult updated = null;
			NetworkCommand.ResponseUserPartyList party = null;
			WithSession("127.0.0.1:8926", done =>
				NetworkManager.RequestUserPartyListUpdate(update, r =>
				{
					updated = r;
					// The list is requested from inside the update's callback, so it reflects the
					// party as stored after the update.
					NetworkManager.RequestUserPartyList((r2, list) => { party = list; done(); });
				}));

			// The read-back always has the full shape, PartyCharacterSetNum sets of
			// PartyMyCharaNum slots, although only one set of two slots was sent. Slot 0 comes
			// back unchanged. In slot 1 both 9999 values become 0 while 2002 keeps its position.
			// Set 9, slot 4 is empty, which needs at least 10 sets of at least 5 slots.
			Assert.Equal("202", updated.statusCode);
			Assert.Equal(Defines.PartyCharacterSetNum, party.partySetDatas.Length);
			Assert.Equal(Defines.PartyMyCharaNum, party.partySetDatas[0].partyCharaDatas.Length);
			Assert.Equal(1002u, party.partySetDatas[0].partyCharaDatas[0].MCharaID);
			Assert.Equal(new uint[] { 2001, 0 }, party.partySetDatas[0].partyCharaDatas[0].MEquipmentIDs);
			Assert.Equal(0u, party.partySetDatas[0].partyCharaDatas[1].MCharaID);
			Assert.Equal(new uint[] { 0, 2002 }, party.partySetDatas[0].partyCharaDatas[1].MEquipmentIDs);
			Assert.Equal(0u, party.partySetDatas[9].partyCharaDatas[4].MCharaID);
		}

		[Fact]
		public void TheOpeningSolcheChoiceAndTheFirstChangeCostNothingAndAreMarked()
		{
			// Captures the profile after the opening choice and again after the change. Each
			// RequestUserProfile is issued from the preceding solche update's callback.
			NetworkCommand.ResponseUserProfile afterOpening = null, afterChange = null;
			WithSession("127.0.0.1:8927", done =>
				NetworkManager.RequestUserProfileSolcheUpdate(new NetworkCommand.RequestUserProfileSolcheUpdate { solcheType = 1 }, r1 =>
					NetworkManager.RequestUserProfile((r2, p1) =>
					{
						afterOpening = p1;
						NetworkManager.RequestUserProfileSolcheUpdate(new NetworkCommand.RequestUserProfileSolcheUpdate { solcheType = 2 }, r3 =>
							NetworkManager.RequestUserProfile((r4, p2) => { afterChange = p2; done(); }));
					})));

			// After choosing type 1, only the tutorial flag is set. The switch to type 2 then sets
			// the first-change flag.
			Assert.Equal(1, afterOpening.solcheType);
			Assert.True(afterOpening.solcheTutorialChangedFlag);
			Assert.False(afterOpening.solcheFirstChangedFlag);
			Assert.Equal(2, afterChange.solcheType);
			Assert.True(afterChange.solcheFirstChangedFlag);
		}
		[Fact]
		public void AutoOrderPutsTheOwnedCharactersIntoAnEmptyPartyAndEachEquipmentOnACharacterOfItsCategory()
		{
			LoadTablesForANewPlayer();
			List<DropdownListSort.ItemData> charas = new List<DropdownListSort.ItemData>();
			List<DropdownListSort.ItemData> equipments = new List<DropdownListSort.ItemData>();
			// Each pair is an owned-character ID and its charaID. The character is built from a
			// level-1 record with no auto skills and six zero cook parameters, added to BackupData
			// under its ID, and also offered to AutoOrder as an ItemData.
			foreach (uint[] c in new[] { new uint[] { 1001, 100001 }, new uint[] { 1002, 100002 }, new uint[] { 1003, 100003 } })
			{
				Backup.BackupData.MyCharaInfo.MyChara chara = new Backup.BackupData.MyCharaInfo.MyChara();
				chara.Initialize(new GameNetworkCommand.ResponseUserCharaListDetailCharaData(new NetworkCommand.ResponseUserCharaListDetailCharaData
					{ MCharaID = c[0], charaID = c[1], level = 1, autoSkillDatas = new NetworkCommand.ResponseUserCharaListDetailAutoSkillData[0], cookParameters = new int[6] }));
				Backup.BackupData.myCharaInfo.AddMyChara(c[0], chara);
				charas.Add(new DropdownListSort.ItemData(chara));
			}
			// Each pair is an owned-equipment ID and its equipmentID, registered in BackupData and
			// offered to AutoOrder the same way as the characters.
			foreach (uint[] e in new[] { new uint[] { 2001, 2200001 }, new uint[] { 2002, 2200002 } })
			{
				Backup.BackupData.MyEquipmentInfo.MyEquipment equipment = new Backup.BackupData.MyEquipmentInfo.MyEquipment();
				equipment.Initialize(new GameNetworkCommand.ResponseUserEquipmentListDetailEquipmentData(new NetworkCommand.ResponseUserEquipmentListDetailEquipmentData
					{ MEquipmentID = e[0], equipmentID = e[1] }));
				Backup.BackupData.myEquipmentInfo.AddMyEquipment(e[0], equipment);
				equipments.Add(new DropdownListSort.ItemData(equipment));
			}
			// The starting party is empty: every slot holds a character with Defines.InvalidID and
			// empty equipment.
			Character[] party = new Character[Defines.PartyMyCharaNum];
			for (int i = 0; i < party.Length; i++) party[i] = Character.CreateFromManagementChara(Defines.InvalidID, CharaEquipments.CreateEmptyEquipmets());

			List<DropdownListSort.ItemData> usedCharas = new List<DropdownListSort.ItemData>(), usedEquipments = new List<DropdownListSort.ItemData>();
			// AutoOrder.Get returns the filled party and records what it placed in the two ref
			// lists.
			party = Game.Prefab.PartyFormPaletteUtility.AutoOrder.Get(charas, equipments, party, ref usedCharas, ref usedEquipments);

			Dictionary<uint, uint[]> placed = new Dictionary<uint, uint[]>();
			// Dictionary.Add throws on a repeated key, so a character placed in two slots fails
			// the test here.
			foreach (Character c in party)
				if (c.managementCharaID != Defines.InvalidID) placed.Add(c.managementCharaID, c.managementEquipmentIDs);
			// Assert.Equal compares the sequences in order, and the SortedSet yields IDs in
			// ascending order. All three owned characters must therefore be placed, whichever
			// slots they landed in.
			Assert.Equal(new uint[] { 1001, 1002, 1003 }, new SortedSet<uint>(placed.Keys));
			// Alma holds a sword and a shield, Bram a wand and clothes: the sword goes to Alma, the tunic to Bram.
			Assert.Equal(new uint[] { 2001, 0 }, placed[1001]);
			Assert.Equal(new uint[] { 0, 2002 }, placed[1002]);
			// Both owned equipment pieces must be reported as used.
			Assert.Equal(2, usedEquipments.Count);
		}

		/// <summary>A slot that holds what it is given and shows it as filled, drawing nothing.</summary>
		class Slot : Game.Prefab.PartySetCharaSlot
		{
			/// <summary>
			/// _content is assigned before base.Awake runs. Set ignores the page, slot and option
			/// arguments; it keeps only the character and activates the content object.
			/// </summary>
			protected override void Awake() { _content = new UnityEngine.GameObject("Content"); base.Awake(); }
			public override void Set(int page, int slot, Character c, Game.Prefab.PartySetUtility.OptionParameter o) { _gameCharacter = c; _content.SetActive(true); }
		}

		class Page : Game.Prefab.PartySetPageBase
		{
			/// <summary>
			/// The page has exactly one slot, a Slot component added to the page's own GameObject.
			/// The test calls this method itself right after AddComponent.
			/// </summary>
			public override void GetCharaSlotComponents() { _charaSlots = new[] { gameObject.AddComponent<Slot>() }; }
			public override Game.Prefab.PartySet.PageType GetPageType() { return Game.Prefab.PartySet.PageType.Party; }
		}

		[Fact]
		public void TheFirstCharacterPutOnAnEmptyPageWithItsCountAndStatsRetakenCountsInTheStats()
		{
			LoadTablesForANewPlayer();
			Backup.BackupData.MyCharaInfo.MyChara alma = new Backup.BackupData.MyCharaInfo.MyChara();
			alma.Initialize(new GameNetworkCommand.ResponseUserCharaListDetailCharaData(new NetworkCommand.ResponseUserCharaListDetailCharaData
				{ MCharaID = 1001, charaID = 100001, level = 1, autoSkillDatas = new NetworkCommand.ResponseUserCharaListDetailAutoSkillData[0], cookParameters = new int[6] }));
			Backup.BackupData.myCharaInfo.AddMyChara(1001, alma);
			Page page = new UnityEngine.GameObject("Page").AddComponent<Page>();
			page.GetCharaSlotComponents();

			// Puts character 1001 with empty equipment into page 0, slot 0. SetPageChara must
			// report success, the page must then count one character, and attack, defence and HP
			// must match that level-1 character.
			Assert.True(page.SetPageChara(0, 0, Character.CreateFromManagementChara(1001, CharaEquipments.CreateEmptyEquipmets()), true, true));
			Assert.Equal(1, page.GetCharaNum());
			Assert.Equal(new[] { 30, 20, 120 }, new[] { page.GetAttack(), page.GetDefence(), page.GetHP() });
		}
	}
}
