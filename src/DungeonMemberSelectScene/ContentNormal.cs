/*
 * Fills the member-select panel for a normal dungeon from the selected area dungeon: header name
 * and floor count, one label and clear mark per mission, and the dungeon clear mark. For hard
 * dungeons Initialize also recolors the header outlines and swaps the header bar sprite, while
 * other dungeons keep the prefab's look. When the content is not a normal dungeon, the object is
 * hidden.
 */
namespace DungeonMemberSelectScene {
  using UnityEngine;
  using Table;

  public class ContentNormal : MonoBehaviour {
    [SerializeField] private UILabel _labelHeadName = null;
    [SerializeField] private UILabel _labelHeadFloor = null;
    [SerializeField] private UILabel _labelHeadFloorNum = null;
    [SerializeField] private UISprite _spriteHeadBar = null;
    [SerializeField] private UILabel[] _labelMission = null;
    [SerializeField] private GameObject[] _missonClearMark = null;
    [SerializeField] private GameObject _clearMark = null;

    private PlayData.MenuData.SelectAreaDungeonInfo _areaDungeonInfo;

    private string GetDungeonName() {
      return DungeonTable.GetName(_areaDungeonInfo.dungeonID);
    } // private string GetDungeonName();

    private int GetDungeonFloorNum() {
      return DungeonTable.GetFloorNum(_areaDungeonInfo.dungeonID);
    } // private int GetDungeonFloorNum();

    private int GetMissionNum() {
      return DungeonTable.GetMissionNum(_areaDungeonInfo.dungeonID);
    } // private int GetMissionNum();

    /// <summary>
    /// Goes from the mission's position within the dungeon to that mission's ID, then to its name
    /// in MissionTable.
    /// </summary>
    private string GetMissionText(int missionIdx) {
      DungeonTable.MissionInfo missionInfo = DungeonTable.GetMissionInfo(_areaDungeonInfo.dungeonID, missionIdx);

      return MissionTable.GetName(missionInfo._missionID.value);
    } // private string GetMissionText();

    /// <summary>
    /// Clear flags are read from play data by mission position, not by dungeon ID.
    /// </summary>
    private bool IsMissionClear(int missionIdx) {
      return PlayData.DungeonData.GetMissionClearFlag((uint)missionIdx);
    } // private bool IsMissionClear();

    private void Start() {
    } // private void Start();

    private void Update() {
    } // private void Update();

    public void Initialize(bool bNormalDungeon, bool bHard) {
      _areaDungeonInfo = PlayData.MenuData.GetSelectAreaDungeon();

      if (bNormalDungeon) {
        int missionCount = GetMissionNum();
        // The serialized label and mark arrays must hold at least missionCount entries or indexing
        // throws; extra slots keep whatever the prefab set.
        for (int idx = 0; idx < missionCount; ++idx) {
          _labelMission[idx].text = GetMissionText(idx);
          _missonClearMark[idx].SetActive(IsMissionClear(idx));
        } // for

      _labelHeadName.text = GetDungeonName();
      _labelHeadFloorNum.text = GetDungeonFloorNum().ToString();
 
        _clearMark.SetActive(_areaDungeonInfo.isDungeonCleared);

        if (bHard) {
          // Dark red for the name outline, brighter red for the floor labels' outline.
          Color32 _nameTopLine = new Color32(66, 8, 8, 255);
          Color32 _nameBottomLine = new Color32(168, 0, 0, 255);

          _labelHeadName.effectColor = _nameTopLine;
          _labelHeadFloor.effectColor = _nameBottomLine;
          _labelHeadFloorNum.effectColor = _nameBottomLine;

          _spriteHeadBar.spriteName = "member_select_title_base_hard";
        } // if
      } // if
      else {
        gameObject.SetActive(false);
      } // else
    } // public void Initialize();
  } // public class ContentNormal;
} // namespace DungeonMemberSelectScene;
