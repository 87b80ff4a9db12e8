/*
 * Fills the member-select panel for a challenge dungeon. Initialize reads the selected area
 * dungeon, maps its ID to a position in dungeonInfoList, and sets the header, message,
 * group-ranking marker and clear mark, leaving the best floor as "-". SetReachingFloor must run
 * after Initialize, once a user profile is at hand, because it reads that stored position to pick
 * which profile floor to show. When the content is not a challenge, Initialize hides the whole
 * object and SetReachingFloor does nothing.
 */
namespace DungeonMemberSelectScene {
  using UnityEngine;
  using Evlalin;
  using System.Collections.Generic;
  using Table;

  public class ContentChallenge : MonoBehaviour {
    [SerializeField] private UILabel _labelHeadName = null;
    [SerializeField] private UILabel _labelHeadFloorNum = null;
    [SerializeField] private UILabel _labelHighscoreFloor = null;
    [SerializeField] private UILabel _labelHighscoreB = null;
    [SerializeField] private UILabel _labelMessageInfo = null;
    [SerializeField] private GameObject _currentGroupRanking = null;
    [SerializeField] private GameObject _clearMark = null;

    private PlayData.MenuData.SelectAreaDungeonInfo _areaDungeonInfo;
    private int _dungeonIndex = 0;

    private class DungeonInfo {
      public ValueUInt _dungeonID;
      public uint _messageLabelValue;

      public DungeonInfo(uint dungeonID, uint labelValue) {
        _dungeonID = new ValueUInt(dungeonID);
        _messageLabelValue = labelValue;
      } // public DungeonInfo();
    } // private class DungeonInfo;

    /// <summary>
    /// A list position is the index shared by the message text lookup and GetReachingFloor:
    /// position 0 reads the profile's first challenge floor field and position 1 the second, so
    /// reordering entries changes both.
    /// </summary>
    private readonly List<DungeonInfo> dungeonInfoList = new List<DungeonInfo>() {
      new DungeonInfo(1799999, 0),
      new DungeonInfo(1799998, 1)
    } as List<DungeonInfo>;

    private void Start() {
    } // private void Start();

    private void Update() {
    } // private void Update();

    private int GetChallengeDungeonIndex(uint dungeonID) {
      for (int index = 0; index < dungeonInfoList.Count; ++index) {
        if (dungeonInfoList[index]._dungeonID.value == dungeonID) {
          return index;
        } // if
      } // for

      // For an unknown ID it asserts, then falls back to position 0 so Initialize still indexes
      // the list validly.
      Evlalin.Debug.Assert(false, "NotFound ChallengeDungeon ID");

      return 0;
    } // private int GetChallengeDungeonIndex();
    private int GetReachingFloor(Game.GameNetworkCommand.ResponseUserProfile profile) {
      // No profile yields floor 0, which SetReachingFloor treats as no record.
      if (profile == null) {
        return 0;
      } // if

      if (_dungeonIndex == 0) {
        return profile._challengeDungeonReachingFloor.value;
      } // if
      else if (_dungeonIndex == 1) {
        return profile._challengeDungeon2ReachingFloor.value;
      } // elif

      Evlalin.Debug.Assert(false, "NotFound ChallengeDungeon ID");

      return 0;
    } // private int GetReachingFloor();

    public void Initialize(bool bChallenge, Evlalin.ProgramText sceneProgramText) {
      _areaDungeonInfo = PlayData.MenuData.GetSelectAreaDungeon();
      // Stays -1 when not a challenge; only the challenge branch replaces it.
      _dungeonIndex = -1;

      if (bChallenge) {
        _dungeonIndex = GetChallengeDungeonIndex(_areaDungeonInfo.dungeonID);

        _labelHeadName.text = DungeonTable.GetName(_areaDungeonInfo.dungeonID);
        _labelHeadFloorNum.text = DungeonTable.GetFloorNum(_areaDungeonInfo.dungeonID).ToString();

        _labelHighscoreFloor.text = "-";

        _labelMessageInfo.text = sceneProgramText.GetText(dungeonInfoList[_dungeonIndex]._messageLabelValue, false);

        // The ranking marker shows only when the player has a group entry and this dungeon is the
        // current group ranking target; every other case hides it.
        if (Backup.BackupData.rankingInfo.IsGroupEntry()) {
          if (_areaDungeonInfo.dungeonID == PlayData.MenuData.GetRankingInfo().GetGroupRankingTargetDungeonID()) {
            _currentGroupRanking.SetActive(true);
          } // if
          else {
            _currentGroupRanking.SetActive(false);
          } // else
        }
        else {
          _currentGroupRanking.SetActive(false);
        } // else

        _clearMark.SetActive(_areaDungeonInfo.isDungeonCleared);
      } // if
      else {
        gameObject.SetActive(false);
      } // else
    } // public void Initialize();

    public void SetReachingFloor(bool bChallenge, Game.GameNetworkCommand.ResponseUserProfile profile) {
      if (bChallenge) {
        int reachingFloor = GetReachingFloor(profile);

        // Example: floor 12 shows "12" with the B label; floor 0 shows "0" with the B label
        // hidden.
        bool bVisible = (reachingFloor == 0) ? false : true;

        _labelHighscoreFloor.text = reachingFloor.ToString();

        _labelHighscoreB.gameObject.SetActive(bVisible);
      } // if
    } // public void SetReachingFloor();
  } // public class ContentChallenge;
} // namespace DungeonMemberSelectScene;
