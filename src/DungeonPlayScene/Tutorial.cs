/*
 * Runs the in-dungeon tutorials. Each TutorialType has one ordered array of TutorialData entries,
 * and StartTutorial hands that array to the DungeonTutorialBase runner. Callback entries run
 * static methods that switch game features off or on, or that register handlers with
 * InterruptManager. Each step-specific callback sits just ahead of a Wait entry, with at most a
 * Label or FadeOut between them. Its handler reacts to the player's action, usually removes
 * itself, and calls SkipProcess or JumpLabel on DungeonCore.Instance.tutorial. JumpLabel names
 * must match Label entries in the same array, and this class does not undo feature switches when a
 * script ends.
 */
using UnityEngine;
using MinoType;
using Game;

namespace DungeonPlayScene
{
	/// <summary>
	/// Holds the four concrete scripts and every callback they reference. The callbacks are static
	/// because instance field initializers such as tutorial1_1Datas cannot refer to instance
	/// methods. For the same reason, the handlers reach a tutorial object through
	/// DungeonCore.Instance.tutorial and not through this instance.
	/// </summary>
	public class Tutorial : DungeonTutorialBase
	{
		/// <summary>
		/// Each value's integer is its index into tutorialDatas, so this enum's order and the
		/// constructor's array order must stay the same. GetModeName casts GetMode() back to this
		/// enum.
		/// </summary>
		public enum TutorialType
		{
			/// <summary>
			/// Starting at 0 gives Dungeon1_1 to Dungeon2_2 the values 0 to 3, which are the
			/// positions of their arrays in tutorialDatas.
			/// </summary>
			Dungeon1_1 = 0,
			Dungeon1_2,

			Dungeon2_1,
			Dungeon2_2,
			
			/// <summary>
			/// Max is 4, the number of scripts, and is not a valid index. StartTutorial(Max) would
			/// read past the end of tutorialDatas and throw IndexOutOfRangeException.
			/// </summary>
			Max
		}
		//-----------------------------------------------------------------
		//チュートリアルステップデータ
		public readonly TutorialData[][] tutorialDatas;

