/*
 * Debug screen for auditioning sounds. After an asynchronous sound load, it reads the sound label
 * table CSV and builds one list item per row into the BGM, SE/ME or voice scroll list. The user
 * can then pick an item, play it, set its volume or reset it to the default. Update drives a small
 * state machine from LoadSound to CreateList to Polling, so the lists are built once and only
 * after loading ends.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Game;

namespace DebugSoundTest
{
	public class Root : SceneRoot {
		private const int volumeMin = 0;
		/// <summary>
		/// Upper clamp for volume input: any value at or above it becomes exactly 256.
		/// </summary>
		private const int volumeMax = 256;

		public GameObject _prefabListItem;
		public ListKit[] _listKits;

		public UILabel _labelSoundLabel;
		public UIInput _inputVolume;

		/// <summary>
		/// Null until a list item is chosen; the volume and play handlers return early while it is
		/// null.
		/// </summary>
		private SoundData _selectedSound;

		[Serializable]
		public class SoundData {
			public string label;
			public int settingVolume;
			public int defaultVolume;
			public TestSoundType type;
		}

		[Serializable]
		public struct ListKit {
			public UIScrollView scrollView;
			public UIGrid grid;
		}

		private void OnSelectListItem (ref SoundData data) {
			_labelSoundLabel.text = data.label;
			_selectedSound = data;
			_inputVolume.value = _selectedSound.settingVolume.ToString();
		}

		public enum TestSoundType {
			BGM,
			SE,
			ME,
			VOICE,
			MAX
		}

		/// <summary>
		/// Sends the volume to the sound manager channel that matches the type; MAX or any other
		/// value sets nothing.
		/// </summary>
		private static void SetVolume (TestSoundType type, int volume, ref string label) {
			switch (type) {
			case TestSoundType.BGM:
				Evlalin.SoundManager.SetVolumeBGM(volume, label);
				break;
			case TestSoundType.SE:
				Evlalin.SoundManager.SetVolumeSE(volume, label);
				break;
			case TestSoundType.ME:
				Evlalin.SoundManager.SetVolumeME(volume, label);
				break;
			case TestSoundType.VOICE:
				Evlalin.SoundManager.SetVolumeVoice(volume, label);
				break;
			}
		}

		public void OnChangeVolume ()
		{
			if (_inputVolume.value == string.Empty) { return; }
			if (_selectedSound == null) { return; }
			if (!Regex.IsMatch(_inputVolume.value, @"[0-9]{0,3}")) { return; }
			int max;
			// Non-numeric text such as "abc" fails here and leaves the volume unchanged.
			if (!int.TryParse (_inputVolume.value, out max)) { return; }
			// Out-of-range values are clamped and written back to the field, so 300 becomes 256
			// and -5 becomes 0.
			if (max < volumeMin) { max = volumeMin; _inputVolume.value = max.ToString (); }
			else if (max >= volumeMax) { max = volumeMax; _inputVolume.value = max.ToString (); }
			_selectedSound.settingVolume = max;

			SetVolume(_selectedSound.type, _selectedSound.settingVolume, ref _selectedSound.label);
		}

		public void OnClickDefaultVolume () {
			if (_selectedSound == null) { return; }
			_selectedSound.settingVolume = _selectedSound.defaultVolume;
			_inputVolume.value = _selectedSound.defaultVolume.ToString();
			SetVolume(_selectedSound.type, _selectedSound.settingVolume, ref _selectedSound.label);
		}

		public void OnClickPlayButton () {
			if (_selectedSound == null) { return; }
			switch (_selectedSound.type) {
			case TestSoundType.BGM:
				// The table row labelled BGM_STOP acts as a stop command rather than as a track.
				if (_selectedSound.label == "BGM_STOP") {
					Evlalin.SoundManager.StopBGM();
				} else {
					Evlalin.SoundManager.PlayBGM(_selectedSound.label, 0f);
				}
				break;
			case TestSoundType.SE:
				Evlalin.SoundManager.PlaySE(_selectedSound.label, 0, -1);
				break;
			case TestSoundType.VOICE:
				Evlalin.SoundManager.PlayVoice(_selectedSound.label);
				break;
			case TestSoundType.ME:
				Evlalin.SoundManager.PlayME(_selectedSound.label);
				break;
			}
			// Reapplies the stored setting after playback starts, so the sound uses the chosen
			// volume.
			SetVolume(_selectedSound.type, _selectedSound.settingVolume, ref _selectedSound.label);
		}

		public void OnClickStopAllButton () {
			Evlalin.SoundManager.StopBGM();
			Evlalin.SoundManager.StopSEAll();
			Evlalin.SoundManager.StopME(string.Empty);
		}

		private void CreateList () {
			string path = null;
			TextAsset asset = Game.Utility.Asset.Load<TextAsset>("Sound/Tabledata/SoundLabelTable", ".csv", out path);

			string[][] csv = Evlalin.CSV.ReadCSV(asset);

			_soundDataList = new List<SoundData>();

			for (int i = 0; i < csv.Length; i++) {
				var data = new SoundData();
				data.label = csv[i][0];
				// Column 0 is the label and column 5 the default volume, which also seeds the
				// current setting; int.Parse throws if the cell is not an integer.
				data.defaultVolume = int.Parse(csv[i][5]);
				data.settingVolume = data.defaultVolume;

				// Column 1 is the type code; any code other than 0 to 3 leaves the type at its
				// default, BGM.
				switch (int.Parse(csv[i][1])) {
				case 0:
					data.type = TestSoundType.BGM;
					break;
				case 1:
					data.type = TestSoundType.SE;
					break;
				case 2:
					data.type = TestSoundType.ME;
					break;
				case 3:
					data.type = TestSoundType.VOICE;
					break;
				}
				_soundDataList.Add(data);
			}

			for (int i = 0; i < _soundDataList.Count; i++) {
				var data = _soundDataList[i];

				GameObject obj = GameObject.Instantiate(_prefabListItem.gameObject) as GameObject;
				SoundListItem item = obj.GetComponent<SoundListItem>();
				item.SetItem(ref data, OnSelectListItem);

				UIScrollView scrollView = null;
				// SE and ME share the second list; BGM goes to the first list and voice to the
				// third.
				switch (data.type) {
				case TestSoundType.BGM:
					scrollView = _listKits[0].scrollView;
					break;
				case TestSoundType.SE:
				case TestSoundType.ME:
					scrollView = _listKits[1].scrollView;
					break;
				case TestSoundType.VOICE:
					scrollView = _listKits[2].scrollView;
					break;
				}

				UIGrid grid = Array.Find(_listKits, kit => kit.scrollView == scrollView).grid;
				item.transform.SetParent(grid.transform, false);
			}

			// Once all items are parented, each grid is laid out and each scroll view is reset to
			// its start.
			_listKits[0].grid.Reposition();
			_listKits[1].grid.Reposition();
			_listKits[2].grid.Reposition();

			_listKits[0].scrollView.ResetPosition();
			_listKits[1].scrollView.ResetPosition();
			_listKits[2].scrollView.ResetPosition();
		}


		enum SceneState {
			Boot,
			LoadSound,
			CreateList,
			Polling,
			Max
		}

		protected override void Awake() {
			base.Awake ();
			Evlalin.FrameRateController.EnableVariableFrameRate (false);
			Evlalin.SceneManager.GetInstance().SetSkipDisableForceFrameRate(true);
		}
		protected override void Start() {
			base.Start ();
			// Starts the asynchronous load; Update polls until it finishes before it builds the
			// lists.
			Evlalin.SoundManager.LoadSoundListAndSoundAsync("SoundLabelTable");
			_sceneState = SceneState.LoadSound;
		}

		protected override void Update () {
			base.Update ();

			switch (_sceneState) {
			case SceneState.LoadSound:
				if (Evlalin.SoundManager.IsLoadingSoundLoadInfoList() == false) {
					Evlalin.Debug.Log("[DebugSoundTest] Complate All Sounds !!");
					_sceneState = SceneState.CreateList;
				}
				break;
			case SceneState.CreateList:
				// Runs only once, because the state moves to Polling straight afterwards, and
				// Update does nothing more in that state.
				CreateList();
				_sceneState = SceneState.Polling;
				break;
			}
		}

		private SceneState _sceneState;
		private List<SoundData> _soundDataList;
	}
}
