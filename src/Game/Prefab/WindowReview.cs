/*
 * Shows a native Android dialog with a title, a message and three buttons, driven by a small
 * sequence run in Update. Start loads the five texts from _programText. Once the window reaches
 * Wait, Update shows the dialog and then waits. One of the three public callbacks saves the user's
 * choice and sets Close, and the next Update closes the window with 0.
 */
using UnityEngine;

namespace Game.Prefab
{
	public sealed class WindowReview : Evlalin.Window
	{
		/// <summary>
		/// Text ids of _programText, in its order.
		/// </summary>
		public enum TextType
		{
			ButtonPositive = 0,
			ButtonNutral,
			ButtonNegative,
			Title,
			Message,

			Max
		}

		private enum Sequence
		{
			ShowNativeWindow = 0,
			WaitNativeWindow,
			Close,
			End,

			Max
		}

		[SerializeField] private Evlalin.ProgramText _programText = null;

		private string _buttonPositive = null;
		private string _buttonNutral = null;
		private string _buttonNegative = null;
		private string _textTitle = null;
		private string _textMessage = null;

		/// <summary>
		/// Stays at Max until Start runs, so Update does nothing before the texts are loaded.
		/// </summary>
		private Sequence _sequence = Sequence.Max;

		protected override void Start()
		{
			base.Start();

			this._buttonPositive = string.Copy(this._programText.GetText((uint)WindowReview.TextType.ButtonPositive		, GameGlobalConst.FALSE));
			this._buttonNutral = string.Copy(this._programText.GetText((uint)WindowReview.TextType.ButtonNutral			, GameGlobalConst.FALSE));
			this._buttonNegative = string.Copy(this._programText.GetText((uint)WindowReview.TextType.ButtonNegative		, GameGlobalConst.FALSE));
			this._textTitle = string.Copy(this._programText.GetText((uint)WindowReview.TextType.Title						, GameGlobalConst.FALSE));
			this._textMessage = string.Copy(this._programText.GetText((uint)WindowReview.TextType.Message					, GameGlobalConst.FALSE));

			this._sequence = Sequence.ShowNativeWindow;
		}

		protected override void Update()
		{
			base.Update();

			// The sequence only advances while the window is in its Wait state.
			if (this._state == Evlalin.Window.WindowState.Wait)
			{
				switch (this._sequence)
				{
					case Sequence.ShowNativeWindow: this.ShowNativeWindow(); this._sequence = Sequence.WaitNativeWindow; break;
					case Sequence.WaitNativeWindow: break;
					case Sequence.Close: this._manager.CloseWindow(0); this._sequence = Sequence.End; break;
					case Sequence.End: break;
				}
			}
		}

		public override void Closed()
		{
			base.Closed();
			// Resetting to ShowNativeWindow lets a reopened window show the dialog again.
			this._sequence = Sequence.ShowNativeWindow;
		}

		/// <summary>
		/// Positive and negative both disable the prompt and save the user info. Positive also
		/// opens the store page after saving.
		/// </summary>
		public void PositiveButtonCallback()
		{
			Evlalin.Debug.Log("Call PositiveButtonCallback");
			Backup.BackupData.userInfo.DisableReviewWindow();
			Backup.BackupData.userInfo.Save();
			this.JumpReviewPage();
			this._sequence = Sequence.Close;
		}

		public void NutralButtonCallback()
		{
			Evlalin.Debug.Log("Call NutralButtonCallback");

			// The neutral choice only resets the prompt counter instead of disabling it. It is
			// also the fallback when the native call fails.
			Backup.BackupData.userInfo.ResetReviewWindowCounter();
			Backup.BackupData.userInfo.Save();
			this._sequence = Sequence.Close;
		}

		public void NegativeButtonCallback()
		{
			Evlalin.Debug.Log("Call NegativeButtonCallback");
			Backup.BackupData.userInfo.DisableReviewWindow();
			Backup.BackupData.userInfo.Save();
			this._sequence = Sequence.Close;
		}

		private void ShowNativeWindow()
		{
			this.PluginShowNativeWindow();
		}

		private void JumpReviewPage()
		{
			this.PluginJumpReviewPage();
		}

		private void PluginShowNativeWindow()
		{
			using (var ReviewWindowClass = new AndroidJavaClass("com.ixvetec.unityplugin.GrandMarchej.ReviewWindow"))
			{
				try
				{
					Evlalin.Debug.Log("Call >> ReviewWindow.Show");
					// Button texts are passed as positive, negative, neutral, which is not
					// TextType order. The trailing strings name this window's clone object and its
					// three callback methods, so renaming either side breaks that link by name.
					ReviewWindowClass.CallStatic("Show", this._textTitle, this._textMessage, this._buttonPositive, this._buttonNegative, this._buttonNutral, "Window_Review(Clone)", "PositiveButtonCallback", "NegativeButtonCallback", "NutralButtonCallback");
					Evlalin.Debug.Log("Call << ReviewWindow.Show");
				}
				catch (AndroidJavaException ex)
				{
					Evlalin.Debug.Log(ex.Message);
					// When the Java call throws, no dialog appears. The neutral path is taken so
					// the choice is saved and the sequence moves to Close instead of staying in
					// WaitNativeWindow.
					this.NutralButtonCallback();
				}
			}
		}

		private void PluginJumpReviewPage()
		{
			Application.OpenURL("market://details?id=com.lanritix.android_googleplay.GrandMarchej&hl=ja");
		}
	}
}
