/*
 * Runs one row-based battle from loading to teardown. It loads the battlefield bundle and builds
 * waves, deck and emeralds from Global._gameLevels. It then runs the tutorial or normal start
 * sequence, spawns wave NPCs into rows and clears everything afterwards. Nearly all state lives in
 * static Global fields. Many calls, including tutorial callbacks back into this class, go by
 * method-name strings through Global.globalBus.SendMessage, so renaming a method breaks them. The
 * usual path is c_GameController_Battle_command_LoadBattleLevel,
 * c_GameController_Battle_command_LetStartNewBattle,
 * c_GameController_Battle_command_LetStartRealBattleWithDeck and its continue steps, then
 * startWaves; c_GameController_Battle_command_LetCloseNewBattle undoes it, and timed coroutines
 * re-check Global._isBattleGoingRightNow after their waits.
 */
using System;
using System.Collections;
using System.Globalization;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Its own fields are only the music-rotation pair below; every other piece of battle state is read
/// and written through Global.
/// </summary>
[Serializable]
public class c_GameController_Battle : MonoBehaviour
{
    /// <summary>
    /// Time.time when _playBattleRandomMusic last started a track. It starts at 0, so the first
    /// waiting check passes once Time.time reaches 190 to 209 seconds, unless a forced start
    /// happens earlier.
    /// </summary>
    private float lastStartMusic;

    /// <summary>
    /// Number, 1 to 3, of the last battle track played, used so the same track is not picked twice
    /// in a row; the constructor's -1 matches no track.
    /// </summary>
    private int lastRandomMusic;

    public c_GameController_Battle()
    {
        lastRandomMusic = -1;
    }

    /// <summary>
    /// Coroutine that shows the loader screen, picks the battlefield bundle from rownum and the
    /// level, loads it, adds its scene to the current one and then hands over to
    /// c_GameController_Battle_command_LetStartNewBattle.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LoadBattleLevel(int rownum)
    {
        Global._labelComplicatedLoader = "载入中";
        Global._progressComplicatedLoader = 0;
        Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ComlicatedLoader");
        Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "None");
        Global.globalBus.SendMessage("c_GameController_Battle_cheetDisable");
        // Yields briefly so the loader interface has frames to draw before the bundle request
        // starts.
        yield return new WaitForSeconds(0.1f);
        string endfix = string.Empty;
        // Suffix choice: rownum 1 gives "00_1" and 3 gives "00_3". For 5, the 1-based level
        // Global._userCurrentLevel + 1 picks a band; for example, level index 7 is level 8, which
        // falls in 6 to 10 and gives "01_5", so the scene is "field01_5". Any other rownum, or a
        // 5-row level outside 3 to 30, gets no suffix from these checks.
        if (rownum == 1) endfix = "00_1"; if (rownum == 3) endfix = "00_3"; if (rownum == 5)
        {
            if (Global._userCurrentLevel + 1 >= 3 && Global._userCurrentLevel + 1 <= 5) endfix = "00_5"; if (Global._userCurrentLevel + 1 >= 6 && Global._userCurrentLevel + 1 <= 10) endfix = "01_5"; if (Global._userCurrentLevel + 1 >= 11 && Global._userCurrentLevel + 1 <= 15) endfix = "02_5";
            if (Global._userCurrentLevel + 1 >= 16 && Global._userCurrentLevel + 1 <= 20) endfix = "03_5"; if (Global._userCurrentLevel + 1 >= 21 && Global._userCurrentLevel + 1 <= 24) endfix = "04_5"; if (Global._userCurrentLevel + 1 >= 25 && Global._userCurrentLevel + 1 <= 30) endfix = "05_5";
        }

