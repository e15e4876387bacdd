/*
 * Runs a set of modal message screens and a tutorial overlay, all drawn in immediate mode from
 * OnGUI. The screens are pause, win/lose, star rating, options, comics, profile dialogs, error and
 * exit prompts, a loading screen and centred battle banners. Other components switch screens by
 * sending a screen name to c_GuiMessageController_command_SetInterface over Global.globalBus; it
 * stores the name in currentInterface and raises or lowers the shared input-lock flags in Global,
 * and OnGUI dispatches on currentInterface each GUI pass. Buttons usually close their screen or
 * chain to the next by sending that same command back through the bus. Tutorial steps arrive as a
 * Hashtable through c_GuiMessageController_command_ShowTutorial, are kept in the _tutorial_ fields
 * and are drawn after the active screen until a click, a build flag or a timer ends them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Renders one message screen at a time; which one lives in currentInterface, and None draws no
/// screen.
/// </summary>
[System.Serializable]
public class c_GuiMessageController : MonoBehaviour {

	/// <summary>
	/// Set by the last SetInterface call. OnGUI switches on it, and when SetInterface is closing a
	/// screen it still reads the old value to choose which unlock path runs.
	/// </summary>
	private MessageGameInterfaces currentInterface = MessageGameInterfaces.None;
	
	/// <summary>
	/// Style holders looked up by GameObject name in Start; the drawing methods dereference them,
	/// so they depend on Start having run before the first GUI pass.
	/// </summary>
	c_GuiCommonStyleController gstyle_common;
	c_GuiWindowStyleController gstyle_window;
	c_GuiMessageStyleController gstyle_message;
	
	/// <summary>
	/// Bus message name sent when the corrupted-file dialog is confirmed; an empty string means no
	/// follow-up message is sent.
	/// </summary>
	private string _functionAfterCorruptedFile = String.Empty;
	
	/// <summary>
	/// Tutorial state written by c_GuiMessageController_command_ShowTutorial and read by
	/// _renderTutorial on each GUI pass; _tutorial_manualArrowPos is where an extra up arrow is
	/// drawn when _tutorial_isManualArrow is set.
	/// </summary>
	private bool _tutorial_isManualArrow;
	private Vector2 _tutorial_manualArrowPos = new Vector2(0,0);
	
	private bool _tutorial_noArrow;
	
	/// <summary>
	/// With _tutorial_invisibleSelect the select button is drawn with an empty style and takes its
	/// size from _tutorial_invisibleSelectRect instead of the fixed sprite size.
	/// </summary>
	private bool _tutorial_invisibleSelect;
	/// <summary>
	/// When set, the text strip is skipped, but the select button, arrows and end-of-step checks
	/// still run.
	/// </summary>
	private bool _tutorial_isTutorialNotVisible;
	private Rect _tutorial_invisibleSelectRect = new Rect();
	
	/// <summary>
	/// Marks a step that ends once Global._isTutorialBuildHasSet turns true; it is cleared when
	/// that happens.
	/// </summary>
	private bool _tutorial_needSetBuild;
	
	/// <summary>
	/// When true the step waits for a click on a button at _tutorial_selectPos; _tutorial_textPos
	/// is the top y of the 73-pixel text strip.
	/// </summary>
	private bool _tutorial_isSelect;
	private Vector2 _tutorial_selectPos = new Vector2();
	private string _tutorial_text = String.Empty;
	private int _tutorial_textPos;

	/// <summary>
	/// Called when a step ends, after Global._isTutorialShowing has been cleared; a null value
	/// would throw at that point.
	/// </summary>
	private System.Action _tutorial_callBack;
	
	private bool _isTutorialTimerAutoNextByTimer;

	//--------------------------------------------
	
	public IEnumerator c_GuiMessageController_command_unlockIFace() {
		// Global.lockMessageInterface is cleared only 0.5 s after the coroutine starts, so the
		// lock stays up for half a second after a screen asks to unlock.
		yield return new WaitForSeconds(0.5f);
		Global.lockMessageInterface = false;
	}
	/// <summary>
	/// Sets the lock at once, unlike the delayed unlock.
	/// </summary>
	public void c_GuiMessageController_command_lockIFace() {
		Global.lockMessageInterface = true;
	}
	
	
	/// <summary>
	/// GameObject.Find returns null when no object has the name, and calling GetComponent on that
	/// null would throw here.
	/// </summary>
	public void Start () {
		gstyle_common 	= (c_GuiCommonStyleController) 	GameObject.Find("_gui_styles_common").GetComponent(typeof(c_GuiCommonStyleController));
		gstyle_window 	= (c_GuiWindowStyleController) 	GameObject.Find("_gui_styles_window").GetComponent(typeof(c_GuiWindowStyleController));
		gstyle_message 	= (c_GuiMessageStyleController)	GameObject.Find("_gui_styles_message").GetComponent(typeof(c_GuiMessageStyleController));
	}
	
	/// <summary>
	/// Steps run in a fixed order: the closing unlock for profile and battle screens, assignment of
	/// the new screen, the unlock for all other screens, the reset on "None", and finally the lock
	/// for every screen except BattleMessage. A name matching no branch leaves currentInterface
	/// unchanged.
	/// </summary>
	public void c_GuiMessageController_command_SetInterface(string what) {
		
		//set unlock to False
		
		if(what == "None") {
		// While closing, currentInterface still holds the screen being closed. These screens are
		// excluded from the general unlock further down, so they are unlocked here instead. The
		// profile branch clears only the window lock; the battle branch clears both the window and
		// the common lock.
		if(
			currentInterface == MessageGameInterfaces.DeleteProfileAsk ||
			currentInterface == MessageGameInterfaces.TellExistingProfileAbout ||
			currentInterface == MessageGameInterfaces.ProfileCreate ||
			currentInterface == MessageGameInterfaces.ProfileRename
		) {
			Global.isGUIWindowDisableFace = false;
			StartCoroutine(c_GuiMessageController_command_unlockIFace());
			Global.globalBus.SendMessage("c_GuiWindowController_command_unlockIFace");
		} else if(
			currentInterface == MessageGameInterfaces.BattleMessage
		) {
			Global.isGUIWindowDisableFace = false;
			Global.isGUICommonDisableFace = false;
			StartCoroutine(c_GuiMessageController_command_unlockIFace());
			Global.globalBus.SendMessage("c_GuiWindowController_command_unlockIFace");
		}
		}
		
		// The loader bar starts at a whole percentage from 10 to 39, because the integer overload
		// of Random.Range excludes its upper bound.
		if(what == "ComlicatedLoader") {
			currentInterface = MessageGameInterfaces.ComlicatedLoader;	
			
			Global._progressComplicatedLoader = Mathf.FloorToInt(UnityEngine.Random.Range(10,40));
		}

		else if(what == "PauseMessage")
			currentInterface = MessageGameInterfaces.PauseMessage;
		else if(what == "LooseMessage") {
			Global._playMusic("sound_music_loose");
			currentInterface = MessageGameInterfaces.LooseMessage;
			Global._messageFaceBeforePause = "LooseMessage";
		} else if(what == "WinMessage") {
			Global._playMusic("sound_music_win");
			currentInterface = MessageGameInterfaces.WinMessage;
			Global._messageFaceBeforePause = "WinMessage";
		} else if(what == "StarsMessage") {
			currentInterface = MessageGameInterfaces.StarsMessage;
			Global._messageFaceBeforePause = "StarsMessage";
		} else if(what == "Options") {
			// A muted channel opens with its slider at zero volume.
			if(!Global._isSoundOn)
				Global._options_sound_volume = 0;
			if(!Global._isMusicOn)
				Global._options_music_volume = 0;
			
			// Maps volume 0..100 to a slider x of 184..340 inside the options group. For example,
			// volume 50 gives floor(78 - 156 + 340) = 262, and volume 100 gives 340.
			Global._mouseX_pos_for_music_slide = Mathf.FloorToInt(156*Global._options_music_volume/100f - 156 + 340);
			Global._mouseX_pos_for_sound_slide = Mathf.FloorToInt(156*Global._options_sound_volume/100f - 156 + 340);
			
			currentInterface = MessageGameInterfaces.Options;
			Global._messageFaceBeforePause = "Options";
		} else if(what == "Comics1") {
			currentInterface = MessageGameInterfaces.Comics1;
			Global._messageFaceBeforePause = "Comics1";
		} else if(what == "Comics2") {
			currentInterface = MessageGameInterfaces.Comics2;
			Global._messageFaceBeforePause = "Comics2";
		} else if(what == "ExitToMenuAsk") {
			currentInterface = MessageGameInterfaces.ExitToMenuAsk;
			Global._messageFaceBeforePause = "ExitToMenuAsk";
		} else if(what == "DeleteProfileAsk") {
			currentInterface = MessageGameInterfaces.DeleteProfileAsk;
			Global._messageFaceBeforePause = "DeleteProfileAsk";
		} else if(what == "ProfileCreate") {
			currentInterface = MessageGameInterfaces.ProfileCreate;
			Global._messageFaceBeforePause = "ProfileCreate";
		} else if(what == "ProfileRename") {
			currentInterface = MessageGameInterfaces.ProfileRename;
			Global._messageFaceBeforePause = "ProfileRename";
		} else if(what == "TellExistingProfileAbout") {
			currentInterface = MessageGameInterfaces.TellExistingProfileAbout;
			Global._messageFaceBeforePause = "TellExistingProfileAbout";
		} else if(what == "TellNoBattleAbout") {
			currentInterface = MessageGameInterfaces.TellNoBattleAbout;
			Global._messageFaceBeforePause = "TellNoBattleAbout";
		} else if(what == "DisplayError") {
			currentInterface = MessageGameInterfaces.DisplayError;
			Global._messageFaceBeforePause = "DisplayError";
		} else if(what == "CorruptedFileError") {
			currentInterface = MessageGameInterfaces.CorruptedFileError;
			Global._messageFaceBeforePause = "CorruptedFileError";
		} else if(what == "ExitToSystemAsk") {
			currentInterface = MessageGameInterfaces.ExitToSystemAsk;
			Global._messageFaceBeforePause = "ExitToSystemAsk";
		} else if(what == "BattleMessage") {
			currentInterface = MessageGameInterfaces.BattleMessage;
			Global._messageFaceBeforePause = "BattleMessage";
		}
		
		
		
		//SET UNLOCK
		
		if(currentInterface != MessageGameInterfaces.BattleMessage && 
			currentInterface != MessageGameInterfaces.DeleteProfileAsk && 
			currentInterface != MessageGameInterfaces.TellExistingProfileAbout && 
			currentInterface != MessageGameInterfaces.ProfileCreate && 
			currentInterface != MessageGameInterfaces.ProfileRename
		) {
			// This runs after the assignment. When opening, it tests the new screen; when closing
			// with "None", it tests the screen being closed. Together with the closing branch at
			// the top, that means each close unlocks. Opening a profile dialog skips this block,
			// so only the lock below runs.
			Global.isGUIWindowDisableFace = false;
			Global.isGUICommonDisableFace = false;
			StartCoroutine(c_GuiMessageController_command_unlockIFace());
			Global.globalBus.SendMessage("c_GuiWindowController_command_unlockIFace");
		}
		
		// The reset to None comes after the unlock test, so that test still sees the screen that
		// is closing.
		if(what == "None") {
			currentInterface = MessageGameInterfaces.None;
			Global._messageFaceBeforePause = "None";
		}
		
		


		
		//SET LOCK
		if(what == "None") {
			
		} else if(currentInterface != MessageGameInterfaces.BattleMessage) {
			// Opening any screen other than BattleMessage locks the window GUI, the common GUI and
			// this controller's own flag. This block runs last, so an opening that also passed
			// through the unlock above ends up locked. The battle banner leaves the other GUIs
			// usable.
			Global.isGUIWindowDisableFace = true;
			Global.isGUICommonDisableFace = true;
			c_GuiMessageController_command_lockIFace();
			Global.globalBus.SendMessage("c_GuiWindowController_command_lockIFace");
		}
		
	}
	
	
	
	/// <summary>
	/// Draws the active screen, then the tutorial overlay, then the optional game cursor, at
	/// GUI.depth 1. The input blockers disable the GUI before the switch and re-enable it after, so
	/// the tutorial and cursor drawn later stay clickable.
	/// </summary>
	public void OnGUI () {
		GUI.depth = 1;
		
		//input blocker in battle mode IF TUTORIAL SHOWING
		if(Global._isTutorialShowing) {
			// A showing tutorial blocks input on the screen beneath it. The current color is saved
			// and its alpha raised to 2 so the disabled controls are not drawn faded.
			GUI.enabled = false;
			Global.guiMessageDisableFaceColor = GUI.color;
			GUI.color = new Color(1,1,1,2);	
		}
		
		
		//input blocker in battle mode
		if(Global.isGUIMessageDisableFace && currentInterface != MessageGameInterfaces.BattleMessage) {
			// Global.isGUIMessageDisableFace lets other components freeze these screens; the
			// battle banner is exempt, and its drawing contains no controls.
			GUI.enabled = false;
			Global.guiMessageDisableFaceColor = GUI.color;
			GUI.color = new Color(1,1,1,2);	
		}
		
		
		// Every screen except the battle banner is drawn over Global.setBlackSquareOnScreen(); the
		// banner is drawn straight over the battle.
		switch(currentInterface) {
		case MessageGameInterfaces.PauseMessage:
			Global.setBlackSquareOnScreen();
			showPauseMessageGraphicFace();
			break;
		case MessageGameInterfaces.LooseMessage:
			Global.setBlackSquareOnScreen();
			showLooseMessageGraphicFace();
			break;
		case MessageGameInterfaces.WinMessage:
			Global.setBlackSquareOnScreen();
			showWinMessageGraphicFace();
			break;
		case MessageGameInterfaces.Comics1:
			Global.setBlackSquareOnScreen();
			showComics1GraphicFace();
			break;
		case MessageGameInterfaces.Comics2:
			Global.setBlackSquareOnScreen();
			showComics2GraphicFace();
			break;
		case MessageGameInterfaces.StarsMessage:
			Global.setBlackSquareOnScreen();
			showStarsMessageGraphicFace();
			break;
		case MessageGameInterfaces.Options:
			Global.setBlackSquareOnScreen();
			showOptionsGraphicFace();
			break;
		case MessageGameInterfaces.ExitToMenuAsk:
			Global.setBlackSquareOnScreen();
			showExitToMenuAskGraphicFace();
			break;
		case MessageGameInterfaces.TellExistingProfileAbout:
			Global.setBlackSquareOnScreen();
			showTellExistingProfileAboutGraphicFace();
			break;
		case MessageGameInterfaces.DeleteProfileAsk:
			Global.setBlackSquareOnScreen();
			showDeleteProfileAskGraphicFace();
			break;
		case MessageGameInterfaces.ProfileCreate:
			Global.setBlackSquareOnScreen();
			showProfileCreateGraphicFace();
			break;
		case MessageGameInterfaces.ProfileRename:
			Global.setBlackSquareOnScreen();
			showProfileRenameGraphicFace();
			break;
		case MessageGameInterfaces.DisplayError:
			Global.setBlackSquareOnScreen();
			showDisplayErrorGraphicFace();
			break;
		case MessageGameInterfaces.CorruptedFileError:
			Global.setBlackSquareOnScreen();
			showCorruptedFileErrorGraphicFace();
			break;
		case MessageGameInterfaces.TellNoBattleAbout:
			Global.setBlackSquareOnScreen();
			showTellNoBattleAboutGraphicFace();
			break;
		case MessageGameInterfaces.ExitToSystemAsk:
			Global.setBlackSquareOnScreen();
			showExitToSystemAskGraphicFace();
			break;
		case MessageGameInterfaces.BattleMessage:
			showBattleMessageGraphicFace();
			break;
		case MessageGameInterfaces.ComlicatedLoader:
			Global.setBlackSquareOnScreen();
			Global.setBlackSquareOnScreen();
			Global.setBlackSquareOnScreen();
			Global.setBlackSquareOnScreen();
			Global.setBlackSquareOnScreen();
			showComlicatedLoaderGraphicFace();
			break;
		default:
			break;
		} 
		
		
		//input blocker in battle mode
		if(Global.isGUIMessageDisableFace && currentInterface != MessageGameInterfaces.BattleMessage) {
			// Restores the color and enabled state saved before the switch; this has to happen
			// before the tutorial is drawn, or its buttons would be disabled too.
			GUI.color = Global.guiMessageDisableFaceColor;
			GUI.enabled = true;
		}
		
		//input blocker in battle mode IF TUTORIAL SHOWING
		if(Global._isTutorialShowing) {
			GUI.color = Global.guiMessageDisableFaceColor;
			GUI.enabled = true;
			
			
			// _renderTutorial also draws the mana pickups, so in this controller they appear while
			// a tutorial is showing.
			this._renderTutorial();
		}

		
		
		
		
		
		// Draws a 35x35 cursor sprite with its top-left corner on the pointer, last so it sits
		// above this controller's other drawing; an empty Global._GAME_CURSOR is first set to
		// "select".
		if(Global._options_is_gamecursor) {
			if(Global._GAME_CURSOR == String.Empty) 
				Global._GAME_CURSOR = "select";
			
			Vector2 mpos = Event.current.mousePosition;
			GUI.BeginGroup(new Rect(mpos.x,mpos.y,35,35));
			GUI.Box(new Rect(0,0,35,35), String.Empty, gstyle_common._gameCursor);
			GUI.EndGroup();
		}
	}
	//--------------------------------------------
	
	
	
	public void c_MessageController_command_setCorruptedFileMessage(string callbackFunc) {
		// Stores the follow-up message name, then opens the dialog through the bus; the name is
		// sent when the dialog's button is pressed.
		_functionAfterCorruptedFile = callbackFunc;
		Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "CorruptedFileError");
	}
	
	//--------------------------------------------
	
	
	
	
	void showCorruptedFileErrorGraphicFace() {
		
		
		// Covers the whole screen with the menu background before drawing the dialog; the other
		// dialogs draw only over the black square.
		GUI.Box(new Rect(0,0,Screen.width,Screen.height), String.Empty, gstyle_common.new_menu_background);
		
		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-151,436,282));
		
		GUI.Box(new Rect(0, 0,436,282), String.Empty, gstyle_common.new_quitquestion_background);
		Global.GUILabelStroke(new Rect(0,25,436,40), "Error", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.Label(new Rect(0,75,436,70), "文件已损坏！ ", gstyle_common.font_arial_16_bold_center);
		
		if(GUI.Button(new Rect(145,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			
			// Sends the stored follow-up before closing the dialog; with an empty name nothing is
			// sent.
			if(_functionAfterCorruptedFile != String.Empty)
				Global.globalBus.SendMessage(_functionAfterCorruptedFile);
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
		}
		
		Global.GUILabelStroke(new Rect(145,188,146,73), "确定", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		GUI.EndGroup();
		
	}
	//--------------------------------------------
	














	public void c_GuiMessageController_command_ShowTutorial(Hashtable hs) {
		
		// Loads one tutorial step from hs and shows it, pausing the battle unless noPause is
		// present. isSelect and selectPos must be present, since unboxing a missing key's null
		// into bool or Vector2 throws. The flags noPause, isTutorialNotVisible, noArrow,
		// needSetBuild and invisibleSelect work on presence alone; their values are never read.
		if(!hs.ContainsKey("noPause"))
			Global.globalBus.SendMessage("c_GameController_Base_command_setGamePauseInBattleMode");
		_tutorial_isSelect = (bool)hs["isSelect"];
		_tutorial_selectPos = (Vector2)hs["selectPos"];
		_tutorial_text = (string)hs["text"];
		_tutorial_callBack = (System.Action)hs["callBack"];
		
		// Each flag is reassigned on every call so a previous step's settings do not carry over.
		if(hs.ContainsKey("manualArrow")) {
			_tutorial_isManualArrow = true;
			_tutorial_manualArrowPos = (Vector2)hs["manualArrow"];
		} else {
			_tutorial_isManualArrow = false;
		}
		
		if(hs.ContainsKey("isTutorialNotVisible"))
			_tutorial_isTutorialNotVisible = true;
		else
			_tutorial_isTutorialNotVisible = false;
		
		
		if(hs.ContainsKey("autoNextByTimer")) {
			// autoNextByTimer records Time.time and a length of autoNextByTimerCount seconds, or 5
			// if absent. _renderTutorial ends the step once Global._isTutorialTimerEnd becomes
			// true; this class only resets that flag.
			Global._isTutorialTimerCount = !hs.ContainsKey("autoNextByTimerCount") ? 5.0f : (float)hs["autoNextByTimerCount"];
			Global._isTutorialTimerEnd = false;
			Global._isTutorialTimer = Time.time;
			Global._isTutorialTimerAutoNextByTimer = true;
		} else {
			Global._isTutorialTimerAutoNextByTimer = false;
		}

		if(hs.ContainsKey("noArrow"))
			_tutorial_noArrow = true;
		else
			_tutorial_noArrow = false;
		
		// Clearing Global._isTutorialBuildHasSet here means only a build finished after this call
		// ends the step.
		if(hs.ContainsKey("needSetBuild")) {
			_tutorial_needSetBuild = true;
			Global._isTutorialBuildHasSet = false;
		} else
			_tutorial_needSetBuild = false;
		
		if(hs.ContainsKey("invisibleSelect")) {
			// invisibleSelectRect supplies only the width and height of the hidden button, 100x100
			// by default; its position still comes from selectPos.
			_tutorial_invisibleSelectRect = !hs.ContainsKey("invisibleSelectRect") ? new Rect(0,0,100,100) : (Rect)hs["invisibleSelectRect"];
			_tutorial_invisibleSelect = true;
		} else {
			_tutorial_invisibleSelect = false;
		}
		
		// "top" centres the 73-pixel strip in the upper half of the screen, and any other value
		// centres it in the lower half. At Screen.height 768, top gives floor((384 - 73) / 2) =
		// 155; otherwise floor(384 + 155.5) = 539.
		if(object.Equals(hs["tutorialPos"], "top"))
			_tutorial_textPos = Mathf.FloorToInt((Screen.height / 2f - 73)/2f);
		else
			_tutorial_textPos = Mathf.FloorToInt(Screen.height / 2f + (Screen.height / 2f - 73)/2f);
		
		
		
		
		
		
		// Set last; from the next GUI pass OnGUI draws the overlay and blocks the screen beneath.
		Global._isTutorialShowing = true;
	}

	
	
	/// <summary>
	/// Draws the current step and checks whether it has ended. A step ends on a click on the select
	/// button, on Global._isTutorialBuildHasSet in a needSetBuild step, or on the timer flag in a
	/// timed step. Each ending clears Global._isTutorialShowing before calling _tutorial_callBack,
	/// so a callback that opens another step leaves that step showing, and then unpauses the game.
	/// </summary>
	private void _renderTutorial() {
		
		this.manaFellOffFromManageneraor();
		
		
		if(!_tutorial_isTutorialNotVisible) {
			// The strip is three slices: two 226-pixel ends and a centre stretched to Screen.width
			// - 452, so it spans the full width; the text is inset 50 pixels on each side.
			GUI.BeginGroup(new Rect(0,_tutorial_textPos,Screen.width,73));
			GUI.Box(new Rect(0,0,226,73), String.Empty, gstyle_common.tutorial_left_back);
			GUI.Box(new Rect(226,0,Screen.width-452,73), String.Empty, gstyle_common.tutorial_center_back);
			GUI.Box(new Rect(Screen.width-226,0,226,73), String.Empty, gstyle_common.tutorial_right_back);
			
			GUI.Label(new Rect(50,0,Screen.width-100,73), _tutorial_text, gstyle_common.font_arial_24_bold_center_word_wrap_midle);
			GUI.EndGroup();
		}
		
		
		if(_tutorial_isSelect) {
		
		
			
			
			if((Global.isAndroidBuild || Global.isIPhoneBuild)) {
				// On Android or iPhone builds the visible target is 107x107, on other builds
				// 54x83; with an invisible select, both use the rectangle from ShowTutorial.
				if(GUI.Button(new Rect(_tutorial_selectPos.x,_tutorial_selectPos.y, !_tutorial_invisibleSelect ? 107 : _tutorial_invisibleSelectRect.width , !_tutorial_invisibleSelect ? 107 : _tutorial_invisibleSelectRect.height), String.Empty, !_tutorial_invisibleSelect ? gstyle_common.tutorial_selectme_mobile : gstyle_common.emptystyle)) {
					Global._isTutorialShowing = false;
					_tutorial_callBack();
					Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
				}
			} else {
				if(GUI.Button(new Rect(_tutorial_selectPos.x,_tutorial_selectPos.y, !_tutorial_invisibleSelect ? 54 : _tutorial_invisibleSelectRect.width , !_tutorial_invisibleSelect ? 83 : _tutorial_invisibleSelectRect.height), String.Empty, !_tutorial_invisibleSelect ? gstyle_common.tutorial_selectme_pc : gstyle_common.emptystyle)) {
					Global._isTutorialShowing = false;
					_tutorial_callBack();
					Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
				}
			}

			
			if(!_tutorial_noArrow) {
				bool mf = false;
				
				// When there is room for the 66-pixel arrow above the target, it goes there
				// pointing down; otherwise it goes below pointing up. For example, selectPos.y 200
				// puts the arrow at y 134, and selectPos.y 40 puts it at y 82 on PC.
				if(_tutorial_selectPos.y > 66) {
					mf = true;
					Global._coordsArrowY = _tutorial_selectPos.y - 66;
				}
				// Subtracting 24, half the 48-pixel arrow, centres it on the target: 27 is half
				// the 54-pixel PC button and 53 about half the 107-pixel mobile one.
				Global._coordsArrowX = _tutorial_selectPos.x + 27 -24;
				if(!mf)
					Global._coordsArrowY = _tutorial_selectPos.y + 42;

				if(Global.isAndroidBuild || Global.isIPhoneBuild) {
					Global._coordsArrowX = _tutorial_selectPos.x + 53 -24;
					
					if(!mf)
						Global._coordsArrowY = _tutorial_selectPos.y + 53;
				}
				
					
				 				//arrow ofs
				if(Global._offsetArrowAnimY < 14 && !Global._offsetArrowAnimY_up) {
					// These branches bob the arrow: the offset eases toward 14 until it passes 11,
					// then toward 0 until it drops below 2, with Global._offsetArrowAnimY_up
					// holding the direction between passes.
					Global._offsetArrowAnimY = iTween.FloatUpdate(Global._offsetArrowAnimY, 14, 2);
					if(Global._offsetArrowAnimY > 11) {
						Global._offsetArrowAnimY_up = true;
					}
				} else if(Global._offsetArrowAnimY > 0 && Global._offsetArrowAnimY_up) {
					Global._offsetArrowAnimY = iTween.FloatUpdate(Global._offsetArrowAnimY, 0, 2);			
					if(Global._offsetArrowAnimY < 2) {
						Global._offsetArrowAnimY_up = false;
					}
				}
				
					
				
				GUI.Box(new Rect(
					Global._coordsArrowX,
					Global._coordsArrowY + Global._offsetArrowAnimY,
					48,
					66
				), string.Empty, !mf ? gstyle_common.tutorial_arrow_up : gstyle_common.tutorial_arrow_down);	
			}
			
			
			//end of if select
		} else  if(Global._isTutorialBuildHasSet && _tutorial_needSetBuild) {
			// Both flags are cleared before the callback, so this branch fires once per step.
			Global._isTutorialBuildHasSet = false;
			_tutorial_needSetBuild = false;
			
			
			Global._isTutorialShowing = false;
			_tutorial_callBack();
			Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
		} else  if(Global._isTutorialTimerEnd && Global._isTutorialTimerAutoNextByTimer) {
			// The timer flags are cleared first for the same reason, so the callback runs once.
			Global._isTutorialTimerEnd = false;
			
			Global._isTutorialShowing = false;
			Global._isTutorialTimerAutoNextByTimer = false;
			_tutorial_callBack();
			Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
		}
		
		
		
		
		// The manual arrow is drawn whatever isSelect is, always pointing up and centred on the
		// given x. It shares the bob offset with the select arrow, so when both are drawn the
		// offset advances twice per pass.
		if(_tutorial_isManualArrow) {
			Global._coordsArrowY = _tutorial_manualArrowPos.y;
			Global._coordsArrowX = _tutorial_manualArrowPos.x -24;
			
			if(Global._offsetArrowAnimY < 14 && !Global._offsetArrowAnimY_up) {
				Global._offsetArrowAnimY = iTween.FloatUpdate(Global._offsetArrowAnimY, 14, 2);
				if(Global._offsetArrowAnimY > 11) {
					Global._offsetArrowAnimY_up = true;
				}
			} else if(Global._offsetArrowAnimY > 0 && Global._offsetArrowAnimY_up) {
				Global._offsetArrowAnimY = iTween.FloatUpdate(Global._offsetArrowAnimY, 0, 2);			
				if(Global._offsetArrowAnimY < 2) {
					Global._offsetArrowAnimY_up = false;
				} 
			}
			
			
			
			GUI.Box(new Rect(
				Global._coordsArrowX,
				Global._coordsArrowY + Global._offsetArrowAnimY,
				48,
				66
			), string.Empty, gstyle_common.tutorial_arrow_up);	
		}
		
		
	}

	
	
	/// <summary>
	/// Draws each live entry of Global._managenerator_manaproduct as a 100x100 invisible button
	/// floating above its world position, and collects the entry when clicked. Each entry is a
	/// Hashtable holding isExists, pos, xshift, xshiftdestination, yshift, up, mrow and value;
	/// xshift, yshift and up are updated in place on each pass.
	/// </summary>
	private void manaFellOffFromManageneraor() {
		foreach(DictionaryEntry mh in Global._managenerator_manaproduct) {
			if((bool)(mh.Value as Hashtable)["isExists"]) {
				var mg = (Vector3)(mh.Value as Hashtable)["pos"];
				
				
				// Projects a point 2 units above the stored position. WorldToScreenPoint measures
				// y up from the bottom, so y is flipped for GUI coordinates, which run down from
				// the top.
				Vector3 mf = Camera.main.WorldToScreenPoint(
					new Vector3(mg.x, mg.y + 2, mg.z)
				);
				mf.y = Screen.height - mf.y;
				
				
				
				
				
				(mh.Value as Hashtable)["xshift"] = iTween.FloatUpdate((float)(mh.Value as Hashtable)["xshift"],(float)(mh.Value as Hashtable)["xshiftdestination"], 1);
				
				// A pickup first rises toward a yshift of -30. Once it reaches -28 or less, up is
				// cleared and it settles toward 30 when mrow is "4", or 70 otherwise, staying
				// there.
				if((bool)(mh.Value as Hashtable)["up"]) {
					(mh.Value as Hashtable)["yshift"] = iTween.FloatUpdate((float)(mh.Value as Hashtable)["yshift"], -30, 3);
					if((float)(mh.Value as Hashtable)["yshift"] <= -28) {
						(mh.Value as Hashtable)["up"] = false;
					}
				} else {
					(mh.Value as Hashtable)["yshift"] = iTween.FloatUpdate((float)(mh.Value as Hashtable)["yshift"], object.Equals((mh.Value as Hashtable)["mrow"], "4") ? 30 : 70, 1);
				}
				
				
			// The group sits 30 pixels up and left of the projected point, plus the animated
			// shifts.
			GUI.BeginGroup(
				new Rect(
					mf.x - 30 + (float)(mh.Value as Hashtable)["xshift"],
					mf.y - 30 + (float)(mh.Value as Hashtable)["yshift"],
					
					100,
					100
			));
				// Clicking marks the entry as gone before crediting mana, so later passes skip it.
				if(GUI.Button(new Rect(0, 0, 100,100), String.Empty, gstyle_common.emptystyle)) {
					Global._someManaHasClickedTime = Time.time;
										
					(mh.Value as Hashtable)["isExists"] = false;
					// Mana is added only when the stored "bmana" signing matches one computed from
					// the current count, and the signing is then regenerated from the new total.
					// On a mismatch the loop ends, and no later entry is processed this pass.
					if(Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", Global._system_manacount.ToString())) {
						Global._system_manacount += int.Parse((string)(mh.Value as Hashtable)["value"]);
						Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
					} else
						break;
					
					Global._playSound(Global._walkerCamera, "sound_obj_towers_managenerator_attack");
					
					
					// The first collection on level 0 opens a non-pausing tutorial at the top that
					// ends itself after 6 seconds; its callback sends
					// c_GuiCommonController_tutorial_oneMoreTimeManagenerator.
					if(Global._userLevel == 0 && !Global._isTutorialManaHasTaken) {
						Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable{ 
							{"isSelect", false}, 
							{"noPause", true},
							{"autoNextByTimer", true},
							{"autoNextByTimerCount", 6.0f},
							{"selectPos", new Vector2(0,0) },
							{"tutorialPos", "top" },
							{"text", "建造的法力喷泉越多， 你可以越快速地建造炮塔！ "},
							{"callBack", 
								(System.Action)(() => {
									Global.globalBus.SendMessage("c_GuiCommonController_tutorial_oneMoreTimeManagenerator");
								})
							}
						});
					}
					if(Global._userLevel == 0)
						Global._isTutorialManaHasTaken = true;
					
					// Global._isTutorialManaHasTakenForCheck acts as a one-shot request: the next
					// collection clears it and sends the tower-building check.
					if(Global._isTutorialManaHasTakenForCheck) {
						Global._isTutorialManaHasTakenForCheck = false;
						Global.globalBus.SendMessage("c_GameController_Battle_CheckForMana_BuildTowerForTutorial");
					}
				}
				
				GUI.EndGroup();
			}
		}
	}
	
	
	
	/// <summary>
	/// Returns an Array of [GUIStyle, Rect] for a banner type, or an empty Array for an unknown
	/// type; the caller uses only the Rect's width and height.
	/// </summary>
	[Boo.Lang.DuckTyped]
	private object getTextureByMsgType(string msgtype) {
		
		// The table is rebuilt on each call, reading the current styles from gstyle_message.
		var fpf = new Hashtable{
			{"readystart", new Array(new object[]{
				gstyle_message.messages_msg_readytostart,
				new Rect(0,0,314,42)
			})},
			{"readybuild", new Array(new object[]{
				gstyle_message.messages_msg_build,
				new Rect(0,0,229,61)
			})},
			{"readyattack", new Array(new object[]{
				gstyle_message.messages_msg_armyattack,
				new Rect(0,0,482,42)
			})},
			{"readyfinalwave", new Array(new object[]{
				gstyle_message.messages_msg_finalwave,
				new Rect(0,0,547,41)
			})},
			{"hugewave", new Array(new object[]{
				gstyle_message.messages_msg_hugewave,
				new Rect(0,0,484,34)
			})}
		};
		
		var zu = (Hashtable)fpf;
		if(zu.ContainsKey(msgtype))
			return zu[msgtype];
		else 
			return new Array();
	}
	
	private void showBattleMessageGraphicFace() {
		
		// Fading out eases toward 0 at speed 2 and fading in eases toward 1 at speed 3; if both
		// flags are set, both updates run in that order.
		if(Global._isBattleMessageFadeOut)
			Global._battleMessageFade = iTween.FloatUpdate(Global._battleMessageFade, 0, 2);
		if(Global._isBattleMessageFadeIn)
			Global._battleMessageFade = iTween.FloatUpdate(Global._battleMessageFade, 1, 3);
		
		
		
		var hh = (Array)this.getTextureByMsgType(Global._textureMsgTypeCurrent);
		if(hh.length > 0) {
			
			var vg = (Rect)hh[1];
			var mh = (GUIStyle)hh[0];
			
			// The alpha is overridden only during a fade and restored afterwards, so later drawing
			// keeps the original color.
			Color mf = GUI.color;
			if(Global._isBattleMessageFadeOut || Global._isBattleMessageFadeIn)
				GUI.color = new Color(GUI.color.r,GUI.color.g,GUI.color.b,Global._battleMessageFade);
			
			// Centres the banner on screen; for example, readybuild (229x61) on a 1024x768 screen
			// lands at (397.5, 353.5).
			GUI.Box(new Rect(Screen.width/2 - vg.width/2, Screen.height/2 - vg.height/2, vg.width, vg.height), String.Empty, mh);
			if(Global._isBattleMessageFadeOut || Global._isBattleMessageFadeIn)
				GUI.color = mf;
		}
		
	}
	
	/// <summary>
	/// Draws a 1024x768 menu background centred on the screen.
	/// </summary>
	private void showFaceBookConnectorGraphicFace() {
		GUI.Box(new Rect(Screen.width / 2 -512, Screen.height / 2 -384, 1024, 768), String.Empty, gstyle_common.new_menu_background);
	}
	private void showPauseMessageGraphicFace() {
		// The group is 250 high while the background is 217, leaving room for the button, which
		// spans y 165 to 238.
		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-110,436,250));
		
		GUI.Box(new Rect(0,0,436,217), String.Empty, gstyle_common.new_pausescreen_background);
		Global.GUILabelStroke(new Rect(0,25,436,40), "暂停", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.Label(new Rect(0,90,436,40), "单击“继续” ", gstyle_common.font_arial_16_bold_center);
		
		if(GUI.Button(new Rect(145,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
			// Resumes the game and reopens the screen recorded in Global._messageFaceBeforePause,
			// for example "None" after the previous screen was closed.
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", Global._messageFaceBeforePause);
		}
		
		Global.GUILabelStroke(new Rect(145,188,146,73), "下一个", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		
		GUI.EndGroup();
	}
	
	private void showLooseMessageGraphicFace() {
		// Runs on every GUI pass while this screen is shown.
		Global._isBattleGoingRightNow = false;

		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-110,436,250));
		
		GUI.Box(new Rect(0,0,436,217), String.Empty, gstyle_common.new_pausescreen_background);
		Global.GUILabelStroke(new Rect(0,25,436,40), "你失败了!", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.Label(new Rect(0,90,436,40), "不幸的是， 你已经失败了！  \n但是不要绝望！ ", gstyle_common.font_arial_16_bold_center);
		
		// Restart resets all three GUI controllers to None and reloads the map stored under the
		// current level's key in Global._gameLevels.
		if(GUI.Button(new Rect(65,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetCloseNewBattle");
			Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "None");
			Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
			Global.globalBus.SendMessage("c_GameController_Battle_command_LoadBattleLevel", (Global._gameLevels[Global._userCurrentLevel.ToString()] as Hashtable)["map"]);
		}
		
		Global.GUILabelStroke(new Rect(65,188,146,73), "重新开始 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		if(GUI.Button(new Rect(220,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetCloseNewBattle");
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
			Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "GlobalMap");
		}
		Global.GUILabelStroke(new Rect(220,188,146,73), "地图 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Comics1 leads to Comics2, which closes to the global map and sends _clickOnMapMission with
	/// Global._userLevel.
	/// </summary>
	private void showComics1GraphicFace() {
		GUI.BeginGroup(new Rect(0,0,Screen.width,Screen.height));
		GUI.Box(new Rect(0,0,Screen.width,Screen.height), String.Empty, gstyle_common.tutorial_comics_1);
		
		if(GUI.Button(new Rect(Screen.width-146-20,Screen.height-73-20,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "Comics2");
		}
		
		Global.GUILabelStroke(new Rect(Screen.width-146-20,Screen.height-73,146,73), "下一个", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.EndGroup();
	}
	
	private void showComics2GraphicFace() {
		GUI.BeginGroup(new Rect(0,0,Screen.width,Screen.height));
		GUI.Box(new Rect(0,0,Screen.width,Screen.height), String.Empty, gstyle_common.tutorial_comics_2);
		
		if(GUI.Button(new Rect(Screen.width-146-20,Screen.height-73-20,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
			Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "GlobalMap");
			Global.globalBus.SendMessage("_clickOnMapMission", Global._userLevel);
		}
		
		Global.GUILabelStroke(new Rect(Screen.width-146-20,Screen.height-73,146,73), "Next", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.EndGroup();
	}
	
	
	/// <summary>
	/// Acts only when the player's level is at least 30 and the finished level is 29. It loads the
	/// first briefing entry of level Global._userLevel, or a default character and text when the
	/// list is empty, then opens the Briefing window.
	/// </summary>
	private void _showLastBriefingWindow() {
		if(Global._userLevel >= 30) {
			if(Global._userCurrentLevel == 29) {
				Global._briefingDescriptionArray = (Array)(Global._gameLevels[Global._userLevel.ToString()] as Hashtable)["bfrief"];
				Global._briefingDescriptionArrayIndex = 0;


				if(Global._briefingDescriptionArray.length > 0) {
					Global._briefingDescription_CHARIMG = (string)((Hashtable)(Global._briefingDescriptionArray[Global._briefingDescriptionArrayIndex]))["charachter"];
					Global._briefingDescription_TEXT = (string)((Hashtable)(Global._briefingDescriptionArray[Global._briefingDescriptionArrayIndex]))["description"];
				} else {
					Global._briefingDescription_CHARIMG = "character_default";
					Global._briefingDescription_TEXT = "Lorem Ipsum是简单的虚拟文本打印  ";
				}
				
				
				
				Global.globalBus.SendMessage ("c_GuiWindowController_command_SetInterface", "Briefing");
			}
		} 
	}
	
	private void showWinMessageGraphicFace() {
		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-110,436,250));
		
		GUI.Box(new Rect(0,0,436,217), String.Empty, gstyle_common.new_pausescreen_background);
		Global.GUILabelStroke(new Rect(0,25,436,40), "你胜利了!", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.Label(new Rect(0,90,436,40), "恭喜！  ", gstyle_common.font_arial_16_bold_center);
		
		// Works out the star rating from the emeralds that still exist. With 0 stars it goes
		// straight to the map; otherwise it stores an improved score and shows StarsMessage.
		if(GUI.Button(new Rect(145,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");			
			
			//rating
			Global._levelRatingStars_num = 3;
			
			// One row gives 3 stars if emerald "2" exists, else 0. Three rows give one star per
			// existing emerald from "1" to "3". Five rows count emeralds "0" to "4": 5 gives 3
			// stars, 3 or 4 give 2, 1 or 2 give 1, and none gives 0. Any other row count keeps the
			// default of 3.
			if(Global.mapRows == 1) {
				if((bool)((Hashtable)(Global._battleEmeralds["2"]))["exists"]) {
					Global._levelRatingStars_num = 3;
				} else {
					Global._levelRatingStars_num = 0;
				}
			} else if(Global.mapRows == 3) {
				Global._levelRatingStars_num = 0;
				
				for(int mf = 1; mf <= 3; mf++) {
					if((bool)((Hashtable)(Global._battleEmeralds[mf.ToString()]))["exists"]) {
						Global._levelRatingStars_num++;
					} 
				}
			} else if(Global.mapRows == 5) {
				Global._levelRatingStars_num = 0;
					
				int mfv = 0;
				for(int mf = 0; mf <= 4; mf++) {
					if((bool)((Hashtable)(Global._battleEmeralds[mf.ToString()]))["exists"]) {
						mfv++;
					}
				}
					
				if(mfv == 5) {
					Global._levelRatingStars_num = 3;
				} if(mfv >= 3 && mfv <5) {
					Global._levelRatingStars_num = 2;
				} if(mfv <=2 && mfv >=1) {
					Global._levelRatingStars_num = 1;
				}
			}
			
			if(Global._levelRatingStars_num == 0) {
				Global.globalBus.SendMessage("c_GameController_Battle_command_LetCloseNewBattle");
				Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
				Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "GlobalMap");
				this._showLastBriefingWindow();
			}
			else {
				if(Global._levelRatingStars_num > 0) {			
					// Progress is stored per level as a string and saved only when the new rating
					// beats it; for example, stored "1" with rating 2 writes "2".
					if(int.Parse((string)Global._missionProgress[Global._userCurrentLevel]) < Global._levelRatingStars_num) {
						Global._missionProgress[Global._userCurrentLevel] = Global._levelRatingStars_num.ToString();
						Global.globalBus.SendMessage("c_StartController_command_SaveMissionProgress");
					}
				}
				
				Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "StarsMessage");
				
			}
		}
		
		Global.GUILabelStroke(new Rect(145,188,146,73), "下一个", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Shows one, two or three star images from Global._levelRatingStars_num, and none for any
	/// other value. Next closes the battle, goes to the map and may open the final briefing.
	/// </summary>
	private void showStarsMessageGraphicFace() {
		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-186,436,400));
		
		GUI.Box(new Rect(0,0,436,353), String.Empty, gstyle_common.new_starsscreen_background);
		Global.GUILabelStroke(new Rect(0,25,436,40), "GOOD JOB!", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.Label(new Rect(0,75,436,40), "Your rating:", gstyle_common.font_arial_16_bold_center);
		
		if(Global._levelRatingStars_num == 1) {
			GUI.Box(new Rect(163, 120, 110, 105), String.Empty, gstyle_common.new_starsscreen_star_1);
		} else if(Global._levelRatingStars_num == 2) {
			GUI.Box(new Rect(108, 120, 220, 105), String.Empty, gstyle_common.new_starsscreen_star_2);
		} else if(Global._levelRatingStars_num == 3) {
			GUI.Box(new Rect(55, 120, 327, 105), String.Empty, gstyle_common.new_starsscreen_star_3);
		}
		
		if(GUI.Button(new Rect(145,298,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetCloseNewBattle");
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
			Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "GlobalMap");
			this._showLastBriefingWindow();
		}
		
		Global.GUILabelStroke(new Rect(145,321,146,73), "Next", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		
		GUI.EndGroup();
	}

	/// <summary>
	/// Volume sliders map x 184..340 in group coordinates to 0..100, the inverse of the mapping in
	/// SetInterface, and PC builds also get fullscreen and game-cursor toggles. Volumes are saved
	/// and applied only by the accept button.
	/// </summary>
	private void showOptionsGraphicFace() {

		Event cael = Event.current;
		// Any mouse event records the pointer x in screen coordinates, clamped to the slider
		// track. The group starts at Screen.width/2 - 218, so on a 1024-wide screen the bounds are
		// 478 and 634.
		if(cael.isMouse) {
			Global._mouseX_pos_for_music_slide_off = (int)cael.mousePosition.x;
			if(Global._mouseX_pos_for_music_slide_off < 184+Screen.width/2-218)
				Global._mouseX_pos_for_music_slide_off = 184+Screen.width/2-218;
			if(Global._mouseX_pos_for_music_slide_off > 340+Screen.width/2-218)
				Global._mouseX_pos_for_music_slide_off = 340+Screen.width/2-218;
		}

		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-186,436,400));
		
		GUI.Box(new Rect(0,0,436,353), String.Empty, gstyle_common.new_optionscreen_background);
		
		Global.GUILabelStroke(new Rect(0,25,436,40), "选项  ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.Label(new Rect(70,85,250,40), "音乐 ", gstyle_common.font_arial_16_bold_left);
		GUI.Label(new Rect(70,135,250,40), "声音 ", gstyle_common.font_arial_16_bold_left);
		
		
		GUI.Box(new Rect(160,87,203,15), String.Empty, gstyle_common.new_optionscreen_slide_back);
		GUI.Box(new Rect(160,137,203,15), String.Empty, gstyle_common.new_optionscreen_slide_back);
		
		GUI.Box(new Rect(
			Global._mouseX_pos_for_music_slide -9,
			-6 +89,
			19,
			23
		), String.Empty, gstyle_common.new_optionscreen_slide_slider);
		// RepeatButton returns true while held, so dragging updates the value on each pass. For
		// example, a pointer at screen x 556 on a 1024-wide screen gives slider 262 and volume
		// floor((156 - 78) * 100 / 156) = 50.
		if(GUI.RepeatButton(new Rect(150,83,250,23), String.Empty, gstyle_common.emptystyle)) {
			Global._mouseX_pos_for_music_slide = Global._mouseX_pos_for_music_slide_off - (Screen.width/2-218);
			
			Global._options_music_volume = Mathf.FloorToInt(((156-(340-Global._mouseX_pos_for_music_slide)))*100/156f);
		}
		
		GUI.Box(new Rect(
			Global._mouseX_pos_for_sound_slide -9,
			-6 +139,
			19,
			23
		), String.Empty, gstyle_common.new_optionscreen_slide_slider);
		// The sound slider reads the same recorded pointer x as the music slider.
		if(GUI.RepeatButton(new Rect(150,133,250,23), String.Empty, gstyle_common.emptystyle)) {
			Global._mouseX_pos_for_sound_slide = Global._mouseX_pos_for_music_slide_off - (Screen.width/2-218);
			Global._options_sound_volume = Mathf.FloorToInt(((156-(340-Global._mouseX_pos_for_sound_slide)))*100/156f);
		}
		
		if(!Global.isAndroidBuild && !Global.isIPhoneBuild) {
		
			GUI.Label(new Rect(70,195,250,40), "全屏 ", gstyle_common.font_arial_16_bold_left);
			GUI.Box(new Rect(220,180,54,53), String.Empty, gstyle_common.new_optionscreen_checkbox_back);
			if(Screen.fullScreen)
				GUI.Box(new Rect(220,180,54,53), String.Empty, gstyle_common.new_optionscreen_checkbox_check);
			
			if(GUI.Button(new Rect(220,180,54,53), String.Empty, gstyle_common.emptystyle)) {
				Global._playUI("sound_ui_check");
				
				// Going fullscreen uses the display's current resolution; leaving fullscreen
				// returns to 1024x768 windowed. Either way the global map and camera are told to
				// re-fit, and the options are saved with muted channels stored as 0.
				if(!Screen.fullScreen) {
					Global._options_is_fullscreen = true;
					Resolution r = Screen.currentResolution;
					Screen.SetResolution(r.width, Screen.currentResolution.height, true);
					Global.globalBus.SendMessage("_normalize_global_map");
					Global.globalBus.SendMessage("_setCameraToCurrentLevel");
					Global._saveGlobalOptions(
						!Global._isMusicOn ? 0 : Global._options_music_volume, 
						!Global._isSoundOn ? 0 : Global._options_sound_volume
					);
				} else {
					Global._options_is_fullscreen = false;
					Screen.SetResolution(1024, 768, false);
					Global.globalBus.SendMessage("_normalize_global_map");
					Global.globalBus.SendMessage("_setCameraToCurrentLevel");
					Global._saveGlobalOptions(
						!Global._isMusicOn ? 0 : Global._options_music_volume, 
						!Global._isSoundOn ? 0 : Global._options_sound_volume
					);
				}
			}
			
			
			GUI.Label(new Rect(70,255,250,40), "游戏光标 ", gstyle_common.font_arial_16_bold_left);
			GUI.Box(new Rect(220,240,54,53), String.Empty, gstyle_common.new_optionscreen_checkbox_back);
			if(Global._options_is_gamecursor)
				GUI.Box(new Rect(220,240,54,53), String.Empty, gstyle_common.new_optionscreen_checkbox_check);
			if(GUI.Button(new Rect(220,240,54,53), String.Empty, gstyle_common.emptystyle)) {
				Global._playUI("sound_ui_check");
				
				// Switches between the cursor drawn in OnGUI and the system cursor, so only one is
				// visible at a time.
				if(Global._options_is_gamecursor) {
					Global._options_is_gamecursor = false;
					Screen.showCursor = true;
				} else {
					Global._options_is_gamecursor = true;
					Screen.showCursor = false;
				}
			}
		}
		
		// Accept sets each on/off flag from its volume (0 or less means off), saves, closes the
		// screen, then applies the volumes and turns each channel on or off.
		if(GUI.Button(new Rect(145,298,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			
			if(Global._options_sound_volume > 0)
				Global._isSoundOn = true;
			if(Global._options_music_volume > 0)
				Global._isMusicOn = true;
			
			if(Global._options_sound_volume <= 0)
				Global._isSoundOn = false;
			if(Global._options_music_volume <= 0)
				Global._isMusicOn = false;
			
			Global._saveGlobalOptions(
				Global._options_music_volume, 
				Global._options_sound_volume
			);
			
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
			
			Global._game_VolumeSound();
			Global._game_VolumeMusic();
			if(Global._options_sound_volume > 0)
				Global._game_OnSound();
			if(Global._options_music_volume > 0)
				Global._game_OnMusic();
			
			if(Global._options_sound_volume <= 0)
				Global._game_OffSound();
			if(Global._options_music_volume <= 0)
				Global._game_OffMusic();
		}
		
		
		
		Global.GUILabelStroke(new Rect(145,321,146,73), "接受 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		
		GUI.EndGroup();
	}
	
	private void showDisplayErrorGraphicFace() {
		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-151,436,282));
		
		GUI.Box(new Rect(0, 0,436,282), String.Empty, gstyle_common.new_quitquestion_background);
		Global.GUILabelStroke(new Rect(0,25,436,40), "错误", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.Label(new Rect(0,75,436,70), "游戏不支持该分辨率。 \n最小的是1024×768。 ", gstyle_common.font_arial_16_bold_center);
		
		if(GUI.Button(new Rect(145,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			// This dialog's only button quits the application.
			Application.Quit();
		}
		
		Global.GUILabelStroke(new Rect(145,188,146,73), "确定", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		
		GUI.EndGroup();
	}
	private void showTellNoBattleAboutGraphicFace() {
		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-151,436,282));
		
		GUI.Box(new Rect(0, 0,436,282), String.Empty, gstyle_common.new_quitquestion_background);
		Global.GUILabelStroke(new Rect(0,25,436,40), "警告 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.Label(new Rect(0,75,436,70), "在你的平台上安置一座法力喷泉和\n任意一座战斗炮塔。 没有法力， \n你不能使用其它卡片， 同时没有战斗炮塔 \n， 你将失去这场战斗。 ", gstyle_common.font_arial_16_bold_center);
		
		if(GUI.Button(new Rect(145,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			// Confirming just closes the warning.
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
		}
		
		Global.GUILabelStroke(new Rect(145,188,146,73), "确定", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		
		GUI.EndGroup();
	}
	private void showExitToMenuAskGraphicFace() {
		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-151,436,282));
		
		GUI.Box(new Rect(0, 0,436,282), String.Empty, gstyle_common.new_quitquestion_background);
		Global.GUILabelStroke(new Rect(0,25,436,40), "退出游戏？ ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		GUI.Label(new Rect(0,75,436,70), "你确定要退出到主菜单？  \n你将失去在这个关卡上你所取得的进度。 ", gstyle_common.font_arial_16_bold_center);
		
		if(GUI.Button(new Rect(60,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			// Exit unpauses, closes the battle, sends _playMainMenuMusic, switches the common GUI
			// to Base, closes this screen and forces a garbage collection.
			Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
			
			Global.globalBus.SendMessage("c_GameController_Battle_command_LetCloseNewBattle");
			Global.globalBus.SendMessage("_playMainMenuMusic", false);
			Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "Base");
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
			System.GC.Collect();
		}
		Global.GUILabelStroke(new Rect(60,188,146,73), "退出", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		if(GUI.Button(new Rect(230,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
		}
		Global.GUILabelStroke(new Rect(230,188,146,73), "取消 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		
		GUI.EndGroup();
	}
	
	private void showDeleteProfileAskGraphicFace() {
		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-151,436,282));
		
		GUI.Box(new Rect(0, 0,436,282), String.Empty, gstyle_common.new_quitquestion_background);
		Global.GUILabelStroke(new Rect(0,25,436,40), "删除文件?", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		GUI.Label(new Rect(0,75,436,70), "你真的想要删除这个配置文件？ ", gstyle_common.font_arial_16_bold_center);
		
		if(GUI.Button(new Rect(60,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			// Confirming marks the selected slot's name as "ccccccc", which the search below
			// treats like an empty slot, and deletes the slot's three save files; any exception
			// from the deletes is swallowed.
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");

			(Global._profiles[int.Parse(Global._selectedProfileNum)] as Hashtable)["name"] = "ccccccc";

			try{
				System.IO.File.Delete( Persist.pathForDocumentsFilePersistJust(Global._selectedProfileNum + "/" + Global._globalLevelSaveFileName ));
				System.IO.File.Delete( Persist.pathForDocumentsFilePersistJust(Global._selectedProfileNum + "/astra.dat" ));
				System.IO.File.Delete( Persist.pathForDocumentsFilePersistJust(Global._selectedProfileNum + "/hlp.dat" ));
			} catch(Exception) {
			}

			// If the deleted slot was the loaded one, the last profile in Global._profiles with a
			// real name becomes selected and loaded; profiles are then saved and re-read. If
			// another slot was deleted, the selection goes back to the loaded slot.
			if(Global._selectedProfileNum == Global._selectedProfileNumLoaded) {

				foreach(Hashtable c5v in Global._profiles) {
					if(!object.Equals(c5v["name"], "ccccccc") && !object.Equals(c5v["name"], String.Empty)) {
						Global._selectedProfileNum = (string) c5v["num"];
					}
				}

				// If no named profile was found, the selection still points at the deleted slot,
				// so both numbers fall back to "0". For example, deleting loaded slot 1 while
				// slots 0 and 2 are named selects slot 2.
				if(object.Equals((Global._profiles[int.Parse(Global._selectedProfileNum)] as Hashtable)["name"], "ccccccc") ||
					object.Equals((Global._profiles[int.Parse(Global._selectedProfileNum)] as Hashtable)["name"], String.Empty)
				) {
					Global._selectedProfileNum = "0";
					Global._selectedProfileNumLoaded = "0";
				}




				Global._selectedProfileNumLoaded = Global._selectedProfileNum;

				Global.globalBus.SendMessage("c_StartController_command_SaveProfiles");
				Global.globalBus.SendMessage("_readProfiles");
				Global.globalBus.SendMessage("_read_ProfilesDatas");



			} else {
				Global._selectedProfileNum = Global._selectedProfileNumLoaded;
			}
		}
		Global.GUILabelStroke(new Rect(60,188,146,73), "是 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		if(GUI.Button(new Rect(230,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
		}
		Global.GUILabelStroke(new Rect(230,188,146,73), "不是", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		
		GUI.EndGroup();
	}
	
	private void showTellExistingProfileAboutGraphicFace() {
		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-151,436,282));
		
		GUI.Box(new Rect(0, 0,436,282), String.Empty, gstyle_common.new_quitquestion_background);
		Global.GUILabelStroke(new Rect(0,25,436,40), "Warning", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.Label(new Rect(0,75,436,70), "A profile with that name\nalready exists. Please\nuse a different name.", gstyle_common.font_arial_16_bold_center);
		
		if(GUI.Button(new Rect(145,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			// Returns to the dialog that raised the warning, named in
			// Global._profile_create_or_rename, with the typed name still in place for correction.
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", Global._profile_create_or_rename);
		}
		
		Global.GUILabelStroke(new Rect(145,188,146,73), "OK", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Edits Global._selectedProfileName_Copy in a text field. On every pass each string in
	/// Global._symbols is removed and the result is cut to 10 characters, so a pasted 12-character
	/// name keeps its first 10.
	/// </summary>
	private void showProfileCreateGraphicFace() {
		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-108,436,217));
		
		GUI.Box(new Rect(0, 0,436,217), String.Empty, gstyle_common.pf_create_background);
		Global.GUILabelStroke(new Rect(0,25,436,40), "输入您的姓名  ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		GUI.SetNextControlName ("TextFieldTozCreate");
		Global._selectedProfileName_Copy = GUI.TextField(new Rect(0,85,436,40), Global._selectedProfileName_Copy, gstyle_common.font_arial_24_bold_center);
		
		foreach(string c5v in Global._symbols) {
			Global._selectedProfileName_Copy = Global._selectedProfileName_Copy.Replace(c5v,  String.Empty);
		}
		
		if(Global._selectedProfileName_Copy.Length > 10) {
			Global._selectedProfileName_Copy = Global._selectedProfileName_Copy.Substring(0, 10);
		}

		// The group ends before the button, so the button is placed in screen coordinates at the
		// group origin plus (145, 150); an empty name shows it as a disabled box.
		GUI.EndGroup();
		if(Global._selectedProfileName_Copy == String.Empty) {
			GUI.Box(new Rect(Screen.width/2-218+145,Screen.height/2-108+150,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn_disabled);
		} else {
			if(GUI.Button(new Rect(Screen.width/2-218+145,Screen.height/2-108+150,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
				// A duplicate name opens the warning and records which dialog to return to.
				// Otherwise the name is written into the selected slot, that slot becomes the
				// loaded one, and profiles are saved and re-read. A level-0 player is then shown
				// Comics1 when Global._letStartWithComics is set.
				if(Global._isProfileExistsWithTheSameName(Global._selectedProfileName_Copy)) {
					Global._profile_create_or_rename = "ProfileCreate";
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "TellExistingProfileAbout");
				} else {
					Global._playUI("sound_ui_click");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
					

					Global._selectedProfileName = Global._selectedProfileName_Copy;
					(Global._profiles[int.Parse(Global._selectedProfileNum)] as Hashtable)["name"] = Global._selectedProfileName;
					Global._selectedProfileNumLoaded = Global._selectedProfileNum;

					Global.globalBus.SendMessage("c_StartController_command_SaveProfiles");
					
					
					Global.globalBus.SendMessage("_readProfiles");
					Global.globalBus.SendMessage("_read_ProfilesDatas");

					if(Global._letStartWithComics && Global._userLevel == 0)
						Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "Comics1");
				}
			}
		}
		
		Global.GUILabelStroke(new Rect(Screen.width/2-218+145,Screen.height/2-108+173,146,73), "确定", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		// Puts keyboard focus back on the text field whenever no control holds it.
		if(GUI.GetNameOfFocusedControl() == String.Empty)
			GUI.FocusControl("TextFieldTozCreate");
	}

	
	/// <summary>
	/// Same input rules as profile creation; a unique name is written into the selected slot and
	/// saved, without re-reading profiles or changing the loaded slot.
	/// </summary>
	private void showProfileRenameGraphicFace() {
		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-108,436,217));
		
		GUI.Box(new Rect(0, 0,436,217), String.Empty, gstyle_common.pf_create_background);
		
		
		Global.GUILabelStroke(new Rect(0,25,436,40), "Enter new name", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		
		GUI.SetNextControlName ("TextFieldTozRename");
		Global._selectedProfileName_Copy = GUI.TextField(new Rect(0,85,436,40), Global._selectedProfileName_Copy, gstyle_common.font_arial_24_bold_center);
		
		foreach(string c5v in Global._symbols) {
			Global._selectedProfileName_Copy = Global._selectedProfileName_Copy.Replace(c5v,  String.Empty);
		}
		
		if(Global._selectedProfileName_Copy.Length > 10) {
			Global._selectedProfileName_Copy = Global._selectedProfileName_Copy.Substring(0, 10);
		}
		
		GUI.EndGroup();
		if(Global._selectedProfileName_Copy == String.Empty) {
			GUI.Box(new Rect(Screen.width/2-218+145,Screen.height/2-108+150,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn_disabled);
		} else {
			if(GUI.Button(new Rect(Screen.width/2-218+145,Screen.height/2-108+150,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
				if(Global._isProfileExistsWithTheSameName_for_rename(Global._selectedProfileName_Copy)) {
					Global._profile_create_or_rename = "ProfileRename";
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "TellExistingProfileAbout");
				} else {
					Global._playUI("sound_ui_click");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
					Global._selectedProfileName = Global._selectedProfileName_Copy;
					(Global._profiles[int.Parse(Global._selectedProfileNum)] as Hashtable)["name"] = Global._selectedProfileName;
					Global.globalBus.SendMessage("c_StartController_command_SaveProfiles");
				}
			}
		}
		
		Global.GUILabelStroke(new Rect(Screen.width/2-218+145,Screen.height/2-108+173,146,73), "OK", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		if(GUI.GetNameOfFocusedControl() == String.Empty)
			GUI.FocusControl("TextFieldTozRename");
		
	}
	
	private void showExitToSystemAskGraphicFace() {
		GUI.BeginGroup(new Rect(Screen.width/2-218,Screen.height/2-151,436,282));
		
		GUI.Box(new Rect(0, 0,436,282), String.Empty, gstyle_common.new_quitquestion_background);
		Global.GUILabelStroke(new Rect(0,25,436,40), "退出", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		GUI.Label(new Rect(0,75,436,70), "你确定你想要退出游戏？ \n", gstyle_common.font_arial_16_bold_center);
		
		if(GUI.Button(new Rect(60,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			// Forces a garbage collection, then quits.
			System.GC.Collect();
			Application.Quit();
		}
		Global.GUILabelStroke(new Rect(60,188,146,73), "退出", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		if(GUI.Button(new Rect(230,165,146,73), String.Empty, gstyle_common.mobile_realbattle_menu_btn)) {
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
		}
		Global.GUILabelStroke(new Rect(230,188,146,73), "取消 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
		
		
		GUI.EndGroup();
	}
	/// <summary>
	/// Covers the screen with the menu background and draws a progress bar in the bottom-right
	/// corner. The bar's 259-pixel image is clipped by a group whose width is
	/// Global._progressComplicatedLoader percent of 259, so a value of 25 shows about 65 pixels.
	/// </summary>
	private void showComlicatedLoaderGraphicFace() {
		GUI.BeginGroup(new Rect(0,0,Screen.width,Screen.height));
		GUI.Box(new Rect(0,0,Screen.width,Screen.height), String.Empty, gstyle_common.new_menu_background);
		GUI.EndGroup();
		
		GUI.BeginGroup(new Rect(Screen.width-360,Screen.height-93,337,93));
		
		GUI.Box(new Rect(0,21,337,52), String.Empty, gstyle_common.loader_backProgress);
			
		GUI.BeginGroup(new Rect(39,36,259,16));
		
			GUI.BeginGroup(new Rect(0,0,Global._progressComplicatedLoader*259/100,16));
			GUI.Box(new Rect(0,0,259,16), String.Empty, gstyle_common.loader_frontProgress);
			GUI.EndGroup();
			
		GUI.EndGroup();


		// The label text comes from Global._labelComplicatedLoader.
		Global.GUILabelStroke(new Rect(0,0,337,60), Global._labelComplicatedLoader, gstyle_common.loader_labelProgressShadow, gstyle_common.loader_labelProgress);
		
		GUI.EndGroup();
	}
}
