/*
 * Boots the game: sets the frame rate, keeps the bus, camera and GUI style objects across scene
 * loads, then runs a chain of loading steps in which each step calls the next. The order is a
 * timed progress bar, the profile list, the selected profile's mission progress, tutorial flags
 * and saved level, then cards, levels, briefs, map points and the cooldown, spell, building and
 * NPC tables, and finally game start. Results go into static fields on Global that later steps
 * read. When an existing file fails to read, the step writes defaults and hands its next step's
 * name to the corrupted-file message instead of calling it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

/// <summary>
/// Several methods here are invoked by name through SendMessage on Global.globalBus, including
/// calls from within this class, so renaming one breaks those string calls without any compile
/// error.
/// </summary>
[System.SerializableAttribute]
public class c_StartController : MonoBehaviour
{
    public virtual void Awake()
    {
        // Caps the target frame rate at 30 and stops the game from running while the application
        // is unfocused.
        Application.targetFrameRate = 30;
        Application.runInBackground = false;
    }

    public virtual void OnApplicationFocus(bool val)
    {
        // Focus changes during loading are ignored; Global.isGameLoaded is only set true in
        // c_StartController_command_StartGame, so the focus fields stay untouched until the first
        // interface after loading appears.
        if (!Global.isGameLoaded) return;
        if (!val)
        {
            // Only the moment of losing focus is stored; regaining focus just flips the flag and
            // leaves the old timestamp in place.
            Global._gameFocusLooseTime = Time.time;
        }
        Global._isGameFocused = val;
    }

    public virtual void Start()
    {
        // All three lookups use exact hierarchy names; if walkerCamera or its _globalmapambient
        // child is missing, the GetComponent call below throws and the loading chain never starts.
        Global.globalBus = GameObject.Find("_bus");
        Global._walkerCamera = GameObject.Find("walkerCamera");

        Global._globalmapambient = (AudioSource)GameObject.Find("walkerCamera/_globalmapambient").GetComponent(typeof(AudioSource));
        // Maps the 0 to 100 sound option to an AudioSource volume of 0 to 1, for example 80
        // becomes 0.8.
        Global._globalmapambient.volume = (Global._options_sound_volume / 100f) * 1f;

        // These objects survive scene loads, so Global's references to the bus and the camera stay
        // valid after the first scene is replaced.
        GameObject.DontDestroyOnLoad(Global.globalBus);
        GameObject.DontDestroyOnLoad(Global._walkerCamera);
        GameObject.DontDestroyOnLoad(GameObject.Find("_gui_styles_common"));
        GameObject.DontDestroyOnLoad(GameObject.Find("_gui_styles_window"));
        GameObject.DontDestroyOnLoad(GameObject.Find("_gui_styles_message"));

        // Starts the loading chain by name; everything after this point proceeds through
        // c_StartController_command_continue and the methods it calls in turn.
        Global.globalBus.gameObject.SendMessage("c_StartController_command_continue");
    }

    /// <summary>
    /// Consumes one copy of a card, but only if the card has a count entry and its stored signing
    /// still matches one recomputed from the label and the count string. The count then drops by
    /// one and the card's ';spend' counter rises by one: a count of 3 with no spend entry becomes 2
    /// with spend 1, while a count of 0 would give -1 and nothing changes. The new count string is
    /// re-signed and the whole cards file is rewritten through the bus.
    /// </summary>
    public virtual void c_StartController_command_spendSomeCard(string cardlabel)
    {
        if (Global._system_cardsnum.ContainsKey(cardlabel))
        {
            // Comparing the stored signing with a fresh one computed from the string count ties
            // the count to its string twin; a mismatch skips the spend without any message.
            string ss = Global._getSecuritySigning(cardlabel);
            string dd = cardlabel;
            object zz = Global._system_cardsnum_str[cardlabel];
            if (ss == Global._calculateSecuritySigning(dd, (string)zz))
            {
                int tt = ((int)Global._system_cardsnum[cardlabel]);
                int nt = tt - 1;
                if (nt >= 0)
                {
                    // The spend counter lives in the same two tables under the key label +
                    // ';spend', so it is saved and reloaded with the ordinary counts; its int and
                    // string forms are kept in step.
                    if (Global._system_cardsnum.ContainsKey(cardlabel + ";spend"))
                    {
                        int xt = ((int)Global._system_cardsnum[cardlabel + ";spend"]);
                        Global._system_cardsnum[cardlabel + ";spend"] = xt + 1;
                        Global._system_cardsnum_str[cardlabel + ";spend"] = Global._system_cardsnum[cardlabel + ";spend"].ToString();
                    }
                    else
                    {
                        Global._system_cardsnum.Add(cardlabel + ";spend", 1);
                        Global._system_cardsnum_str.Add(cardlabel + ";spend", "1");
                    }
                    // Both tables are updated before re-signing, because the signing is generated
                    // from the string form of the count.
                    Global._system_cardsnum[cardlabel] = nt;
                    Global._system_cardsnum_str[cardlabel] = nt.ToString();
                    Global._generateSecuritySignings(cardlabel, (string)Global._system_cardsnum_str[cardlabel]);
                    // Persists right away, so a spent card stays spent even if the game stops
                    // immediately afterwards.
                    Global.globalBus.SendMessage("c_StartController_command_createLocalCardsConfig");
                }
            }
        }
    }

    /// <summary>
    /// Writes the cards file ctiming.ini to the persistent location. The first '|'-separated
    /// segment is the serialized string-count table, and each following segment is one serialized
    /// card from Global._fullCardsMap; the joined text is then base64 encoded.
    /// c_StartController_command_readLocalCardsConfig expects exactly this layout.
    /// </summary>
    public virtual void c_StartController_command_createLocalCardsConfig()
    {
        UnityScript.Lang.Array cardsData = new UnityScript.Lang.Array();
        IEnumerator cardsEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(Global._fullCardsMap);
        while (cardsEnum.MoveNext())
        {
            DictionaryEntry cardEntry = (DictionaryEntry)cardsEnum.Current;
            cardsData.Push(Global.sj((Hashtable)cardEntry.Value));
            UnityScript.Lang.UnityRuntimeServices.Update(cardsEnum, cardEntry);
        }
        // Unshift puts the counts in front of the cards that were already pushed, because the
        // reader takes segment 0 as the counts and treats every other segment as a card.
        cardsData.Unshift(Global.sj(Global._system_cardsnum_str));
        Persist.writeStringToFilePersist(CommonUtils.base64encode(cardsData.Join("|")), "ctiming.ini");
    }

    /// <summary>
    /// Reads the cards file back: isnew selects the persistent copy written by
    /// c_StartController_command_createLocalCardsConfig, otherwise the file is read through
    /// readStringFromFile. Each segment is wrapped in brackets, so Global.sjread yields an array
    /// whose element 0 is the table.
    /// </summary>
    void c_StartController_command_readLocalCardsConfig(bool isnew)
    {
        UnityScript.Lang.Array datas = (UnityScript.Lang.Array)(CommonUtils.base64decode(isnew ? Persist.readStringFromFilePersist("ctiming.ini") : Persist.readStringFromFile("ctiming.ini")).Split(new char[] { "|"[0] }));
        UnityScript.Lang.Array cardsNumParsed = Global.sjread("[" + datas[0] + "]");
        Hashtable numCardsConfig = (Hashtable)cardsNumParsed[0];
        // The string table is replaced by the file's table, while the int table is only
        // overwritten key by key, so int entries for labels absent from the file keep their
        // previous values.
        Global._system_cardsnum_str = numCardsConfig;
        IEnumerator cardsNumEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(Global._system_cardsnum_str);
        while (cardsNumEnum.MoveNext())
        {
            DictionaryEntry cardsNumEntry = (DictionaryEntry)cardsNumEnum.Current;
            // Every count must be an integer string; a non-numeric value throws here, and this
            // method has no catch of its own.
            Global._system_cardsnum[cardsNumEntry.Key] = int.Parse((string)cardsNumEntry.Value);
            UnityScript.Lang.UnityRuntimeServices.Update(cardsNumEnum, cardsNumEntry);
            // Signings are regenerated from the loaded strings, and
            // c_StartController_command_spendSomeCard later checks against them.
            Global._generateSecuritySignings((string)cardsNumEntry.Key, (string)cardsNumEntry.Value);
            UnityScript.Lang.UnityRuntimeServices.Update(cardsNumEnum, cardsNumEntry);
        }
        // Drops the counts segment so the loop below sees only cards.
        datas.Shift();
        IEnumerator datasEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(datas);
        while (datasEnum.MoveNext())
        {
            string datasv = (string)datasEnum.Current;
            UnityScript.Lang.Array cardParsed = Global.sjread("[" + datasv + "]");
            UnityScript.Lang.UnityRuntimeServices.Update(datasEnum, datasv);
            Hashtable carddata = (Hashtable)cardParsed[0];
            // Cards are keyed by their 'cardlabel' field: an existing entry is replaced whole by
            // the file's version, and an unknown label is added.
            if (Global._fullCardsMap.ContainsKey(carddata["cardlabel"]))
            {
                Global._fullCardsMap[carddata["cardlabel"]] = carddata;
            }
            else
            {
                Global._fullCardsMap.Add(carddata["cardlabel"], carddata);
            }
        }
    }

    /// <summary>
    /// Saves the seven tutorial flags as '1' or '0' joined by '|', in the exact order
    /// _read_ProfilesDatas_next_HLP reads them by index 0 to 6; for example, only the trap flag set
    /// gives '0|1|0|0|0|0|0'.
    /// </summary>
    public virtual void c_StartController_command_SaveTutorialProgress()
    {
        Persist.writeStringToFilePersist((Global._isTutorial_hasUsedSpell ? "1" : "0") + "|" + (Global._isTutorial_hasUsedTrap ? "1" : "0") + "|" + (Global._isTutorial_hasUsedWall ? "1" : "0") + "|" + (Global._isTutorial_hasUsedBreak ? "1" : "0") + "|" + (Global._isTutorial_hasUsedFlagHugeWave ? "1" : "0") + "|" + (Global._isTutorial_hasDroppedEmerald ? "1" : "0") + "|" + (Global._isTutorial_hasExplodedEmerald ? "1" : "0"), "hlp.dat");
    }

    public virtual void c_StartController_command_SaveMissionProgress()
    {
        // Mission progress is stored as the comma-joined array, base64 encoded, in astra.dat;
        // _read_ProfilesDatas splits it back on commas.
        Persist.writeStringToFilePersist(CommonUtils.base64encode(Global._missionProgress.Join(",")), "astra.dat");
    }

    /// <summary>
    /// Loads the profile list, then continues the chain. profiles.dat must split into exactly five
    /// newline-separated names, and cprofile.dat must hold an integer from 0 to 4; a name file with
    /// a trailing newline splits into six parts and fails the check. Any failure, including a parse
    /// exception, resets all five profiles and shows the corrupted-file message with
    /// c_StartController_command_continue_other as the follow-up step. With no profiles.dat at all,
    /// the defaults are made and the chain continues without a message.
    /// </summary>
    public virtual void _readProfiles()
    {
        // These tutorial markers are reset to false on every profile load, before anything is
        // read.
        Global._isTutorialBuildHasSet = false;
        Global._isTutorialManaHasTaken = false;
        Global._isTutorialManaHasTakenForCheck = false;
        // The list is cleared first because both the loading loop and _autoCreateProfiles only
        // push entries.
        Global._profiles.Clear();
        if (Persist._isExistsFile(Persist.pathForDocumentsFilePersistJust("profiles.dat")))
        {
            try
            {
                UnityScript.Lang.Array profileNames = (UnityScript.Lang.Array)(Persist.readStringFromFilePersistJust("profiles.dat").Split(new char[] { "\n"[0] }));
                string cp = (Persist.readStringFromFilePersistJust("cprofile.dat"));
                // The selected number is parsed twice, and either parse throws into the catch
                // below on non-numeric text.
                if (int.Parse(cp) >= 0 && int.Parse(cp) <= 4 && profileNames.length == 5)
                {
                    // The selected profile number stays a string throughout, so the loop below
                    // matches it against profileIndex.ToString().
                    Persist._profilenum = cp;
                    Global._selectedProfileNumLoaded = Persist._profilenum;
                    Global._selectedProfileNum = Persist._profilenum;
                    int profileIndex = 0;
                    IEnumerator profileNamesEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(profileNames);
                    while (profileNamesEnum.MoveNext())
                    {
                        string profileName = (string)profileNamesEnum.Current;
                        // Each profile entry holds its zero-based position as a string under 'num'
                        // and its name under 'name'.
                        Global._profiles.Push(new Hashtable { { "num", profileIndex.ToString() }, { "name", profileName } });
                        UnityScript.Lang.UnityRuntimeServices.Update(profileNamesEnum, profileName);
                        if (Global._selectedProfileNum == profileIndex.ToString())
                        {
                            Global._selectedProfileName = profileName;
                            UnityScript.Lang.UnityRuntimeServices.Update(profileNamesEnum, profileName);
                        }
                        profileIndex++;
                    }
                    c_StartController_command_continue_other();
                }
                else
                {
                    _autoCreateProfiles();
                    // The message handler receives the name of the step that would otherwise have
                    // been called next, so the chain is not advanced from here.
                    Global.globalBus.SendMessage("c_MessageController_command_setCorruptedFileMessage", "c_StartController_command_continue_other");
                }
            }
            catch (Exception)
            {
                _autoCreateProfiles();
                Global.globalBus.SendMessage("c_MessageController_command_setCorruptedFileMessage", "c_StartController_command_continue_other");
            }
        }
        else
        {
            _autoCreateProfiles();
            c_StartController_command_continue_other();
        }
    }

    /// <summary>
    /// Writes _selectedProfileNumLoaded, not _selectedProfileNum, to cprofile.dat. The profile
    /// names are joined by newlines with no trailing one, so _readProfiles reads back exactly as
    /// many names as there are profiles.
    /// </summary>
    public virtual void c_StartController_command_SaveProfiles()
    {
        Persist.writeStringToFilePersistJust(Global._selectedProfileNumLoaded, "cprofile.dat");
        UnityScript.Lang.Array profileNames = new UnityScript.Lang.Array();
        IEnumerator profilesEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(Global._profiles);
        while (profilesEnum.MoveNext())
        {
            Hashtable profile = (Hashtable)profilesEnum.Current;
            profileNames.Push(profile["name"]);
            UnityScript.Lang.UnityRuntimeServices.Update(profilesEnum, profile);
        }
        Persist.writeStringToFilePersistJust(profileNames.Join("\n"), "profiles.dat");
    }

    /// <summary>
    /// Resets profile storage. It deletes the level save, astra.dat and hlp.dat under the folders
    /// '0/' to '4/' relative to pathForDocumentsFilePersistJust, writes five identical default
    /// names and selects profile 0. Deletion errors are swallowed per profile, so one failing
    /// profile does not stop the rest.
    /// </summary>
    void _autoCreateProfiles()
    {
        for (int profilenumi = 0; profilenumi < 5; profilenumi++)
        {
            try
            {
                File.Delete(Persist.pathForDocumentsFilePersistJust(profilenumi + "/" + Global._globalLevelSaveFileName));
                File.Delete(Persist.pathForDocumentsFilePersistJust(profilenumi + "/astra.dat"));
                File.Delete(Persist.pathForDocumentsFilePersistJust(profilenumi + "/hlp.dat"));
            }
            catch (Exception) { }
        }
        // Five names joined by four newlines, matching the five-entry check in _readProfiles.
        Persist.writeStringToFilePersistJust("ccccccc\nccccccc\nccccccc\nccccccc\nccccccc", "profiles.dat");
        Persist.writeStringToFilePersistJust("0", "cprofile.dat");
        Persist._profilenum = "0";
        for (int profilenumi = 0; profilenumi < 5; profilenumi++)
        {
            // The in-memory list is filled to match the file just written, since callers continue
            // without re-reading it.
            Global._profiles.Push(new Hashtable { { "num", profilenumi.ToString() }, { "name", "ccccccc" } });
        }
        Global._selectedProfileNum = "0";
        Global._selectedProfileNumLoaded = "0";
        Global._selectedProfileName = "ccccccc";
    }


    /// <summary>
    /// Default mission progress is 31 entries of '0', for indices 0 to 30, and is saved at once so
    /// the next load finds a readable astra.dat.
    /// </summary>
    private void __read_ProfilesDatas_catch_for_ASTRADAT()
    {
        Global._missionProgress = new UnityScript.Lang.Array();
        for (int i = 0; i <= 30; i++)
        {
            Global._missionProgress.Push("0");
        }
        c_StartController_command_SaveMissionProgress();
    }

    /// <summary>
    /// Designer-build default save is the plain text '1', which _read_ProfilesDatas_next_CURLVL
    /// reads back as user level 1 - 1 = 0.
    /// </summary>
    public virtual void __read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild()
    {
        Persist.writeStringToFilePersist("1", Global._globalLevelSaveFileName);
        Global._userLevel = 0;
    }

    /// <summary>
    /// Release default save is level 1 passed through Global._cryptLevel and base64 encoded; the
    /// in-memory level is set to 0 directly rather than read from the file.
    /// </summary>
    public virtual void __read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild_NO()
    {
        Persist.writeStringToFilePersist(CommonUtils.base64encode(Global._cryptLevel(1).ToString()), Global._globalLevelSaveFileName);
        Global._userLevel = 0;
    }

    /// <summary>
    /// First step of per-profile loading: reads astra.dat into Global._missionProgress, then moves
    /// on to the tutorial flags. A missing file gets the default progress and the chain continues
    /// directly. A read or decode failure also gets the default, but continuation is handed to the
    /// corrupted-file message with _read_ProfilesDatas_next_HLP as the next step.
    /// </summary>
    public virtual void _read_ProfilesDatas()
    {
        bool isAstraDatFileExists = Persist._isExistsFile(Persist.pathForDocumentsFilePersist("astra.dat"));
        if (isAstraDatFileExists)
        {
            try
            {
                // No entry count is checked; whatever comma-separated values the decoded text
                // holds become the progress array.
                Global._missionProgress = (UnityScript.Lang.Array)(CommonUtils.base64decode(Persist.readStringFromFilePersist("astra.dat")).Split(new char[] { ","[0] }));
                _read_ProfilesDatas_next_HLP();
            }
            catch (Exception)
            {
                this.__read_ProfilesDatas_catch_for_ASTRADAT();
                Global.globalBus.SendMessage("c_MessageController_command_setCorruptedFileMessage", "_read_ProfilesDatas_next_HLP");
            }
        }
        else
        {
            this.__read_ProfilesDatas_catch_for_ASTRADAT();
            _read_ProfilesDatas_next_HLP();
        }
    }

    /// <summary>
    /// Reads the seven tutorial flags from hlp.dat; each must parse as an integer, and only 1
    /// counts as true. A missing file leaves the flags as they are and continues. A short or
    /// non-numeric file is deleted, all flags are cleared, and continuation goes through the
    /// corrupted-file message.
    /// </summary>
    public virtual void _read_ProfilesDatas_next_HLP()
    {
        if (Persist._isExistsFile(Persist.pathForDocumentsFilePersist("hlp.dat")))
        {
            try
            {
                UnityScript.Lang.Array tutorialFlags = (UnityScript.Lang.Array)(Persist.readStringFromFilePersist("hlp.dat").Split(new char[] { "|"[0] }));
                Global._isTutorial_hasUsedSpell = int.Parse((string)tutorialFlags[0]) == 1;
                Global._isTutorial_hasUsedTrap = int.Parse((string)tutorialFlags[1]) == 1;
                Global._isTutorial_hasUsedWall = int.Parse((string)tutorialFlags[2]) == 1;
                Global._isTutorial_hasUsedBreak = int.Parse((string)tutorialFlags[3]) == 1;
                Global._isTutorial_hasUsedFlagHugeWave = int.Parse((string)tutorialFlags[4]) == 1;
                Global._isTutorial_hasDroppedEmerald = int.Parse((string)tutorialFlags[5]) == 1;
                Global._isTutorial_hasExplodedEmerald = int.Parse((string)tutorialFlags[6]) == 1;

                _read_ProfilesDatas_next_CURLVL();
            }
            catch (Exception)
            {
                // Deletion is wrapped on its own so that a failed delete does not skip resetting
                // the flags.
                try { File.Delete(Persist.pathForDocumentsFilePersist("hlp.dat")); } catch (Exception) { }
                Global._isTutorial_hasUsedSpell = false;
                Global._isTutorial_hasUsedTrap = false;
                Global._isTutorial_hasUsedWall = false;
                Global._isTutorial_hasUsedBreak = false;
                Global._isTutorial_hasUsedFlagHugeWave = false;
                Global._isTutorial_hasDroppedEmerald = false;
                Global._isTutorial_hasExplodedEmerald = false;
                Global.globalBus.SendMessage("c_MessageController_command_setCorruptedFileMessage", "_read_ProfilesDatas_next_CURLVL");
            }
        }
        else
        {
            _read_ProfilesDatas_next_CURLVL();
        }
    }

    /// <summary>
    /// Loads the saved level into Global._userLevel, then starts
    /// c_StartController_command_continue_superother. Designer builds store the level plus one as
    /// plain text, so '5' gives level 4. Release builds base64 decode the number, subtract one and
    /// pass it through Global._uncryptLevel. A result outside 0 to 30 rewrites the default save and
    /// resets the level to 0 but still continues immediately, whereas an exception also shows the
    /// corrupted-file message.
    /// </summary>
    public virtual void _read_ProfilesDatas_next_CURLVL()
    {
        if (Global.isGameDesignerBuild)
        {
            bool isSaveFileExists = Persist._isExistsFile(Persist.pathForDocumentsFilePersist(Global._globalLevelSaveFileName));
            if (isSaveFileExists)
            {
                try
                {
                    int tmpuserlevel1 = int.Parse(Persist.readStringFromFilePersist(Global._globalLevelSaveFileName));
                    Global._userLevel = tmpuserlevel1 - 1;
                    // A saved '32' gives 31 and is replaced by the default, as is '0', which gives
                    // -1.
                    if ((Global._userLevel < 0) || (Global._userLevel > 30))
                    {
                        __read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild();
                    }
                    StartCoroutine(c_StartController_command_continue_superother());
                }
                catch (Exception)
                {
                    __read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild();
                    Global.globalBus.SendMessage("c_MessageController_command_setCorruptedFileMessage", "c_StartController_command_continue_superother");
                }
            }
            else
            {
                __read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild();
                StartCoroutine(c_StartController_command_continue_superother());
            }
        }
        else
        {
            bool issavefileexists2 = Persist._isExistsFile(Persist.pathForDocumentsFilePersist(Global._globalLevelSaveFileName));
            if (issavefileexists2)
            {
                try
                {
                    // The base64 text must decode to an integer; one is subtracted before
                    // Global._uncryptLevel is applied.
                    int tmpuserlevel2 = int.Parse(CommonUtils.base64decode(Persist.readStringFromFilePersist(Global._globalLevelSaveFileName)));
                    Global._userLevel = Global._uncryptLevel(tmpuserlevel2 - 1);
                    if ((Global._userLevel < 0) || (Global._userLevel > 30))
                    {
                        __read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild_NO();
                    }
                    StartCoroutine(c_StartController_command_continue_superother());
                }
                catch (Exception)
                {
                    __read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild_NO();
                    Global.globalBus.SendMessage("c_MessageController_command_setCorruptedFileMessage", "c_StartController_command_continue_superother");
                }
            }
            else
            {
                __read_ProfilesDatas_catch_for_SAVE_isGameDesignerBuild_NO();
                StartCoroutine(c_StartController_command_continue_superother());
            }
        }
    }

    //complicated loader
    public virtual IEnumerator c_StartController_command_continue()
    {
        // Drives the loading screen. Progress rises from 0 to 100 in steps of 10, with a 0.1
        // second wait before each step, about one second in total, and the label switches from
        // 'Initialization' to 'Start' at 70. Profiles are read only after progress reaches 100, so
        // all file loading happens after the bar fills.
        Global._labelComplicatedLoader = "Initialization";
        Global._progressComplicatedLoader = 0;
        Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ComlicatedLoader");
        yield return new WaitForSeconds(0.1f);
        Global._progressComplicatedLoader = 10;
        yield return new WaitForSeconds(0.1f);
        Global._progressComplicatedLoader = 20;
        yield return new WaitForSeconds(0.1f);
        Global._progressComplicatedLoader = 30;
        yield return new WaitForSeconds(0.1f);
        Global._progressComplicatedLoader = 40;
        yield return new WaitForSeconds(0.1f);
        Global._progressComplicatedLoader = 50;
        yield return new WaitForSeconds(0.1f);
        Global._progressComplicatedLoader = 60;
        yield return new WaitForSeconds(0.1f);
        // The label change at 70 only updates the display; no loading happens between these steps.
        Global._labelComplicatedLoader = "Start";
        Global._progressComplicatedLoader = 70;
        yield return new WaitForSeconds(0.1f);
        Global._progressComplicatedLoader = 80;
        yield return new WaitForSeconds(0.1f);
        Global._progressComplicatedLoader = 90;
        yield return new WaitForSeconds(0.1f);
        Global._progressComplicatedLoader = 100;
        // Starts the real loading chain; from here each step calls or schedules the next.
        _readProfiles();
        yield break;
    } //end of complicated loader

    /// <summary>
    /// Named entry point for the step after profiles, so it can be passed by name to the
    /// corrupted-file message.
    /// </summary>
    public virtual void c_StartController_command_continue_other()
    {
        _read_ProfilesDatas();
    }

    /// <summary>
    /// Final loading stage: card counts and cards, level definitions, level briefs, global map
    /// points, cooldowns, spells, buildings and NPC tables, then optional numeric overrides, a
    /// half-second pause and the start of the game. Briefs must load after levels, because
    /// _parseLevelBriefAndAdd writes into a level entry that must already exist.
    /// </summary>
    public virtual IEnumerator c_StartController_command_continue_superother()
    {
        // Uses the persistent cards file once one has been saved, and otherwise falls back to the
        // file read by readStringFromFile.
        c_StartController_command_readLocalCardsConfig(Persist._isExistsFile(Persist.pathForDocumentsFilePersist("ctiming.ini")));
        if (Global.isGameDesignerBuild)
        {
            _readLevels_files();
        }
        else
        {
            _readLevels_onefile();
        }
        _readLevelsBrief_onefile();
        getConfig_GlobalMap();
        getConfig_cooldowns();

        getConfig_SPELLS();
        getConfig_BUILDS();
        getConfig_NPCS();

        // Each override is optional and keeps its existing value when the key is missing; the key
        // 'name:param' addresses the two-level tables built by the getConfig_ methods. Decimal
        // values parse with the invariant culture, so '0.5' works whatever the device locale,
        // while int.Parse here uses the current culture.
        if (Global._containskeys(Global._configNPCS, "wooddrummer:damagepercentbonus", ":"))
        {
            Global._drummerDamagePercentBonus = float.Parse((string)Global._getValueByKeys(Global._configNPCS, "wooddrummer:damagepercentbonus", ":"), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Global._containskeys(Global._configNPCS, "jackpumpkinhead:numberattack", ":"))
        {
            Global._jackpumpkinhead_numberattack_config = int.Parse((string)Global._getValueByKeys(Global._configNPCS, "jackpumpkinhead:numberattack", ":"));
        }
        if (Global._containskeys(Global._configNPCS, "jackpumpkinhead:pauseoutmin", ":"))
        {
            Global._jackpumpkinhead_pauseOutMin_config = float.Parse((string)Global._getValueByKeys(Global._configNPCS, "jackpumpkinhead:pauseoutmin", ":"), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Global._containskeys(Global._configNPCS, "jackpumpkinhead:pauseoutmax", ":"))
        {
            Global._jackpumpkinhead_pauseOutMax_config = float.Parse((string)Global._getValueByKeys(Global._configNPCS, "jackpumpkinhead:pauseoutmax", ":"), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Global._containskeys(Global._configNPCS, "kinggnome:mobsrandom", ":"))
        {
            Global._kinggnome_mobsrandom_config = (string)Global._getValueByKeys(Global._configNPCS, "kinggnome:mobsrandom", ":");
        }
        if (Global._containskeys(Global._configNPCS, "kinggnome:pauseoutmin", ":"))
        {
            Global._kinggnome_pauseOutMin_config = float.Parse((string)Global._getValueByKeys(Global._configNPCS, "kinggnome:pauseoutmin", ":"), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Global._containskeys(Global._configNPCS, "kinggnome:pauseoutmax", ":"))
        {
            Global._kinggnome_pauseOutMax_config = float.Parse((string)Global._getValueByKeys(Global._configNPCS, "kinggnome:pauseoutmax", ":"), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Global._containskeys(Global._configNPCS, "kinggnome:tankdestroypercent", ":"))
        {
            Global._kinggnome_tankdestroypercent_config = float.Parse((string)Global._getValueByKeys(Global._configNPCS, "kinggnome:tankdestroypercent", ":"), System.Globalization.CultureInfo.InvariantCulture);
        }

        if (Global._containskeys(Global._configBUILDS, "icetowermunchkins:durationslowage", ":"))
        {
            Global._icetower_durationslowage = float.Parse((string)Global._getValueByKeys(Global._configBUILDS, "icetowermunchkins:durationslowage", ":"), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Global._containskeys(Global._configBUILDS, "icetowermunchkins:percentslowage", ":"))
        {
            Global._icetower_percentslowage = float.Parse((string)Global._getValueByKeys(Global._configBUILDS, "icetowermunchkins:percentslowage", ":"), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Global._containskeys(Global._configBUILDS, "managenerator:bubblehidetime", ":"))
        {
            Global._managenerator_manabubble_hidetime = float.Parse((string)Global._getValueByKeys(Global._configBUILDS, "managenerator:bubblehidetime", ":"), System.Globalization.CultureInfo.InvariantCulture);
        }
        if (Global._containskeys(Global._configBUILDS, "managenerator:startbattlemana", ":"))
        {
            // Starting battle mana must be an integer string; a value like '10.5' throws, and
            // nothing here catches it.
            Global._system_manacount_from_config = int.Parse((string)Global._getValueByKeys(Global._configBUILDS, "managenerator:startbattlemana", ":"));
        }
        if (Global._containskeys(Global._configBUILDS, "managenerator:pausebeforestartwave", ":"))
        {
            Global._system_pausebeforestartwave_from_config = float.Parse((string)Global._getValueByKeys(Global._configBUILDS, "managenerator:pausebeforestartwave", ":"), System.Globalization.CultureInfo.InvariantCulture);
        }

        // Short pause before StartGame, which is the step that sets Global.isGameLoaded.
        yield return new WaitForSeconds(0.5f);
        Global.globalBus.SendMessage("c_StartController_command_StartGame");
    }

    /// <summary>
    /// Release levels: each line of levels.ini is one base64-encoded level, stripped of CR, LF and
    /// spaces before decoding, and line n becomes level n counting from 0. Afterwards a placeholder
    /// level with map 1, no cards, no waves and 10 slots is added at the next index if missing, so
    /// three lines give levels 0 to 2 plus placeholder 3.
    /// </summary>
    void _readLevels_onefile()
    {
            bool isLevelFileExists = Persist._isExistsFile(Persist.pathForDocumentsFile("levels.ini"));
            if (isLevelFileExists)
            {
                string levelsText = Persist.readStringFromFile("levels.ini");
                UnityScript.Lang.Array curlevels = (UnityScript.Lang.Array)(levelsText.Split(new char[] { "\n"[0] }));
                int levelIndex = 0;
                IEnumerator levelsEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(curlevels);
                while (levelsEnum.MoveNext())
                {
                    string levelLine = (string)levelsEnum.Current;
                    levelLine = levelLine.Replace("\n", string.Empty);
                    UnityScript.Lang.UnityRuntimeServices.Update(levelsEnum, levelLine);
                    levelLine = levelLine.Replace("\r", string.Empty);
                    UnityScript.Lang.UnityRuntimeServices.Update(levelsEnum, levelLine);
                    levelLine = levelLine.Replace(" ", string.Empty);
                    UnityScript.Lang.UnityRuntimeServices.Update(levelsEnum, levelLine);
                    this._parseLevelAndAdd(CommonUtils.base64decode(levelLine), levelIndex);
                    UnityScript.Lang.UnityRuntimeServices.Update(levelsEnum, levelLine);
                    levelIndex++;
                }
                if (!Global._gameLevels.ContainsKey(levelIndex.ToString()))
                {
                    Global._gameLevels.Add(levelIndex.ToString(), new Hashtable { { "map", 1 }, { "cards", new Hashtable() }, { "waves", new UnityScript.Lang.Array() }, { "waveshash", new Hashtable() }, { "slots", 10 } });
                }
            }
    }

    /// <summary>
    /// Release level briefs: each line of lb.ini is one base64 brief, cleaned like the level lines.
    /// Line k's brief goes to level k, which must already exist in Global._gameLevels.
    /// </summary>
    void _readLevelsBrief_onefile()
    {
            bool isLevelFileExists = Persist._isExistsFile(Persist.pathForDocumentsFile("lb.ini"));
            if (isLevelFileExists)
            {
                string briefText = Persist.readStringFromFile("lb.ini");
                UnityScript.Lang.Array curlevels = (UnityScript.Lang.Array)(briefText.Split(new char[] { "\n"[0] }));
                int briefIndex = 0;
                IEnumerator briefEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(curlevels);
                while (briefEnum.MoveNext())
                {
                    string briefLine = (string)briefEnum.Current;
                    briefLine = briefLine.Replace("\n", string.Empty);
                    UnityScript.Lang.UnityRuntimeServices.Update(briefEnum, briefLine);
                    briefLine = briefLine.Replace("\r", string.Empty);
                    UnityScript.Lang.UnityRuntimeServices.Update(briefEnum, briefLine);
                    briefLine = briefLine.Replace(" ", string.Empty);
                    UnityScript.Lang.UnityRuntimeServices.Update(briefEnum, briefLine);
                    this._parseLevelBriefAndAdd(CommonUtils.base64decode(briefLine), briefIndex);
                    UnityScript.Lang.UnityRuntimeServices.Update(briefEnum, briefLine);
                    briefIndex++;
                }
            }
    }

    /// <summary>
    /// Designer levels: level1.txt to levelN.txt are read as plain text and become levels 0 to N-1,
    /// with N taken from howManyLevelsWeHave. A placeholder with map 1, no cards, no waves and 10
    /// slots is then added at index N. Hashtable.Add throws if N is already present, which
    /// _parseLevelAndAdd does not cause because it only uses indices below N.
    /// </summary>
    void _readLevels_files()
    {
            int LevelsCount = this.howManyLevelsWeHave();
            for (int i = 0; i < LevelsCount; i++)
            {
                string levelname = "level" + (i + 1).ToString() + ".txt";
                if (Persist._isExistsFile(Persist.pathForDocumentsFile(levelname)))
                {
                    string levelText = Persist.readStringFromFile(levelname);
                    this._parseLevelAndAdd(levelText, i);
                }
            }
            Global._gameLevels.Add(LevelsCount.ToString(), new Hashtable { { "map", 1 }, { "cards", new Hashtable() }, { "waves", new UnityScript.Lang.Array() }, { "waveshash", new Hashtable() }, { "slots", 10 } });
    }

    /// <summary>
    /// Parses one decoded brief: each line is 'character=description', split on '=' and stored
    /// under the keys 'charachter' and 'description'. Only the text between the first and second
    /// '=' is kept as the description. The resulting list replaces the level's 'bfrief' entry.
    /// </summary>
    void _parseLevelBriefAndAdd(string curLevelBrief, int sl)
    {
        UnityScript.Lang.Array levelBriefData = new UnityScript.Lang.Array();
        UnityScript.Lang.Array briefArr = (UnityScript.Lang.Array)(curLevelBrief.Split(new char[] { "\n"[0] }));
        IEnumerator briefArrEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(briefArr);
        while (briefArrEnum.MoveNext())
        {
            string briefArri = (string)briefArrEnum.Current;
            briefArri = briefArri.Replace("\n", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(briefArrEnum, briefArri);
            briefArri = briefArri.Replace("\r", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(briefArrEnum, briefArri);
            UnityScript.Lang.Array briefArrLiter = (UnityScript.Lang.Array)(briefArri.Split(new char[] { "="[0] })); UnityScript.Lang.UnityRuntimeServices.Update(briefArrEnum, briefArri);
            levelBriefData.Push(new Hashtable { { "charachter", briefArrLiter[0] }, { "description", briefArrLiter[1] } });
        }
        ((Hashtable)Global._gameLevels[sl.ToString()])["bfrief"] = levelBriefData;
    }

    void _parseLevelAndAdd(string curLevel, int sl)
    {
        UnityScript.Lang.Array levelData = (UnityScript.Lang.Array)(curLevel.Split(new char[] { "\n"[0] }));
        int mapnum = int.Parse((string)levelData[0]);
        int slotsnum = int.Parse((string)levelData[1]);
        UnityScript.Lang.Array curLevelCards = (UnityScript.Lang.Array)(((object)levelData[2]).ToString().Split(new char[] { ","[0] }));

        Hashtable tmpcardshash = new Hashtable();
        IEnumerator cardsEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(curLevelCards);
        while (cardsEnum.MoveNext())
        {
            string curLevelCardsi = (string)cardsEnum.Current;
            curLevelCardsi = curLevelCardsi.Replace("\n", string.Empty);
            UnityScript.Lang.UnityRuntimeServices.Update(cardsEnum, curLevelCardsi);
            curLevelCardsi = curLevelCardsi.Replace("\r", string.Empty);
            UnityScript.Lang.UnityRuntimeServices.Update(cardsEnum, curLevelCardsi);
            // Cards become keys of a set-like table, so a card listed twice counts once; unlike
            // wave lines, spaces inside card labels are kept.
            if (!tmpcardshash.ContainsKey(curLevelCardsi))
            {
                tmpcardshash.Add(curLevelCardsi, true);
                UnityScript.Lang.UnityRuntimeServices.Update(cardsEnum, curLevelCardsi);
            }
        }
        // Three shifts drop the map, slot and card lines, leaving only the wave lines.
        levelData.Shift();
        levelData.Shift();
        levelData.Shift();

        UnityScript.Lang.Array waves = new UnityScript.Lang.Array();
        Hashtable wavesHash = new Hashtable();
        IEnumerator plotsEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(levelData);
        while (plotsEnum.MoveNext())
        {
            string plotName = (string)plotsEnum.Current;
            plotName = plotName.Replace("\n", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(plotsEnum, plotName);
            plotName = plotName.Replace("\r", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(plotsEnum, plotName);
            plotName = plotName.Replace(" ", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(plotsEnum, plotName);
            if (plotName != string.Empty)
            {
                UnityScript.Lang.Array wavesData = (UnityScript.Lang.Array)(plotName.Split(new char[] { "="[0] })); UnityScript.Lang.UnityRuntimeServices.Update(plotsEnum, plotName);
                bool isHuge = int.Parse((string)wavesData[0]) == 1;
                // The stored value is the string looked up by the formation code, not the code
                // itself; an unknown code yields null rather than throwing, because Hashtable
                // returns null for missing keys.
                string formation = (string)(Global._mapFormation[(string)wavesData[1]]);
                float pause = float.Parse((string)wavesData[2], System.Globalization.CultureInfo.InvariantCulture);
                UnityScript.Lang.Array npcs = (UnityScript.Lang.Array)(((object)wavesData[3]).ToString().Split(new char[] { ","[0] }));
                UnityScript.Lang.Array wave = new UnityScript.Lang.Array();
                IEnumerator npcsEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(npcs);
                while (npcsEnum.MoveNext())
                {
                    string npci = (string)npcsEnum.Current;
                    npci = npci.Replace("\n", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(npcsEnum, npci);
                    npci = npci.Replace("\r", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(npcsEnum, npci);
                    UnityScript.Lang.Array npcs2 = (UnityScript.Lang.Array)(npci.Split(new char[] { "-"[0] })); UnityScript.Lang.UnityRuntimeServices.Update(npcsEnum, npci);
                    int weight = int.Parse((string)npcs2[1]);
                    string npctype = (string)npcs2[0];
                    // A count of 0 adds nothing, and each counted copy is a separate entry, so the
                    // wave length is the sum of the counts.
                    for (int weighti = 0; weighti < weight; weighti++)
                    {
                        wave.Push(new Hashtable { { "type", npctype }, { "formation", formation }, { "isHuge", isHuge }, { "wpause", pause.ToString() } });
                        // wavesHash collects every NPC type used in any wave of the level, one key
                        // per type; a type whose count is 0 is not recorded.
                        if (!wavesHash.ContainsKey(npctype))
                        {
                            wavesHash.Add(npctype, true);
                        }
                    }
                }
                waves.Push(wave);
            }
        }
        if (!Global._gameLevels.ContainsKey(sl.ToString()))
        {
            Global._gameLevels.Add(sl.ToString(), new Hashtable { { "map", mapnum }, { "cards", tmpcardshash }, { "waves", waves }, { "waveshash", wavesHash }, { "slots", slotsnum } });
        }
    }

    /// <summary>
    /// Builds the global map: designer builds read gmap.ogb as text, and release builds base64
    /// decode gtiming.ini. Each cleaned line 'key,x,y,mission' with exactly four fields adds a
    /// point to the list for its key, with y mirrored as 1080 minus y. So '2,100,200,1' gives
    /// position (100, 880) and ismission 1 under key '2'. Lines with any other field count are
    /// skipped.
    /// </summary>
    void getConfig_GlobalMap()
    {
        if (Persist._isExistsFile(Persist.pathForDocumentsFile(Global.isGameDesignerBuild ? "gmap.ogb" : "gtiming.ini")))
        {
            // Cleared only when the file exists; without the file, the previous map and sorted key
            // list stay in place.
            Global._configGlobalMap.Clear();
            string mapText = string.Empty;
            if (Global.isGameDesignerBuild)
            {
                mapText = Persist.readStringFromFile("gmap.ogb");
            }
            else
            {
                mapText = CommonUtils.base64decode(Persist.readStringFromFile("gtiming.ini"));
            }
            UnityScript.Lang.Array mapLines = (UnityScript.Lang.Array)(mapText.Split(new char[] { "\n"[0] }));
            IEnumerator mapLinesEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(mapLines);
            while (mapLinesEnum.MoveNext())
            {
                string mapLine = (string)mapLinesEnum.Current;
                mapLine = mapLine.Replace("\n", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(mapLinesEnum, mapLine);
                mapLine = mapLine.Replace("\r", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(mapLinesEnum, mapLine);
                mapLine = mapLine.Replace(" ", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(mapLinesEnum, mapLine);
                if (mapLine != string.Empty)
                {
                    UnityScript.Lang.Array mapPoint = (UnityScript.Lang.Array)(mapLine.Split(new char[] { ","[0] })); UnityScript.Lang.UnityRuntimeServices.Update(mapLinesEnum, mapLine);
                    if (mapPoint.length == 4)
                    {
                        if (Global._configGlobalMap.ContainsKey(mapPoint[0]))
                        {
                            UnityScript.Lang.Array pointsExisting = Global._configGlobalMap[mapPoint[0]] as UnityScript.Lang.Array;
                            pointsExisting.Push(new Hashtable { { "pos", new Vector2(int.Parse((string)(mapPoint[1])), 1080 - (int.Parse((string)(mapPoint[2])))) }, { "ismission", int.Parse((string)(mapPoint[3])) } });
                        }
                        else
                        {
                            Global._configGlobalMap.Add(mapPoint[0], new UnityScript.Lang.Array());
                            UnityScript.Lang.Array pointsNew = Global._configGlobalMap[mapPoint[0]] as UnityScript.Lang.Array;
                            pointsNew.Push(new Hashtable { { "pos", new Vector2(int.Parse((string)(mapPoint[1])), 1080 - (int.Parse((string)(mapPoint[2])))) }, { "ismission", int.Parse((string)(mapPoint[3])) } });
                        }
                    }
                }
            }
            // Keys are parsed as floats and sorted numerically into Global._configGlobalMapArr, so
            // every key must be numeric or float.Parse throws. Key '10' sorts after '2' here,
            // unlike in a string sort.
            UnityScript.Lang.Array mapKeys = new UnityScript.Lang.Array();
            DictionaryEntry mapEntry;
            IEnumerator mapEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(Global._configGlobalMap);
            while (mapEnum.MoveNext())
            {
                mapEntry = (DictionaryEntry)mapEnum.Current;
                mapKeys.Push(float.Parse((string)mapEntry.Key, System.Globalization.CultureInfo.InvariantCulture));
                UnityScript.Lang.UnityRuntimeServices.Update(mapEnum, mapEntry);
            }
            mapKeys.Sort();
            Global._configGlobalMapArr = mapKeys;
        }
    }

    /// <summary>
    /// In designer builds the count is 30 on Android, without checking files. Elsewhere it counts
    /// consecutive files from level1.txt, stopping at the first gap and at most 100, so level1 to
    /// level3 present and level4 missing gives 3 even if level5 exists. Release builds return the
    /// number of newline-separated parts of levels.ini, which includes an empty last part after a
    /// trailing newline.
    /// </summary>
    int howManyLevelsWeHave()
    {
        int levelsDoneNum = 0;
        if (Global.isGameDesignerBuild)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                levelsDoneNum = 30;
                return levelsDoneNum;
            }
            for (int i = 0; i < 100; i++)
            {
                string levelname = "level" + (i + 1).ToString() + ".txt";
                if (Persist._isExistsFile(Persist.pathForDocumentsFile(levelname)))
                {
                    levelsDoneNum++;
                }
                else
                {
                    return levelsDoneNum;
                }
            }
        }
        else
        {
            String levelsText = Persist.readStringFromFile("levels.ini");
            UnityScript.Lang.Array levelLines = (UnityScript.Lang.Array)(levelsText.Split(new char[] { System.Convert.ToChar("\n") }));
            return levelLines.length;
        }
        return levelsDoneNum;
    }

    /// <summary>
    /// Loads per-NPC settings: each cleaned line 'name:param=value' sets
    /// Global._configNPCS[name][param] to the value string, so 'orc:speed=1.5' stores '1.5' under
    /// orc and speed. The table is not cleared, so later lines and later loads overwrite single
    /// values and keep the rest. Lines without exactly one '=' and, before it, exactly one ':' are
    /// ignored and are logged only in designer builds.
    /// </summary>
    void getConfig_NPCS()
    {
        if (Persist._isExistsFile(Persist.pathForDocumentsFile(Global.isGameDesignerBuild ? "config_npcs.txt" : "xtiming.ini")))
        {
            string configText = string.Empty;
            if (Global.isGameDesignerBuild)
            {
                configText = Persist.readStringFromFile("config_npcs.txt");
            }
            else
            {
                configText = CommonUtils.base64decode(Persist.readStringFromFile("xtiming.ini"));
            }
            UnityScript.Lang.Array configLines = (UnityScript.Lang.Array)(configText.Split(new char[] { "\n"[0] }));
            IEnumerator configEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(configLines);
            while (configEnum.MoveNext())
            {
                string configLine = (string)configEnum.Current;
                configLine = configLine.Replace("\n", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                configLine = configLine.Replace("\r", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                // Spaces are removed everywhere, including inside values, so 'a b' is stored as
                // 'ab'.
                configLine = configLine.Replace(" ", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                if (configLine != string.Empty)
                {
                    UnityScript.Lang.Array keyValue = (UnityScript.Lang.Array)(configLine.Split(new char[] { "="[0] })); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                    if (keyValue.length == 2)
                    {
                        UnityScript.Lang.Array keyParts = (UnityScript.Lang.Array)(((object)keyValue[0]).ToString().Split(new char[] { ":"[0] }));
                        if (keyParts.length == 2)
                        {
                            // A new name gets its own inner table before the parameter is set,
                            // because a missing name would yield null and the assignment would
                            // throw.
                            if (Global._configNPCS.ContainsKey(keyParts[0]))
                            {
                                (Global._configNPCS[keyParts[0]] as Hashtable)[keyParts[1]] = keyValue[1];
                            } else
                            {
                                Global._configNPCS[keyParts[0]] = new Hashtable();
                                (Global._configNPCS[keyParts[0]] as Hashtable)[keyParts[1]] = keyValue[1];
                            }
                            
                        }
                        else if (Global.isGameDesignerBuild)
                        {
                            UnityEngine.Debug.Log("config npcs error: [line] " + configLine + " | right usage: npcname:param=value"); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                        }
                    }
                    else if (Global.isGameDesignerBuild)
                    {
                        UnityEngine.Debug.Log("config npcs error: [line] " + configLine + " | right usage: npcname:param=value"); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same 'name:param=value' format and rules as getConfig_NPCS, stored in Global._configBUILDS;
    /// designer builds read config_builds.txt as text, and release builds base64 decode
    /// ytiming.ini.
    /// </summary>
    void getConfig_BUILDS()
    {
        if (Persist._isExistsFile(Persist.pathForDocumentsFile(Global.isGameDesignerBuild ? "config_builds.txt" : "ytiming.ini")))
        {
            string configText = string.Empty;
            if (Global.isGameDesignerBuild)
            {
                configText = Persist.readStringFromFile("config_builds.txt");
            }
            else
            {
                configText = CommonUtils.base64decode(Persist.readStringFromFile("ytiming.ini"));
            }
            UnityScript.Lang.Array configLines = (UnityScript.Lang.Array)(configText.Split(new char[] { "\n"[0] }));
            IEnumerator configEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(configLines);
            while (configEnum.MoveNext())
            {
                string configLine = (string)configEnum.Current;
                configLine = configLine.Replace("\n", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                configLine = configLine.Replace("\r", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                configLine = configLine.Replace(" ", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                if (configLine != string.Empty)
                {
                    UnityScript.Lang.Array keyValue = (UnityScript.Lang.Array)(configLine.Split(new char[] { "="[0] })); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                    if (keyValue.length == 2)
                    {
                        UnityScript.Lang.Array keyParts = (UnityScript.Lang.Array)(((object)keyValue[0]).ToString().Split(new char[] { ":"[0] }));
                        if (keyParts.length == 2)
                        {
                            if (Global._configBUILDS.ContainsKey(keyParts[0]))
                            {
                                (Global._configBUILDS[keyParts[0]] as Hashtable)[keyParts[1]] = keyValue[1];
                            }
                            else
                            {
                                Global._configBUILDS[keyParts[0]] = new Hashtable();
                                (Global._configBUILDS[keyParts[0]] as Hashtable)[keyParts[1]] = keyValue[1];
                            }

                        }
                        else if (Global.isGameDesignerBuild)
                        {
                            UnityEngine.Debug.Log("config builds error: [line] " + configLine + " | right usage: buildname:param=value"); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                        }
                    }
                    else if (Global.isGameDesignerBuild)
                    {
                        UnityEngine.Debug.Log("config builds error: [line] " + configLine + " | right usage: buildname:param=value"); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same format and rules again, for Global._configSPELLS, read from config_spells.txt in
    /// designer builds or from base64-decoded ztiming.ini otherwise.
    /// </summary>
    void getConfig_SPELLS()
    {
        if (Persist._isExistsFile(Persist.pathForDocumentsFile(Global.isGameDesignerBuild ? "config_spells.txt" : "ztiming.ini")))
        {
            string configText = string.Empty;
            if (Global.isGameDesignerBuild)
            {
                configText = Persist.readStringFromFile("config_spells.txt");
            }
            else
            {
                configText = CommonUtils.base64decode(Persist.readStringFromFile("ztiming.ini"));
            }
            UnityScript.Lang.Array configLines = (UnityScript.Lang.Array)(configText.Split(new char[] { "\n"[0] }));
            IEnumerator configEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(configLines);
            while (configEnum.MoveNext())
            {
                string configLine = (string)configEnum.Current;
                configLine = configLine.Replace("\n", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                configLine = configLine.Replace("\r", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                configLine = configLine.Replace(" ", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                if (configLine != string.Empty)
                {
                    UnityScript.Lang.Array keyValue = (UnityScript.Lang.Array)(configLine.Split(new char[] { "="[0] })); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                    if (keyValue.length == 2)
                    {
                        UnityScript.Lang.Array keyParts = (UnityScript.Lang.Array)(((object)keyValue[0]).ToString().Split(new char[] { ":"[0] }));
                        if (keyParts.length == 2)
                        {
                            if (Global._configSPELLS.ContainsKey(keyParts[0]))
                            {
                                (Global._configSPELLS[keyParts[0]] as Hashtable)[keyParts[1]] = keyValue[1];
                            }
                            else
                            {
                                Global._configSPELLS[keyParts[0]] = new Hashtable();
                                (Global._configSPELLS[keyParts[0]] as Hashtable)[keyParts[1]] = keyValue[1];
                            }

                        }
                        else if (Global.isGameDesignerBuild)
                        {
                            UnityEngine.Debug.Log("config spells error: [line] " + configLine + " | right usage: spellname:param=value"); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                        }
                    }
                    else if (Global.isGameDesignerBuild)
                    {
                        UnityEngine.Debug.Log("config spells error: [line] " + configLine + " | right usage: spellname:param=value"); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The cooldown config is a plain list: every non-empty cleaned line becomes a key of
    /// Global._configCOOLDOWNS with value true, so lookups only test presence. Designer builds read
    /// config_cooldowns.txt, release builds base64 decode rtiming.ini, and the table is not cleared
    /// first.
    /// </summary>
    void getConfig_cooldowns()
    {
        if (Persist._isExistsFile(Persist.pathForDocumentsFile(Global.isGameDesignerBuild ? "config_cooldowns.txt" : "rtiming.ini")))
        {
            string configText = string.Empty;
            if (Global.isGameDesignerBuild)
            {
                configText = Persist.readStringFromFile("config_cooldowns.txt");
            }
            else
            {
                configText = CommonUtils.base64decode(Persist.readStringFromFile("rtiming.ini"));
            }
            UnityScript.Lang.Array configLines = (UnityScript.Lang.Array)(configText.Split(new char[] { "\n"[0] }));
            IEnumerator configEnum = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(configLines);
            while (configEnum.MoveNext())
            {
                string configLine = (string)configEnum.Current;
                configLine = configLine.Replace("\n", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                configLine = configLine.Replace("\r", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                configLine = configLine.Replace(" ", string.Empty); UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                if (configLine != string.Empty)
                {
                    Global._configCOOLDOWNS[configLine] = true; UnityScript.Lang.UnityRuntimeServices.Update(configEnum, configLine);
                }
            }
        }
    }

    /// <summary>
    /// Final step. If the current resolution is narrower than 1024 or lower than 768, for example
    /// 1280 by 720, only the back interface and the display error are shown and no deck is
    /// generated. Otherwise the menu music and map ambience start, the base interface opens and the
    /// battle deck is built. Both paths set Global.isGameLoaded, which enables focus tracking in
    /// OnApplicationFocus.
    /// </summary>
    public virtual void c_StartController_command_StartGame()
    {
        if (Screen.currentResolution.width < 1024 || Screen.currentResolution.height < 768)
        {
            Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "BaseBack");
            Global.isGameLoaded = true;
            Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "DisplayError");
        }
        else
        {
            Global.globalBus.SendMessage("_playMainMenuMusic", false);
            Global._globalmapambient.Play();
            Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "Base");
            Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
            Global.isGameLoaded = true;
            Global.globalBus.SendMessage("generateAllCardsBattleDeck");
        }
    }

    public virtual void Main()
    {
    }
}
