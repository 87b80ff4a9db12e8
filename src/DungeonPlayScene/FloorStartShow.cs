/*
 * Plays the floor-start banner. Play writes the floor number, restarts the tween and shows the
 * last-floor marker only on the last floor. SetMaxFloor sets the total separately, and IsPlaying
 * is true while the tween stays enabled.
 */
using UnityEngine;

namespace DungeonPlayScene
{
	public class FloorStartShow : MonoBehaviour
	{
		public UITweener _tween;
		public UILabel _nowFloorLabel;
		public UILabel _maxFloorLabel;
		public GameObject _lastFloorObject;
		
		public void Play(int floor, bool lastFloor)
		{
			_nowFloorLabel.text = string.Empty + floor;
			_tween.ResetToBeginning();
			_tween.Play(true);
			gameObject.SetActive(true);
			_lastFloorObject.SetActive(lastFloor);
		}

		public void SetMaxFloor(int floor)
		{
			_maxFloorLabel.text = string.Empty + floor;
		}

		public bool IsPlaying()
		{
			return _tween.enabled;
		}
	}
}
