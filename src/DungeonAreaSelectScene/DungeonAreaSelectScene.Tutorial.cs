/*
 * Runs a per-frame tutorial on the dungeon area select screen. The mode value from the base class
 * picks one of three scripts, and the current step picks one switch case within it. Each case
 * either sets up the character art, text and highlight objects and then calls AdvanceStep, or it
 * breaks early while fades are still playing or until the screen is touched, so the same case is
 * checked again on the next update. The challenge-dungeon script also marks its tutorial as
 * finished in local save data and sends the end flags to the server. It holds its last fade-out
 * step until that request reports success.
 */
namespace DungeonAreaSelectScene
{
	public class Tutorial : Game.TutorialRoot
	{
		/// <summary>
		/// Cast from the integer returned by GetMode; Max has no case in GetModeName or UpdateCore,
		/// so it yields an empty name and no update.
		/// </summary>
		public enum Mode
		{
			DungeonBefore = 0,
			DungeonAfter = 1,
			AnnounceChallengeDungeon = 2,
			Max,
		}

		/// <summary>
		/// Nothing inside this class advances from _100_Wait, so the script rests there with the
		/// finger still shown once the fade-ins end.
		/// </summary>
		public enum DungeonBeforeStep
		{
			_100_Setup = 0,
			_100_In,
			_100_Wait,
			Finish,
		}

		public enum DungeonAfterStep
		{
			_100_Setup = 0,
			_100_In,
			_100_Serifu_1,
			_100_Serifu_2,
			Finish,
		}

		/// <summary>
		/// From the second line of dialogue on, each line uses three steps: _In re-shows the touch
		/// mark after its fade-out ends, the plain step sets text and emotion once that fade-in
		/// ends, and _Wait waits for a touch and fades the mark out.
		/// </summary>
		public enum DungeonAnnounceChallengeDungeon
		{
			_100_Setup = 0,
			_100_In,
			_100_Serifu_1_In,
			_100_Serifu_1,
			_100_Serifu_1_Wait,
			_100_Serifu_2_In,
			_100_Serifu_2,
			_100_Serifu_2_Wait,
			_100_Serifu_3_In,
			_100_Serifu_3,
			_100_Serifu_3_Wait,
			_100_Serifu_4_In,
			_100_Serifu_4,
			_100_Serifu_4_Wait,
			_100_Out,
			Finish,
		}

		/// <summary>
		/// The red frame is moved onto this scene object for position 100 in the challenge-dungeon
		/// script only.
		/// </summary>
		[UnityEngine.SerializeField]
		private UnityEngine.GameObject _objectChallengeDungeon = null;

		/// <summary>
		/// Written only by the server response callback; _100_Out does not advance until a
		/// successful response has set this.
		/// </summary>
		private bool _isComplateSendTutorialFlag;

		/// <summary>
		/// Returns a name for each of the three handled modes, and an empty string for any other
		/// value.
		/// </summary>
		protected override string GetModeName()
		{
			switch ((Mode)GetMode())
			{
				case Mode.DungeonBefore: return "DungeonAreaSelectScene";
				case Mode.DungeonAfter: return "DungeonAreaSelectScene_02";
				case Mode.AnnounceChallengeDungeon: return "DungeonAreaSelectScene_03";
			}
			return string.Empty;
		}

		protected override void UpdateCore()
		{
			switch ((Mode)GetMode())
			{
				case Mode.DungeonBefore: UpdateDungeonBefore(); break;
				case Mode.DungeonAfter: UpdateDungeonAfter(); break;
				case Mode.AnnounceChallengeDungeon: UpdateAnnounceChallengeDungeon(); break;
			}
		}