        // Stores the request in Global.downloadBattleField instead of returning it, so the yield
        // below waits on whatever that field holds.
        this.getBattleFieldWWWInstance(endfix);
        // Stays true from here until a second after the scene has been added.
        Global.isDownloadBattleField = true;
        yield return Global.downloadBattleField;
        // The bundle is kept in Global.gbattlescene so
        // c_GameController_Battle_command_LetCloseNewBattle can unload it at the end of the
        // battle.
        Global.gbattlescene = Global.downloadBattleField.assetBundle;
        // The scene name must match the file: "field" plus the same suffix, e.g. "field01_5".
        // Additive loading keeps the objects already in the scene, including this controller and
        // the bus.
        Application.LoadLevelAdditive(RuntimeServices.op_Addition("field", endfix));
        // The additive load is not immediate, so a second passes before the request is disposed
        // and the loading flag is cleared.
        yield return new WaitForSeconds(1f);
        Global.isDownloadBattleField = false;
        Global.downloadBattleField.Dispose();
        this.StartCoroutine_Auto(this.c_GameController_Battle_command_LetStartNewBattle());
    }

    private void getBattleFieldWWWInstance(string endfix) 
    {
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer) 
        {
            Global.downloadBattleField = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/field"), endfix), ".unity3d"));
        } 
        else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) 
        {
            // In the editor Application.dataPath is the project's Assets folder, so "/../" steps
            // up to the project root.
            Global.downloadBattleField = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/../field"), endfix), ".unity3d"));
        } 
        else if (Application.platform == RuntimePlatform.IPhonePlayer) 
        {
            Global.downloadBattleField = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/field"), endfix), ".unity3d"));
        } 
        else if (Application.platform == RuntimePlatform.Android) 
        {
            // Android assets live inside the package archive, so the jar URL form with "!/assets"
            // addresses that folder within it.
            Global.downloadBattleField = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file://", Application.dataPath), "!/assets/field"), endfix), ".unity3d"));
        }
    }

    /// <summary>
    /// Resets per-battle flags and builds the battle from the current level's data. It then runs
    /// the timed intro: hide the loader, show "readystart", pan the camera across the field and
    /// switch to the deck-building interface. From start to the deck interface takes about 1 + 1 +
    /// 1 + 5 = 8 seconds.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LetStartNewBattle()
    {
        Global._allWavesHasGone = false;
        Global._canWeCameraControll = false;
        Global._fadeDownCounterForLooseBattleGame = 0;
        Global._isFadeDownCounterForLooseBattleGame = false;
        Global._isGameWasJustLoose = false;
        // The camera starts at x 5, the spot returnCameraForTutorialBegin and the loss sequence
        // also move it to; the preview pan later takes it to x 43.
        Global._walkerCamera.transform.position = new Vector3(5f, 25f, 0f);
        // The new mana value is passed as a string to Global._generateSecuritySignings under
        // "bmana" right after it is set; keep the two steps together and in this order.
        Global._system_manacount = Global._system_manacount_from_config;
        Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
        // -1 matches no row, so createNpcAndGoOn accepts the first row it draws in this battle.
        Global.battleLastRandomRow = -1;
        // Order matters here. generateBattleWaves sets Global._battleWaves and Global.mapRows,
        // which createRandomFalseCrowd and setEmeraldsOnTheBattleField read next. Calling those
        // first would use the previous level's data.
        this.generateBattleWaves();
        this.generateAllCardsBattleDeck();
        this.createRandomFalseCrowd();
        this.setEmeraldsOnTheBattleField();
        this.setEmptyEnemiesInTheEndOfRows();
        // Registers the field root under "newbattle" so closing the battle destroys it with that
        // group.
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {
            "newbattle",
            GameObject.Find("common_battlefield")
        }));
        yield return new WaitForSeconds(1f);
        Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
        yield return new WaitForSeconds(1f);
        this.StartCoroutine_Auto(this.showBattleMessageForUser("readystart"));
        yield return new WaitForSeconds(1f);
        // The 5 second wait covers the 3 second camera pan plus a pause before the deck interface
        // appears.
        this.StartCoroutine_Auto(this.showUserBattleFieldBeforRealBattle());
        yield return new WaitForSeconds(5f);
        Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "GenerateDeckBattle");
        // Runs last, after the deck interface has been set, so the new-cards window is requested
        // on top of it.
        this._showAllNewCardsAndMobsInNewLevel();
    }

    /// <summary>
    /// Tears a battle down so the next load starts from empty state. It stops this component's
    /// coroutines and releases paused objects, then empties and replaces every per-battle table. It
    /// destroys cursors and grouped objects, unloads the battlefield bundle and clears the deck,
    /// then frees unused assets.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LetCloseNewBattle()
    {
        // Cleared first so coroutines that test the flag stop at their next check;
        // StopAllCoroutines only reaches coroutines started on this component.
        Global._isBattleGoingRightNow = false;
        this.StopAllCoroutines();
        // Unpausing happens before the tables are cleared because it walks Global._towers,
        // Global._traps and Global._mobs. It also resets Global._pauseAllWaves and the
        // wood-soldier stop flag, which would otherwise stay set into the next battle.
        this._unpauseAllMobsAndTowersAndTraps();
        // Each table is cleared and then replaced: clearing empties it for any code still holding
        // the old reference, and the new instance is what the next battle fills.
        Global._battleEmeralds.Clear();
        Global._battleEmeralds = new Hashtable();
        Global._towers.Clear();
        Global._towers = new Hashtable();
        Global._traps.Clear();
        Global._traps = new Hashtable();
        Global._battleEmeraldBotles.Clear();
        Global._battleEmeraldBotles = new Hashtable();
        Global._battleEmeraldBotleHoverToons.Clear();
        Global._battleEmeraldBotleHoverToons = new Hashtable();
        Global._managenerator_manaproduct.Clear();
        Global._managenerator_manaproduct = new Hashtable();
        Global._battleEmptyEnemy.Clear();
        Global._battleEmptyEnemy = new Hashtable();
        Global._mobs.Clear();
        // Global._mobs must be rebuilt with row keys "0" to "4". createNpcAndGoOn and the pause
        // walkers cast Global._mobs[row] to Hashtable without checking that it exists, and a plain
        // Clear would drop those keys.
        Hash mainMobHash = new Hash();
        mainMobHash.Add("0", new Hashtable());
        mainMobHash.Add("1", new Hashtable());
        mainMobHash.Add("2", new Hashtable());
        mainMobHash.Add("3", new Hashtable());
        mainMobHash.Add("4", new Hashtable());
        Global._mobs = new Hashtable(mainMobHash);
        Global._isCurrentSelectedCard = false;
        Global._isCurrentSelectedCardCatapult = false;
        // Cursor objects exist only while a card is selected, so each is destroyed only when set.
        if (Global._currentSelectedCardCursorTransparentGO != null) UnityEngine.GameObject.Destroy(Global._currentSelectedCardCursorTransparentGO);
        if (Global._currentSelectedCardCursorGO != null) UnityEngine.GameObject.Destroy(Global._currentSelectedCardCursorGO);
        Global._currentSelectedCardHashtable = null;
        Global._isFadeDownCounterForLooseBattleGame = false;
        // The destroy groups remove the NPCs, emeralds, field root, effects and false crowd
        // registered under these names during the battle.
        Global.globalBus.SendMessage("c_DestroyController_command_CLEAN_GROUP", "newbattlenpcs");
        Global.globalBus.SendMessage("c_DestroyController_command_CLEAN_GROUP", "newbattleemerald");
        Global.globalBus.SendMessage("c_DestroyController_command_CLEAN_GROUP", "newbattle");
        Global.globalBus.SendMessage("c_DestroyController_command_CLEAN_GROUP", "newbattleeffects");
        Global.globalBus.SendMessage("c_DestroyController_command_CLEAN_GROUP", "newbattlefalsenpcs");
        Global._isMessageFinalWaveHasShowed = false;
        // Unload(true) releases the objects loaded from the bundle as well as the bundle itself.
        if (Global.gbattlescene != null) Global.gbattlescene.Unload(true);
        // Each deck card has a running cooldown reset to "0" and is then removed through
        // c_GameController_Battle_command_UnSetBattleCard over the bus. "currentcooldown" holds a
        // number as a string, so int.Parse needs every card to carry that key with a numeric
        // value.
        foreach (object obj in Global._battleDeck)
        {
            Hashtable oneCardOfDeck = (Hashtable) RuntimeServices.Coerce(obj, typeof(Hashtable));
            if (int.Parse((string) RuntimeServices.Coerce(oneCardOfDeck["currentcooldown"], typeof(string))) > 0)
            {
                oneCardOfDeck["currentcooldown"] = "0";
            }

            Global.globalBus.SendMessage("c_GameController_Battle_command_UnSetBattleCard", oneCardOfDeck);
        }

        // Clear and length = 0 empty whatever array Global._battleDeck refers to after the
        // removals.
        Global._battleDeck.Clear();
        Global._battleDeck.length = 0;
        // Unloading unused assets on both sides of GC.Collect lets a second pass free assets that
        // only became unreferenced after the collection.
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        yield return Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Merges the ttype table, such as "cards" or "waveshash", of every level before the current
    /// one into one table. Levels are read from Global._gameLevels under "0" up to the current
    /// index minus one. On a duplicate key the earliest level's value is kept. At level 0 the
    /// result is empty, so every key of that level counts as new.
    /// </summary>
    private Hashtable _getAllFromLevelsBefore_BYTYPE(string ttype)
    {
        Hashtable allHash2 = new Hashtable();
        if (Global._userCurrentLevel > 0)
        {
            for (int i = 0; i < Global._userCurrentLevel; i++)
            {
                // Every earlier level must have a ttype entry that is a Hashtable; levels are
                // looked up by index as a string.
                foreach (DictionaryEntry oneEl in (Hashtable) RuntimeServices.Coerce((object) ((Hashtable) Global._gameLevels[i.ToString()])[ttype], typeof(Hashtable)))
                {
                    if (!allHash2.ContainsKey(oneEl.Key)) allHash2.Add(oneEl.Key, oneEl.Value);
                }
            }
        }

        return allHash2;
    }

    /// <summary>
    /// Collects wave and card keys of the current level that no earlier level used and, if any
    /// exist, opens the new cards and mobs window. Example: earlier levels had cards a and b and
    /// this level has a, b and c, so only c is pushed. Mob keys are pushed before card keys in
    /// Global._noticeCardsAndMobs.
    /// </summary>
    private void _showAllNewCardsAndMobsInNewLevel()
    {
        Global._noticeCardsAndMobs.Clear();
        Hashtable allWaveHash = this._getAllFromLevelsBefore_BYTYPE("waveshash");
        Hashtable allCardHash = this._getAllFromLevelsBefore_BYTYPE("cards");
        Hashtable waveHash = (Hashtable) RuntimeServices.Coerce((((Hashtable) Global._gameLevels[Global._userCurrentLevel.ToString()])["waveshash"]), typeof(Hashtable));
        Hashtable cardHash = (Hashtable) RuntimeServices.Coerce((((Hashtable) Global._gameLevels[Global._userCurrentLevel.ToString()])["cards"]), typeof(Hashtable));
        foreach (DictionaryEntry oneWave in waveHash) 
        {
            string oneWaveKey = (string) RuntimeServices.Coerce(oneWave.Key, typeof(string));
            if (!allWaveHash.ContainsKey(oneWaveKey)) 
            {
                Global._noticeCardsAndMobs.Push(oneWaveKey);
            }
        }

        foreach (DictionaryEntry oneCard in cardHash) 
        {
            string oneCardKey = (string) RuntimeServices.Coerce(oneCard.Key, typeof(string));
            if (!allCardHash.ContainsKey(oneCardKey)) 
            {
                Global._noticeCardsAndMobs.Push(oneCardKey);
            }
        }

        // The window opens only when something is new and Global._userCurrentLevel is not below
        // Global._userLevel.
        if (Global._noticeCardsAndMobs.length > 0 && Global._userCurrentLevel >= Global._userLevel) 
        {
            Global.globalBus.SendMessage("_createOneNewMobOrCardInLevelForShow");
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "NewCardsAndMobs");
        }
    }

    /// <summary>
    /// Adds the first "lodgemunchkins" card from the full card list to the battle deck through
    /// c_GameController_Battle_command_SetBattleCard, which still applies its slot limit; if no
    /// such card exists nothing happens.
    /// </summary>
    public virtual void c_GameController_Battle_command_letsetTowerToDeckFromTutorial()
    {
        foreach (object obj in Global._battleDeckWithAllCards)
        {
            Hashtable oneCard = (Hashtable) RuntimeServices.Coerce(obj, typeof(Hashtable));
            if (RuntimeServices.EqualityOperator(oneCard["type"], "lodgemunchkins")) 
            {
                Global.globalBus.SendMessage("c_GameController_Battle_command_SetBattleCard", oneCard);
                break;
            }
        }
    }

    /// <summary>
    /// First step of the real battle. At Global._userLevel 0 it moves the camera to x 5, waits 2
    /// seconds and shows a timed tutorial whose callback returns the camera and continues. At any
    /// other level it continues at once. The callback reaches this class by method name over the
    /// bus, so those strings must match the methods.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LetStartRealBattleWithDeck()
    {
        Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "RealBattle");
        if (Global._userLevel == 0) 
        {
            this.returnCameraForTutorialBegin();
            yield return new WaitForSeconds(2f);
            // Nothing here advances the sequence; it continues only when the message controller
            // invokes the "callBack" action.
            Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
                { "isSelect", false },
                { "noPause", true },
                { "autoNextByTimer", true },
                { "autoNextByTimerCount", 4f },
                { "selectPos", new Vector2(0, 0) },
                { "tutorialPos", "top" },
                { "text", "不要让你的敌人偷取你的魔法翡翠！ " },
                { "callBack", new Action(() =>
                    {
                        Global.globalBus.SendMessage("returnCameraForRealBattleBegin");
                        Global.globalBus.SendMessage("c_GameController_Battle_command_LetStartRealBattleWithDeck_continue");
                        return;
                    }) }
            });
        } 
        else 
        {
            this.StartCoroutine_Auto(this.c_GameController_Battle_command_LetStartRealBattleWithDeck_continue());
        }
    }

    /// <summary>
    /// Second step. At user level 0 it runs the guided build: it announces "readybuild", waits 6
    /// seconds, enables camera and battle, then points at the mana generator card. The click
    /// callback selects that card and asks for a build whose callback starts
    /// c_GameController_Battle_GoStartAfterManaSetInTutorial. Otherwise it returns the camera and
    /// enables control after 2 seconds. At level 1 only, it shows an arrow-key tip before the final
    /// step.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LetStartRealBattleWithDeck_continue()
    {
        if (Global._userLevel == 0) 
        {
            // Finds the deck slot of the "managenerator" card. With several matches the last one
            // wins; with none the index stays 0, so the highlight falls on the first slot.
            int ind = 0;
            int manaindex = 0;
            foreach (object obj in Global._battleDeck)
            {
                Hashtable oneTutorCardPos = (Hashtable) RuntimeServices.Coerce(obj, typeof(Hashtable));
                if (RuntimeServices.EqualityOperator(oneTutorCardPos["type"], "managenerator")) 
                {
                    manaindex = ind;
                }

                ind++;
            }

            this.StartCoroutine_Auto(this.showBattleMessageForUser("readybuild"));
            yield return new WaitForSeconds(6f);
            Global._canWeCameraControll = true;
            Global._isBattleGoingRightNow = true;
            // The highlight x is 185 plus 55 per slot, and y is 102 pixels above the screen
            // bottom. Example: slot 2 on a 768-pixel-high screen is highlighted at (295, 666).
            Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
                { "isSelect", true },
                { "noPause", true },
                { "selectPos", new Vector2(185 + manaindex * 55, Screen.height - 124 + 22) },
                { "tutorialPos", "top" },
                { "text", "单击卡片来选中它。 " },
                { "callBack", new Action(() =>
                    {
                        // The callback performs the selection itself. It clears the old selection
                        // and its cursor objects and resets both spell offset flags. It then
                        // stores the card, creates both cursor objects from "towers_cursor_" plus
                        // the card type and records the selection time.
                        foreach (object obj in Global._battleDeck)
                        {
                            Hashtable oneCard = (Hashtable) RuntimeServices.Coerce(obj, typeof(Hashtable));
                            if (RuntimeServices.EqualityOperator(oneCard["type"], "managenerator")) 
                            {
                                Global._isCurrentSelectedCard = false;
                                UnityEngine.GameObject.Destroy(Global._currentSelectedCardCursorTransparentGO);
                                UnityEngine.GameObject.Destroy(Global._currentSelectedCardCursorGO);
                                Global._currentSelectedCardHashtable = null;
                                Global._isSpellFiredWithOffsetByRow = false;
                                Global._isSpellFiredWithOffsetByCell = false;
                                Global._currentSelectedCardHashtable = oneCard;
                                Global._currentSelectedCardCursorGO = ((GameObject) (UnityEngine.GameObject.Instantiate(Global.gass.Load("towers_cursor_" + oneCard["type"]), Vector3.zero, Quaternion.identity)));
                                Global._currentSelectedCardCursorTransparentGO = ((GameObject) (UnityEngine.GameObject.Instantiate(Global.gass.Load("towers_cursor_transparent_" + oneCard["type"]), Vector3.zero, Quaternion.identity)));
                                Global._isCurrentSelectedCard = true;
                                Global._currentSelectedCardTime = Time.time;
                                // This second message carries "needSetBuild"; its callback starts
                                // c_GameController_Battle_GoStartAfterManaSetInTutorial by name.
                                Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
                                    { "isSelect", false },
                                    { "needSetBuild", true },
                                    { "noPause", true },
                                    { "selectPos", new Vector2(0, 0) },
                                    { "tutorialPos", "top" },
                                    { "text", "点击路径来建造一座法力喷泉。 " },
                                    { "callBack", new Action(() =>
                                        {
                                            Global.globalBus.SendMessage("c_GameController_Battle_GoStartAfterManaSetInTutorial");
                                            return;
                                        }) }
                                });
                                break;
                            }
                        }

                        return;
                    }) }
            });
        } 
        else 
        {
            // On the normal path the camera return runs as its own coroutine, and camera control
            // is given back only after 2 seconds, once its 1 second tween has finished.
            this.StartCoroutine_Auto(this.returnCameraForRealBattleBegin());
            yield return new WaitForSeconds(2f);
            Global._canWeCameraControll = true;
            // Only level 1 shows the arrow-key tip; its callback reaches the private
            // continue_continue method by name over the bus, which SendMessage allows.
            if (Global._userLevel == 1) 
            {
                Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
                    { "isSelect", false },
                    { "noPause", true },
                    { "autoNextByTimer", true },
                    { "autoNextByTimerCount", 5f },
                    { "selectPos", new Vector2(0, 0) },
                    { "tutorialPos", "top" },
                    { "text", "你可以通过箭头按键来左右移动. " },
                    { "callBack", new Action(() =>
                        {
                            Global.globalBus.SendMessage("c_GameController_Battle_command_LetStartRealBattleWithDeck_continue_continue");
                            return;
                        }) }
                });
            } 
            else 
            {
                this.StartCoroutine_Auto(this.c_GameController_Battle_command_LetStartRealBattleWithDeck_continue_continue());
            }
        }
    }

    /// <summary>
    /// Final step before waves on normal levels. It announces "readybuild" and allows play, then
    /// waits 6 seconds plus Global._system_pausebeforestartwave_from_config. It announces
    /// "readyattack", waits 2 seconds and starts startWaves. Each wait is followed by a check of
    /// Global._isBattleGoingRightNow, so a battle ended during the build phase never starts its
    /// waves.
    /// </summary>
    private IEnumerator c_GameController_Battle_command_LetStartRealBattleWithDeck_continue_continue()
    {
        this.StartCoroutine_Auto(this.showBattleMessageForUser("readybuild"));
        Global._canWeCameraControll = true;
        Global._isBattleGoingRightNow = true;
        yield return new WaitForSeconds(6f);
        if (!Global._isBattleGoingRightNow) yield break;
        yield return new WaitForSeconds(Global._system_pausebeforestartwave_from_config);
        if (!Global._isBattleGoingRightNow) yield break;
        this.StartCoroutine_Auto(this.showBattleMessageForUser("readyattack"));
        yield return new WaitForSeconds(2f);
        if (!Global._isBattleGoingRightNow) yield break;
        this.StartCoroutine_Auto(this.startWaves());
    }

    /// <summary>
    /// Wave part of the tutorial, after the mana generator is built. It waits the configured pause,
    /// announces "readyattack", waits 6 seconds and starts only the first wave with
    /// startTutorialWave. Three seconds later it sets Global._isTutorial_woodsoldier_stop and shows
    /// two chained timed messages; the second one's callback goes to
    /// c_GameController_Battle_CheckForMana_BuildTowerForTutorial. Only the first wait checks
    /// whether the battle is still going.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_GoStartAfterManaSetInTutorial()
    {
        yield return new WaitForSeconds(Global._system_pausebeforestartwave_from_config);
        if (!Global._isBattleGoingRightNow) yield break;
        this.StartCoroutine_Auto(this.showBattleMessageForUser("readyattack"));
        yield return new WaitForSeconds(6f);
        this.StartCoroutine_Auto(this.startTutorialWave());
        yield return new WaitForSeconds(3f);
        // Set 3 seconds after the wave starts, while its NPCs are on the field;
        // c_GameController_Battle_FinishOfFirstPartTutorial clears it after the tower is placed.
        Global._isTutorial_woodsoldier_stop = true;
        Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
            { "isSelect", false },
            { "noPause", true },
            { "autoNextByTimer", true },
            { "autoNextByTimerCount", 6f },
            { "selectPos", new Vector2(0, 0) },
            { "tutorialPos", "top" },
            { "text", "敌人来袭！ " },
            { "callBack", new Action(() =>
                {
                    Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
                        { "isSelect", false },
                        { "noPause", true },
                        { "autoNextByTimer", true },
                        { "autoNextByTimerCount", 6f },
                        { "selectPos", new Vector2(0, 0) },
                        { "tutorialPos", "top" },
                        { "text", "法力喷泉产生建造炮塔所需要的法力。 " },
                        { "callBack", new Action(() =>
                            {
                                Global.globalBus.SendMessage("c_GameController_Battle_CheckForMana_BuildTowerForTutorial");
                                return;
                            }) }
                    });
                    return;
                }) }
        });
    }

    /// <summary>
    /// Starts the tower-building step only with at least 50 mana; the default "lodgemunchkins"
    /// manacost in generateAllCardsBattleDeck is also 50, though Global._configBUILDS can change
    /// it. With less, it only raises Global._isTutorialManaHasTakenForCheck and does not retry by
    /// itself.
    /// </summary>
    public virtual void c_GameController_Battle_CheckForMana_BuildTowerForTutorial()
    {
        if (Global._system_manacount >= 50) 
        {
            Global.globalBus.SendMessage("c_GameController_Battle_BuildTowerForTutorial");
        } 
        else 
        {
            Global._isTutorialManaHasTakenForCheck = true;
        }
    }

    /// <summary>
    /// Follows the mana step's pattern. It finds the "lodgemunchkins" slot (last match, or 0 if
    /// none) and highlights it at x = 185 + 55 per slot. On click it selects that card and sends a
    /// build request whose callback moves on to c_GameController_Battle_FinishOfFirstPartTutorial.
    /// </summary>
    public virtual void c_GameController_Battle_BuildTowerForTutorial()
    {
        int index = 0;
        int lodgemunchkinsIndex = 0;
        foreach (object obj in Global._battleDeck)
        {
            Hashtable oneCard = (Hashtable) RuntimeServices.Coerce(obj, typeof(Hashtable));
            if (RuntimeServices.EqualityOperator(oneCard["type"], "lodgemunchkins")) 
            {
                lodgemunchkinsIndex = index;
            }

            index++;
        }

        Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
            { "isSelect", true },
            { "noPause", true },
            { "selectPos", new Vector2(185 + lodgemunchkinsIndex * 55, Screen.height - 124 + 22) },
            { "tutorialPos", "top" },
            { "text", "建造菜鸟炮塔来阻止木头士兵向你的城堡推进。 " },
            { "callBack", new Action(() =>
                {
                    foreach (object obj in Global._battleDeck)
                    {
                        Hashtable oneCard = (Hashtable) RuntimeServices.Coerce(obj, typeof(Hashtable));
                        if (RuntimeServices.EqualityOperator(oneCard["type"], "lodgemunchkins")) 
                        {
                            Global._isCurrentSelectedCard = false;
                            UnityEngine.GameObject.Destroy(Global._currentSelectedCardCursorTransparentGO);
                            UnityEngine.GameObject.Destroy(Global._currentSelectedCardCursorGO);
                            Global._currentSelectedCardHashtable = null;
                            Global._isSpellFiredWithOffsetByRow = false;
                            Global._isSpellFiredWithOffsetByCell = false;
                            Global._currentSelectedCardHashtable = oneCard;
                            Global._currentSelectedCardCursorGO = ((GameObject) (UnityEngine.GameObject.Instantiate(Global.gass.Load("towers_cursor_" + oneCard["type"]), Vector3.zero, Quaternion.identity)));
                            Global._currentSelectedCardCursorTransparentGO = ((GameObject) (UnityEngine.GameObject.Instantiate(Global.gass.Load("towers_cursor_transparent_" + oneCard["type"]), Vector3.zero, Quaternion.identity)));
                            Global._isCurrentSelectedCard = true;
                            Global._currentSelectedCardTime = Time.time;
                            // Carries "isTutorialNotVisible" and an empty text alongside
                            // "needSetBuild"; its callback is the only link to the next tutorial
                            // step.
                            Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
                                { "isSelect", false },
                                { "isTutorialNotVisible", true },
                                { "needSetBuild", true },
                                { "noPause", true },
                                { "selectPos", new Vector2(0, 0) },
                                { "tutorialPos", "top" },
                                { "text", string.Empty },
                                { "callBack", new Action(() =>
                                    {
                                        Global.globalBus.SendMessage("c_GameController_Battle_FinishOfFirstPartTutorial");
                                        return;
                                    }) }
                            });
                            break;
                        }
                    }

                    return;
                }) }
        });
    }

    /// <summary>
    /// Releases the wood-soldier stop set during the tutorial wave, shows one timed message, and
    /// through its callback runs goOnNextTutorialWavesWaiter by name.
    /// </summary>
    public virtual void c_GameController_Battle_FinishOfFirstPartTutorial()
    {
        Global._isTutorial_woodsoldier_stop = false;
        Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
            { "isSelect", false },
            { "noPause", true },
            { "autoNextByTimer", true },
            { "autoNextByTimerCount", 4f },
            { "selectPos", new Vector2(0, 0) },
            { "tutorialPos", "top" },
            { "text", "建立更多的炮塔来抵御木头士兵。 " },
            { "callBack", new Action(() =>
                {
                    Global.globalBus.SendMessage("goOnNextTutorialWavesWaiter");
                    return;
                }) }
        });
    }

    /// <summary>
    /// Waits 5 seconds and, if the battle is still going, moves from the tutorial's first wave to
    /// the rest of the level.
    /// </summary>
    public virtual IEnumerator goOnNextTutorialWavesWaiter()
    {
        yield return new WaitForSeconds(5f);
        if (!Global._isBattleGoingRightNow) yield break;
        this.goOnNextTutorialWaves();
    }

    /// <summary>
    /// Places an "npc_empty" object at x 61 at the end of each of the five rows, whatever
    /// Global.mapRows is, and stores it in Global._battleEmptyEnemy under the row number as a
    /// string. Row z is 23 - 4 * row, so row 0 sits at z 23 and row 4 at z 7, the same spacing the
    /// emeralds use.
    /// </summary>
    private void setEmptyEnemiesInTheEndOfRows()
    {
        int j = 0;
        for (int i = j; i <= 4; i++)
        {
            GameObject someVisualEmptyEnemy = (GameObject) UnityEngine.GameObject.Instantiate(Global.gass.Load("npc_empty"), new Vector3(61f, 0f, 23 - i * 4), Quaternion.identity);
            Global._battleEmptyEnemy[i.ToString()] = someVisualEmptyEnemy;
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {
                "newbattleemerald",
                someVisualEmptyEnemy
            }));
        }
    }

    /// <summary>
    /// Spawns one fireball explosion effect over a tile after a random 0.01 to 0.06 second delay,
    /// so a row's ten effects do not all start on one frame. The effect joins the "newbattle"
    /// group; after 1 second its emitters are turned off and it is handed to Global.WaiterDestroyer
    /// with 10. The null checks cover the effect being destroyed during that second, e.g. by group
    /// cleanup.
    /// </summary>
    private IEnumerator _makeExplosionOnOneRowOnTheField(int row, int cell)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.06f));
        Vector3 cPos = Global.getVector3OfTileByRowCol(row, cell, false, false);
        var someFXExp = (GameObject) UnityEngine.GameObject.Instantiate(Global.gass.Load("spells_spellfireball_exp"), new Vector3(cPos.x, 0.4f, cPos.z), Quaternion.identity);
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {
            "newbattle",
            someFXExp
        }));
        yield return new WaitForSeconds(1f);
        if (someFXExp != null) Global.TurnOffEmittersHierarchy(someFXExp.transform);
        if (someFXExp != null) Global.WaiterDestroyer(someFXExp, 10);
    }

    /// <summary>
    /// Freezes play around tutorial messages. It sets the wood-soldier stop and
    /// Global._pauseAllWaves, which startWaves spins on. It then sends the stop command for every
    /// tower and trap and for every living NPC in every row. Each entry in these tables must hold
    /// its object under "go"; dead NPCs are skipped.
    /// </summary>
    public virtual void _pauseAllMobsAndTowersAndTraps()
    {
        Global._isTutorial_woodsoldier_stop = true;
        Global._pauseAllWaves = true;
        foreach (DictionaryEntry curTower in Global._towers)
        {
            var towerGO = ((Hashtable) curTower.Value)["go"] as GameObject;
            Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_StopBeAutomaticBoy", towerGO);
        }

        foreach (DictionaryEntry curTower in Global._traps)
        {
            var towerGO = ((Hashtable) curTower.Value)["go"] as GameObject;
            Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_StopBeAutomaticBoy", towerGO);
        }

        foreach (DictionaryEntry cMob in Global._mobs)
        {
            Hashtable rowMobHash = (Hashtable) RuntimeServices.Coerce(cMob.Value, typeof(Hashtable));
            foreach (DictionaryEntry curMob in rowMobHash)
            {
                var npcGO = ((Hashtable) curMob.Value)["go"] as GameObject;
                if (npcGO != null && !((s_NpcParams) npcGO.GetComponent(typeof(s_NpcParams))).isDead) Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_StopBeAutomaticBoy", npcGO);
            }
        }
    }

    /// <summary>
    /// Reverses the pause: sends the begin command to every tower, trap and living NPC, and only
    /// then clears both flags, so startWaves resumes spawning after existing objects are running
    /// again. The flags are cleared regardless of how many pauses were requested.
    /// </summary>
    public virtual void _unpauseAllMobsAndTowersAndTraps()
    {
        foreach (DictionaryEntry curTower in Global._towers)
        {
            var towerGO = ((Hashtable) curTower.Value)["go"] as GameObject;
            Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_BeginBeAutomaticBoy", towerGO);
        }

        foreach (DictionaryEntry curTower in Global._traps)
        {
            var towerGO = ((Hashtable) curTower.Value)["go"] as GameObject;
            Global.globalBus.SendMessage("c_GameController_CardClassDistribution_command_BeginBeAutomaticBoy", towerGO);
        }

        foreach (DictionaryEntry cMob in Global._mobs)
        {
            Hashtable rowMobHash = (Hashtable) RuntimeServices.Coerce(cMob.Value, typeof(Hashtable));
            foreach (DictionaryEntry curMob in rowMobHash)
            {
                var npcGO = ((Hashtable) curMob.Value)["go"] as GameObject;
                if (npcGO != null && !((s_NpcParams) npcGO.GetComponent(typeof(s_NpcParams))).isDead) Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_BeginBeAutomaticBoy", npcGO);
            }
        }

        Global._pauseAllWaves = false;
        Global._isTutorial_woodsoldier_stop = false;
    }

    /// <summary>
    /// Handles an emerald exploding on a row. It marks the row in Global._emeraldsSteps, destroys
    /// that row's emerald bottles and sets off ten staggered explosions from cell 9 down to 0. Half
    /// a second later it drops every living NPC in the row to -10 life, except labels
    /// "jackpumpkinhead" and "kinggnome". While Global._isTutorial_hasExplodedEmerald is unset it
    /// also pauses play, shows a 7 second message, saves tutorial progress and unpauses 8 seconds
    /// later.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LetEmeraldExplodeOnBattleRow(int row)
    {
        Global._emeraldsSteps[row.ToString()] = true;
        foreach (DictionaryEntry oneEmerald in Global._battleEmeraldBotles)
        {
            var emGO = ((GameObject) RuntimeServices.Coerce(oneEmerald.Value, typeof(GameObject)));
            // A bottle's row comes from the s_EmeraldParams on its "mesh" child; destroyed bottles
            // stay in the table and compare equal to null, so they are skipped.
            if (emGO != null && ((s_EmeraldParams) emGO.transform.Find("mesh").gameObject.GetComponent(typeof(s_EmeraldParams))).row == row)
            {
                UnityEngine.GameObject.Destroy(emGO);
            }
        }

        // Each cell from 9 down to 0 gets its own coroutine; they run side by side and the random
        // start delay inside spreads them out.
        int cellp = 9; while (cellp >= 0) 
        {
            this.StartCoroutine_Auto(this._makeExplosionOnOneRowOnTheField(row, cellp));
            cellp--;
        }

        yield return new WaitForSeconds(0.5f);
        Hashtable rowMobHash = (Hashtable) RuntimeServices.Coerce((Global._mobs[row.ToString()]), typeof(Hashtable));
        foreach (DictionaryEntry oneNpc in rowMobHash)
        {
            // Life is set to -10 rather than the object being destroyed, and the NPC stays in
            // Global._mobs.
            var isNpcDead = Convert.ToBoolean(((s_NpcParams) ((GameObject) RuntimeServices.Coerce((((Hashtable) (oneNpc.Value))["go"]), typeof(GameObject))).GetComponent(typeof(s_NpcParams))).isDead);
            var isJackBoss = (((s_NpcParams) ((GameObject) RuntimeServices.Coerce((((Hashtable) (oneNpc.Value))["go"]), typeof(GameObject))).GetComponent(typeof(s_NpcParams))).label == "jackpumpkinhead");
            var isGnomeBoss = (((s_NpcParams) ((GameObject) RuntimeServices.Coerce((((Hashtable) (oneNpc.Value))["go"]), typeof(GameObject))).GetComponent(typeof(s_NpcParams))).label == "kinggnome");
            if (!isNpcDead && !isJackBoss && !isGnomeBoss) 
            {
                ((s_NpcParams) (((GameObject) RuntimeServices.Coerce((((Hashtable) (oneNpc.Value))["go"]), typeof(GameObject))).GetComponent(typeof(s_NpcParams)))).life_CUR = -10; 
            }
        }

        if (!Global._isTutorial_hasExplodedEmerald) 
        {
            yield return new WaitForSeconds(1f);
            this._pauseAllMobsAndTowersAndTraps();
            Global._isTutorial_hasExplodedEmerald = true;
            Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
                { "isSelect", false },
                { "noPause", true },
                { "autoNextByTimer", true },
                { "autoNextByTimerCount", 7f },
                { "selectPos", new Vector2(0, 0) },
                { "tutorialPos", "top" },
                { "text", "被你敌人偷走的翡翠会爆炸并摧毁侵略者。 但是， 你现在手无寸铁！ " },
                { "callBack", new Action(() =>
                    {
                        Global.globalBus.SendMessage("c_StartController_command_SaveTutorialProgress");
                        return;
                    }) }
            });
            // Waits 8 seconds, the 7 second timed message plus a margin, before play resumes.
            yield return new WaitForSeconds(8f);
            this._unpauseAllMobsAndTowersAndTraps();
        }
    }

    /// <summary>
    /// One-time tutorial for an emerald dropped by an enemy, given as crossGO. It pauses play and
    /// re-sends a selection message over the emerald every frame until the callback sets
    /// Global._isTutorial_hasDroppedEmerald_helper or the battle ends. It then saves progress. If
    /// crossGO still exists, it rebuilds the stand and emerald at x 6 on that row and replaces the
    /// row's Global._battleEmeralds entry, then resumes play a second later.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_dropEmeraldTutorial(GameObject crossGO)
    {
        if (!Global._isTutorial_hasDroppedEmerald && Global._isBattleGoingRightNow) 
        {
            this._pauseAllMobsAndTowersAndTraps();
            Global._isTutorial_hasDroppedEmerald = true;
            Vector3 emeraldPos = crossGO.transform.position;
            while (!Global._isTutorial_hasDroppedEmerald_helper) 
            {
                if (!Global._isBattleGoingRightNow) break;
                // The point 2 units above the emerald is projected to the screen. Screen y grows
                // upward while GUI y grows downward, hence the flip; on a 768-pixel screen, screen
                // y 500 becomes GUI y 268, and the select box is placed 30 pixels up and left of
                // that point.
                Vector3 helpVector = Camera.main.WorldToScreenPoint(new Vector3(emeraldPos.x, emeraldPos.y + 2, emeraldPos.z));
                helpVector.y = Screen.height - helpVector.y;
                Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
                    { "isSelect", true },
                    { "noPause", true },
                    { "invisibleSelect", true },
                    { "invisibleSelectRect", new Rect(0, 0, 100, 100) },
                    { "selectPos", new Vector2(helpVector.x - 30, helpVector.y - 30) },
                    { "tutorialPos", "top" },
                    { "text", "敌人放下了他偷走的翡翠。 \n点击翡翠来将其放回原位。 " },
                    { "callBack", new Action(() => 
                        Global._isTutorial_hasDroppedEmerald_helper = true) }
                });
                yield return null;
            }

            // When the loop ended because the battle stopped, the tutorial flags are reset so no
            // half-shown tutorial carries over.
            if (!Global._isBattleGoingRightNow) 
            {
                Global._isTutorialShowing = false;
                Global._isTutorial_hasDroppedEmerald_helper = false;
            }

            Global.globalBus.SendMessage("c_StartController_command_SaveTutorialProgress");
            yield return new WaitForSeconds(0.2f);
            if (crossGO != null) 
            {
                int curEmeraldRow = ((s_EmeraldParams) crossGO.transform.Find("mesh").GetComponent(typeof(s_EmeraldParams))).row;
                // The rebuilt stand and emerald use the positions of setEmeraldsOnTheBattleField:
                // x 6, heights 0 and 2, z = 23 - 4 * row, e.g. row 1 at z 19.
                var someBackPlaceEmerald = (GameObject) UnityEngine.GameObject.Instantiate(Global.gass.Load("common_emeraldstand"), new Vector3(6, 0, 23 - curEmeraldRow * 4), Quaternion.identity);
                var someBackEmerald = (GameObject) UnityEngine.GameObject.Instantiate(Global.gass.Load("common_emerald"), new Vector3(6, 2, 23 - curEmeraldRow * 4), Quaternion.identity);
                Global._battleEmeralds[curEmeraldRow.ToString()] = new Hashtable() { {
                        "exists",
                        true
                    }, {
                        "onthefield",
                        true
                    }, {
                        "go",
                        someBackEmerald
                    }, {
                        "gostand",
                        someBackPlaceEmerald
                    }
                };
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {
                    "newbattleemerald",
                    someBackEmerald
                }));
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {
                    "newbattleemerald",
                    someBackPlaceEmerald
                }));
                UnityEngine.GameObject.Destroy(crossGO);
            }

            yield return new WaitForSeconds(1f);
            this._unpauseAllMobsAndTowersAndTraps();
        }
    }

    /// <summary>
    /// Starts the loss sequence once. It takes camera control away, glides the camera linearly to
    /// (5, 25, 0) over 3 seconds and raises Global._isFadeDownCounterForLooseBattleGame after 4
    /// seconds. Global._isGameWasJustLoose blocks repeat calls until
    /// c_GameController_Battle_command_LetStartNewBattle clears it.
    /// </summary>
    public virtual IEnumerator c_GameController_Battle_command_LetLooseBattleGame()
    {
        if (!Global._isGameWasJustLoose) 
        {
            Global._isGameWasJustLoose = true;
            Global._canWeCameraControll = false;
            iTween.MoveTo(Global._walkerCamera, new Hash() {
                { "x", 5 },
                { "y", 25 },
                { "z", 0 },
                { "time", 3 },
                { "delay", 0 },
                { "easetype", "linear" }
            });
            yield return new WaitForSeconds(4f);
            Global._isFadeDownCounterForLooseBattleGame = true;
        }
    }

    /// <summary>
    /// Creates a stand and an emerald for each playable row and records them in
    /// Global._battleEmeralds by row string. Playable rows are centred on row 2: one row gives row
    /// 2, three rows give 1 to 3, and any other count gives 0 to 4. Each stand sits at x 6, height
    /// 0, and each emerald at height 2, both at z = 23 - 4 * row.
    /// </summary>
    private void setEmeraldsOnTheBattleField()
    {
        int j = 0;
        int jj = 4;
        if (Global.mapRows == 1) 
        {
            j = 2;
            jj = 2;
        }

        if (Global.mapRows == 3) 
        {
            j = 1;
            jj = 3;
        }

        for (int i = j; i <= jj; i++)
        {
            GameObject someEmeraldStand = (GameObject) UnityEngine.GameObject.Instantiate(Global.gass.Load("common_emeraldstand"), new Vector3(6f, 0f, 23 - i * 4), Quaternion.identity);
            GameObject someEmerald = (GameObject) UnityEngine.GameObject.Instantiate(Global.gass.Load("common_emerald"), new Vector3(6f, 2f, 23 - i * 4), Quaternion.identity);
            Global._battleEmeralds[i.ToString()] = new Hashtable() { {
                    "exists",
                    true
                }, {
                    "onthefield",
                    true
                }, {
                    "go",
                    someEmerald
                }, {
                    "gostand",
                    someEmeraldStand
                }
            };
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {
                "newbattleemerald",
                someEmerald
            }));
            Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {
                "newbattleemerald",
                someEmeraldStand
            }));
        }

        // All five step flags are reset, including rows unused on smaller maps, so no row keeps a
        // true value from an earlier battle.
        Global._emeraldsSteps["0"] = false;
        Global._emeraldsSteps["1"] = false;
        Global._emeraldsSteps["2"] = false;
        Global._emeraldsSteps["3"] = false;
        Global._emeraldsSteps["4"] = false;
    }

    /// <summary>
    /// Draws a playable row different from notequals by repeated draws. On three rows, a float from
    /// 25 to 99 divided by 25 and floored gives 1, 2 or 3. On five rows, 0 to 124 gives 0 to 4. Any
    /// other map size returns 2 without drawing. A notequals outside the range ends the loop on the
    /// first draw.
    /// </summary>
    private int getRandomNotEqualNumbersRows(int notequals)
    {
        int notEqInt = notequals;
        if (Global.mapRows == 3) 
        {
            while (notEqInt == notequals)
            {
                var randomValue = UnityEngine.Random.Range(25f, 99f);
                notEqInt = Mathf.FloorToInt(randomValue / 25);
            }

            return notEqInt;
        } 
        else if (Global.mapRows == 5) 
        {
            while (notEqInt == notequals)
            {
                var randomValue = UnityEngine.Random.Range(0f, 124f);
                notEqInt = Mathf.FloorToInt(randomValue / 25);
            }

            return notEqInt;
        }

        return 2;
    }

    /// <summary>
    /// Five-row version that avoids two rows, used for the third row of "3_random_wave"; on any
    /// other map it returns 2 without drawing.
    /// </summary>
    private int getRandomNotEqualNumbersRowsFor3(int notequals1, int notequals2)
    {
        int notEqInt = notequals1;
        if (Global.mapRows == 5) 
        {
            while (notEqInt == notequals1 || notEqInt == notequals2)
            {
                var randomValue = UnityEngine.Random.Range(0f, 124f);
                notEqInt = Mathf.FloorToInt(randomValue / 25);
            }

            return notEqInt;
        }

        return 2;
    }

    /// <summary>
    /// Turns a wave formation name into the rows that wave may use. One-row maps give [2]. "simple"
    /// and "suicide" give every row, "1_random_wave" gives one random row and "2_random_wave" two
    /// different ones. "3_random_wave" gives three different rows on five-row maps and all three on
    /// three-row maps. "2_near_wave" and "3_near_wave" give adjacent rows. Any other name gives an
    /// empty array.
    /// </summary>
    private UnityScript.Lang.Array getRightRowsByFormation(string fnm)
    {
        UnityScript.Lang.Array rowsArray = new UnityScript.Lang.Array();
        if (Global.mapRows == 1) 
        {
            rowsArray.Push(2);
        } 
        else if (Global.mapRows == 3) 
        {
            if (fnm == "simple" || fnm == "3_random_wave" || fnm == "3_near_wave" || fnm == "suicide") 
            {
                rowsArray.Push(1);
                rowsArray.Push(2);
                rowsArray.Push(3);
            } 
            else if (fnm == "1_random_wave") 
            {
                var randomValue = UnityEngine.Random.Range(25f, 99f);
                rowsArray.Push(Mathf.FloorToInt(randomValue / 25));
            } 
            else if (fnm == "2_random_wave") 
            {
                var randomValue = UnityEngine.Random.Range(25f, 99f);
                int randrwInt = Mathf.FloorToInt(randomValue / 25);
                rowsArray.Push(randrwInt);
                rowsArray.Push(this.getRandomNotEqualNumbersRows(randrwInt));
            } 
            else if (fnm == "2_near_wave") 
            {
                var randomValue = UnityEngine.Random.Range(25f, 99f);
                int randrwInt = Mathf.FloorToInt(randomValue / 25);
                rowsArray.Push(randrwInt);
                if (randrwInt == 1 || randrwInt == 3) rowsArray.Push(2);
                if (randrwInt == 2) 
                {
                    var randomChance = UnityEngine.Random.Range(0f, 100f);
                    // Around the middle row the neighbour comes from a 0 to 100 draw: a floor of
                    // 50 or less picks row 3, otherwise row 1.
                    rowsArray.Push(2 + (UnityEngine.Mathf.FloorToInt(randomChance) <= 50 ? 1 : -1));
                }
            }
        } 
        else if (Global.mapRows == 5) 
        {
            if (fnm == "simple" || fnm == "suicide") 
            {
                rowsArray.Push(0);
                rowsArray.Push(1);
                rowsArray.Push(2);
                rowsArray.Push(3);
                rowsArray.Push(4);
            } 
            else if (fnm == "1_random_wave") 
            {
                var randomValue = UnityEngine.Random.Range(0f, 124f);
                rowsArray.Push(Mathf.FloorToInt(randomValue / 25));
            } 
            else if (fnm == "2_random_wave") 
            {
                var randomValue = UnityEngine.Random.Range(0f, 124f);
                int randrwInt = Mathf.FloorToInt(randomValue / 25);
                rowsArray.Push(randrwInt);
                rowsArray.Push(this.getRandomNotEqualNumbersRows(randrwInt));
            } 
            else if (fnm == "3_random_wave") 
            {
                var randomValue = UnityEngine.Random.Range(0f, 124f);
                int randrwInt = Mathf.FloorToInt(randomValue / 25);
                int randrwInt2 = this.getRandomNotEqualNumbersRows(randrwInt);
                int randrwInt3 = this.getRandomNotEqualNumbersRowsFor3(randrwInt, randrwInt2);
                rowsArray.Push(randrwInt);
                rowsArray.Push(randrwInt2);
                rowsArray.Push(randrwInt3);
            } 
            else if (fnm == "2_near_wave") 
            {
                var randomValue = UnityEngine.Random.Range(0f, 124f);
                int randrwInt = Mathf.FloorToInt(randomValue / 25);
                rowsArray.Push(randrwInt);
                // Edge rows have one neighbour: row 0 pairs with 1 and row 4 with 3. Example:
                // first row 2 with a draw of 73 gives [2, 1].
                if (randrwInt == 0) 
                {
                    rowsArray.Push(1);
                } 
                else if (randrwInt == 4) 
                {
                    rowsArray.Push(3);
                } 
                else 
                {
                    var randomChance = UnityEngine.Random.Range(0f, 100f);
                    rowsArray.Push(randrwInt + (Mathf.FloorToInt(randomChance) <= 50 ? 1 : -1));
                }
            } 
            else if (fnm == "3_near_wave") 
            {
                var randomValue = UnityEngine.Random.Range(0f, 124f);
                int randrwInt = Mathf.FloorToInt(randomValue / 25);
                rowsArray.Push(randrwInt);
                // For three adjacent rows, an edge row takes the next two inward, so 0 gives [0,
                // 1, 2] and 4 gives [4, 3, 2]; a middle row takes both neighbours, e.g. 3 gives
                // [3, 4, 2].
                if (randrwInt == 0) 
                {
                    rowsArray.Push(1);
                    rowsArray.Push(2);
                } 
                else if (randrwInt == 4) 
                {
                    rowsArray.Push(3);
                    rowsArray.Push(2);
                } 
                else 
                {
                    rowsArray.Push(randrwInt + 1);
                    rowsArray.Push(randrwInt - 1);
                }
            }
        }

        return rowsArray;
    }

    /// <summary>
    /// Spawns only the first wave of Global._battleWaves; the loop exits after its first pass. Like
    /// startWaves, it forces music for that wave and resolves "full_random_except_suicide" to a
    /// concrete formation. It then starts one createNpcAndGoOn per NPC with random 0.2 to 2.5
    /// second gaps. goOnNextTutorialWaves later shifts this wave off so startWaves does not spawn
    /// it again.
    /// </summary>
    private IEnumerator startTutorialWave()
    {
        int indexWaves = 0;
        foreach (object obj in Global._battleWaves)
        {
            var oneWave = ((UnityScript.Lang.Array) RuntimeServices.Coerce(obj, typeof(UnityScript.Lang.Array)));
            indexWaves++;
            // The argument is false only for the first wave, which makes _playBattleRandomMusic
            // start a track whatever is playing.
            this._playBattleRandomMusic((indexWaves == 1 ? 0 : 1) != 0);
            string fnm = (string) RuntimeServices.Coerce((((Hashtable) oneWave[0])["formation"]), typeof(string));
            // The random formation comes from a float 0 to 150 divided by 25 and floored. Index 1
            // is folded into 0, so Global._mapFormation["1"] is never chosen here; for example,
            // 87.3 gives 3 and the name stored under "3".
            if (fnm == "full_random_except_suicide") 
            {
                var randomValue = UnityEngine.Random.Range(0f, 150f);
                int newFnm = Mathf.FloorToInt(randomValue / 25);
                if (newFnm == 1)
                {
                    newFnm = 0;
                } 

                fnm = (string) RuntimeServices.Coerce((Global._mapFormation[newFnm.ToString()]), typeof(string));
            }

            var rowsArray = this.getRightRowsByFormation(fnm);
            foreach (object obj2 in oneWave)
            {
                Hashtable oneNpc = (Hashtable) RuntimeServices.Coerce(obj2, typeof(Hashtable));
                this.StartCoroutine_Auto(this.createNpcAndGoOn(oneNpc, fnm, rowsArray));
                // Progress counts 10 per spawned NPC, matching the times-ten scale of
                // Global._maxNpcsInWaves.
                Global._currentOutGoingNpcsFromWaves += 10;
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 2.5f));
                if (!Global._isBattleGoingRightNow) yield break;
            }

            yield break;
        }
    }

    /// <summary>
    /// Removes the first wave, already spawned by startTutorialWave, and runs startWaves on the
    /// rest. Shift changes Global._battleWaves itself, so wave indexes and the last-wave test from
    /// here on exclude it.
    /// </summary>
    private void goOnNextTutorialWaves()
    {
        Global._battleWaves.Shift();
        this.StartCoroutine_Auto(this.startWaves());
    }

    /// <summary>
    /// Quiets sound and music, plays the big-wave sound after 1 second and restores the levels 4.5
    /// seconds later; the quiet and restore calls must stay paired or the levels stay lowered.
    /// </summary>
    private IEnumerator _forHugeWaveHelper()
    {
        Global._game_makeAllSoundAndMusicSomeQuietForBigWaveSoundAndReturnItAgain();
        yield return new WaitForSeconds(1f);
        Global._playUI("sound_ui_bigwave");
        yield return new WaitForSeconds(4.5f);
        Global._game_makeAllSoundAndMusicSomeQuietForBigWaveSoundAndReturnItAgain_OFF();
    }

    /// <summary>
    /// Main wave loop. For each wave it sets music and announces the final or huge wave. It
    /// resolves the formation once, so all NPCs of a wave share one row set, then spawns them with
    /// random gaps, holding while Global._pauseAllWaves is set. After the last wave's spawns it
    /// starts decoratorWaiter, and after each wave it waits that wave's "wpause" seconds. Once all
    /// waves are out, it retries music every 20 seconds for up to ten rounds.
    /// </summary>
    private IEnumerator startWaves()
    {
        int indexWaves = 0;
        foreach (object obj in Global._battleWaves)
        {
            var oneWave = ((UnityScript.Lang.Array) RuntimeServices.Coerce(obj, typeof(UnityScript.Lang.Array)));
            indexWaves++;
            // Only the sixth wave of level 6 (Global._userCurrentLevel 5) starts the huge-wave
            // flag tutorial, which still checks its own once-only flag.
            if (indexWaves == 6 && Global._userCurrentLevel + 1 == 6) this.StartCoroutine_Auto(this.showTutorialForFlagHugeWave());
            this._playBattleRandomMusic((indexWaves == 1 ? 0 : 1) != 0);
            // indexWaves reaching the array length means this is the last wave;
            // Global._isMessageFinalWaveHasShowed limits the message to one per battle.
            if (indexWaves >= Global._battleWaves.length && !Global._isMessageFinalWaveHasShowed) this.StartCoroutine_Auto(this.showBattleMessageForUser("readyfinalwave"));
            string fnm = (string) RuntimeServices.Coerce((((Hashtable) oneWave[0])["formation"]), typeof(string));
            // The wave's first NPC entry carries the wave settings. "formation" names the
            // formation and "wpause" is a string parsed with the invariant culture, so "2.5" reads
            // the same in every locale. "isHuge" is optional and defaults to false.
            float pauseTime = float.Parse((string) RuntimeServices.Coerce((((Hashtable) oneWave[0])["wpause"]), typeof(string)), CultureInfo.InvariantCulture);
            bool isHugeWave = RuntimeServices.UnboxBoolean(!((Hashtable) oneWave[0]).ContainsKey("isHuge") ? ((object) false) : (((Hashtable) oneWave[0])["isHuge"]));
            if (isHugeWave) 
            {
                this.StartCoroutine_Auto(this._forHugeWaveHelper());
                this.StartCoroutine_Auto(this.showBattleMessageForUser("hugewave"));
            }

            if (fnm == "full_random_except_suicide") 
            {
                var randomValue = UnityEngine.Random.Range(0f, 150f);
                int newFnm = Mathf.FloorToInt(randomValue / 25);
                if (newFnm == 1)
                {
                    newFnm = 0;
                } 

                fnm = (string) RuntimeServices.Coerce((Global._mapFormation[newFnm.ToString()]), typeof(string));
            }

            var rowsArray = this.getRightRowsByFormation(fnm);
            foreach (object obj2 in oneWave)
            {
                Hashtable oneNpc = (Hashtable) RuntimeServices.Coerce(obj2, typeof(Hashtable));
                this.StartCoroutine_Auto(this.createNpcAndGoOn(oneNpc, fnm, rowsArray));
                Global._currentOutGoingNpcsFromWaves += 10;
                // After the gap, spawning holds one frame at a time while waves are paused, then
                // stops if the battle has ended.
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 2.5f));
                while (Global._pauseAllWaves) yield return null;
                if (!Global._isBattleGoingRightNow) yield break;
            }

            // decoratorWaiter raises Global._allWavesHasGone 5 seconds after the last spawn,
            // independent of the wave pause that follows.
            if (indexWaves >= Global._battleWaves.length) this.StartCoroutine_Auto(this.decoratorWaiter());
            yield return new WaitForSeconds(pauseTime);
            if (!Global._isBattleGoingRightNow) yield break;
        }

        // After all waves, up to ten rounds 20 seconds apart ask for music with waiting allowed,
        // so a new track starts only when none is playing and enough time has passed since the
        // last one.
        int i = 0; while (i < 10) 
        {
            if (!Global._isBattleGoingRightNow) yield break; yield return new WaitForSeconds(20f);
            if (!Global._isBattleGoingRightNow) yield break; this._playBattleRandomMusic(true);
            i++;
        }
    }

    /// <summary>
    /// One-time tutorial that waits 12 seconds, pauses play and points an arrow at the wave flag.
    /// The arrow x works out to Screen.width / 2 + 4, e.g. 516 on a 1024-pixel screen. Play resumes
    /// 6 seconds later, after the 5 second message, and progress is saved from its callback.
    /// </summary>
    private IEnumerator showTutorialForFlagHugeWave()
    {
        if (!Global._isTutorial_hasUsedFlagHugeWave) 
        {
            yield return new WaitForSeconds(12f);
            if (!Global._isBattleGoingRightNow) yield break;
            Global._isTutorial_hasUsedFlagHugeWave = true;
            this._pauseAllMobsAndTowersAndTraps();
            Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", new Hash() {
                { "manualArrow", new Vector2(Screen.width / 2 - 80 + 138 - 69 + 15, 60) },
                { "isSelect", false },
                { "noPause", true },
                { "autoNextByTimer", true },
                { "autoNextByTimerCount", 5f },
                { "selectPos", new Vector2(0, 0) },
                { "tutorialPos", "top" },
                { "text", "这个标志表示一大波敌人来袭。  \n很大一波！ " },
                { "callBack", new Action(() =>
                    {
                        Global.globalBus.SendMessage("c_StartController_command_SaveTutorialProgress");
                        return;
                    }) }
            });
            yield return new WaitForSeconds(6f);
            this._unpauseAllMobsAndTowersAndTraps();
        }
    }

    /// <summary>
    /// Picks one of the tracks "sound_music_battle1" to "sound_music_battle3", never the previous
    /// one. With isWait true it does nothing while music plays, or before 190 to 209 seconds have
    /// passed since the last start. With isWait false it always starts a track.
    /// </summary>
    private void _playBattleRandomMusic(bool isWait)
    {
        if (Global._p_CheckIfMusicPlaying() && isWait != false)
        {
        } 
        else 
        {
            if (Time.time - this.lastStartMusic >= 180 + UnityEngine.Random.Range(10, 30) || isWait == false) 
            {
                // An integer 0 to 118 divided by 30 and floored gives 0 to 3. A 0 becomes 1 or 2
                // by a coin flip, so track 3 comes only from draws of 90 or more.
                int rndm = Mathf.FloorToInt(UnityEngine.Random.Range(0, 119) / 30f);
                if (rndm == 0) 
                {
                    if (UnityEngine.Random.Range(0, 100) > 50) 
                    {
                        rndm = 1;
                    } 
                    else 
                    {
                        rndm = 2;
                    }
                }

                if (rndm > 3) rndm = 3;
                // A repeat is moved one up or down, and the checks below wrap the result into 1 to
                // 3. Example: last 3, draw 3, up to 4, wraps to 1; last 1, draw 1, down to 0,
                // wraps to 3.
                if (lastRandomMusic == rndm) 
                {
                    if (UnityEngine.Random.Range(0, 100) > 50) 
                    {
                        rndm++;
                    } 
                    else 
                    {
                        rndm--;
                    }
                }

                if (rndm > 3) rndm = 1;
                if (rndm <= 0) rndm = 3;
                lastStartMusic = Time.time;
                lastRandomMusic = rndm;
                Global._playMusic(RuntimeServices.op_Addition("sound_music_battle", rndm.ToString()));
            }
        }
    }

    /// <summary>
    /// Marks all waves as gone 5 seconds after the last spawn of the final wave.
    /// </summary>
    private IEnumerator decoratorWaiter()
    {
        yield return new WaitForSeconds(5f);
        Global._allWavesHasGone = true;
    }

    /// <summary>
    /// Shows the battle banner for msgType: 3 seconds in fade-in state, 2 seconds in fade-out
    /// state, then the interface is cleared. Overlapping calls share the same Global fields, so a
    /// later banner takes over the fade state, and the earlier call's final step can clear the
    /// interface under it.
    /// </summary>
    private IEnumerator showBattleMessageForUser(string msgType)
    {
        // Only the final-wave banner sets its once-only flag; the message type is stored for every
        // call.
        if (msgType == "readyfinalwave") Global._isMessageFinalWaveHasShowed = true; Global._textureMsgTypeCurrent = msgType;
        Global._isBattleMessageFadeOut = false;
        Global._isBattleMessageFadeIn = true;
        Global._battleMessageFade = 0;
        Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "BattleMessage");
        yield return new WaitForSeconds(3f);
        Global._isBattleMessageFadeIn = false;
        Global._isBattleMessageFadeOut = true;
        Global._battleMessageFade = 1;
        yield return new WaitForSeconds(2f);
        Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
    }

    /// <summary>
    /// Returns a random element of rowsArray, not an index. A float 0 to length * 25 - 1, divided
    /// by 25 and floored, selects the slot; with three rows the draw is 0 to 74, giving slots 0, 1
    /// or 2. rowsArray must not be empty.
    /// </summary>
    private int getRandomRowForWaveOneNpc(UnityScript.Lang.Array rowsArray)
    {
        var randomValue = UnityEngine.Random.Range(0f, rowsArray.length * 25f - 1f);
        int randomFromRowArray = Mathf.FloorToInt(randomValue / 25f);
        return ((int) RuntimeServices.Coerce(rowsArray[randomFromRowArray], typeof(int)));
    }

    /// <summary>
    /// Keeps, in order, each row of rowsArray that has a tower or trap in any of cells 0 to 9,
    /// using the "row_cell" keys of Global._towers and Global._traps. flag keeps a row from being
    /// added twice when several cells are occupied. Example: rows [0, 1, 2] with a trap at "1_4"
    /// give [1].
    /// </summary>
    private UnityScript.Lang.Array getRowsWhereWeHaveCardsOnTheField(object rowsArray)
    {
        UnityScript.Lang.Array rowsArraySuicideCopy = new UnityScript.Lang.Array();
        foreach (object obj in (IEnumerable) rowsArray)
        {
            int copyRow = ((int) RuntimeServices.Coerce(obj, typeof(int)));
            bool flag = false;
            for (int i = 0; i <= 9; i++)
            {
                if (Global._towers.ContainsKey(RuntimeServices.op_Addition(RuntimeServices.op_Addition(copyRow.ToString(), "_"), i.ToString())) || Global._traps.ContainsKey(RuntimeServices.op_Addition(RuntimeServices.op_Addition(copyRow.ToString(), "_"), i.ToString()))) 
                {
                    if (!flag) 
                    {
                        rowsArraySuicideCopy.Push(copyRow);
                        flag = true;
                    }
                }
            }
        }

        return rowsArraySuicideCopy;
    }

    /// <summary>
    /// Spawns one wave NPC from its someMob entry. It chooses a row and instantiates "npc_" plus
    /// the type at that row's start. It applies per-type overrides from Global._configNPCS and boss
    /// settings, then starts animation and automatic behaviour and registers the NPC in
    /// Global._mobs and the "newbattlenpcs" group. On multi-row maps each row draw yields a frame,
    /// so the NPC appears at least one frame after the call.
    /// </summary>
    private IEnumerator createNpcAndGoOn(Hashtable someMob, string fnm, UnityScript.Lang.Array rowsArray)
    {
        int randomRow = -1;
        bool someOps = true;
        int tryingCalculateRow = 0;
        if (Global.mapRows == 1) 
        {
            randomRow = 2;
        } 
        else 
        {
            // A suicide wave narrows its rows to those holding towers or traps; when none do, it
            // keeps the full set.
            if (fnm == "suicide") 
            {
                var rowsArraySuicideCopy = this.getRowsWhereWeHaveCardsOnTheField(rowsArray);
                if (rowsArraySuicideCopy.length > 0) rowsArray = rowsArraySuicideCopy;
            }

            // Rows are redrawn until one differs from the previous spawn's row; after 21 draws the
            // last one is kept anyway. This spreads consecutive NPCs across rows.
            while (someOps) 
            {
                randomRow = this.getRandomRowForWaveOneNpc(rowsArray);
                if (randomRow != Global.battleLastRandomRow) 
                {
                    someOps = false;
                }

                tryingCalculateRow++;
                if (tryingCalculateRow > 20) 
                {
                    if (randomRow == -1)
                    {
                        randomRow = 2;
                    } 

                    someOps = false;
                }

                yield return null;
            }
        }

        // The row is recorded before the "dreven" override below, so a dreven's own row never
        // feeds the next comparison.
        Global.battleLastRandomRow = randomRow;
        if (RuntimeServices.EqualityOperator(someMob["type"], "dreven")) 
        {
            // A dreven goes to a middle row: a float 25 to 75 over 25 gives 1 or 2, and 3 only at
            // the very top of the range.
            var randomValue = UnityEngine.Random.Range(25f, 75f);
            randomRow = Mathf.FloorToInt(randomValue / 25);
        }

        Vector3 someRowVector = Global.getStartVector3OfRow(randomRow);
        var someNpc = (GameObject) UnityEngine.GameObject.Instantiate(Global.gass.Load("npc_" + someMob["type"]), someRowVector, Quaternion.identity);
        // Each stat is overridden only when "type:param" exists in Global._configNPCS; otherwise
        // the prefab value stays. Integer stats use int.Parse, and float stats use the invariant
        // culture so "1.5" reads with a dot everywhere. Setting life also refills current life to
        // the new maximum.
        if (this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "life") != string.Empty) 
        {
            ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).life_MAX = int.Parse(this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "life"));
            ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).life_CUR = ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).life_MAX;
        }

        if (this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "damagemin") != string.Empty) 
        {
            ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).damage_MIN = int.Parse(this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "damagemin"));
        }

        if (this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "damagemax") != string.Empty) 
        {
            ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).damage_MAX = int.Parse(this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "damagemax"));
        }

        if (this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "speedattack") != string.Empty) 
        {
            ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).speedAttack = float.Parse(this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "speedattack"), CultureInfo.InvariantCulture);
        }

        if (this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "distanceattack") != string.Empty) 
        {
            ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).distanceAttack = float.Parse(this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "distanceattack"), CultureInfo.InvariantCulture);
        }

        if (this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "walkspeed") != string.Empty) 
        {
            ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).walkSpeed = float.Parse(this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "walkspeed"), CultureInfo.InvariantCulture);
        }

        if (this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "walkanimspeed") != string.Empty) 
        {
            ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed = float.Parse(this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "walkanimspeed"), CultureInfo.InvariantCulture);
        }

        if (this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "xcenteroffset") != string.Empty) 
        {
            ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).xcenteroffset = float.Parse(this._getConfigNpcsParamHelper((string) RuntimeServices.Coerce(someMob["type"], typeof(string)), "xcenteroffset"), CultureInfo.InvariantCulture);
        }

        // Boss-specific settings: dreven mushroom rows come from config when present, and
        // jackpumpkinhead and kinggnome take their values from Global config fields.
        if (RuntimeServices.EqualityOperator(someMob["type"], "dreven")) 
        {
            if (this._getConfigNpcsParamHelper("dreven", "mushroomrow_1") != string.Empty) 
            {
                ((s_AI_npc_Dreven) someNpc.GetComponent(typeof(s_AI_npc_Dreven)))._mushroomCasted_firstRow = int.Parse(this._getConfigNpcsParamHelper("dreven", "mushroomrow_1"));
            }

            if (this._getConfigNpcsParamHelper("dreven", "mushroomrow_2") != string.Empty) 
            {
                ((s_AI_npc_Dreven) someNpc.GetComponent(typeof(s_AI_npc_Dreven)))._mushroomCasted_secondRow = int.Parse(this._getConfigNpcsParamHelper("dreven", "mushroomrow_2"));
            }
        } 
        else if (RuntimeServices.EqualityOperator(someMob["type"], "jackpumpkinhead")) 
        {
            ((s_AI_npc_JackPumpkinhead) someNpc.GetComponent(typeof(s_AI_npc_JackPumpkinhead)))._maxNumberAttack = Global._jackpumpkinhead_numberattack_config;
            ((s_AI_npc_JackPumpkinhead) someNpc.GetComponent(typeof(s_AI_npc_JackPumpkinhead)))._pauseOutMin = Global._jackpumpkinhead_pauseOutMin_config;
            ((s_AI_npc_JackPumpkinhead) someNpc.GetComponent(typeof(s_AI_npc_JackPumpkinhead)))._pauseOutMax = Global._jackpumpkinhead_pauseOutMax_config;
        } 
        else if (RuntimeServices.EqualityOperator(someMob["type"], "kinggnome")) 
        {
            ((s_AI_npc_KingGnome) someNpc.GetComponent(typeof(s_AI_npc_KingGnome)))._mobs_random = Global._kinggnome_mobsrandom_config;
            ((s_AI_npc_KingGnome) someNpc.GetComponent(typeof(s_AI_npc_KingGnome)))._pauseOutMin = Global._kinggnome_pauseOutMin_config;
            ((s_AI_npc_KingGnome) someNpc.GetComponent(typeof(s_AI_npc_KingGnome)))._pauseOutMax = Global._kinggnome_pauseOutMax_config;
        }

        // The name is "npc_", a 4-digit number, "_", then two more 4-digit numbers run together,
        // e.g. "npc_2345_67891234". It is the NPC's key in Global._mobs, and an equal name would
        // reuse the existing entry.
        someNpc.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("npc_", UnityEngine.Random.Range(1111, 9999).ToString()), "_"), UnityEngine.Random.Range(1411, 9599).ToString()), UnityEngine.Random.Range(1171, 9991).ToString());
        // froggnome, dwarf, dreven, jackpumpkinhead and kinggnome have their own animation
        // controllers; every other type must carry s_CreatureAnimationController.
        if (RuntimeServices.EqualityOperator(someMob["type"], "froggnome")) 
        {
            ((s_CreatureFrogAnimationController) someNpc.GetComponent(typeof(s_CreatureFrogAnimationController))).setStart();
        } 
        else if (RuntimeServices.EqualityOperator(someMob["type"], "dwarf")) 
        {
            ((s_CreatureDwarfAnimationController) someNpc.GetComponent(typeof(s_CreatureDwarfAnimationController))).setStart();
        } 
        else if (RuntimeServices.EqualityOperator(someMob["type"], "dreven")) 
        {
            ((s_CreatureDrevenAnimationController) someNpc.GetComponent(typeof(s_CreatureDrevenAnimationController))).setStart();
        } 
        else if (RuntimeServices.EqualityOperator(someMob["type"], "jackpumpkinhead")) 
        {
            ((s_CreatureJackPumpkinheadAnimationController) someNpc.GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setStart();
        } 
        else if (RuntimeServices.EqualityOperator(someMob["type"], "kinggnome")) 
        {
            ((s_CreatureKingGnomeAnimationController) someNpc.GetComponent(typeof(s_CreatureKingGnomeAnimationController))).setStart();
        } 
        else 
        {
            ((s_CreatureAnimationController) someNpc.GetComponent(typeof(s_CreatureAnimationController))).setStart();
        }

        // The NPC is turned 270 degrees about y before its params are set. The etalon fields copy
        // the speeds after config overrides. The freeze fields subtract
        // Global._icetower_percentslowage percent from them, e.g. walkSpeed 2 at 25 percent gives
        // 1.5.
        someNpc.transform.Rotate(0, 270, 0);
        ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).cellForward = -1;
        ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).cellBackward = -1;
        ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).row = randomRow;
        ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).isMoving = true;
        ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).etalonWalkAnimationSpeed = ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed;
        ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).etalonWalkSpeed = ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).walkSpeed;
        ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).someFreezeWalkAnimationSpeed = ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed - ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).walkAnimationSpeed * Global._icetower_percentslowage / 100f;
        ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).someFreezeWalkSpeed = ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).walkSpeed - ((s_NpcParams) someNpc.GetComponent(typeof(s_NpcParams))).walkSpeed * Global._icetower_percentslowage / 100f;
        if (RuntimeServices.EqualityOperator(someMob["type"], "froggnome")) 
        {
            ((s_CreatureFrogAnimationController) someNpc.GetComponent(typeof(s_CreatureFrogAnimationController))).setIdleAnimation();
        } 
        else if (RuntimeServices.EqualityOperator(someMob["type"], "dwarf")) 
        {
            ((s_CreatureDwarfAnimationController) someNpc.GetComponent(typeof(s_CreatureDwarfAnimationController))).setIdleAnimation();
        } 
        else if (RuntimeServices.EqualityOperator(someMob["type"], "dreven")) 
        {
            ((s_CreatureDrevenAnimationController) someNpc.GetComponent(typeof(s_CreatureDrevenAnimationController))).setIdleAnimation();
        } 
        else if (RuntimeServices.EqualityOperator(someMob["type"], "jackpumpkinhead")) 
        {
            ((s_CreatureJackPumpkinheadAnimationController) someNpc.GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setIdleAnimation();
        } 
        else if (RuntimeServices.EqualityOperator(someMob["type"], "kinggnome")) 
        {
            ((s_CreatureKingGnomeAnimationController) someNpc.GetComponent(typeof(s_CreatureKingGnomeAnimationController))).setIdleAnimation();
        } 
        else 
        {
            ((s_CreatureAnimationController) someNpc.GetComponent(typeof(s_CreatureAnimationController))).setIdleAnimation();
        }

        // Automatic behaviour starts before the NPC is entered into Global._mobs, within this same
        // call.
        Global.globalBus.SendMessage("c_GameController_NpcClassDistribution_command_BeginBeAutomaticBoy", someNpc);
        // Global._mobs[row] must exist, which c_GameController_Battle_command_LetCloseNewBattle
        // ensures for rows 0 to 4. The entry holds the wave data under "hash" and the object under
        // "go", the key the pause walkers read.
        if (!((Hashtable) Global._mobs[randomRow.ToString()]).ContainsKey(someNpc.name)) 
        {
            ((Hashtable) Global._mobs[randomRow.ToString()]).Add(someNpc.name, new Hashtable());
        }

        ((Hashtable) (((Hashtable) Global._mobs[randomRow.ToString()]))[someNpc.name])["hash"] = someMob;
        ((Hashtable) (((Hashtable) Global._mobs[randomRow.ToString()]))[someNpc.name])["go"] = someNpc;
        Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {
            "newbattlenpcs",
            someNpc
        }));
        // Each wood drummer spawned adds one true to Global._drummersLive.
        if (RuntimeServices.EqualityOperator(someMob["type"], "wooddrummer"))
        {
            Global._drummersLive.Push(true);
        }
    }

    /// <summary>
    /// Looks up "npcname:param" in Global._configNPCS with ":" as the key separator and returns the
    /// value as a string. It returns an empty string when the key is absent, and callers treat that
    /// as no override. Example: "dwarf" with "life" looks up "dwarf:life".
    /// </summary>
    private string _getConfigNpcsParamHelper(string npcname, string param)
    {
        string curWord;
        if (Global._containskeys(Global._configNPCS, RuntimeServices.op_Addition(RuntimeServices.op_Addition(npcname, ":"), param), ":"))
        {
            curWord = ((string) RuntimeServices.Coerce(Global._getValueByKeys(Global._configNPCS, RuntimeServices.op_Addition(RuntimeServices.op_Addition(npcname, ":"), param), ":"), typeof(string)));
        } 
        else 
        {
            curWord = string.Empty;
        }

        return curWord;
    }

    /// <summary>
    /// Reads the current level's "waves", "cards", "map" and "slots" entries into Global, sizes the
    /// deck bar by slot count and precomputes the wave progress scale. Global._maxNpcsInWaves
    /// becomes the total NPC count times 10. Each huge wave pushes into Global._flagsWaves the
    /// scaled count of NPCs before it.
    /// </summary>
    private void generateBattleWaves()
    {
        Global._battleWaves = ((UnityScript.Lang.Array) RuntimeServices.Coerce((((Hashtable) Global._gameLevels[Global._userCurrentLevel.ToString()])["waves"]), typeof(UnityScript.Lang.Array)));
        Global._battleRightDeck = ((Hashtable) RuntimeServices.Coerce((((Hashtable) Global._gameLevels[Global._userCurrentLevel.ToString()])["cards"]), typeof(Hashtable)));
        Global.mapRows = RuntimeServices.UnboxInt32(((Hashtable) Global._gameLevels[Global._userCurrentLevel.ToString()])["map"]);
        Global._systemSLOTS = RuntimeServices.UnboxInt32(((Hashtable) Global._gameLevels[Global._userCurrentLevel.ToString()])["slots"]);
        // Deck width grows by 112 per slot from 5 to 8 slots: 555, 667, 779, 891. Five or fewer
        // slots share the smallest width and eight or more the largest.
        if (Global._systemSLOTS <= 5) 
        {
            Global._mobile_width_battledeck = 555;
        } 
        else if (Global._systemSLOTS == 6) 
        {
            Global._mobile_width_battledeck = 667;
        } 
        else if (Global._systemSLOTS == 7) 
        {
            Global._mobile_width_battledeck = 779;
        } 
        else if (Global._systemSLOTS >= 8) 
        {
            Global._mobile_width_battledeck = 891;
        }

        Global._currentOutGoingNpcsFromWaves = 0;
        Global._currentOutGoingNpcsFromWavesScreen = 0;
        Global._maxNpcsInWaves = 0;
        Global._flagsWaves = new UnityScript.Lang.Array();
        // Example: waves of 4, 6 (huge) and 5 NPCs give a flag at 40 and a maximum of 150; each
        // spawn adds 10, so the count reaches the flag as the huge wave begins.
        foreach (object obj in Global._battleWaves)
        {
            var cWave = ((UnityScript.Lang.Array) RuntimeServices.Coerce(obj, typeof(UnityScript.Lang.Array)));
            if (((Hashtable) cWave[0]).ContainsKey("isHuge") && RuntimeServices.ToBool(((Hashtable) cWave[0])["isHuge"])) 
            {
                Global._flagsWaves.Push(Global._maxNpcsInWaves * 10);
            }

            Global._maxNpcsInWaves += cWave.length;
        }

        Global._maxNpcsInWaves *= 10;
    }

    /// <summary>
    /// Removes every deck card whose "type" equals bc's type by building a new array, and drops
    /// that type from Global._battleDeckHash. An empty deck does nothing, not even the sound.
    /// Global._battleDeck is replaced, not edited, so code holding the old array keeps the old
    /// contents.
    /// </summary>
    public virtual void c_GameController_Battle_command_UnSetBattleCard(Hashtable bc)
    {
        if (Global._battleDeck.length > 0) 
        {
            Global._playUI("sound_ui_takeItem");
            UnityScript.Lang.Array newDeck = new UnityScript.Lang.Array();
            foreach (object obj in Global._battleDeck)
            {
                var cCard = ((Hashtable) RuntimeServices.Coerce(obj, typeof(Hashtable)));
                if (!RuntimeServices.EqualityOperator(bc["type"], cCard["type"])) 
                {
                    newDeck.Push(cCard);
                }
            }

            Global._battleDeckHash.Remove(bc["type"]);
            Global._battleDeck = newDeck;
        }
    }

    /// <summary>
    /// Adds bc to the deck only while it holds fewer cards than Global._systemSLOTS; a full deck
    /// ignores the call. Types listed in Global._configCOOLDOWNS start with their full cooldown,
    /// others with "0". The type must not already be in Global._battleDeckHash, since Hashtable.Add
    /// throws on a duplicate key.
    /// </summary>
    public virtual void c_GameController_Battle_command_SetBattleCard(Hashtable bc)
    {
        if (Global._battleDeck.length < Global._systemSLOTS) 
        {
            Global._playUI("sound_ui_takeItem");
            if (Global._configCOOLDOWNS.ContainsKey(bc["type"])) 
            {
                bc["currentcooldown"] = bc["cooldown"];
            } 
            else 
            {
                bc["currentcooldown"] = "0";
            }

            Global._battleDeck.Push(bc);
            Global._battleDeckHash.Add(bc["type"], bc);
        }
    }

    /// <summary>
    /// Builds the full list of playable cards with default costs and cooldowns, plus damage and
    /// duration for spells, all stored as strings. It applies config overrides and stores the list
    /// as Global._battleDeckWithAllCards. Mana costs found in config are also copied into
    /// Global._fullCardsMapForLibrary for cards present there.
    /// </summary>
    public virtual void generateAllCardsBattleDeck()
    {
        Hash[] newBattleDeckWithAllCards = new Hash[] { new Hash() { {
                        "manacost",
                        "25"
                    }, {
                        "type",
                        "managenerator"
                    }, {
                        "cooldown",
                        "10"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "30"
                    }, {
                        "type",
                        "spellflashing"
                    }, {
                        "cooldown",
                        "40"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "spell"
                    }, {
                        "damagemin",
                        "200"
                    }, {
                        "damagemax",
                        "200"
                    }, {
                        "duration",
                        "0"
                    }
                }, new Hash() { {
                        "manacost",
                        "40"
                    }, {
                        "type",
                        "spellfreezing"
                    }, {
                        "cooldown",
                        "60"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "spell"
                    }, {
                        "damagemin",
                        "0"
                    }, {
                        "damagemax",
                        "0"
                    }, {
                        "duration",
                        "12"
                    }
                }, new Hash() { {
                        "manacost",
                        "40"
                    }, {
                        "type",
                        "spellmadness"
                    }, {
                        "cooldown",
                        "50"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "spell"
                    }, {
                        "damagemin",
                        "0"
                    }, {
                        "damagemax",
                        "0"
                    }, {
                        "duration",
                        "0"
                    }
                }, new Hash() { {
                        "manacost",
                        "50"
                    }, {
                        "type",
                        "spellfireball"
                    }, {
                        "cooldown",
                        "60"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "spell"
                    }, {
                        "damagemin",
                        "200"
                    }, {
                        "damagemax",
                        "200"
                    }, {
                        "duration",
                        "8"
                    }
                }, new Hash() { {
                        "manacost",
                        "50"
                    }, {
                        "type",
                        "lodgemunchkins"
                    }, {
                        "cooldown",
                        "10"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "75"
                    }, {
                        "type",
                        "icetowermunchkins"
                    }, {
                        "cooldown",
                        "20"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "90"
                    }, {
                        "type",
                        "spellpoisonouscloud"
                    }, {
                        "cooldown",
                        "90"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "spell"
                    }, {
                        "damagemin",
                        "20"
                    }, {
                        "damagemax",
                        "20"
                    }, {
                        "duration",
                        "8"
                    }, {
                        "pausebetweendamage",
                        "2"
                    }
                }, new Hash() { {
                        "manacost",
                        "100"
                    }, {
                        "type",
                        "towermunchkins"
                    }, {
                        "cooldown",
                        "10"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "150"
                    }, {
                        "type",
                        "balista"
                    }, {
                        "cooldown",
                        "30"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "200"
                    }, {
                        "type",
                        "catapult"
                    }, {
                        "cooldown",
                        "60"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "100"
                    }, {
                        "type",
                        "spellfirewall"
                    }, {
                        "cooldown",
                        "70"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "spell"
                    }, {
                        "damagemin",
                        "200"
                    }, {
                        "damagemax",
                        "200"
                    }, {
                        "duration",
                        "0"
                    }
                }, new Hash() { {
                        "manacost",
                        "50"
                    }, {
                        "type",
                        "spellmagicalbarrier"
                    }, {
                        "cooldown",
                        "120"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "spell"
                    }, {
                        "damagemin",
                        "50"
                    }, {
                        "damagemax",
                        "50"
                    }, {
                        "duration",
                        "30"
                    }
                }, new Hash() { {
                        "manacost",
                        "75"
                    }, {
                        "type",
                        "spellcalltoarms"
                    }, {
                        "cooldown",
                        "120"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "spell"
                    }, {
                        "damagemin",
                        "50"
                    }, {
                        "damagemax",
                        "50"
                    }, {
                        "duration",
                        "30"
                    }
                }, new Hash() { {
                        "manacost",
                        "100"
                    }, {
                        "type",
                        "spellarmageddon"
                    }, {
                        "cooldown",
                        "120"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "spell"
                    }, {
                        "damagemin",
                        "200"
                    }, {
                        "damagemax",
                        "200"
                    }, {
                        "duration",
                        "0"
                    }
                }, new Hash() { {
                        "manacost",
                        "75"
                    }, {
                        "type",
                        "bomb"
                    }, {
                        "cooldown",
                        "75"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "25"
                    }, {
                        "type",
                        "mine"
                    }, {
                        "cooldown",
                        "45"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "50"
                    }, {
                        "type",
                        "paling"
                    }, {
                        "cooldown",
                        "30"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "50"
                    }, {
                        "type",
                        "scaredowl"
                    }, {
                        "cooldown",
                        "15"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "75"
                    }, {
                        "type",
                        "flamethrower"
                    }, {
                        "cooldown",
                        "10"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "75"
                    }, {
                        "type",
                        "poppylawn"
                    }, {
                        "cooldown",
                        "30"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "25"
                    }, {
                        "type",
                        "spike"
                    }, {
                        "cooldown",
                        "30"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "25"
                    }, {
                        "type",
                        "simplewall"
                    }, {
                        "cooldown",
                        "30"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "75"
                    }, {
                        "type",
                        "superwall"
                    }, {
                        "cooldown",
                        "30"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "75"
                    }, {
                        "type",
                        "kustarium"
                    }, {
                        "cooldown",
                        "30"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "75"
                    }, {
                        "type",
                        "forpost"
                    }, {
                        "cooldown",
                        "10"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "5"
                    }, {
                        "type",
                        "startower"
                    }, {
                        "cooldown",
                        "5"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                }, new Hash() { {
                        "manacost",
                        "5"
                    }, {
                        "type",
                        "multiarrow"
                    }, {
                        "cooldown",
                        "5"
                    }, {
                        "currentcooldown",
                        "0"
                    }, {
                        "cardtype",
                        "tower"
                    }
                } };
        // The card hashes are wrapped in a UnityScript array, and every override below edits those
        // same hashes in place.
        Global._battleDeckWithAllCards = new UnityScript.Lang.Array((IEnumerable) newBattleDeckWithAllCards);
        foreach (object obj in Global._battleDeckWithAllCards)
        {
            var curCard = ((Hashtable) RuntimeServices.Coerce(obj, typeof(Hashtable)));
            // Keys are "type:manacost" and "type:cooldown" in Global._configBUILDS, e.g.
            // "mine:cooldown"; a missing key keeps the default.
            if (Global._containskeys(Global._configBUILDS, curCard["type"] + ":manacost", ":")) 
            {
                curCard["manacost"] = Global._getValueByKeys(Global._configBUILDS, curCard["type"] + ":manacost", ":");
                if (Global._fullCardsMapForLibrary.ContainsKey(curCard["type"])) 
                {
                    ((Hashtable) (((Hashtable) Global._fullCardsMapForLibrary[curCard["type"]])))["manacost"] = curCard["manacost"];
                }
            }

            if (Global._containskeys(Global._configBUILDS, curCard["type"] + ":cooldown", ":")) 
            {
                curCard["cooldown"] = Global._getValueByKeys(Global._configBUILDS, curCard["type"] + ":cooldown", ":");
            }

            if (RuntimeServices.EqualityOperator(curCard["cardtype"], "spell")) 
            {
                // Spell keys are copied out first because assigning to a Hashtable while
                // enumerating it makes the enumerator fail. Each existing key, e.g. "duration", is
                // then overridden from Global._configSPELLS when "type:key" is present; keys not
                // already on the card are never added.
                var keysHash = new UnityScript.Lang.Array();
                foreach (DictionaryEntry cardParam in curCard)
                {
                    keysHash.Push(cardParam.Key);
                }

                foreach (object keyObj in keysHash)
                {
                    string cpars = ((string) RuntimeServices.Coerce(keyObj, typeof(string)));
                    if (Global._containskeys(Global._configSPELLS, curCard["type"] + ":" + cpars, ":")) 
                    {
                        curCard[cpars] = Global._getValueByKeys(Global._configSPELLS, curCard["type"] + ":" + cpars, ":");
                    }

                    if (Global._containskeys(Global._configSPELLS, curCard["type"] + ":manacost", ":") && Global._fullCardsMapForLibrary.ContainsKey(curCard["type"])) 
                    {
                        ((Hashtable) ((Hashtable) (Global._fullCardsMapForLibrary[curCard["type"]])))["manacost"] = Global._getValueByKeys(Global._configSPELLS, curCard["type"] + ":manacost", ":");
                    }
                }
            }
        }

        // After the overrides, every card gets a fresh "brighthelper" of (10, 10) and "brightflag"
        // set to false.
        foreach (object obj in Global._battleDeckWithAllCards)
        {
            Hashtable cpars = ((Hashtable) RuntimeServices.Coerce(obj, typeof(Hashtable)));
            cpars["brighthelper"] = new Vector2(10, 10);
            cpars["brightflag"] = false;
        }
    }

    /// <summary>
    /// Does nothing; c_GameController_Battle_command_LoadBattleLevel sends this name over the bus
    /// at the start of every load.
    /// </summary>
    public virtual void c_GameController_Battle_cheetDisable()
    {
    }

    public virtual void c_GameController_Battle_cheetManaEnable()
    {
    }

    public virtual void c_GameController_Battle_cheetCooldownEnable()
    {
    }

    /// <summary>
    /// Pans the camera linearly to x 43 over 3 seconds, toward the false crowd placed at x 49 to
    /// 62, then waits 5 seconds before finishing.
    /// </summary>
    private IEnumerator showUserBattleFieldBeforRealBattle()
    {
        iTween.MoveTo(Global._walkerCamera, new Hash() {
            { "x", 43 },
            { "y", 25 },
            { "z", 0 },
            { "time", 3 },
            { "delay", 0 },
            { "easetype", "linear" }
        });
        yield return new WaitForSeconds(5f);
    }

    /// <summary>
    /// Eases the camera to x 25 over 1 second and, 2 seconds later, destroys the false crowd group
    /// made by createRandomFalseCrowd. It is also reached by name from the level-0 tutorial
    /// callback.
    /// </summary>
    public virtual IEnumerator returnCameraForRealBattleBegin()
    {
        iTween.MoveTo(Global._walkerCamera, new Hash() {
            { "x", 25 },
            { "y", 25 },
            { "z", 0 },
            { "time", 1 },
            { "delay", 0 },
            { "easetype", "easeOutQuad" }
        });
        yield return new WaitForSeconds(2f);
        Global.globalBus.SendMessage("c_DestroyController_command_CLEAN_GROUP", "newbattlefalsenpcs");
    }

    /// <summary>
    /// Starts a 2 second eased move back to x 5 and returns at once; the caller does its own 2
    /// second wait.
    /// </summary>
    private void returnCameraForTutorialBegin()
    {
        iTween.MoveTo(Global._walkerCamera, new Hash() {
            { "x", 5 },
            { "y", 25 },
            { "z", 0 },
            { "time", 2 },
            { "delay", 0 },
            { "easetype", "easeOutQuad" }
        });
    }

    /// <summary>
    /// Spawns a preview crowd from the level's waves: one creature per 40 NPCs of a type, and at
    /// least one, at random spots with x 49 to 62 and z 3 to 27. Example: 85 dwarfs give 2 and 12
    /// frogs give 1. They get only setStart and a turn, never automatic behaviour, and belong to
    /// the "newbattlefalsenpcs" group.
    /// </summary>
    private void createRandomFalseCrowd()
    {
        Hashtable mobStatsHash = new Hashtable();
        foreach (object obj in Global._battleWaves)
        {
            var cWave = ((UnityScript.Lang.Array) RuntimeServices.Coerce(obj, typeof(UnityScript.Lang.Array)));
            foreach (object obj2 in cWave)
            {
                var cNpc = ((Hashtable) RuntimeServices.Coerce(obj2, typeof(Hashtable)));
                if (mobStatsHash.ContainsKey(cNpc["type"])) 
                {
                    int mobStatsNum = ((int) RuntimeServices.Coerce(mobStatsHash[cNpc["type"]], typeof(int)));
                    mobStatsHash[cNpc["type"]] = mobStatsNum + 1;
                } 
                else 
                {
                    mobStatsHash.Add(cNpc["type"], 1);
                }
            }
        }

        foreach (DictionaryEntry cnpc in mobStatsHash)
        {
            int cNpcCountInWaves = ((int) RuntimeServices.Coerce(cnpc.Value, typeof(int)));
            int crowdCount = Mathf.FloorToInt(cNpcCountInWaves / 40f);
            if (crowdCount < 1) crowdCount = 1;
            for (int i = 1; i <= crowdCount; i++)
            {
                GameObject someCreature = (GameObject) UnityEngine.GameObject.Instantiate(Global.gass.Load("npc_" + cnpc.Key), new Vector3(UnityEngine.Random.Range(49f, 62f), 0f, UnityEngine.Random.Range(3f, 27f)), Quaternion.identity);
                if (RuntimeServices.EqualityOperator(cnpc.Key, "froggnome")) 
                {
                    ((s_CreatureFrogAnimationController) someCreature.GetComponent(typeof(s_CreatureFrogAnimationController))).setStart();
                } 
                else if (RuntimeServices.EqualityOperator(cnpc.Key, "dwarf")) 
                {
                    ((s_CreatureDwarfAnimationController) someCreature.GetComponent(typeof(s_CreatureDwarfAnimationController))).setStart();
                } 
                else if (RuntimeServices.EqualityOperator(cnpc.Key, "dreven")) 
                {
                    ((s_CreatureDrevenAnimationController) someCreature.GetComponent(typeof(s_CreatureDrevenAnimationController))).setStart();
                } 
                else if (RuntimeServices.EqualityOperator(cnpc.Key, "jackpumpkinhead")) 
                {
                    ((s_CreatureJackPumpkinheadAnimationController) someCreature.GetComponent(typeof(s_CreatureJackPumpkinheadAnimationController))).setStart();
                } 
                else if (RuntimeServices.EqualityOperator(cnpc.Key, "kinggnome")) 
                {
                    ((s_CreatureKingGnomeAnimationController) someCreature.GetComponent(typeof(s_CreatureKingGnomeAnimationController))).setStart();
                } 
                else 
                {
                    ((s_CreatureAnimationController) someCreature.GetComponent(typeof(s_CreatureAnimationController))).setStart();
                }

                someCreature.transform.Rotate(0, 270, 0);
                Global.globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[] {
                    "newbattlefalsenpcs",
                    someCreature
                }));
            }
        }
    }

    public virtual void Main()
    {
    }
}
