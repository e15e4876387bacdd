/*
 * Draws the full-screen layer of the interface with IMGUI: the main menu, the credits, the
 * scrolling global map, the pre-battle deck picker and the battle HUD.
 * c_GuiCommonController_command_SetInterface chooses which of these OnGUI draws, resets the map
 * and deck flags, and sets Global.lockCommonInterface for half a second. Most actions go out by
 * name through Global.globalBus.SendMessage. The deck, mana, offsets, progress and selection are
 * Global fields shared with other controllers. Start must find the style object before OnGUI draws
 * any screen other than None.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class c_GuiCommonController : MonoBehaviour
{
    /// <summary>
    /// The screen OnGUI draws. It starts as None, which draws nothing.
    /// </summary>
    private CommonGameInterfaces currentInterface;
    /// <summary>
    /// Found in Start on the object named "_gui_styles_common"; every screen except None reads its
    /// styles.
    /// </summary>
    private c_GuiCommonStyleController gstyle_common;

    /// <summary>
    /// One entry per credits row, with rows 120 px apart. Empty strings leave blank rows.
    /// </summary>
    private UnityScript.Lang.Array _creditsLines = new UnityScript.Lang.Array(new object[] {
        "奥兹的魔法翡翠", string.Empty, "游戏设计", "程序", "美术", "动画", "音乐与音效", "关卡设计", "测试", string.Empty, "谢谢您的游玩！"
    });

    public c_GuiCommonController()
    {
        currentInterface = CommonGameInterfaces.None;
    }

    /// <summary>
    /// The 0.5 s uses scaled time, so while Time.timeScale is 0 the lock stays set until the clock
    /// runs again.
    /// </summary>
    public virtual IEnumerator c_GuiCommonController_command_unlockIFace()
    {
        yield return new WaitForSeconds(0.5f);
        Global.lockCommonInterface = false;
    }

    public virtual void c_GuiCommonController_command_lockIFace()
    {
        Global.lockCommonInterface = true;
    }

    public virtual void Start()
    {
        gstyle_common = (c_GuiCommonStyleController)GameObject.Find("_gui_styles_common").GetComponent(typeof(c_GuiCommonStyleController));
    }

    /// <summary>
    /// Both run flags are cleared on every call. An unknown name keeps the current screen but still
    /// clears the flags and starts a lock.
    /// </summary>
    public virtual void c_GuiCommonController_command_SetInterface(string what)
    {
        Global._isGlobalMapRuned = false;
        Global._isGenerateDeckRuned = false;
        if (what == "Base")
        {
            currentInterface = CommonGameInterfaces.Base;
        }
        else if (what == "BaseBack")
        {
            currentInterface = CommonGameInterfaces.BaseBack;
        }
        else if (what == "Credits")
        {
            currentInterface = CommonGameInterfaces.Credits;
        }
        else if (what == "GenerateDeckBattle")
        {
            // The deck picker always reopens unscrolled.
            Global._deck_offset_x = 0;
            Global._deck_offset_y = 0;
            Global._isGenerateDeckRuned = true;
            currentInterface = CommonGameInterfaces.GenerateDeckBattle;
        }
        else if (what == "RealBattle")
        {
            currentInterface = CommonGameInterfaces.RealBattle;
        }
        else if (what == "GlobalMap")
        {
            Global._isGlobalMapRuned = true;
            currentInterface = CommonGameInterfaces.GlobalMap;
            // Each time the map opens, it is centred on the current mission.
            this._setCameraToCurrentLevel();
        }
        else if (what == "None")
        {
            currentInterface = CommonGameInterfaces.None;
        }
        // Every switch, even to the same screen, starts another 0.5 s unlock. A coroutine from an
        // earlier switch can therefore clear the lock sooner.
        c_GuiCommonController_command_lockIFace();
        StartCoroutine(c_GuiCommonController_command_unlockIFace());
    }

    /// <summary>
    /// With isWait, music that is already playing is left alone. Otherwise _playMusic is called for
    /// the menu track regardless.
    /// </summary>
    public virtual void _playMainMenuMusic(bool isWait)
    {
        if (Global._p_CheckIfMusicPlaying() && isWait)
        {
            return;
        }
        Global._playMusic("sound_music_mainmenu");
    }

    /// <summary>
    /// Keeps the 1920x1080 map covering the screen: x stays within [Screen.width - 1920, 0], which
    /// is -896..0 at width 1024. On a screen wider than the map, the second check wins and the
    /// offset turns positive; at width 2560 it becomes 640.
    /// </summary>
    public virtual void _normalize_global_map()
    {
        if (Global._global_map_offset_x > 0) Global._global_map_offset_x = 0;
        if (Global._global_map_offset_x < Screen.width - 1920) Global._global_map_offset_x = Screen.width - 1920;
        if (Global._global_map_offset_y > 0) Global._global_map_offset_y = 0;
        if (Global._global_map_offset_y < Screen.height - 1080) Global._global_map_offset_y = Screen.height - 1080;
    }

    /// <summary>
    /// Puts the current mission's point at the screen centre, then clamps. For example, point
    /// (960,540) on a 1024x768 screen gives offsets (-448,-156).
    /// </summary>
    public virtual void _setCameraToCurrentLevel()
    {
        Vector2 pos = _getMissionPos(Global._userLevel);
        Global._global_map_offset_x = Mathf.FloorToInt(Screen.width / 2f - pos.x);
        Global._global_map_offset_y = Mathf.FloorToInt(Screen.height / 2f - pos.y);
        this._normalize_global_map();
    }

    public virtual void _clickOnMapMission(int level)
    {
        Global._userCurrentLevel = level;
        // The map calls this only for levels present in _gameLevels. The briefing list is read
        // under the key "bfrief".
        Global._briefingDescriptionArray = (UnityScript.Lang.Array)(Global._gameLevels[level.ToString()] as Hashtable)["bfrief"];
        Global._briefingDescriptionArrayIndex = 0;
        // An absent or empty list is replaced by an empty array with a default character and text,
        // so the briefing window always has content.
        if (Global._briefingDescriptionArray != null && Global._briefingDescriptionArray.length > 0)
        {
            Global._briefingDescription_CHARIMG = (string)(Global._briefingDescriptionArray[0] as Hashtable)["charachter"];
            Global._briefingDescription_TEXT = (string)(Global._briefingDescriptionArray[0] as Hashtable)["description"];
        }
        else
        {
            Global._briefingDescriptionArray = new UnityScript.Lang.Array();
            Global._briefingDescription_CHARIMG = "character_default";
            Global._briefingDescription_TEXT = "Lorem Ipsum是简单的虚拟文本打印  ";
        }
        Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "Briefing");
    }

    /// <summary>
    /// Finds the last managenerator card in the battle deck (index 0 if there is none) and
    /// highlights its slot, where the battle HUD draws it: x = 185 + index*55, so index 2 gives
    /// 295. The callback selects that card and shows a second step asking the player to build on
    /// the path.
    /// </summary>
    public virtual void c_GuiCommonController_tutorial_oneMoreTimeManagenerator()
    {
        int manaindex = 0;
        int ind = 0;
        foreach (Hashtable oneCard in Global._battleDeck)
        {
            if (object.Equals(oneCard["type"], "managenerator")) manaindex = ind;
            ind++;
        }
        Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
            { "isSelect", true },
            { "noPause", true },
            { "selectPos", new Vector2(185 + manaindex * 55, Screen.height - 124 + 22) },
            { "tutorialPos", "top" },
            { "text", "单击卡片来选中它。 " },
            { "callBack", new Action(() => {
                // The deck is read when the callback runs, so the index must still point at the
                // same card by then.
                this._selectBattleCard((Hashtable)Global._battleDeck[manaindex]);
                Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
                    { "isSelect", false },
                    { "needSetBuild", true },
                    { "noPause", true },
                    { "selectPos", new Vector2(0, 0) },
                    { "tutorialPos", "top" },
                    { "text", "点击路径来建造一座法力喷泉。 " },
                    { "callBack", new Action(() => { return; }) }
                });
            }) }
        });
    }

    /// <summary>
    /// Map keys are level + 1 as strings, so level 0 is "1". Returns the first point flagged
    /// ismission 1, or else the centre (960,540) of the 1920x1080 map.
    /// </summary>
    private Vector2 _getMissionPos(int level)
    {
        string key = (level + 1).ToString();
        if (Global._configGlobalMap.ContainsKey(key))
        {
            foreach (Hashtable point in (UnityScript.Lang.Array)Global._configGlobalMap[key])
            {
                if (RuntimeServices.UnboxInt32(point["ismission"]) == 1) return (Vector2)point["pos"];
            }
        }
        return new Vector2(960, 540);
    }

    /// <summary>
    /// Always drops the previous selection and destroys its two cursor objects first. A spell card
    /// goes straight to the spell controller and stays unselected. Any other card becomes selected,
    /// with both cursors loaded by type name and the time of selection recorded.
    /// </summary>
    private void _selectBattleCard(Hashtable oneCard)
    {
        Global._isCurrentSelectedCard = false;
        UnityEngine.Object.Destroy(Global._currentSelectedCardCursorTransparentGO);
        UnityEngine.Object.Destroy(Global._currentSelectedCardCursorGO);
        Global._currentSelectedCardHashtable = null;
        Global._isSpellFiredWithOffsetByRow = false;
        Global._isSpellFiredWithOffsetByCell = false;
        if (object.Equals(oneCard["cardtype"], "spell"))
        {
            Global.globalBus.SendMessage("c_GameController_BattleSpells_command_SPELL", oneCard);
            return;
        }
        Global._currentSelectedCardHashtable = oneCard;
        Global._currentSelectedCardCursorGO = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("towers_cursor_" + oneCard["type"]), Vector3.zero, Quaternion.identity);
        Global._currentSelectedCardCursorTransparentGO = (GameObject)UnityEngine.Object.Instantiate(Global.gass.Load("towers_cursor_transparent_" + oneCard["type"]), Vector3.zero, Quaternion.identity);
        Global._isCurrentSelectedCard = true;
        Global._currentSelectedCardTime = Time.time;
    }

    /// <summary>
    /// Cards whose library entry has libtype "spells" use the spell icon prefix. Everything else,
    /// including types missing from the library map, uses the tower prefix.
    /// </summary>
    private string _getIconName(string cardtype)
    {
        Hashtable carddata = (Hashtable)Global._fullCardsMapForLibrary[cardtype];
        if (carddata != null && object.Equals(carddata["libtype"], "spells")) return "spells_icons_mobile_" + cardtype;
        return "towers_icons_mobile_" + cardtype;
    }

    /// <summary>
    /// Owned count for a card type, or 0 when absent. The stored value must be a boxed int.
    /// </summary>
    private int _getCardsNum(string cardtype)
    {
        return Global._system_cardsnum.ContainsKey(cardtype) ? (int)Global._system_cardsnum[cardtype] : 0;
    }

    /// <summary>
    /// Edge scrolling. While the map is shown and neither windows nor messages hold their lock, a
    /// mouse within 5 px of an edge moves the map 10 px per frame, followed by a clamp.
    /// mousePosition counts y from the bottom, so hovering at the bottom lowers offset_y and
    /// scrolls toward the map's lower part.
    /// </summary>
    public virtual void Update()
    {
        if (currentInterface == CommonGameInterfaces.GlobalMap && !Global.lockWindowInterface && !Global.lockMessageInterface)
        {
            Vector3 mp = Input.mousePosition;
            if (mp.x >= 0 && mp.x <= 5) Global._global_map_offset_x += 10;
            if (mp.x >= Screen.width - 5 && mp.x <= Screen.width) Global._global_map_offset_x -= 10;
            if (mp.y >= 0 && mp.y <= 5) Global._global_map_offset_y -= 10;
            if (mp.y >= Screen.height - 5 && mp.y <= Screen.height) Global._global_map_offset_y += 10;
            this._normalize_global_map();
        }
    }

    public virtual void OnGUI()
    {
        // IMGUI draws lower depth values on top, so any OnGUI with a depth below 3 covers this
        // layer.
        GUI.depth = 3;
        // During a tutorial, or while isGUICommonDisableFace is set, every control here is drawn
        // inert. The current GUI.color is saved in a Global field for the matching restore below.
        if (Global._isTutorialShowing)
        {
            GUI.enabled = false;
            Global.guiMessageDisableFaceColor = GUI.color;
            GUI.color = new Color(1, 1, 1, 2);
        }
        if (Global.isGUICommonDisableFace)
        {
            GUI.enabled = false;
            Global.guiCommonDisableFaceColor = GUI.color;
            GUI.color = new Color(1, 1, 1, 2);
        }
        switch (currentInterface)
        {
            case CommonGameInterfaces.Base:
                showBaseGraphicFace();
                break;
            case CommonGameInterfaces.BaseBack:
                GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, gstyle_common.new_menu_background);
                break;
            case CommonGameInterfaces.Credits:
                showCreditsGraphicFace();
                break;
            case CommonGameInterfaces.GlobalMap:
                showGlobalMapGraphicFace();
                break;
            case CommonGameInterfaces.GenerateDeckBattle:
                showGenerateDeckBattleGraphicFace();
                break;
            case CommonGameInterfaces.RealBattle:
                showRealBattleGraphicFace();
                break;
            default:
                break;
        }
        // Restores in the reverse order of the saves. With both flags on, the colour ends as it
        // was before the tutorial block.
        if (Global.isGUICommonDisableFace)
        {
            GUI.color = Global.guiCommonDisableFaceColor;
            GUI.enabled = true;
        }
        if (Global._isTutorialShowing)
        {
            GUI.color = Global.guiMessageDisableFaceColor;
            GUI.enabled = true;
        }
    }

    private void showBaseGraphicFace()
    {
        // A profile counts only when its name is neither empty nor "ccccccc". Without one, Play
        // opens the profile list.
        bool hasProfile = Global._selectedProfileName != "ccccccc" && Global._selectedProfileName != string.Empty;
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, gstyle_common.new_menu_background);
        GUI.Box(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 300, 300, 500), string.Empty, gstyle_common.new_menu_monkey);
        GUI.Box(new Rect(Screen.width / 2 + 60, 0, 260, Screen.height / 2 - 230), string.Empty, gstyle_common.new_menu_rope);
        // Buttons are drawn with empty text, and their captions are drawn afterward as stroked
        // labels 23 px lower inside each 73 px button. The group places the menu column right of
        // centre.
        GUI.BeginGroup(new Rect(Screen.width / 2 + 40, Screen.height / 2 - 230, 300, 500));
        Global.GUILabelStroke(new Rect(0, 0, 300, 40), hasProfile ? Global._selectedProfileName : "创建新用户", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        if (GUI.Button(new Rect(80, 40, 140, 37), string.Empty, gstyle_common.common_menu_btn))
        {
            Global._playUI("sound_ui_click");
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "ProfileList");
        }
        Global.GUILabelStroke(new Rect(80, 50, 140, 37), "文件", gstyle_common.font_arial_14_bold_center_s, gstyle_common.font_arial_14_bold_center);
        if (GUI.Button(new Rect(0, 90, 300, 73), string.Empty, hasProfile ? gstyle_common.new_menu_btn_play : gstyle_common.new_menu_btn_play_disabled))
        {
            Global._playUI("sound_ui_click");
            if (!hasProfile)
            {
                Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "ProfileList");
            }
            else if (Global._letStartWithComics && Global._userLevel == 0)
            {
                Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "Comics1");
            }
            else
            {
                c_GuiCommonController_command_SetInterface("GlobalMap");
            }
        }
        Global.GUILabelStroke(new Rect(0, 113, 300, 73), "开始游戏", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        if (GUI.Button(new Rect(0, 170, 300, 73), string.Empty, gstyle_common.new_menu_btn_shop))
        {
            Global._playUI("sound_ui_click");
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "Library");
        }
        Global.GUILabelStroke(new Rect(0, 193, 300, 73), "百科全书", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        if (GUI.Button(new Rect(0, 250, 300, 73), string.Empty, gstyle_common.new_menu_btn_options))
        {
            Global._playUI("sound_ui_click");
            Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "Options");
        }
        Global.GUILabelStroke(new Rect(0, 273, 300, 73), "选项  ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        if (GUI.Button(new Rect(0, 330, 300, 73), string.Empty, gstyle_common.new_menu_btn_authors))
        {
            Global._playUI("sound_ui_click");
            // Text starts 10 px above the bottom edge. This class only sets _creditRotatorY and
            // _is_CreditRotating and does not move the text itself.
            Global._creditRotatorY = Screen.height - 10;
            Global._is_CreditRotating = true;
            c_GuiCommonController_command_SetInterface("Credits");
        }
        Global.GUILabelStroke(new Rect(0, 353, 300, 73), "制作人员", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        if (GUI.Button(new Rect(0, 410, 300, 73), string.Empty, gstyle_common.new_menu_btn_exit))
        {
            Global._playUI("sound_ui_click");
            Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ExitToSystemAsk");
        }
        Global.GUILabelStroke(new Rect(0, 433, 300, 73), "退出", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        GUI.EndGroup();
    }

    private void showCreditsGraphicFace()
    {
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, gstyle_common.new_menu_background);
        int lineIndex = 0;
        foreach (string oneLine in _creditsLines)
        {
            // Each line is drawn 120 px below the previous one, starting at _creditRotatorY. At a
            // start of 758, the third line is at 998, below a 768 px screen.
            Global.GUILabelStroke(new Rect(0, Global._creditRotatorY + lineIndex * 120, Screen.width, 40), oneLine, gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
            lineIndex++;
        }
        if (GUI.Button(new Rect(Screen.width - 151, Screen.height - 78, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
        {
            Global._playUI("sound_ui_click");
            Global._is_CreditRotating = false;
            c_GuiCommonController_command_SetInterface("Base");
        }
        Global.GUILabelStroke(new Rect(Screen.width - 151, Screen.height - 55, 146, 73), "关闭 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
    }

    private void showGlobalMapGraphicFace()
    {
        // The whole map is one group moved by the clamped offsets, so points use map coordinates
        // and clipping hides anything off screen.
        GUI.BeginGroup(new Rect(Global._global_map_offset_x, Global._global_map_offset_y, 1920, 1080));
        GUI.Box(new Rect(0, 0, 1920, 1080), string.Empty, gstyle_common.gmf_global_map_back);
        // Keys are held as floats and turned back into string keys, so a key of 3 must format as
        // "3"; the level index is the key minus one.
        foreach (float mapKey in Global._configGlobalMapArr)
        {
            int level = Mathf.FloorToInt(mapKey) - 1;
            foreach (Hashtable point in (UnityScript.Lang.Array)Global._configGlobalMap[mapKey.ToString()])
            {
                Vector2 pos = (Vector2)point["pos"];
                // Points that are not missions draw as small dots only for levels up to the
                // player's level. Unreached ones are hidden.
                if (RuntimeServices.UnboxInt32(point["ismission"]) != 1)
                {
                    if (level <= Global._userLevel)
                    {
                        GUI.Box(new Rect(pos.x - 8, pos.y - 8, 16, 16), string.Empty, gstyle_common.gmf_elem_point_known);
                    }
                    continue;
                }
                // Missions beyond _userLevel, or without level data, draw as locked and cannot be
                // clicked.
                if (level > Global._userLevel || !Global._gameLevels.ContainsKey(level.ToString()))
                {
                    GUI.Box(new Rect(pos.x - 30, pos.y - 30, 60, 60), string.Empty, gstyle_common.gmf_elem_mission_notavailable);
                    continue;
                }
                if (GUI.Button(new Rect(pos.x - 30, pos.y - 30, 60, 60), (level + 1).ToString(), level == Global._userLevel ? gstyle_common.gmf_elem_mission_available_current : gstyle_common.gmf_elem_mission_available))
                {
                    Global._playUI("sound_ui_click");
                    this._clickOnMapMission(level);
                }
                if (level == Global._userLevel)
                {
                    GUI.Box(new Rect(pos.x - 24, pos.y - 96, 48, 66), string.Empty, gstyle_common.gmf_elem_mission_current_arrow);
                }
                // Stars come from _missionProgress[level] parsed as an int, and levels past its
                // end show none. A value of "3" draws three 20 px stars filling the 60 px width
                // under the button.
                int stars = Global._missionProgress.length > level ? int.Parse((string)Global._missionProgress[level]) : 0;
                for (int star = 0; star < stars; star++)
                {
                    GUI.Box(new Rect(pos.x - 30 + star * 20, pos.y + 30, 20, 20), string.Empty, gstyle_common.gmf_elem_mission_star);
                }
            }
        }
        GUI.EndGroup();

        if (GUI.Button(new Rect(Screen.width - 151, 5, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
        {
            Global._playUI("sound_ui_click");
            c_GuiCommonController_command_SetInterface("Base");
        }
        Global.GUILabelStroke(new Rect(Screen.width - 151, 28, 146, 73), "主菜单 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        if (GUI.Button(new Rect(Screen.width - 151, 83, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
        {
            Global._playUI("sound_ui_click");
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "Library");
        }
        Global.GUILabelStroke(new Rect(Screen.width - 151, 106, 146, 73), "百科全书", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);

        // Side panel of music, sound and fullscreen toggles, stacked 40 px apart at the right edge
        // from mid-height down.
        GUI.BeginGroup(new Rect(Screen.width - 40, Screen.height / 2, 40, 120));
        if (GUI.Button(new Rect(0, 0, 40, 40), string.Empty, Global._isMusicOn ? gstyle_common.common_btn_spanel_music_on : gstyle_common.common_btn_spanel_music_off))
        {
            Global._playUI("sound_ui_check");
            Global._isMusicOn = !Global._isMusicOn;
            if (Global._isMusicOn)
            {
                // Turning a channel on with a volume of 0 or less restores a default (60 for
                // music, 70 for sound), so it is never on and silent. The saved options store 0
                // for a channel that is off, while its volume stays in memory.
                if (Global._options_music_volume <= 0) Global._options_music_volume = 60;
                Global._game_VolumeMusic();
                Global._game_OnMusic();
            }
            else
            {
                Global._game_OffMusic();
            }
            Global._saveGlobalOptions(!Global._isMusicOn ? 0 : Global._options_music_volume, !Global._isSoundOn ? 0 : Global._options_sound_volume);
        }
        if (GUI.Button(new Rect(0, 40, 40, 40), string.Empty, Global._isSoundOn ? gstyle_common.common_btn_spanel_sound_on : gstyle_common.common_btn_spanel_sound_off))
        {
            Global._playUI("sound_ui_check");
            Global._isSoundOn = !Global._isSoundOn;
            if (Global._isSoundOn)
            {
                if (Global._options_sound_volume <= 0) Global._options_sound_volume = 70;
                Global._game_VolumeSound();
                Global._game_OnSound();
            }
            else
            {
                Global._game_OffSound();
            }
            Global._saveGlobalOptions(!Global._isMusicOn ? 0 : Global._options_music_volume, !Global._isSoundOn ? 0 : Global._options_sound_volume);
        }
        if (GUI.Button(new Rect(0, 80, 40, 40), string.Empty, gstyle_common.common_btn_spanel_fullscreen))
        {
            Global._playUI("sound_ui_check");
            // Toggles from the actual Screen.fullScreen, not the stored option. Windowed mode is
            // always 1024x768, and the map is re-centred for the new size.
            Global._options_is_fullscreen = !Screen.fullScreen;
            if (Global._options_is_fullscreen)
            {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
            }
            else
            {
                Screen.SetResolution(1024, 768, false);
            }
            this._setCameraToCurrentLevel();
            Global._saveGlobalOptions(!Global._isMusicOn ? 0 : Global._options_music_volume, !Global._isSoundOn ? 0 : Global._options_sound_volume);
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Lists every card in _battleDeckWithAllCards in rows of 16. A card is locked unless it is in
    /// _battleRightDeck and owned. It shows as taken when it is already in the battle deck;
    /// otherwise it is a button that sends the card to the battle controller. Below the list, the
    /// slot row shows the chosen deck, and clicking a slot sends that card back out.
    /// </summary>
    private void showGenerateDeckBattleGraphicFace()
    {
        GUI.BeginGroup(new Rect(Global._deck_offset_x, Global._deck_offset_y, Screen.width, Screen.height));
        GUI.Box(new Rect(40, Screen.height / 2 - 265, Screen.width - 80, 360), string.Empty, gstyle_common.mobile_realbattle_gendeck_back);
        Global.GUILabelStroke(new Rect(40, Screen.height / 2 - 245, Screen.width - 80, 40), "选择你的卡片", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        int cardIndex = 0;
        foreach (Hashtable oneCard in Global._battleDeckWithAllCards)
        {
            string cardtype = (string)oneCard["type"];
            // Cards step 55 px across and 90 px down. For example, card 17 sits in column 1, row
            // 1, at x 123 and y Screen.height/2 - 92.
            Rect cardRect = new Rect(68 + (cardIndex % 16) * 55, Screen.height / 2 - 265 + 83 + (cardIndex / 16) * 90, 54, 83);
            bool isAvaible = Global._battleRightDeck.ContainsKey(cardtype) && _getCardsNum(cardtype) > 0;
            if (!isAvaible)
            {
                GUI.Box(cardRect, string.Empty, gstyle_common.battledeck_cardlocked_back);
                GUI.Box(cardRect, string.Empty, gstyle_common.mobile_realbattle_cardlocked);
            }
            else if (Global._battleDeckHash.ContainsKey(cardtype))
            {
                GUI.Box(cardRect, string.Empty, gstyle_common.battledeck_cardget_back);
            }
            else
            {
                GUI.Box(cardRect, string.Empty, gstyle_common.battle_cardone_background);
                GUI.Box(new Rect(cardRect.x + 2, cardRect.y + 2, 50, 50), string.Empty, Global.getCommonIconStyle(_getIconName(cardtype), 50));
                // manacost is cast to string, so card data must hold it as a string.
                GUI.Label(new Rect(cardRect.x, cardRect.y + 52, 54, 15), (string)oneCard["manacost"], gstyle_common.font_arial_12_bold_center);
                GUI.Label(new Rect(cardRect.x, cardRect.y + 66, 54, 15), "x" + _getCardsNum(cardtype), gstyle_common.font_arial_10_bold_center);
                if (GUI.Button(cardRect, string.Empty, gstyle_common.emptystyle))
                {
                    Global.globalBus.SendMessage("c_GameController_Battle_command_SetBattleCard", oneCard);
                }
            }
            cardIndex++;
        }
        GUI.EndGroup();

        // The panel grows 55 px per slot plus 30 px of margin; 6 slots make it 360 px wide.
        GUI.Box(new Rect(170, Screen.height - 124, Global._systemSLOTS * 55 + 30, 124), string.Empty, gstyle_common.deck_background);
        for (int slot = 0; slot < Global._systemSLOTS; slot++)
        {
            Rect slotRect = new Rect(185 + slot * 55, Screen.height - 124 + 22, 54, 83);
            GUI.Box(slotRect, string.Empty, gstyle_common.battle_cardone_background);
            // Slots beyond the deck's length stay as empty backgrounds.
            if (slot < Global._battleDeck.length)
            {
                Hashtable deckCard = (Hashtable)Global._battleDeck[slot];
                GUI.Box(new Rect(slotRect.x + 2, slotRect.y + 2, 50, 50), (string)deckCard["type"], Global.getCommonIconStyle(_getIconName((string)deckCard["type"]), 50));
                if (GUI.Button(slotRect, string.Empty, gstyle_common.emptystyle))
                {
                    Global.globalBus.SendMessage("c_GameController_Battle_command_UnSetBattleCard", deckCard);
                }
            }
        }

        if (GUI.Button(new Rect(Screen.width - 166, Screen.height - 98, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
        {
            Global._playUI("sound_ui_click");
            // Starting needs a managenerator and at least one tower card whose library entry has
            // libtype "towers". Otherwise a message tells the player that the battle can't start.
            bool hasManaGenerator = false;
            bool hasBattleTower = false;
            foreach (Hashtable deckCard in Global._battleDeck)
            {
                if (object.Equals(deckCard["type"], "managenerator")) hasManaGenerator = true;
                else if (object.Equals(deckCard["cardtype"], "tower") && object.Equals(((Hashtable)Global._fullCardsMapForLibrary[deckCard["type"]])["libtype"], "towers")) hasBattleTower = true;
            }
            if (hasManaGenerator && hasBattleTower)
            {
                Global.globalBus.SendMessage("c_GameController_Battle_command_LetStartRealBattleWithDeck");
            }
            else
            {
                Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "TellNoBattleAbout");
            }
        }
        Global.GUILabelStroke(new Rect(Screen.width - 166, Screen.height - 75, 146, 73), "开始 ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
    }

    private void showRealBattleGraphicFace()
    {
        // OnGUI runs once per GUI event, so this message goes out several times a frame unless a
        // tutorial is showing.
        if (!Global._isTutorialShowing)
        {
            Global.globalBus.SendMessage("manaFellOffFromManageneraor");
        }

        GUI.BeginGroup(new Rect(Screen.width / 2 - 160, 5, 320, 40));
        GUI.Box(new Rect(0, 0, 320, 40), string.Empty, gstyle_common.battle_progress_background);
        // Progress is the share of wave NPCs already out, shown by clipping the bar to that share
        // of 300 px: 30 of 120 gives 75 px. A zero maximum shows an empty bar.
        float progress = Global._maxNpcsInWaves > 0 ? (float)Global._currentOutGoingNpcsFromWavesScreen / Global._maxNpcsInWaves : 0;
        GUI.BeginGroup(new Rect(10, 12, Mathf.FloorToInt(300 * progress), 16));
        GUI.Box(new Rect(0, 0, 300, 16), string.Empty, gstyle_common.battle_progress_foreground);
        GUI.EndGroup();
        foreach (object flagPos in Global._flagsWaves)
        {
            // Each flag sits at its NPC count's share of the same 300 px and is centred on that
            // point.
            float flagX = Global._maxNpcsInWaves > 0 ? 300f * RuntimeServices.UnboxInt32(flagPos) / Global._maxNpcsInWaves : 0;
            GUI.Box(new Rect(10 + flagX - 8, 0, 16, 24), string.Empty, gstyle_common.battle_flag);
        }
        GUI.EndGroup();

        GUI.BeginGroup(new Rect(20, Screen.height - 124, 150, 124));
        GUI.Box(new Rect(0, 0, 150, 124), string.Empty, gstyle_common.battle_manapanel_background);
        GUI.Box(new Rect(10, 30, 64, 64), string.Empty, gstyle_common.battle_manaicon);
        Global.GUILabelStroke(new Rect(74, 50, 70, 30), Global._system_manacount.ToString(), gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        GUI.EndGroup();

        // Slot counts 6 to 9 have their own background and 10 or more share one. Any other count
        // uses the base background.
        GUIStyle panelStyle = gstyle_common.battle_cardpanel_background;
        if (Global._systemSLOTS == 6) panelStyle = gstyle_common.battle_cardpanel_background_06;
        if (Global._systemSLOTS == 7) panelStyle = gstyle_common.battle_cardpanel_background_07;
        if (Global._systemSLOTS == 8) panelStyle = gstyle_common.battle_cardpanel_background_08;
        if (Global._systemSLOTS == 9) panelStyle = gstyle_common.battle_cardpanel_background_09;
        if (Global._systemSLOTS >= 10) panelStyle = gstyle_common.battle_cardpanel_background_10;
        GUI.Box(new Rect(170, Screen.height - 124, Global._systemSLOTS * 55 + 30, 124), string.Empty, panelStyle);
        int cardIndex = 0;
        foreach (Hashtable deckCard in Global._battleDeck)
        {
            Rect cardRect = new Rect(185 + cardIndex * 55, Screen.height - 124 + 22, 54, 83);
            // Both values are stored as strings and parsed on every draw.
            int manacost = int.Parse((string)deckCard["manacost"]);
            int cooldown = int.Parse((string)deckCard["currentcooldown"]);
            GUI.Box(cardRect, string.Empty, gstyle_common.battle_cardone_background);
            GUI.Box(new Rect(cardRect.x + 2, cardRect.y + 2, 50, 50), (string)deckCard["type"], Global.getCommonIconStyle(_getIconName((string)deckCard["type"]), 50));
            GUI.Label(new Rect(cardRect.x, cardRect.y + 56, 54, 20), manacost.ToString(), gstyle_common.font_arial_12_bold_center);
            // A set brightflag restarts the glow by clearing the flag and resetting the helper.
            // Every draw stores GUIAniTexture's return value back in brighthelper for the next
            // draw.
            if (RuntimeServices.ToBool(deckCard["brightflag"]))
            {
                deckCard["brightflag"] = false;
                deckCard["brighthelper"] = new Vector2(0, 0.05f);
            }
            Texture brightTexture = (Texture)Global.gass.Load("battle_card_bright");
            if (brightTexture != null)
            {
                deckCard["brighthelper"] = Global.GUIAniTexture(cardRect, brightTexture, 10, 10, 0.05f, (Vector2)deckCard["brighthelper"], true);
            }
            // Cooldown is checked before cost. A card on cooldown shows its count under a cover,
            // and one the player can't afford gets the no-mana cover. Only the rest are clickable.
            if (cooldown > 0)
            {
                GUI.Box(cardRect, string.Empty, gstyle_common.battle_cardone_disablepane);
                GUI.Label(new Rect(cardRect.x, cardRect.y + 20, 54, 20), cooldown.ToString(), gstyle_common.font_arial_14_bold_center);
            }
            else if (manacost > Global._system_manacount)
            {
                GUI.Box(cardRect, string.Empty, gstyle_common.battle_cardone_nomoney);
            }
            else
            {
                if (Global._currentSelectedCardHashtable == deckCard)
                {
                    GUI.Box(cardRect, string.Empty, gstyle_common.battle_cardone_enablepane);
                }
                // The button is drawn before the battle check, so it still appears when clicks are
                // ignored outside a battle.
                if (GUI.Button(cardRect, string.Empty, gstyle_common.emptystyle) && Global._isBattleGoingRightNow)
                {
                    Global._playUI("sound_ui_click");
                    Global._selectedCardName = (string)deckCard["type"];
                    this._selectBattleCard(deckCard);
                }
            }
            cardIndex++;
        }

        // The break button sits just after the last slot, at x = 185 + slots*55 + 25, which is 540
        // for 6 slots.
        if (GUI.Button(new Rect(185 + Global._systemSLOTS * 55 + 25, Screen.height - 124 + 22, 83, 83), string.Empty, Global._isBattleGoingRightNow ? gstyle_common.mobile_realbattle_break_btn : gstyle_common.mobile_realbattle_break_btn_disabled) && Global._isBattleGoingRightNow)
        {
            Global.globalBus.SendMessage("c_UpdateController_command_SetBrakeSelection");
        }

        if (GUI.Button(new Rect(Screen.width - 151, 5, 146, 73), string.Empty, Global._isBattleGoingRightNow ? gstyle_common.battle_btn_menu : gstyle_common.battle_btn_menu_disabled) && Global._isBattleGoingRightNow)
        {
            Global._playUI("sound_ui_click");
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "PauseMenu");
        }
        Global.GUILabelStroke(new Rect(Screen.width - 151, 28, 146, 73), "菜单", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
    }

    public virtual void Main()
    {
    }
}