		private void UpdateDungeonBefore()
		{
			switch ((DungeonBeforeStep)GetStep())
			{
				// Runs once: Normal expression, text 0, objects placed for position 100, then the
				// character, red frame, mask and finger all start fading in together.
				case DungeonBeforeStep._100_Setup:
				{
					this.SetSolcheEmotionType(SolcheEmotionType.Normal);
					this.SetSolchePositionType(SolchePositionType.SmallSymple);
					this.SetSolcheText(0);
					this.SetObjectsPosition(100u);
					this.FadeInSolche();
					this.FadeInRedFrame();
					this.FadeInMask();
					this.FadeInFinger();
					this.AdvanceStep();
				}
				break;
				case DungeonBeforeStep._100_In:
				{
					// All four fades must end before the skip button is hidden and the step moves
					// on.
					if (this.IsPlayingSolche() || this.IsPlayingRedFrame() || this.IsPlayingMask() || this.IsPlayingFinger())
					{
						break;
					}
					SetSkipButtonActive(false);
					this.AdvanceStep();
				}
				break;
				case DungeonBeforeStep._100_Wait: break;
				case DungeonBeforeStep.Finish: break;
				default: Evlalin.Debug.Log("[DungeonAreaSelectScene.Tutorial] step error "); break;
			}
		}

		private void UpdateDungeonAfter()
		{
			switch ((DungeonAfterStep)GetStep())
			{
				case DungeonAfterStep._100_Setup:
				{
					this.SetSolcheEmotionType(SolcheEmotionType.Smile);
					this.SetSolchePositionType(SolchePositionType.SmallSymple);
					this.SetSolcheText(0);
					this.SetObjectsPosition(100u);
					this.FadeInMask();
					this.FadeInSolche();
					this.FadeInTouchMark();
					this.AdvanceStep();
				}
				break;
				case DungeonAfterStep._100_In:
				{
					// Only the character and mask fades are waited on here; the touch mark may
					// still be fading in.
					if (this.IsPlayingSolche() || this.IsPlayingMask())
					{
						break;
					}
					this.AdvanceStep();
				}
				break;
				case DungeonAfterStep._100_Serifu_1:
				{
					// On the first touch the touch mark is hidden and text 1 is shown with a
					// Normal expression.
					if (!this.IsTouched())
					{
						break;
					}
					this.FadeOutTouchMark();
					this.SetSolcheText(1);
					this.SetSolcheEmotionType(SolcheEmotionType.Normal);

					this.AdvanceStep();
				}
				break;
				case DungeonAfterStep._100_Serifu_2:
				{
					// Runs on the very next update without waiting, so the red frame and finger
					// fade in while text 1 is on screen.
					this.FadeInRedFrame();
					this.FadeInFinger();
					this.SetSkipButtonActive(false);
					this.AdvanceStep();
				}
				break;
				case DungeonAfterStep.Finish: break;
				default: Evlalin.Debug.Log("[DungeonAreaSelectScene.Tutorial] step error "); break;
			}
		}

