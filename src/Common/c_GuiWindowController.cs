/*
 * Draws and runs the modal window layer of the game GUI: rating, briefing, profile list, card
 * library, new card or enemy notice, and pause menu. c_GuiWindowController_command_SetInterface is
 * usually reached through messages on Global.globalBus. It picks the window that OnGUI draws on
 * every GUI event, and it also sets the interface locks and the battle pause. Choosing "None"
 * closes the window, releases the lock half a second later and lifts a pause only if this class
 * set it. Most of the state lives in static Global fields shared with other controllers, such as
 * the library scroll offset, the selected card, the profile selection, the briefing index and the
 * notice queue. Drawing uses the styles that Start looks up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class c_GuiWindowController : MonoBehaviour
{
    /// <summary>
    /// The window OnGUI draws. None draws nothing. It changes only in the constructor and in
    /// c_GuiWindowController_command_SetInterface.
    /// </summary>
    private WindowGameInterfaces currentInterface;
    /// <summary>
    /// Style sources found in Start by scene object name. The drawing code shown here reads only
    /// gstyle_common.
    /// </summary>
    private c_GuiCommonStyleController gstyle_common;
    private c_GuiWindowStyleController gstyle_window;
    private c_GuiMessageStyleController gstyle_message;

    /// <summary>
    /// Starts with no window shown, so OnGUI draws nothing until a window is chosen.
    /// </summary>
    public c_GuiWindowController()
    {
        currentInterface = WindowGameInterfaces.None;
    }
    /// <summary>
    /// Coroutine that clears Global.lockWindowInterface after a delay. WaitForSeconds counts scaled
    /// time, so the release comes only after half a second of scaled game time has passed.
    /// </summary>
    public virtual IEnumerator c_GuiWindowController_command_unlockIFace()
    {
        yield return new WaitForSeconds(0.5f);
        Global.lockWindowInterface = false;
    }

    /// <summary>
    /// Sets the lock at once, unlike the unlock, which is delayed.
    /// </summary>
    public virtual void c_GuiWindowController_command_lockIFace()
    {
        Global.lockWindowInterface = true;
    }

    /// <summary>
    /// Each lookup needs a scene object with that exact name. If GameObject.Find returns null, the
    /// GetComponent call throws, and the drawing methods cannot get their styles.
    /// </summary>
    public virtual void Start()
    {
        gstyle_common = (c_GuiCommonStyleController)GameObject.Find("_gui_styles_common").GetComponent(typeof(c_GuiCommonStyleController));
        gstyle_window = (c_GuiWindowStyleController)GameObject.Find("_gui_styles_window").GetComponent(typeof(c_GuiWindowStyleController));
        gstyle_message = (c_GuiMessageStyleController)GameObject.Find("_gui_styles_message").GetComponent(typeof(c_GuiMessageStyleController));
    }

    /// <summary>
    /// Maps a window name to currentInterface, then applies the lock and pause effects below. An
    /// unknown name leaves currentInterface unchanged but still takes the non-"None" branch, so it
    /// locks the interface and may pause the battle.
    /// </summary>
    public virtual void c_GuiWindowController_command_SetInterface(string what)
    {
        
        if (what == "等级 ")
        {
            currentInterface = WindowGameInterfaces.Rating;
        }
        else
        {
            if (what == "Briefing")
            {
                currentInterface = WindowGameInterfaces.Briefing;
            }
            else
            {
                if (what == "ProfileList")
                {
                    currentInterface = WindowGameInterfaces.ProfileList;
                }
                else
                {
                    if (what == "Library")
                    {
                        // Opening the library always starts on the towers tab with its first card
                        // selected and the scroll at the top, whatever tab was open before.
                        Global._libraryTabsCurrent = "towers";
                        this._firstSetCardSelected("towers");
                        currentInterface = WindowGameInterfaces.Library;
                    }
                    else
                    {
                        if (what == "NewCardsAndMobs")
                        {
                            currentInterface = WindowGameInterfaces.NewCardsAndMobs;
                        }
                        else
                        {
                            if (what == "PauseMenu")
                            {
                                currentInterface = WindowGameInterfaces.PauseMenu;
                            }
                            else
                            {
                                if (what == "None")
                                {
                                    currentInterface = WindowGameInterfaces.None;
                                }
                            }
                        }
                    }
                }
            }
        }
        // The effects depend only on the name, not on the previous window. "None" turns the common
        // GUI back on, schedules the delayed unlock and resumes the game only when
        // _isPausedByInterface shows this class paused it. Any other name turns the common GUI
        // off, locks at once and pauses only while a battle is running.
        if (what == "None")
        {
            Global.isGUICommonDisableFace = false;
            StartCoroutine(c_GuiWindowController_command_unlockIFace());
            // The flag records that this class caused the pause, so a pause set somewhere else is
            // left alone when a window closes.
            if (Global._isPausedByInterface)
            {
                Global._isPausedByInterface = false;
                Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
            }
        }
        else
        {
            Global.isGUICommonDisableFace = true;
            c_GuiWindowController_command_lockIFace();
            // Outside a battle no pause is requested and _isPausedByInterface stays false, so
            // closing the window later sends no unpause.
            if (Global._isBattleGoingRightNow)
            {
                Global._isPausedByInterface = true;
                Global.globalBus.SendMessage("c_GameController_Base_command_setGamePauseInBattleMode");
            }
        }
    }

    /// <summary>
    /// Runs for each GUI event. In Unity, lower GUI.depth values draw on top of scripts with higher
    /// ones, so this depth places the window layer relative to the other OnGUI scripts.
    /// </summary>
    public virtual void OnGUI()
    {
        GUI.depth = 2;
        // While a tutorial is showing or the window layer is disabled, controls are drawn
        // disabled. The current GUI.color is saved into a Global field before it is overridden,
        // and it is restored after the window is drawn, so the override does not carry into other
        // scripts' OnGUI calls.
        if (Global._isTutorialShowing)
        {
            GUI.enabled = false;
            Global.guiMessageDisableFaceColor = GUI.color;
            GUI.color = new Color(1, 1, 1, 2);
        }
        if (Global.isGUIWindowDisableFace)
        {
            GUI.enabled = false;
            Global.guiWindowDisableFaceColor = GUI.color;
            GUI.color = new Color(1, 1, 1, 2);
        }
        // Each window first calls Global.setBlackSquareOnScreen and then draws its own content.
        // Rating draws only that cover, because its method is empty.
        WindowGameInterfaces current = currentInterface;
        if (current == WindowGameInterfaces.Rating) {
            Global.setBlackSquareOnScreen();
            this.showRatingGraphicFace();
        }
        else { if (current == WindowGameInterfaces.Briefing) {
            Global.setBlackSquareOnScreen();
            this.showBriefingGraphicFace();
        }
        else { if (current == WindowGameInterfaces.ProfileList) {
            Global.setBlackSquareOnScreen();
            this.showProfileListGraphicFace();
        }
        else { if (current == WindowGameInterfaces.Library) {
            Global.setBlackSquareOnScreen();
            this.showLibraryGraphicFace();
        }
        else { if (current == WindowGameInterfaces.PauseMenu) {
            Global.setBlackSquareOnScreen();
            this.showPauseMenuGraphicFace();
        }
        else { if (current == WindowGameInterfaces.NewCardsAndMobs) {
            Global.setBlackSquareOnScreen();
            this.showNewCardsAndMobsGraphicFace();
        }
        } } } } }
        // Restores the overrides in reverse order of how they were applied above: the window flag
        // first, then the tutorial flag.
        if (Global.isGUIWindowDisableFace)
        {
            GUI.color = Global.guiWindowDisableFaceColor;
            GUI.enabled = true;
        }
        if (Global._isTutorialShowing)
        {
            GUI.color = Global.guiMessageDisableFaceColor;
            GUI.enabled = true;
        }
    }

    /// <summary>
    /// Left empty, so the Rating window shows only the screen cover drawn in OnGUI.
    /// </summary>
    private void showRatingGraphicFace()
    {
    }

    /// <summary>
    /// Moves the deck scroll offset by voffset and clamps it to the range from -(height - 293) to
    /// 0. The 293 is the height of the visible card viewport in showLibraryGraphicFace. Example:
    /// with height 560 and offset -200, a voffset of -100 gives -300, which is below -267, so the
    /// offset becomes -267. From -10, a voffset of +15 gives 0. The stored result is cast to int.
    /// </summary>
    private void setLibraryDeckOffset(float voffset)
    {
        if ((Global._library_deck_offset_y + voffset) > 0 || (Global._library_deck_offset_y + voffset) < -(Global._library_deck_height - 293))
        {
            if ((Global._library_deck_offset_y + voffset) > 0)
            {
                Global._library_deck_offset_y = 0;
            }
            else
            {
                if ((Global._library_deck_offset_y + voffset) < -(Global._library_deck_height - 293))
                {
                    Global._library_deck_offset_y = (int)(-(Global._library_deck_height - 293));
                }
            }
        }
        else
        {
            Global._library_deck_offset_y = (int)(Global._library_deck_offset_y + voffset);
        }
    }

    /// <summary>
    /// Resets the library state for a tab and selects the first card that
    /// Global._firstSelectorForLibrarySlots lists for it. The deck height is reset to 1, and
    /// showLibraryGraphicFace grows it again from the cards it lays out on the next draw. The shop
    /// page is also set back to 0.
    /// </summary>
    private void _firstSetCardSelected(string oneTab)
    {
        Global._libraryTabsCurrent = oneTab;
        Global._library_deck_offset_y = 0;
        Global._library_deck_height = 1;
        Global.shopPAGE = 0;
        string cardname = (string)Global._firstSelectorForLibrarySlots[oneTab];
        Hashtable hcard = (Hashtable)Global._fullCardsMapForLibrary[cardname];
        string __iconsprefix__ = string.Empty;
        // Chooses the icon prefix by tab. Towers, traps and gains share the tower icon set, while
        // spells and enemies have their own. Any other tab leaves the prefix empty, so the icon
        // name is just the card name.
        if (oneTab == "towers" || oneTab == "traps" || oneTab == "gains")
        {
            __iconsprefix__ = "towers_icons_mobile_";
        }
        else
        {
            if (oneTab == "spells")
            {
                __iconsprefix__ = "spells_icons_mobile_";
            }
            else
            {
                if (oneTab == "enemies")
                {
                    __iconsprefix__ = "npc_icons_";
                }
            }
        }
        Global._library_selected_cardname = cardname;
        Global._library_selected_name = (string)hcard["name"];
        Global._library_selected_desc = (string)hcard["desc"];
        // Enemies have no mana cost. An empty string here later hides the mana label in the detail
        // panel.
        if (oneTab == "enemies")
        {
            Global._library_selected_mana = string.Empty;
        }
        else
        {
            Global._library_selected_mana = (string)hcard["manacost"];
        }
        Global._library_selected_icon = __iconsprefix__ + cardname;
    }

    /// <summary>
    /// Draws the library on each GUI event: the title banner, the tab buttons, a scrolling grid of
    /// the current tab's cards, a detail panel for the selected card and a close button. Only
    /// non-mobile builds get the scrollbar thumb, drag track and up and down buttons. Mobile builds
    /// draw just the background here.
    /// </summary>
    private void showLibraryGraphicFace()
    {
        Event cacheevent = Event.current;
        // Tracks mouse y minus 11 for the scrollbar drag and clamps it to the track's screen
        // range. The window group starts at Screen.height / 2 - 247, so the range is window y 133
        // to 380. Example: with Screen.height 768, the clamp is 270 to 517.
        if (cacheevent.isMouse)
        {
            Global._mouseX_pos_for_library_slide_off = cacheevent.mousePosition.y - 11;
            if (Global._mouseX_pos_for_library_slide_off > 380 + Screen.height / 2 - 247)
            {
                Global._mouseX_pos_for_library_slide_off = 380 + Screen.height / 2 - 247;
            }
            if (Global._mouseX_pos_for_library_slide_off < 133 + Screen.height / 2 - 247)
            {
                Global._mouseX_pos_for_library_slide_off = 133 + Screen.height / 2 - 247;
            }
        }
        GUI.BeginGroup(new Rect(Screen.width / 2 - 160, 5, 453, 73));
        GUI.Box(new Rect(0, 0, 453, 73), string.Empty, gstyle_common.mobile_realbattle_screennamepanel);
        GUI.Label(new Rect(0, 18, 453, 73), "百科全书", gstyle_common.font_arial_30_modified_center);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(Screen.width / 2 - 428, Screen.height / 2 - 247, 856, 550));
        if (Global.isAndroidBuild || Global.isIPhoneBuild)
        {
            GUI.Box(new Rect(0, 0, 856, 493), string.Empty, gstyle_common.new_libraryscreen_background_mobile);
        }
        else
        {
            GUI.Box(new Rect(0, 0, 856, 493), string.Empty, gstyle_common.new_libraryscreen_background_pc);
            // Places the thumb by mapping an offset from 0 down to -(height - 293) onto window y
            // 133 to 355 (133 + 222). Example: with height 560 and offset -267, the term is
            // floor(222 * -267 / 267) = -222, so the thumb sits at 355. At offset 0 it sits at
            // 133.
            GUI.Box(new Rect(521, 133 - Mathf.FloorToInt(222f * Global._library_deck_offset_y / (Global._library_deck_height - 293)), 22, 25), string.Empty, gstyle_common.new_libraryscreen_slider_pc);
            // The track is a RepeatButton, so it fires on every event while held. It appears only
            // when the content is taller than the 293 px viewport. newoff works out to (133 -
            // window y) * (height - 293) / 222. Example: window y 244 with height 560 gives
            // -133.5. The difference from the current offset is passed as a delta, so
            // setLibraryDeckOffset lands on the target, clamped and cast to int (-133).
            if (Global._library_deck_height > 293 && GUI.RepeatButton(new Rect(521, 133, 22, 247), string.Empty, gstyle_common.emptystyle))
            {
                float newoff = (-114 + Screen.height / 2f - Global._mouseX_pos_for_library_slide_off) * (Global._library_deck_height - 293) / 222;
                float offset = (Global._library_deck_offset_y - newoff) * -1;
                this.setLibraryDeckOffset(offset);
            }
            // The up button exists only while the grid is scrolled down. It moves 15 px for each
            // event while held, and a disabled box is drawn otherwise.
            if (Global._library_deck_offset_y < 0)
            {
                if (GUI.RepeatButton(new Rect(521, 109, 22, 23), string.Empty, gstyle_common.new_libraryscreen_btn_slider_up))
                {
                    this.setLibraryDeckOffset(15);
                }
            }
            else
            {
                GUI.Box(new Rect(521, 109, 22, 23), string.Empty, gstyle_common.new_libraryscreen_btn_slider_up_disable);
            }
            // The down button moves 15 px per held event while this condition on the offset holds.
            // Otherwise a disabled box is drawn in its place.
            if (Global._library_deck_offset_y >= -(Global._library_deck_height - 294))
            {
                if (GUI.RepeatButton(new Rect(521, 381, 22, 23), string.Empty, gstyle_common.new_libraryscreen_btn_slider_down))
                {
                    this.setLibraryDeckOffset(-15);
                }
            }
            else
            {
                GUI.Box(new Rect(521, 381, 22, 23), string.Empty, gstyle_common.new_libraryscreen_btn_slider_down_disable);
            }
        }
        // Tabs are laid out 155 px apart starting at x 43, in the order of Global._libraryTabs.
        // Clicking a tab selects its first card and resets the scroll and deck height.
        int slotCounter = 0;
        foreach (string tabkeyname in Global._libraryTabs)
        {
            if (GUI.Button(new Rect(43 + (slotCounter * 155), 20, 150, 60), string.Empty, Global._libraryTabsCurrent == tabkeyname ? gstyle_common.new_libraryscreen_btn_slot_active : gstyle_common.new_libraryscreen_btn_slot_unactive))
            {
                Global._playUI("sound_ui_click");
                this._firstSetCardSelected(tabkeyname);
            }
            Global.GUILabelStroke(new Rect(43 + (slotCounter * 155), 32, 150, 60), (string)Global._libraryTabsNames[tabkeyname], gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
            slotCounter++;
        }
        // The outer group clips the grid to a 455 x 293 viewport. The inner group is shifted by
        // the deck offsets, so a negative offset_y moves the cards up.
        GUI.BeginGroup(new Rect(62, 110, 455, 293));
        GUI.BeginGroup(new Rect(Global._library_deck_offset_x, Global._library_deck_offset_y, 455, 1000));
        int counterX = 0;
        int counterY = 0;
        // Walks every card in the fixed display order and keeps only those whose libtype equals
        // the current tab. Each card gets a 107 px cell on a 111 px pitch.
        foreach (string cardkey in Global._fullCardsMapForLibraryArrayOrder)
        {
            Hashtable carddata = (Hashtable)Global._fullCardsMapForLibrary[cardkey];
            if (object.Equals(carddata["libtype"], Global._libraryTabsCurrent))
            {
                GUI.BeginGroup(new Rect(2 + (counterX * 111), 5 + (counterY * 111), 107, 107));
                string __iconsprefix__ = string.Empty;
                if (object.Equals(carddata["libtype"], "towers") || object.Equals(carddata["libtype"], "traps") || object.Equals(carddata["libtype"], "gains"))
                {
                    __iconsprefix__ = "towers_icons_mobile_";
                }
                else
                {
                    if (object.Equals(carddata["libtype"], "spells"))
                    {
                        __iconsprefix__ = "spells_icons_mobile_";
                    }
                    else
                    {
                        if (object.Equals(carddata["libtype"], "enemies"))
                        {
                            __iconsprefix__ = "npc_icons_";
                        }
                    }
                }
                // The selected card is drawn with the "selected_mobile_" icon style instead of its
                // normal prefixed icon.
                if (Global._library_selected_cardname == cardkey)
                {
                    GUI.Box(new Rect(0, 0, 107, 107), string.Empty, Global.getCommonIconStyle("selected_mobile_" + cardkey, 107));
                }
                else
                {
                    GUI.Box(new Rect(0, 0, 107, 107), string.Empty, Global.getCommonIconStyle(__iconsprefix__ + cardkey, 107));
                }
                if (!object.Equals(carddata["libtype"], "enemies"))
                {
                    Global.GUILabelStroke(new Rect(65, 76, 60, 25), (string)carddata["manacost"], gstyle_common.font_arial_14_bold_left_s, gstyle_common.font_arial_14_bold_left);
                }
                // A transparent button over the cell selects the card. It sets the same Global
                // fields that _firstSetCardSelected fills.
                if (GUI.Button(new Rect(0, 0, 107, 107), string.Empty, gstyle_common.emptystyle))
                {
                    Global._playUI("sound_ui_click");
                    Global._library_selected_cardname = cardkey;
                    Global._library_selected_name = (string)carddata["name"];
                    Global._library_selected_desc = (string)carddata["desc"];
                    if (object.Equals(carddata["libtype"], "enemies"))
                    {
                        Global._library_selected_mana = string.Empty;
                    }
                    else
                    {
                        Global._library_selected_mana = (string)carddata["manacost"];
                    }
                    Global._library_selected_icon = __iconsprefix__ + (string)cardkey;
                }
                GUI.EndGroup();
                // counterX runs from 0 to 3, so each row holds four cards. After the fourth card
                // of a row is placed, the position moves to the start of the next row.
                if (counterX > 2)
                {
                    counterX = 0;
                    counterY++;
                }
                else
                {
                    counterX++;
                }
                // The height is measured to the bottom of the row that counterY now points to. It
                // only grows here and is reset in _firstSetCardSelected, so it persists across
                // frames. Example: 7 cards end at counterY 1, giving 227, so there is no
                // scrolling. 8 cards end at counterY 2, giving 338, which is above 293 and turns
                // on the scroll controls.
                if (Global._library_deck_height < 5 + (counterY + 1) * 111)
                {
                    Global._library_deck_height = 5 + (counterY + 1) * 111;
                }
            }
        }
        GUI.EndGroup();
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(552, 110, 245, 293));
        // The detail panel is drawn only once an icon name has been set. The mana label inside it
        // is skipped for enemies, whose mana string is empty.
        if (Global._library_selected_icon != string.Empty)
        {
            GUI.Box(new Rect(70, 40, 107, 107), string.Empty, Global.getCommonImgStyle(Global._library_selected_icon, 107, 107));
            if (Global._library_selected_mana != string.Empty)
            {
                Global.GUILabelStroke(new Rect(135, 116, 60, 25), Global._library_selected_mana, gstyle_common.font_arial_14_bold_left_s, gstyle_common.font_arial_14_bold_left);
            }
            GUI.Label(new Rect(0, 10, 245, 30), Global._library_selected_name, gstyle_common.font_arial_16_bold_center);
            GUI.Label(new Rect(10, 160, 225, 150), Global._library_selected_desc, gstyle_common.font_arial_14_bold_center_word_wrap);
        }
        GUI.EndGroup();
        // Close sends SetInterface "None" over Global.globalBus. That path also starts the delayed
        // unlock and lifts any pause this class set.
        if (GUI.Button(new Rect(355, 440, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
        {
            Global._playUI("sound_ui_click");
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
        }
        Global.GUILabelStroke(new Rect(355, 462, 146, 73), "关闭 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the profile list with one 34 px row per entry in Global._profiles and highlights the
    /// entry whose num matches _selectedProfileNum. An entry named "ccccccc" is shown with a create
    /// label. Selecting it sets _selectedProfileName to empty, which is how the rest of this method
    /// tells an empty slot from a real profile.
    /// </summary>
    private void showProfileListGraphicFace()
    {
        GUI.BeginGroup(new Rect(Screen.width / 2 - 218, Screen.height / 2 - 235, 436, 470));
        GUI.Box(new Rect(0, 0, 436, 470), string.Empty, gstyle_common.pf_list_background);
        Global.GUILabelStroke(new Rect(0, 25, 436, 40), "文件", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        GUI.BeginGroup(new Rect(60, 67, 310, 230));
        int counter = 0;
        foreach (Hashtable hprofile in Global._profiles)
        {
            if (object.Equals(Global._selectedProfileNum, hprofile["num"]))
            {
                GUI.Box(new Rect(0, 0 + counter * 34, 310, 43), string.Empty, gstyle_common.pf_list_selection);
            }
            string pname = (string)hprofile["name"];
            if (pname == "ccccccc")
            {
                pname = "创建新用户";
            }
            Global.GUILabelStroke(new Rect(0, 10 + counter * 34, 310, 34), pname, gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
            if (GUI.Button(new Rect(0, 0 + counter * 34, 310, 34), string.Empty, gstyle_common.emptystyle))
            {
                Global._selectedProfileNum = (string)hprofile["num"];
                Global._selectedProfileName = !object.Equals(hprofile["name"], "ccccccc") ? (string)hprofile["name"] : string.Empty;
            }
            counter++;
        }
        GUI.EndGroup();
        // Rename and delete are active only when a real profile is selected. Otherwise disabled
        // boxes are drawn in their place, but their labels below are always drawn.
        if (Global._selectedProfileName != "ccccccc" && Global._selectedProfileName != string.Empty)
        {
            if (GUI.Button(new Rect(63, 280, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
            {
                Global._playUI("sound_ui_click");
                // The name is copied into a Global field for the rename dialog, which is opened
                // through the message layer.
                Global._selectedProfileName_Copy = Global._selectedProfileName != "ccccccc" ? Global._selectedProfileName : string.Empty;
                Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ProfileRename");
            }
            if (GUI.Button(new Rect(229, 280, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
            {
                Global._playUI("sound_ui_click");
                Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "DeleteProfileAsk");
            }
        }
        else
        {
            GUI.Box(new Rect(63, 280, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn_disabled);
            GUI.Box(new Rect(229, 280, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn_disabled);
        }
        Global.GUILabelStroke(new Rect(63, 303, 146, 73), "重命名 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        Global.GUILabelStroke(new Rect(229, 303, 146, 73), "删除 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        // One button does two jobs. For an empty slot it opens the create dialog. For a real
        // profile it marks the selection as loaded, saves the profiles, reads the profiles and
        // their data back, and closes. SendMessage calls run synchronously in this order, so the
        // save comes before the reads.
        if (GUI.Button(new Rect(63, 360, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
        {
            Global._playUI("sound_ui_click");
            if (Global._selectedProfileName == "ccccccc" || Global._selectedProfileName == string.Empty)
            {
                Global._selectedProfileName_Copy = Global._selectedProfileName != "ccccccc" ? Global._selectedProfileName : string.Empty;
                Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ProfileCreate");
            }
            else
            {
                Global._selectedProfileNumLoaded = Global._selectedProfileNum;
                Global.globalBus.SendMessage("c_StartController_command_SaveProfiles");
                Global.globalBus.SendMessage("_readProfiles");
                Global.globalBus.SendMessage("_read_ProfilesDatas");
                Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
            }
        }
        // The label follows the same condition as the branch taken by the button above.
        if (Global._selectedProfileName != "ccccccc" && Global._selectedProfileName != string.Empty)
        {
            Global.GUILabelStroke(new Rect(63, 383, 146, 73), "确定", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        }
        else
        {
            Global.GUILabelStroke(new Rect(63, 383, 146, 73), "创建 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        }
        if (GUI.Button(new Rect(229, 360, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
        {
            Global._playUI("sound_ui_click");
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
        }
        Global.GUILabelStroke(new Rect(229, 383, 146, 73), "取消 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        GUI.EndGroup();
    }

    /// <summary>
    /// Steps through Global._briefingDescriptionArray one entry per click. When
    /// _briefingDescription_CHARIMG is "img", _briefingDescription_TEXT names an image drawn across
    /// the panel. Otherwise CHARIMG names a portrait and TEXT is the body text beside it.
    /// </summary>
    private void showBriefingGraphicFace()
    {
        GUI.BeginGroup(new Rect(Screen.width / 2 - 325, Screen.height / 2 - 212, 650, 450));
        GUI.Box(new Rect(0, 0, 650, 424), string.Empty, gstyle_common.new_briefscreen_background);
        if (Global._briefingDescription_CHARIMG == "img")
        {
            GUI.Box(new Rect(37, 14, 575, 378), string.Empty, Global.getCommonImgStyle(Global._briefingDescription_TEXT, 575, 378));
        }
        else
        {
            GUI.Box(new Rect(46, 102, 155, 181), string.Empty, gstyle_common.new_briefscreen_portret_background);
            GUI.Box(new Rect(57, 111, 135, 161), string.Empty, Global.getCommonImgStyle(Global._briefingDescription_CHARIMG, 135, 161));
            GUI.Label(new Rect(210, 40, 390, 320), Global._briefingDescription_TEXT, gstyle_common.font_arial_18_bold_left_word_wrap);
        }
        if (GUI.Button(new Rect(250, 369, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
        {
            Global._playUI("sound_ui_click");
            // While entries remain, advances the index and copies the next entry's "charachter"
            // and "description" fields into the displayed fields.
            if (Global._briefingDescriptionArrayIndex < Global._briefingDescriptionArray.length - 1)
            {
                Global._briefingDescriptionArrayIndex++;
                Global._briefingDescription_CHARIMG = (string)(Global._briefingDescriptionArray[Global._briefingDescriptionArrayIndex] as Hashtable)["charachter"];
                Global._briefingDescription_TEXT = (string)(Global._briefingDescriptionArray[Global._briefingDescriptionArrayIndex] as Hashtable)["description"];
            }
            else
            {
                // On the last entry, at user level 30 or above, the three closing messages and the
                // credits start replace the battle. The credit scroll starts 10 px above the
                // bottom of the screen.
                if (Global._userLevel >= 30)
                {
                    Global._creditRotatorY = Screen.height - 10;
                    Global._is_CreditRotating = true;
                    Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
                    Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
                    Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "Credits");
                }
                else
                {
                    // Otherwise all three GUI layers are cleared and the battle loads the map
                    // stored under "map" in the _gameLevels entry keyed by _userCurrentLevel as a
                    // string.
                    Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "None");
                    Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
                    Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
                    Global.globalBus.SendMessage("c_GameController_Battle_command_LoadBattleLevel", (Global._gameLevels[Global._userCurrentLevel.ToString()] as Hashtable)["map"]);
                }
            }
        }
        Global.GUILabelStroke(new Rect(250, 391, 146, 73), "下一个", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        GUI.EndGroup();
    }

    /// <summary>
    /// Pops the next pending name from Global._noticeCardsAndMobs and copies that card's name,
    /// description, mana cost, enemy flag and icon name into the _currentNoticeCardOrMob_ fields
    /// the notice window draws. It does nothing when the queue is empty. The mana cost is read for
    /// enemies too but is drawn only for other cards.
    /// </summary>
    public virtual void _createOneNewMobOrCardInLevelForShow()
    {
        if (Global._noticeCardsAndMobs.length > 0)
        {
            Global._currentNoticeCardOrMob_cname = (string)Global._noticeCardsAndMobs.Pop();
            Global._currentNoticeCardOrMob_name = (string)(Global._fullCardsMapForLibrary[Global._currentNoticeCardOrMob_cname] as Hashtable)["name"];
            Global._currentNoticeCardOrMob_desc = (string)(Global._fullCardsMapForLibrary[Global._currentNoticeCardOrMob_cname] as Hashtable)["desc"];
            Global._currentNoticeCardOrMob_manacost = (string)(Global._fullCardsMapForLibrary[Global._currentNoticeCardOrMob_cname] as Hashtable)["manacost"];
            Global._currentNoticeCardOrMob_is_mob = object.Equals((Global._fullCardsMapForLibrary[Global._currentNoticeCardOrMob_cname] as Hashtable)["libtype"], "enemies");
            string __iconsprefix__ = string.Empty;
            string libtype = (string)(Global._fullCardsMapForLibrary[Global._currentNoticeCardOrMob_cname] as Hashtable)["libtype"];
            // Uses the same prefix rules as the library, so the notice icon matches the library
            // grid icon.
            if (libtype == "towers" || libtype == "traps" || libtype == "gains") {
                __iconsprefix__ = "towers_icons_mobile_";
            }
            else { if (libtype == "spells") {
                __iconsprefix__ = "spells_icons_mobile_";
            }
            else { if (libtype == "enemies") {
                __iconsprefix__ = "npc_icons_";
            }
            } }
            Global._currentNoticeCardOrMob_iconame = __iconsprefix__ + Global._currentNoticeCardOrMob_cname;
        }
    }

    /// <summary>
    /// Shows the current card or enemy from the _currentNoticeCardOrMob_ fields. The heading
    /// differs for enemies, and the mana label is hidden for them.
    /// </summary>
    private void showNewCardsAndMobsGraphicFace()
    {
        GUI.BeginGroup(new Rect(Screen.width / 2 - 244, Screen.height / 2 - 214, 489, 408));
        GUI.Box(new Rect(0, 0, 489, 408), string.Empty, gstyle_common.new_noticescreen_background);
        if (Global._currentNoticeCardOrMob_is_mob)
        {
            GUI.Label(new Rect(0, 40, 489, 30), "新的敌人来袭!", gstyle_common.font_arial_16_bold_center_brown);
        }
        else
        {
            GUI.Label(new Rect(0, 40, 489, 30), "新卡片解锁!", gstyle_common.font_arial_16_bold_center_brown);
        }
        GUI.Label(new Rect(0, 65, 489, 40), Global._currentNoticeCardOrMob_name, gstyle_common.font_arial_24_bold_center_red);
        GUI.BeginGroup(new Rect(190, 100, 107, 107));
        GUI.Box(new Rect(0, 0, 107, 107), string.Empty, Global.getCommonIconStyle(Global._currentNoticeCardOrMob_iconame, 107));
        if (!Global._currentNoticeCardOrMob_is_mob)
        {
            Global.GUILabelStroke(new Rect(65, 76, 60, 25), Global._currentNoticeCardOrMob_manacost, gstyle_common.font_arial_14_bold_left_s, gstyle_common.font_arial_14_bold_left);
        }
        GUI.EndGroup();
        GUI.Label(new Rect(40, 210, 409, 120), Global._currentNoticeCardOrMob_desc, gstyle_common.font_arial_14_bold_center_brown);
        if (GUI.Button(new Rect(171, 280, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
        {
            Global._playUI("sound_ui_click");
            // Items are popped as they are shown, so the queue length counts only items still to
            // come. Example: with two items left after the current one, two clicks show them and
            // the third click closes the window.
            if (Global._noticeCardsAndMobs.length > 0)
            {
                _createOneNewMobOrCardInLevelForShow();
            }
            else
            {
                Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
                // At user level 0, closing the notice starts a tutorial step that highlights a
                // card slot. Its callback carries the rest of the chain.
                if (Global._userLevel == 0)
                {
                    Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable
                    {
                        { "isSelect", true },
                        { "selectPos", new Vector2(68, Screen.height / 2 - 265 + 83) },
                        { "tutorialPos", "bottom" },
                        { "text", "点击卡片， 将它添加到你的平台上！ " },
                        {
                            "callBack", new Action(() => {
                                // Runs when the first tutorial step finishes. Every card of type
                                // "managenerator" in the full deck is sent to the battle
                                // controller as a battle card.
                                foreach (Hashtable hcard in Global._battleDeckWithAllCards)
                                {
                                    if (object.Equals(hcard["type"], "managenerator"))
                                    {
                                        Global.globalBus.SendMessage("c_GameController_Battle_command_SetBattleCard", hcard);
                                    }
                                }
                                // If the battle deck already holds a "lodgemunchkins" card, the
                                // return ends the callback, and the second tutorial step is never
                                // shown.
                                foreach (Hashtable hcard in Global._battleDeck)
                                {
                                    if (object.Equals(hcard["type"], "lodgemunchkins"))
                                    {
                                        return;
                                    }
                                }
                                // The second step highlights another slot. Its callback asks the
                                // battle controller to add the tutorial tower to the deck.
                                Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hashtable
                                {
                                    { "isSelect", true },
                                    { "selectPos", new Vector2(343, Screen.height / 2 - 265 + 83 + 0) },
                                    { "tutorialPos", "bottom" },
                                    { "text", "Click on the card to add it to your deck!" },
                                    { "callBack", new Action(() => {
                                        Global.globalBus.SendMessage("c_GameController_Battle_command_letsetTowerToDeckFromTutorial");
                                    }) }
                                });
                            })
                        }
                    });
                }
            }
        }
        Global.GUILabelStroke(new Rect(171, 303, 146, 73), "下一个", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        GUI.EndGroup();
    }

    /// <summary>
    /// Pause menu. Resume closes through SetInterface "None", which lifts the battle pause this
    /// class set.
    /// </summary>
    private void showPauseMenuGraphicFace()
    {
        GUI.BeginGroup(new Rect(Screen.width / 2 - 151, Screen.height / 2 - 123, 302, 246));
        GUI.Box(new Rect(0, 0, 302, 246), string.Empty, gstyle_common.common_menu_back);
        if (GUI.Button(new Rect(81, 64, 140, 37), string.Empty, gstyle_common.common_menu_btn))
        {
            Global._playUI("sound_ui_click");
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
        }
        Global.GUILabelStroke(new Rect(81, 74, 140, 37), "继续 ", gstyle_common.font_arial_14_bold_center_s, gstyle_common.font_arial_14_bold_center);
        // The settings entry is only a disabled box with a label, so it has no action.
        GUI.Box(new Rect(81, 102, 140, 37), string.Empty, gstyle_common.common_menu_btn_disabled);
        Global.GUILabelStroke(new Rect(81, 112, 140, 37), "设置 ", gstyle_common.font_arial_14_bold_center_s, gstyle_common.font_arial_14_bold_center);
        // Main menu closes the battle first, then this window, and then switches the common GUI
        // layer to "Base".
        if (GUI.Button(new Rect(81, 140, 140, 37), string.Empty, gstyle_common.common_menu_btn))
        {
            Global._playUI("sound_ui_click");
            Global.globalBus.SendMessage("c_GameController_Battle_command_LetCloseNewBattle");
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
            Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "Base");
        }
        Global.GUILabelStroke(new Rect(81, 150, 140, 37), "主菜单 ", gstyle_common.font_arial_14_bold_center_s, gstyle_common.font_arial_14_bold_center);
        GUI.EndGroup();
    }

    public virtual void Main()
    {
    }
}