		/// <summary>
		/// Script for Dungeon1_1. The section 100 callbacks block character skills, the chara info
		/// window, soul boost, tactical bonus and floor-complete bonus. SetMaxStep(4) and
		/// SetStep(100,1,...) then make this step 1 of 4, and the Dungeon1_2 script continues with
		/// steps 2 to 4. After texts 0 to 2 are tapped through, sections 150, 200, 250 and 600 each
		/// register a handler just before a Wait: panel open, wait state, stairs touched, floor
		/// moved. The skip button is hidden while the 150 handler is pending. The last callback,
		/// EnableCharSkill_Callback, removes the skill block set at the start.
		/// </summary>
		public readonly TutorialData[] tutorial1_1Datas = new TutorialData[]{
			TutorialData.Callback(100,DisableCharSkill_Callback),
			TutorialData.Callback(100,DisableCharaInfoWindow_Callback),
			TutorialData.Callback(100,DisableSoulBoost_Callback),
			TutorialData.Callback(100,DisableTacticalBonus_Callback),
			TutorialData.Callback(100,DisableFloorCompleteBonus_Callback),
			TutorialData.SetType(100,1,ObjectType.MaskHole),
			TutorialData.SetVisible(100,false,ObjectType.RedFrame),
			TutorialData.SetVisible(100,true,ObjectType.SkipButton),
			TutorialData.SetPositionType(100,1,default(ObjectType)),
			TutorialData.SetMaxStep(100,4),
			TutorialData.SetStep(100,1,23),
			TutorialData.SetType(100,0,default(ObjectType)),
			TutorialData.SetText(100,0,default(ObjectType)),
			TutorialData.FadeIn(100,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitAnime(100,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.PlayStepupAnime(100),
			TutorialData.WaitTouch(100),
			TutorialData.SetType(100,1,default(ObjectType)),
			TutorialData.SetText(100,1,default(ObjectType)),
			TutorialData.WaitTouch(100),
			TutorialData.SetType(100,0,default(ObjectType)),
			TutorialData.SetText(100,2,default(ObjectType)),
			TutorialData.WaitTouch(100),
			TutorialData.FadeOut(100,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitAnime(100,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.SetVisible(150,true,ObjectType.RedFrame),
			TutorialData.SetType(150,1,default(ObjectType)),
			TutorialData.SetText(150,3,default(ObjectType)),
			TutorialData.FadeIn(150,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(150,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.SetVisible(150,false,ObjectType.SkipButton),
			TutorialData.Callback(150,Tutorial1_1_150Callback),
			TutorialData.Wait(150),
			TutorialData.SetVisible(150,true,ObjectType.SkipButton),
			TutorialData.FadeOut(150,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			
			TutorialData.Callback(200,Tutorial1_1_200Callback),
			TutorialData.Wait(200),
			TutorialData.SetType(250,1,default(ObjectType)),
			TutorialData.SetText(250,4,default(ObjectType)),
			TutorialData.FadeIn(250,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitAnime(250,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitTouch(250),
			TutorialData.SetType(250,0,default(ObjectType)),
			TutorialData.SetText(250,5,default(ObjectType)),
			TutorialData.FadeIn(250,ObjectType.RedFrame),
			TutorialData.WaitAnime(250,ObjectType.RedFrame),
			TutorialData.WaitTouch(250),
			TutorialData.FadeOut(250,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(250,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.SetVisible(250,false,ObjectType.RedFrame,ObjectType.SkipButton),
			TutorialData.Callback(250,Tutorial1_1_250Callback),
			TutorialData.Wait(250),
			TutorialData.SetVisible(600,true,ObjectType.RedFrame),
			TutorialData.FadeIn(600,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(600,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.Callback(600,Tutorial1_1_600Callback),
			TutorialData.Wait(600),
			TutorialData.FadeOut(600,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(600,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.Callback(600,EnableCharSkill_Callback),
			TutorialData.Wait(600),
        };

		/// <summary>
		/// Script for Dungeon1_2. It repeats the Dungeon1_1 preamble and takes steps 2 to 4 with
		/// texts 6 to 22. Section 800 picks one of the labels "900", "901" or "902". Those three
		/// blocks differ only in label and section number, and each jumps to "1000" to show a
		/// window. Sections 1200 and 1400 are loops: their Waits sit behind labels "1201" and
		/// "1401", and their detour blocks ("1202", "1402", "1403") are placed after the final
		/// section 2200 entries. Section 1900 re-enables character skills just before asking for a
		/// skill use, and 2100 blocks them again.
		/// </summary>
		public readonly TutorialData[] tutorial1_2Datas = new TutorialData[]{
			TutorialData.Callback(100,DisableCharSkill_Callback),
			TutorialData.Callback(100,DisableCharaInfoWindow_Callback),
			TutorialData.Callback(100,DisableSoulBoost_Callback),
			TutorialData.Callback(100,DisableTacticalBonus_Callback),
			TutorialData.Callback(100,DisableFloorCompleteBonus_Callback),
			TutorialData.SetType(100,1,ObjectType.MaskHole),
			TutorialData.SetVisible(100,false,ObjectType.RedFrame),
			TutorialData.SetVisible(100,true,ObjectType.SkipButton),
			TutorialData.SetPositionType(100,1,default(ObjectType)),
			TutorialData.SetMaxStep(100,4),
			
			TutorialData.SetStep(800,2,24),
			TutorialData.SetVisible(800,true,ObjectType.RedFrame,ObjectType.SkipButton),
			TutorialData.SetType(800,2,default(ObjectType)),
			TutorialData.SetText(800,6,default(ObjectType)),
			TutorialData.FadeIn(800,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(800,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.PlayStepupAnime(800),
			TutorialData.SetVisible(800,false,ObjectType.SkipButton),
			TutorialData.Callback(800,Tutorial1_2_800Callback),
			TutorialData.Wait(800),
			
			TutorialData.SetVisible(800,true,ObjectType.SkipButton),
			TutorialData.FadeOut(800,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(800,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.Callback(800,Tutorial1_2_800Callback2),
			TutorialData.Wait(800),

			TutorialData.Label(900,"900"),
			TutorialData.SetType(900,3,default(ObjectType)),
			TutorialData.SetText(900,7,default(ObjectType)),
			TutorialData.FadeIn(900,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(900,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitTouch(900),
			TutorialData.FadeOut(900,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(900,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.JumpLabel(900,"1000"),
			
			TutorialData.Label(901,"901"),
			TutorialData.SetType(901,3,default(ObjectType)),
			TutorialData.SetText(901,7,default(ObjectType)),
			TutorialData.FadeIn(901,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(901,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitTouch(901),
			TutorialData.FadeOut(901,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(901,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.JumpLabel(901,"1000"),

			TutorialData.Label(902,"902"),
			TutorialData.SetType(902,3,default(ObjectType)),
			TutorialData.SetText(902,7,default(ObjectType)),
			TutorialData.FadeIn(902,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(902,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitTouch(902),
			TutorialData.FadeOut(902,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(902,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.JumpLabel(902,"1000"),

			TutorialData.Label(1000,"1000"),
			TutorialData.ShowWindow(1000),
			TutorialData.WaitWindow(1000),

			TutorialData.SetType(1100,2,default(ObjectType)),
			TutorialData.SetText(1100,8,default(ObjectType)),
			TutorialData.FadeIn(1100,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(1100,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.SetVisible(1100,false,ObjectType.SkipButton),
			TutorialData.Callback(1100,Tutorial1_2_1100Callback),
			TutorialData.Wait(1100),
			TutorialData.Callback(1100,Tutorial1_2_1100Callback2),
			
			TutorialData.FadeOut(1100,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.Wait(1100),
			
			TutorialData.SetVisible(1150,true,ObjectType.SkipButton),
			TutorialData.SetType(1150,0,default(ObjectType)),
			TutorialData.SetText(1150,9,default(ObjectType)),
			TutorialData.FadeIn(1150,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(1150,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitTouch(1150),
			
			TutorialData.SetType(1175,2,default(ObjectType)),
			TutorialData.SetText(1175,10,default(ObjectType)),
			TutorialData.FadeOut(1175,ObjectType.TouchMark),
			TutorialData.FadeIn(1175,ObjectType.Finger),
			TutorialData.WaitAnime(1175,ObjectType.Finger),
			TutorialData.SetVisible(1175,false,ObjectType.SkipButton),
			TutorialData.Callback(1175,Tutorial1_2_1175Callback),
			TutorialData.Wait(1175),
			TutorialData.FadeOut(1175,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(1175,ObjectType.RedFrame,ObjectType.Finger),

			TutorialData.SetStep(1200,3,25),
			TutorialData.SetType(1200,2,default(ObjectType)),
			TutorialData.SetText(1200,11,default(ObjectType)),
			TutorialData.FadeIn(1200,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(1200,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.PlayStepupAnime(1200),
			TutorialData.Callback(1200,Tutorial1_2_1200Callback),
			TutorialData.Label(1200,"1201"),
			TutorialData.Wait(1200),
			
			
			TutorialData.SetVisible(1200,true,ObjectType.SkipButton),
			TutorialData.SetType(1300,3,default(ObjectType)),
			TutorialData.SetText(1300,12,default(ObjectType)),
			TutorialData.FadeIn(1300,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(1300,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitTouch(1300),
			TutorialData.FadeOut(1300,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(1300,ObjectType.RedFrame,ObjectType.TouchMark),
			
			TutorialData.SetType(1400,2,default(ObjectType)),
			TutorialData.SetText(1400,13,default(ObjectType)),
			TutorialData.FadeIn(1400,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(1400,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.SetVisible(1400,false,ObjectType.SkipButton),
			TutorialData.Callback(1400,Tutorial1_2_1400Callback),
			TutorialData.Label(1400,"1401"),
			TutorialData.Wait(1400),
			TutorialData.Label(1400,"1404"),
			
			TutorialData.SetVisible(1600,true,ObjectType.SkipButton),
			TutorialData.SetType(1600,4,default(ObjectType)),
			TutorialData.SetText(1600,14,default(ObjectType)),
			TutorialData.FadeIn(1600,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitAnime(1600,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitTouch(1600),
			TutorialData.SetType(1600,0,default(ObjectType)),
			TutorialData.SetText(1600,15,default(ObjectType)),
			TutorialData.FadeIn(1600,ObjectType.RedFrame),
			TutorialData.WaitAnime(1600,ObjectType.RedFrame),
			TutorialData.WaitTouch(1600),
			TutorialData.FadeOut(1600,ObjectType.RedFrame),
			TutorialData.WaitAnime(1600,ObjectType.RedFrame),
			TutorialData.SetVisible(1600,true,ObjectType.SkipButton),
			TutorialData.SetType(1600,1,default(ObjectType)),
			TutorialData.SetText(1600,16,default(ObjectType)),
			TutorialData.FadeIn(1600,ObjectType.TouchMark),
			TutorialData.WaitAnime(1600,ObjectType.TouchMark),
			TutorialData.WaitTouch(1600),
			TutorialData.FadeOut(1600,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitAnime(1600,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.SetVisible(1600,false,ObjectType.RedFrame,ObjectType.SkipButton),
			TutorialData.Callback(1600,Tutorial1_2_1600Callback2),
			TutorialData.Wait(1600),
			
			TutorialData.SetStep(1800,4,26),
			TutorialData.SetVisible(1800,true,ObjectType.SkipButton),
			TutorialData.SetType(1800,3,default(ObjectType)),
			TutorialData.SetText(1800,17,default(ObjectType)),
			TutorialData.FadeIn(1800,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(1800,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.PlayStepupAnime(1800),
			TutorialData.WaitTouch(1800),
			TutorialData.FadeOut(1800,ObjectType.Solche,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(1800,ObjectType.Solche,ObjectType.RedFrame,ObjectType.TouchMark),
			
			TutorialData.SetVisible(1900,true,ObjectType.RedFrame),
			TutorialData.Callback(1900,EnableCharSkill_Callback),
			TutorialData.SetType(1900,2,default(ObjectType)),
			TutorialData.SetText(1900,18,default(ObjectType)),
			TutorialData.FadeIn(1900,ObjectType.Solche,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(1900,ObjectType.Solche,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.SetVisible(1900,false,ObjectType.SkipButton),
			TutorialData.Callback(1900,Tutorial1_2_1900Callback),
			TutorialData.Wait(1900),
			
			TutorialData.FadeOut(1900,ObjectType.Solche,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(1900,ObjectType.Solche,ObjectType.RedFrame,ObjectType.Finger),
			
			TutorialData.FadeIn(2000,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(2000,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.Callback(2000,Tutorial1_2_2000Callback),
			TutorialData.Wait(2000),
			TutorialData.FadeOut(2000,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.Callback(2000,Tutorial1_2_2000Callback2),
			TutorialData.Wait(2000),
			TutorialData.SetVisible(2000,false,ObjectType.RedFrame),
			TutorialData.Callback(2100,DisableCharSkill_Callback),

			TutorialData.SetVisible(2100,true,ObjectType.SkipButton),
			TutorialData.SetType(2100,1,default(ObjectType)),
			TutorialData.SetText(2100,19,default(ObjectType)),
			TutorialData.FadeIn(2100,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitAnime(2100,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitTouch(2100),
			TutorialData.SetType(2100,0,default(ObjectType)),
			TutorialData.SetText(2100,20,default(ObjectType)),
			TutorialData.FadeIn(2100,ObjectType.RedFrame),
			TutorialData.WaitAnime(2100,ObjectType.RedFrame),
			TutorialData.WaitTouch(2100),
			TutorialData.SetType(2100,1,default(ObjectType)),
			TutorialData.SetText(2100,21,default(ObjectType)),
			TutorialData.WaitTouch(2100),
			TutorialData.FadeOut(2100,ObjectType.Solche,ObjectType.RedFrame),
			TutorialData.WaitAnime(2100,ObjectType.Solche,ObjectType.RedFrame),

			TutorialData.SetType(2200,0,default(ObjectType)),
			TutorialData.SetText(2200,22,default(ObjectType)),
			TutorialData.FadeIn(2200,ObjectType.Solche,ObjectType.RedFrame),
			TutorialData.WaitAnime(2200,ObjectType.Solche,ObjectType.RedFrame),
			TutorialData.WaitTouch(2200),
			TutorialData.SetVisible(2200,false,ObjectType.SkipButton),
			TutorialData.FadeOut(2200,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(2200,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.Wait(2200),

			TutorialData.Label(1200,"1202"),
			TutorialData.FadeOut(1200,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.JumpLabel(1200,"1201"),

			TutorialData.Label(1400,"1402"),
			TutorialData.FadeOut(1400,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.Wait(1400),
			TutorialData.Label(1400,"1403"),
			TutorialData.FadeIn(1400,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.JumpLabel(1400,"1401"),
        };

		/// <summary>
		/// Script for Dungeon2_1, step 1 of 3 with texts 0 to 11. It blocks six features, including
		/// auto skill and equipment force, which the Dungeon1 scripts leave alone. Section 250
		/// waits for the 25-cell panel scan to find all null. Section 400 first waits for a
		/// player-caused monster action, then runs an attack loop on labels "401" to "404", whose
		/// detour blocks sit at the end of the array. Section 600 waits for the player to start a
		/// soul boost, and section 700 waits for it to finish.
		/// </summary>
		public readonly TutorialData[] tutorial2_1Datas = new TutorialData[]{
			TutorialData.Callback(100,DisableCharSkill_Callback),
			TutorialData.Callback(100,DisableCharAutoSkill_Callback),
			TutorialData.Callback(100,DisableCharaInfoWindow_Callback),
			TutorialData.Callback(100,DisableEquipmentForce_Callback),
			TutorialData.Callback(100,DisableTacticalBonus_Callback),
			TutorialData.Callback(100,DisableFloorCompleteBonus_Callback),
			TutorialData.SetType(100,1,ObjectType.MaskHole),
			TutorialData.SetVisible(100,false,ObjectType.RedFrame),
			TutorialData.SetVisible(100,true,ObjectType.SkipButton),
			TutorialData.SetPositionType(100,1,default(ObjectType)),
			TutorialData.SetMaxStep(100,3),
			TutorialData.SetStep(100,1,14),
			TutorialData.SetType(100,0,default(ObjectType)),
			TutorialData.SetText(100,0,default(ObjectType)),
			TutorialData.FadeIn(100,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(100,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.PlayStepupAnime(100),
			TutorialData.WaitTouch(100),
			TutorialData.SetType(100,0,default(ObjectType)),
			TutorialData.SetText(100,1,default(ObjectType)),
			TutorialData.WaitTouch(100),
			TutorialData.SetType(100,2,default(ObjectType)),
			TutorialData.SetText(100,2,default(ObjectType)),
			TutorialData.WaitTouch(100),
			TutorialData.SetType(100,1,default(ObjectType)),
			TutorialData.SetText(100,3,default(ObjectType)),
			TutorialData.WaitTouch(100),
			TutorialData.FadeOut(100,ObjectType.Solche,ObjectType.RedFrame),
			TutorialData.WaitAnime(100,ObjectType.Solche,ObjectType.RedFrame),



			TutorialData.SetVisible(200,true,ObjectType.RedFrame,ObjectType.SkipButton),
			TutorialData.SetType(200,0,default(ObjectType)),
			TutorialData.SetText(200,4,default(ObjectType)),
			TutorialData.FadeIn(200,ObjectType.Solche,ObjectType.RedFrame),
			TutorialData.WaitAnime(200,ObjectType.Solche,ObjectType.RedFrame),
			TutorialData.WaitTouch(200),
			TutorialData.FadeOut(200,ObjectType.Solche,ObjectType.TouchMark),
			TutorialData.WaitAnime(200,ObjectType.Solche,ObjectType.TouchMark),
			
			TutorialData.SetVisible(250,false,ObjectType.SkipButton),
			TutorialData.FadeIn(250,ObjectType.Finger),
			TutorialData.WaitAnime(250,ObjectType.Finger),
			TutorialData.Callback(250,Tutorial2_1_250Callback),
			TutorialData.Wait(250),
			TutorialData.FadeOut(250,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(250,ObjectType.RedFrame,ObjectType.Finger),
			
			TutorialData.SetVisible(300,true,ObjectType.RedFrame,ObjectType.SkipButton),
			TutorialData.SetType(300,1,default(ObjectType)),
			TutorialData.SetText(300,5,default(ObjectType)),
			TutorialData.FadeIn(300,ObjectType.Solche,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(300,ObjectType.Solche,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitTouch(300),
			TutorialData.SetVisible(300,false,ObjectType.SkipButton),
			TutorialData.FadeOut(300,ObjectType.Solche,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(300,ObjectType.Solche,ObjectType.RedFrame,ObjectType.TouchMark),
			
			TutorialData.SetType(400,0,default(ObjectType)),
			TutorialData.SetText(400,6,default(ObjectType)),
			TutorialData.FadeIn(400,ObjectType.Solche,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.WaitAnime(400,ObjectType.Solche,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.Callback(400,Tutorial2_1_400Callback),
			TutorialData.Wait(400),
			TutorialData.Callback(400,Tutorial2_1_400Callback2),
			TutorialData.Label(400,"401"),
			TutorialData.Wait(400),
			TutorialData.Label(400,"404"), // 戦闘終了
			TutorialData.SetVisible(500,true,ObjectType.SkipButton),
			TutorialData.SetType(300,2,default(ObjectType)),
			TutorialData.SetText(300,7,default(ObjectType)),
			TutorialData.FadeIn(500,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(500,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitTouch(500),
			TutorialData.SetVisible(500,false,ObjectType.RedFrame,ObjectType.SkipButton),
			TutorialData.FadeOut(500,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(500,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.Callback(600,Tutorial2_1_600Callback),
			TutorialData.Wait(600),
			TutorialData.SetStep(1800,2,15),
			TutorialData.SetVisible(700,true,ObjectType.SkipButton),
			TutorialData.SetType(700,1,default(ObjectType)),
			TutorialData.SetText(700,8,default(ObjectType)),
			TutorialData.FadeIn(700,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitAnime(700,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitTouch(700),
			TutorialData.SetType(700,2,default(ObjectType)),
			TutorialData.SetText(700,9,default(ObjectType)),
			TutorialData.WaitTouch(700),
			
			TutorialData.SetType(700,0,default(ObjectType)),
			TutorialData.SetText(700,10,default(ObjectType)),
			TutorialData.FadeIn(700,ObjectType.RedFrame),
			TutorialData.WaitAnime(700,ObjectType.RedFrame),
			TutorialData.WaitTouch(700),

			TutorialData.SetVisible(700,false,ObjectType.RedFrame,ObjectType.SkipButton),
			TutorialData.FadeOut(700,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.WaitAnime(700,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.TouchMark),
			TutorialData.Callback(700,Tutorial2_1_700Callback),
			TutorialData.Wait(700),
			
			TutorialData.SetVisible(800,true,ObjectType.SkipButton),
			TutorialData.SetType(800,1,default(ObjectType)),
			TutorialData.SetText(800,11,default(ObjectType)),
			TutorialData.FadeIn(800,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitAnime(800,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitTouch(800),
			TutorialData.SetVisible(800,false,ObjectType.SkipButton),
			TutorialData.FadeOut(800,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitAnime(800,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.Wait(800),
			

			TutorialData.Label(400,"402"),
			
			TutorialData.FadeOut(400,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.Wait(400),
			TutorialData.Label(400,"403"),
			TutorialData.FadeIn(400,ObjectType.Solche,ObjectType.Mask,ObjectType.RedFrame,ObjectType.Finger),
			TutorialData.JumpLabel(400,"401"),
        };
        
        
		/// <summary>
		/// Script for Dungeon2_2. Its preamble runs the six Enable callbacks, which undo exactly
		/// the six blocks in the Dungeon2_1 preamble. It registers no step handlers. It sets step 3
		/// of the 3 counted across Dungeon2_1 and Dungeon2_2, shows texts 12 and 13, and hides the
		/// skip button before the closing fade.
		/// </summary>
		public readonly TutorialData[] tutorial2_2Datas = new TutorialData[]{
			TutorialData.Callback(100,EnableCharSkill_Callback),
			TutorialData.Callback(100,EnableCharAutoSkill_Callback),
			TutorialData.Callback(100,EnableCharaInfoWindow_Callback),
			TutorialData.Callback(100,EnableEquipmentForce_Callback),
			TutorialData.Callback(100,EnableTacticalBonus_Callback),
			TutorialData.Callback(100,EnableFloorCompleteBonus_Callback),
			TutorialData.SetType(100,1,ObjectType.MaskHole),
			TutorialData.SetVisible(100,false,ObjectType.RedFrame),
			TutorialData.SetVisible(100,true,ObjectType.SkipButton),
			TutorialData.SetPositionType(100,1,default(ObjectType)),
			TutorialData.SetMaxStep(100,3),
			
			TutorialData.SetStep(1000,3,16),
			TutorialData.SetType(1000,0,default(ObjectType)),
			TutorialData.SetText(1000,12,default(ObjectType)),
			TutorialData.FadeIn(1000,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitAnime(1000,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.PlayStepupAnime(1000),
			TutorialData.WaitTouch(1000),
			TutorialData.SetType(1000,1,default(ObjectType)),
			TutorialData.SetText(1000,13,default(ObjectType)),
			TutorialData.WaitTouch(1000),
			
			TutorialData.SetVisible(1000,false,ObjectType.SkipButton),
			TutorialData.FadeOut(1000,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.WaitAnime(1000,ObjectType.Solche,ObjectType.Mask,ObjectType.TouchMark),
			TutorialData.Wait(1000),
        };

		/// <summary>
		/// The four array field initializers run before this constructor body, so each array is
		/// fully built when tutorialDatas collects them.
		/// </summary>
		public Tutorial()
		{
			// Slot order must match TutorialType: 0 is Dungeon1_1, 1 is Dungeon1_2, 2 is
			// Dungeon2_1 and 3 is Dungeon2_2. To add a tutorial, add an enum value before Max and
			// its array at the same position here.
			tutorialDatas = new TutorialData[][]{
				tutorial1_1Datas,
				tutorial1_2Datas,
				tutorial2_1Datas,
				tutorial2_2Datas,
			};
		}

		/// <summary>
		/// Picks a script by enum value and passes it to the base StartTutorial overload that takes
		/// the array. For example, Dungeon2_1 casts to 2 and selects tutorial2_1Datas.
		/// </summary>
		public void StartTutorial(TutorialType type)
		{
			// There is no range check, so any value outside 0 to 3, including Max, throws on this
			// array access before the base method is called.
			StartTutorial(tutorialDatas[(int)type]);
		}

		/// <summary>
		/// Maps the current mode to one of two names, one per dungeon. Tutorials that share a name
		/// also share one run of SetText indices: 0–5 then 6–22 for the first pair, and 0–11 then
		/// 12–13 for the second.
		/// </summary>
		protected override string GetModeName()
		{
			// GetMode() is cast to TutorialType. For example, mode 3 becomes Dungeon2_2 and
			// returns "DungeonPlayScene_02".
			switch ((TutorialType)GetMode())
			{
			case TutorialType.Dungeon1_1:
			case TutorialType.Dungeon1_2:
				return "DungeonPlayScene_01";
			case TutorialType.Dungeon2_1:
			case TutorialType.Dungeon2_2:
				return "DungeonPlayScene_02";
			// A mode outside 0 to 3, such as Max, falls back to the first dungeon's name and does
			// not throw.
			default:
				return "DungeonPlayScene_01";
			}
		}

		//-----------------------------------------------------------------
		private static void DisableCharSkill_Callback(int mode, int step)
		{
			// Registers CancelUseCharaSkill at UseCharaSkillBefore, so skill attempts are
			// cancelled until EnableCharSkill_Callback removes it. In the Dungeon1_2 script,
			// section 1900 removes this block before registering its own UseCharaSkillBefore
			// handler.
			InterruptManager.AddEvent(MinoType.InterruptTiming.UseCharaSkillBefore, CancelUseCharaSkill);
		}

		private static void EnableCharSkill_Callback(int mode, int step)
		{
			// Passes the same static method that DisableCharSkill_Callback registered, so this
			// call pairs with that one.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.UseCharaSkillBefore, CancelUseCharaSkill);
		}

		private static void DisableCharAutoSkill_Callback(int mode, int step)
		{
			DungeonCore core = DungeonCore.Instance;
			// Auto skill is switched by a plain flag on the DungeonCore singleton and not by an
			// interrupt handler, so clearing it twice has the same effect as once.
			core.charaAutoSkillEnable = false;
		}

		private static void EnableCharAutoSkill_Callback(int mode, int step)
		{
			DungeonCore core = DungeonCore.Instance;
			// Only the Dungeon2_2 preamble calls this, restoring what the Dungeon2_1 preamble
			// cleared.
			core.charaAutoSkillEnable = true;
		}

		private static void DisableEquipmentForce_Callback(int mode, int step)
		{
			DungeonCore core = DungeonCore.Instance;
			// Uses the same flag pattern as auto skill: the Dungeon2_1 script clears it and the
			// Dungeon2_2 script sets it again.
			core.equipmentForceEnable = false;
		}

		private static void EnableEquipmentForce_Callback(int mode, int step)
		{
			DungeonCore core = DungeonCore.Instance;
			core.equipmentForceEnable = true;
		}

		/// <summary>
		/// Ignores source and timing and requests cancellation of whatever action reached the
		/// interrupt point. Player and non-player actions are therefore both stopped, unlike the
		/// step handlers below that filter on PlayerNormalAction.
		/// </summary>
		public static void CancelUseCharaSkill(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			interruptedAction.RequestCancel();
		}

		private static void DisableCharaInfoWindow_Callback(int mode, int step)
		{
			DungeonCore core = DungeonCore.Instance;
			// Goes through SetEnableCharaInfoWindow and not a field, unlike the auto-skill and
			// equipment-force switches.
			core.SetEnableCharaInfoWindow(false);
		}

		private static void EnableCharaInfoWindow_Callback(int mode, int step)
		{
			DungeonCore core = DungeonCore.Instance;
			core.SetEnableCharaInfoWindow(true);
		}

		private static void DisableSoulBoost_Callback(int mode, int step)
		{
			// Soul boost is blocked the same way as skills: a cancel handler stays registered at
			// the matching Before timing until its Enable counterpart removes it.
			InterruptManager.AddEvent(MinoType.InterruptTiming.SoulBoostBefore, CancelSoulBoost);
		}

		private static void EnableSoulBoost_Callback(int mode, int step)
		{
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.SoulBoostBefore, CancelSoulBoost);
		}

		public static void CancelSoulBoost(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			// Same body as CancelUseCharaSkill. Each blocked feature has its own handler so that
			// removing one block leaves the others registered.
			interruptedAction.RequestCancel();
		}

		private static void DisableTacticalBonus_Callback(int mode, int step)
		{
			// Installed by the Dungeon1_1, Dungeon1_2 and Dungeon2_1 preambles.
			InterruptManager.AddEvent(MinoType.InterruptTiming.TacticalBonusBefore, CancelTacticalBonus);
		}

		private static void EnableTacticalBonus_Callback(int mode, int step)
		{
			// Called from the Dungeon2_2 preamble to undo the tactical bonus block.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.TacticalBonusBefore, CancelTacticalBonus);
		}

		public static void CancelTacticalBonus(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			interruptedAction.RequestCancel();
		}

		private static void DisableFloorCompleteBonus_Callback(int mode, int step)
		{
			// Also installed by the Dungeon1_1, Dungeon1_2 and Dungeon2_1 preambles, at the
			// FloorCompleteBonusBefore timing.
			InterruptManager.AddEvent(MinoType.InterruptTiming.FloorCompleteBonusBefore, CancelFloorCompleteBonus);
		}

		private static void EnableFloorCompleteBonus_Callback(int mode, int step)
		{
			// Called from the Dungeon2_2 preamble, paired with the registration above by the same
			// static method.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.FloorCompleteBonusBefore, CancelFloorCompleteBonus);
		}

		public static void CancelFloorCompleteBonus(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			interruptedAction.RequestCancel();
		}

		//-----------------------------------------------------------------
		private static void Tutorial1_1_150Callback(int mode, int step)
		{
			// Section 150 of Dungeon1_1 registers this just before its Wait, with the skip button
			// hidden.
			InterruptManager.AddEvent(MinoType.InterruptTiming.PanelOpenBefore, Tutorial1_1_150_PanelTouched);
		}

		/// <summary>
		/// Runs before a panel opens but does not cancel the opening, so the panel still opens
		/// while the script moves on.
		/// </summary>
		public static void Tutorial1_1_150_PanelTouched(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			// Removing itself first makes the handler one-shot. Otherwise every later panel open
			// would call SkipProcess again in whatever section the script had reached.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.PanelOpenBefore, Tutorial1_1_150_PanelTouched);
			// Calls SkipProcess on the DungeonCore tutorial object, the call this section's Wait
			// entry is paired with.
			core.tutorial.SkipProcess();
		}

		private static void Tutorial1_1_200Callback(int mode, int step)
		{
			// Section 200 registers this right after section 150 ends and waits for the next
			// WaitStateBefore from any source.
			InterruptManager.AddEvent(MinoType.InterruptTiming.WaitStateBefore, Tutorial1_1_200_WaitBefore);
		}

		public static void Tutorial1_1_200_WaitBefore(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			// One-shot, like the section 150 handler, and for the same reason.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.WaitStateBefore, Tutorial1_1_200_WaitBefore);
			core.tutorial.SkipProcess();
		}

		private static void Tutorial1_1_250Callback(int mode, int step)
		{
			// Section 250 hides the red frame and skip button just before registering this stairs
			// handler.
			InterruptManager.AddEvent(MinoType.InterruptTiming.UseStairsBefore, Tutorial1_1_250_StairsTouching);
		}

		public static void Tutorial1_1_250_StairsTouching(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			// Removed before SkipProcess so that touching the stairs again later does not advance
			// the script.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.UseStairsBefore, Tutorial1_1_250_StairsTouching);
			core.tutorial.SkipProcess();
		}

		private static void Tutorial1_1_600Callback(int mode, int step)
		{
			// Uses the After timing, so it reacts once the stairs have been used, not when they
			// are first touched as in section 250.
			InterruptManager.AddEvent(MinoType.InterruptTiming.UseStairsAfter, Tutorial1_1_600_FloorMoving);
		}

		public static void Tutorial1_1_600_FloorMoving(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			// One-shot: the next stairs use after the script ends does not reach this handler.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.UseStairsAfter, Tutorial1_1_600_FloorMoving);
			core.tutorial.SkipProcess();
		}

		//-----------------------------------------------------------------
		private static void Tutorial1_2_800Callback(int mode, int step)
		{
			// Section 800 registers this. The handler stays registered across panel opens until
			// the condition below holds.
			InterruptManager.AddEvent(MinoType.InterruptTiming.PanelOpenAfter, Tutorial1_2_800_PanelOpened);
		}

		public static void Tutorial1_2_800_PanelOpened(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			// Checks cells (1,4), (2,4) and (3,4) of panelManager. While all three are non-null,
			// the handler returns without removing itself. For example, once (2,4) reads null
			// after an open, it removes itself and calls SkipProcess.
			if (core.panelManager[1, 4] == null || core.panelManager[2, 4] == null || core.panelManager[3, 4] == null)
			{
				InterruptManager.RemoveEvent(MinoType.InterruptTiming.PanelOpenAfter, Tutorial1_2_800_PanelOpened);
				core.tutorial.SkipProcess();
			}
		}

		private static void Tutorial1_2_800Callback2(int mode, int step)
		{
			DungeonCore core = DungeonCore.Instance;
			// Runs after the 800 Wait and picks the first null cell in the order (1,4), (2,4),
			// (3,4). With (1,4) non-null and (2,4) null, it jumps to "901". When none is null, no
			// jump is made.
			if (core.panelManager[1, 4] == null)
			{
				// The three labels lead into identical blocks that show text 7 and jump to "1000".
				// Only the highlighted position set by the script differs, if any.
				core.tutorial.JumpLabel("900");
			}
			else if (core.panelManager[2, 4] == null)
			{
				core.tutorial.JumpLabel("901");
			}
			else if (core.panelManager[3, 4] == null)
			{
				core.tutorial.JumpLabel("902");
			}
		}

		private static void Tutorial1_2_1100Callback(int mode, int step)
		{
			// Section 1100 waits for any panel to finish opening, with no condition on which one.
			InterruptManager.AddEvent(MinoType.InterruptTiming.PanelOpenAfter, Tutorial1_2_1100_PanelTouched);
		}

		public static void Tutorial1_2_1100_PanelTouched(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			// Removed first so that later panel opens in section 1150 and after do not skip ahead.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.PanelOpenAfter, Tutorial1_2_1100_PanelTouched);
			core.tutorial.SkipProcess();
		}

		private static void Tutorial1_2_1100Callback2(int mode, int step)
		{
			// Registered only after the 1100 panel wait has ended, with a FadeOut between this
			// callback and its Wait.
			InterruptManager.AddEvent(MinoType.InterruptTiming.WaitStateBefore, Tutorial1_2_1100_WaitBefore);
		}

		public static void Tutorial1_2_1100_WaitBefore(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.WaitStateBefore, Tutorial1_2_1100_WaitBefore);
			core.tutorial.SkipProcess();
		}

		private static void Tutorial1_2_1175Callback(int mode, int step)
		{
			InterruptManager.AddEvent(MinoType.InterruptTiming.PanelOpenAfter, Tutorial1_2_1175_PanelOpened);
		}

		public static void Tutorial1_2_1175_PanelOpened(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			// Passes null to GetLocatableVisibleObjects. Once that returns at least one monster,
			// the handler ends the wait. With zero monsters, it stays registered for the next
			// panel open.
			Monster[] monsters = core.monsterManager.GetLocatableVisibleObjects(null);
			if (monsters.Length > 0)
			{
				InterruptManager.RemoveEvent(MinoType.InterruptTiming.PanelOpenAfter, Tutorial1_2_1175_PanelOpened);
				core.tutorial.SkipProcess();
			}
		}

		private static void Tutorial1_2_1200Callback(int mode, int step)
		{
			// Registers both loop handlers together. The script then sets label "1201" right
			// before its Wait so that the "1202" detour can return to it.
			InterruptManager.AddEvent(MinoType.InterruptTiming.AttackStateBefore, Tutorial1_2_1200_AttackStateBefore);
			InterruptManager.AddEvent(MinoType.InterruptTiming.MonsterActionStateAfter, Tutorial1_2_1200_MonsterActionStateAfter);
		}

		public static void Tutorial1_2_1200_AttackStateBefore(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			// Only the player's normal action counts. Attacks from other sources leave the script
			// where it is.
			if (source != MinoType.InterruptSource.PlayerNormalAction)
			{
				return;
			}
			// Jumps to the "1202" detour at the end of the array, which fades the guidance out and
			// jumps back to "1201" to wait again. This handler stays registered, so each player
			// attack repeats the detour.
			core.tutorial.JumpLabel("1202");
		}

		public static void Tutorial1_2_1200_MonsterActionStateAfter(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			if (source != MinoType.InterruptSource.PlayerNormalAction)
			{
				return;
			}
			// Both section 1200 handlers are removed together. Leaving the attack handler would
			// make player attacks in later sections jump to "1202".
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.AttackStateBefore, Tutorial1_2_1200_AttackStateBefore);
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.MonsterActionStateAfter, Tutorial1_2_1200_MonsterActionStateAfter);
			// A player-caused monster action ends section 1200, unlike section 1400, where it only
			// restores the guidance.
			core.tutorial.SkipProcess();
		}

		private static void Tutorial1_2_1400Callback(int mode, int step)
		{
			// Three handlers steer the section 1400 loop: attack goes to "1402", monster action to
			// "1403", and soul gained to "1404", past the loop's Wait.
			InterruptManager.AddEvent(MinoType.InterruptTiming.AttackStateBefore, Tutorial1_2_1400_AttackStateBefore);
			InterruptManager.AddEvent(MinoType.InterruptTiming.MonsterActionStateAfter, Tutorial1_2_1400_MonsterActionStateAfter);
			InterruptManager.AddEvent(MinoType.InterruptTiming.GetSoulAfter, Tutorial1_2_1400_GotSoul);
		}

		public static void Tutorial1_2_1400_AttackStateBefore(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			if (source != MinoType.InterruptSource.PlayerNormalAction)
			{
				return;
			}
			// "1402" fades the guidance out and waits. The monster-action handler then jumps to
			// "1403", which fades it back in and returns to "1401".
			core.tutorial.JumpLabel("1402");
		}

		public static void Tutorial1_2_1400_MonsterActionStateAfter(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			if (source != MinoType.InterruptSource.PlayerNormalAction)
			{
				return;
			}
			// Only restores the guidance through "1403". The section ends when the player gains a
			// soul.
			core.tutorial.JumpLabel("1403");
		}

		public static void Tutorial1_2_1400_GotSoul(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			if (source != MinoType.InterruptSource.PlayerNormalAction)
			{
				return;
			}
			// All three are removed before the jump so none of them fires in later sections. For
			// example, a left-over attack handler would keep jumping to "1402" during section
			// 1600.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.AttackStateBefore, Tutorial1_2_1400_AttackStateBefore);
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.MonsterActionStateAfter, Tutorial1_2_1400_MonsterActionStateAfter);
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.GetSoulAfter, Tutorial1_2_1400_GotSoul);
			// "1404" sits right after the 1400 Wait, so the script continues into section 1600.
			core.tutorial.JumpLabel("1404");
		}

		private static void Tutorial1_2_1600Callback(int mode, int step)
		{
			InterruptManager.AddEvent(MinoType.InterruptTiming.GetIngredientAfter, Tutorial1_2_1600_IngredientGot);
		}

		public static void Tutorial1_2_1600_IngredientGot(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.GetIngredientAfter, Tutorial1_2_1600_IngredientGot);
			core.tutorial.SkipProcess();
		}

		private static void Tutorial1_2_1600Callback2(int mode, int step)
		{
			// Registered at the end of section 1600. The handler waits for a return circle to
			// become locatable and visible after a panel opens.
			InterruptManager.AddEvent(MinoType.InterruptTiming.PanelOpenAfter, Tutorial1_2_1600_PanelOpened);
		}

		public static void Tutorial1_2_1600_PanelOpened(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			ReturnCircle[] returnCircles = core.returnCircleManager.GetLocatableVisibleObjects(null);
			// With zero return circles, the handler stays registered and checks again on the next
			// PanelOpenAfter.
			if (returnCircles.Length > 0)
			{
				InterruptManager.RemoveEvent(MinoType.InterruptTiming.PanelOpenAfter, Tutorial1_2_1600_PanelOpened);
				core.tutorial.SkipProcess();
			}
		}

		private static void Tutorial1_2_1800Callback(int mode, int step)
		{
			InterruptManager.AddEvent(MinoType.InterruptTiming.UseReturnCircleBefore, Tutorial1_2_1800_StairsTouching);
		}

		public static void Tutorial1_2_1800_StairsTouching(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.UseReturnCircleBefore, Tutorial1_2_1800_StairsTouching);
			core.tutorial.SkipProcess();
		}

		private static void Tutorial1_2_1900Callback(int mode, int step)
		{
			// EnableCharSkill_Callback runs earlier in section 1900 and removes
			// CancelUseCharaSkill, so the skill use that triggers this handler is not cancelled by
			// that block.
			InterruptManager.AddEvent(MinoType.InterruptTiming.UseCharaSkillBefore, Tutorial1_2_1900_CharacterTouching);
		}

		public static void Tutorial1_2_1900_CharacterTouching(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			// Removed first: section 2000 then waits on the After timing of the same skill use
			// through a separate handler.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.UseCharaSkillBefore, Tutorial1_2_1900_CharacterTouching);
			core.tutorial.SkipProcess();
		}

		private static void Tutorial1_2_2000Callback(int mode, int step)
		{
			// Section 2000 waits for the skill to complete, unlike section 1900, which reacts
			// before it runs.
			InterruptManager.AddEvent(MinoType.InterruptTiming.UseCharaSkillAfter, Tutorial1_2_2000_CharaSkillUsed);
		}

		public static void Tutorial1_2_2000_CharaSkillUsed(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.UseCharaSkillAfter, Tutorial1_2_2000_CharaSkillUsed);
			core.tutorial.SkipProcess();
		}

		private static void Tutorial1_2_2000Callback2(int mode, int step)
		{
			// Registered after the 2000 FadeOut. It waits for the next GetSoulAfter without a
			// source check, unlike the section 1400 soul handler.
			InterruptManager.AddEvent(MinoType.InterruptTiming.GetSoulAfter, Tutorial1_2_2000_GotSoul);
		}

		public static void Tutorial1_2_2000_GotSoul(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.GetSoulAfter, Tutorial1_2_2000_GotSoul);
			core.tutorial.SkipProcess();
		}

		//-----------------------------------------------------------------
		private static void Tutorial2_1_250Callback(int mode, int step)
		{
			// Section 250 of Dungeon2_1 hides the skip button and shows the finger before
			// registering this.
			InterruptManager.AddEvent(MinoType.InterruptTiming.PanelOpenAfter, Tutorial2_1_250_PanelOpened);
		}

		public static void Tutorial2_1_250_PanelOpened(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			// Scans y from 1 to 5 and x from 0 to 4, 25 cells in all. Row 0 is not checked.
			for (int y = 1; y < 6; y++)
			{
				for (int x = 0; x < 5; x++)
				{
					if (core.panelManager[x, y] != null)
					{
						// The first non-null cell returns at once and keeps the handler registered
						// for the next panel open.
						return;
					}
				}
			}
			// Reached only when all 25 cells read null. The handler then removes itself and ends
			// the section.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.PanelOpenAfter, Tutorial2_1_250_PanelOpened);
			core.tutorial.SkipProcess();
		}

		private static void Tutorial2_1_400Callback(int mode, int step)
		{
			// First stage of section 400: it waits for a monster action caused by the player's
			// normal action.
			InterruptManager.AddEvent(MinoType.InterruptTiming.MonsterActionStateAfter, Tutorial2_1_400_MonsterAppear);
		}

		private static void Tutorial2_1_400Callback2(int mode, int step)
		{
			// Registered only after the first wait has ended and MonsterAppear has removed itself.
			// From then on, the MonsterActionStateAfter timing carries only the loop handler.
			InterruptManager.AddEvent(MinoType.InterruptTiming.AttackStateBefore, Tutorial2_1_400_AttackStateBefore);
			InterruptManager.AddEvent(MinoType.InterruptTiming.MonsterActionStateAfter, Tutorial2_1_400_MonsterActionStateAfter);
			InterruptManager.AddEvent(MinoType.InterruptTiming.GetSoulAfter, Tutorial2_1_400_GotSoul);
		}

		public static void Tutorial2_1_400_MonsterAppear(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			if (source != MinoType.InterruptSource.PlayerNormalAction)
			{
				return;
			}
			// Removed before SkipProcess so that the next player-caused monster action reaches
			// only the loop handler from the second callback.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.MonsterActionStateAfter, Tutorial2_1_400_MonsterAppear);
			core.tutorial.SkipProcess();
		}

		public static void Tutorial2_1_400_AttackStateBefore(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			if (source != MinoType.InterruptSource.PlayerNormalAction)
			{
				return;
			}
			// Same detour as Dungeon1_2 section 1400: "402" fades out and waits, and "403" fades
			// back in and returns to "401". This handler stays registered for every player attack.
			core.tutorial.JumpLabel("402");
		}

		public static void Tutorial2_1_400_MonsterActionStateAfter(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			if (source != MinoType.InterruptSource.PlayerNormalAction)
			{
				return;
			}
			// Brings the guidance back through "403" after each player-caused monster action,
			// without ending the section.
			core.tutorial.JumpLabel("403");
		}

		public static void Tutorial2_1_400_GotSoul(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			if (source != MinoType.InterruptSource.PlayerNormalAction)
			{
				return;
			}
			// Removes all three handlers so they stay silent in sections 500 to 800, then jumps
			// past the loop's Wait.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.AttackStateBefore, Tutorial2_1_400_AttackStateBefore);
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.MonsterActionStateAfter, Tutorial2_1_400_MonsterActionStateAfter);
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.GetSoulAfter, Tutorial2_1_400_GotSoul);
			core.tutorial.JumpLabel("404");
		}

		private static void Tutorial2_1_600Callback(int mode, int step)
		{
			// Section 600 waits for the player to start a soul boost. The Dungeon2_1 preamble does
			// not call DisableSoulBoost_Callback.
			InterruptManager.AddEvent(MinoType.InterruptTiming.SoulBoostBefore, Tutorial2_1_600_SoulBoost);
		}

		public static void Tutorial2_1_600_SoulBoost(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			// Soul boosts from other sources are ignored, and the handler stays registered.
			if (source != MinoType.InterruptSource.PlayerNormalAction)
			{
				return;
			}
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.SoulBoostBefore, Tutorial2_1_600_SoulBoost);
			core.tutorial.SkipProcess();
		}

		private static void Tutorial2_1_700Callback(int mode, int step)
		{
			// Section 700 registers this after its closing fade. It waits for the After timing,
			// once the soul boost has run, with the same player-only filter.
			InterruptManager.AddEvent(MinoType.InterruptTiming.SoulBoostAfter, Tutorial2_1_700_ClosedSoulBoost);
		}

		public static void Tutorial2_1_700_ClosedSoulBoost(MinoType.InterruptSource source, MinoType.InterruptTiming timing, Action interruptedAction)
		{
			DungeonCore core = DungeonCore.Instance;
			if (source != MinoType.InterruptSource.PlayerNormalAction)
			{
				return;
			}
			// One-shot like the others, so a later player soul boost does not advance the script
			// again.
			InterruptManager.RemoveEvent(MinoType.InterruptTiming.SoulBoostAfter, Tutorial2_1_700_ClosedSoulBoost);
			core.tutorial.SkipProcess();
		}
	}
}
