/*
 * Fills the member-select panel for a once-a-day dungeon: header name, floor count, clear mark,
 * and a message chosen by the selected area. The message is found by building the enum member name
 * for the area and matching it against the names of the entries in _messageIndex.
 */
namespace DungeonMemberSelectScene {
  using UnityEngine;
  using Evlalin;
  using Table;

  public class ContentOnceDay : MonoBehaviour {
    [SerializeField] private UILabel _labelHeadName = null;
    [SerializeField] private UILabel _labelHeadFloorNum = null;
    [SerializeField] private UILabel _dungeonMessage = null;
    [SerializeField] private GameObject _clearMark = null;

    private PlayData.MenuData.SelectAreaDungeonInfo _areaDungeonInfo;
    /// <summary>
    /// Only areas with an entry here get a message; a new area needs its text member added.
    /// </summary>
    readonly ProgramText[] _messageIndex = {
      ProgramText.Txt13100_ara60001,
      ProgramText.Txt13100_ara60002,
      ProgramText.Txt13100_ara60003,
      ProgramText.Txt13100_ara60004,
      ProgramText.Txt13100_ara60005,
      ProgramText.Txt13100_ara60006,
      ProgramText.Txt13100_ara60007
    }; // private readonly ProgramText[] _messageIndex = {};

    private string GetDungeonName() {
      return DungeonTable.GetName(_areaDungeonInfo.dungeonID);
    } // private string GetDungeonName();

    private int GetDungeonFloorNum() {
      return DungeonTable.GetFloorNum(_areaDungeonInfo.dungeonID);
    } // private int GetDungeonFloorNum();

    private string GetDungeonMessage(uint areaID, Evlalin.ProgramText programText) {
      // Builds the enum member name from the selected area's ID; for example, an ID whose
      // converted string lower-cases to ara60003 gives Txt13100_ara60003, matching the third
      // entry.
      string messageIndex = string.Format("Txt13100_{0}", ConvertID.ToString(_areaDungeonInfo.areaID).ToLower());

      for (int idx = 0; idx < _messageIndex.Length; ++idx) {
        string message = _messageIndex[idx].ToString();

        if (message.Equals(messageIndex)) {
          // The matching enum value, cast to uint, is the text key.
          return programText.GetText((uint)_messageIndex[idx], false);
        } // if
      } // for

      // With no match it asserts and returns an empty string, leaving the message label blank.
      Evlalin.Debug.Assert(false, "NotFound OnceDayDungeon Message");

      return string.Empty;
    } // private string GetDungeonMessage();


    public void Initialize(bool bOnceDay, Evlalin.ProgramText sceneProgramText) {
      _areaDungeonInfo = PlayData.MenuData.GetSelectAreaDungeon();

      if (bOnceDay) {
        _labelHeadName.text = GetDungeonName();
        _labelHeadFloorNum.text = GetDungeonFloorNum().ToString();

        _dungeonMessage.text = GetDungeonMessage(_areaDungeonInfo.areaID, sceneProgramText);

        _clearMark.SetActive(_areaDungeonInfo.isDungeonCleared);
      } // if
      else {
        gameObject.SetActive(false);
      } // else
    } // public void Initialize();
  } // public class ContentOnceDay;
} // namespace DungeonMemberSelectScene;