		private void UpdateAnnounceChallengeDungeon()
		{
			switch ((DungeonAnnounceChallengeDungeon)GetStep())
			{
				case DungeonAnnounceChallengeDungeon._100_Setup:
				{
					// The red frame override is set before SetObjectsPosition(100u) is called in
					// this setup.
					this.OverrideRedFramePosition(100u, _objectChallengeDungeon);

					this.SetSolcheEmotionType(SolcheEmotionType.Smile);
					this.SetSolchePositionType(SolchePositionType.SmallSymple);
					this.SetSolcheText(0);
					this.SetObjectsPosition(100u);
					this.FadeInMask();
					this.FadeInSolche();
					this.FadeInTouchMark();
					this.FadeInRedFrame();
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_In:
				{
					if (this.IsPlayingMask() || this.IsPlayingSolche() || this.IsPlayingTouchMark() || this.IsPlayingRedFrame())
					{
						break;
					}
					this.AdvanceStep();
				}
				break;
				// Passes straight through, because setup has already faded the touch mark in.
				case DungeonAnnounceChallengeDungeon._100_Serifu_1_In:
				{
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_Serifu_1:
				{
					this.SetSolcheText(0);
					this.SetSolcheEmotionType(SolcheEmotionType.Smile);
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_Serifu_1_Wait:
				{
					if (!this.IsTouched())
					{
						break;
					}
					this.FadeOutTouchMark();
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_Serifu_2_In:
				{
					// Waits for the previous fade-out to finish before fading the mark back in;
					// the next step then waits for that fade-in to finish.
					if (this.IsPlayingTouchMark())
					{
						break;
					}
					this.FadeInTouchMark();
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_Serifu_2:
				{
					if (this.IsPlayingTouchMark())
					{
						break;
					}
					this.SetSolcheText(1);
					this.SetSolcheEmotionType(SolcheEmotionType.Vaunt);
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_Serifu_2_Wait:
				{
					if (!this.IsTouched())
					{
						break;
					}
					this.FadeOutTouchMark();
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_Serifu_3_In:
				{
					if (this.IsPlayingTouchMark())
					{
						break;
					}
					this.FadeInTouchMark();
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_Serifu_3:
				{
					if (this.IsPlayingTouchMark())
					{
						break;
					}
					this.SetSolcheText(2);
					this.SetSolcheEmotionType(SolcheEmotionType.Trouble);
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_Serifu_3_Wait:
				{
					if (!this.IsTouched())
					{
						break;
					}
					this.FadeOutTouchMark();
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_Serifu_4_In:
				{
					if (this.IsPlayingTouchMark())
					{
						break;
					}
					this.FadeInTouchMark();
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_Serifu_4:
				{
					if (this.IsPlayingTouchMark())
					{
						break;
					}
					this.SetSolcheText(3);
					this.SetSolcheEmotionType(SolcheEmotionType.Vaunt);
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_Serifu_4_Wait:
				{
					if (!this.IsTouched())
					{
						break;
					}
					// チュートリアル終了フラグを最新状態に更新し、サーバーにも送る
					{
						// The local flag is set and saved first, so the bit set sent next already
						// includes ChallengeDungeon; the reply arrives later through
						// ResponseSetTutorialProgressIsSuccessCallback.
						Backup.BackupData.GetUserInfo().SetTutorialEnd(MinoType.TutorialType.ChallengeDungeon, true);
						Backup.BackupData.GetUserInfo().Save();

						Network.NetworkCommand.RequestUserTutorialEndflagUpdate requestData = new Network.NetworkCommand.RequestUserTutorialEndflagUpdate();
						requestData.tutorialEndFlag = Backup.BackupData.GetUserInfo().GetTutorialEndBitFlag();

						Game.GameNetworkRequestSet.UpdateTutorialEndflag(ResponseSetTutorialProgressIsSuccessCallback, requestData);
					}
					// The fade-outs start at once without waiting for the reply; _100_Out checks
					// both the fades and the reply.
					this.FadeOutTouchMark();
					this.FadeOutSolche();
					this.FadeOutMask();
					this.FadeOutRedFrame();
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon._100_Out:
				{
					if (this.IsPlayingTouchMark() || this.IsPlayingSolche() || this.IsPlayingMask() || this.IsPlayingRedFrame()) { break; }
					if (!_isComplateSendTutorialFlag) { break; }	//チュートリアルフラグ送信完了待ち
					// Reached only when all four fades have ended and the send succeeded; the skip
					// button and every barrier collider are then turned off.
					SetSkipButtonActive(false);
					SetAllBarrierColliderActive(false);
					this.AdvanceStep();
				}
				break;
				case DungeonAnnounceChallengeDungeon.Finish: break;
				default: Evlalin.Debug.Log("[DungeonAreaSelectScene.Tutorial] step error "); break;
			}
		}

		private void ResponseSetTutorialProgressIsSuccessCallback(bool success)
		{
			// Stores the result as it arrives, so a false reply leaves the flag false.
			_isComplateSendTutorialFlag = success;
		}
	}
}
