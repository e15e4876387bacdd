/*
 * Holds the game's process-wide state as static fields of one class: options, profiles, tutorial
 * flags, battle bookkeeping and the card catalogues, together with static helpers used across
 * scenes. The audio helpers create sound objects from the "sound_2d" prefab in the gass
 * AssetBundle and send each one to globalBus for registration under a group name. They later mute,
 * re-volume or fade every member of a group by walking _globalDestroyer_groups. Fade coroutines
 * run on the c_DestroyController component of globalBus, so globalBus, gass and _walkerCamera must
 * be assigned before any sound or style helper is called. The other helpers convert between world
 * positions and board rows and cells, compute damage modifiers and crit rolls, format times, and
 * draw IMGUI text and sprite-sheet animations. They also read and write flat JSON with LitJson and
 * keep per-key signatures in _security_hash.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Global
{
    public static bool isAndroidBuild;
    public static bool isIPhoneBuild;
    public static bool isGameDesignerBuild;
    public static bool isGameDesignerBuildButWithLevelSave = (true);
    public static bool isEditorRunning = (true);
    public static string _globalLevelSaveFileName = ("sl.ini");
    public static string _globalSplashScreenImagesFileName = ("splashimages.cfg");
    public static float _imageSplashChangeTime = (2F);
    public static string _globalSplashScreenVideoFileName = ("splashvideo.cfg");
    public static bool _letStartWithComics = (true);
    /// <summary>
    /// Single-character strings, including newline, carriage return and space. Because they sit in
    /// a UnityScript Array, each element is an object and must be cast back to string when read.
    /// </summary>
    public static UnityScript.Lang.Array _symbols = (new UnityScript.Lang.Array(
                new object[]
                    {
"\n", "\r", " ", "|", "/", "?", "\\", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", ";", ",", "±", "_", "+", "=", "}", "{", "\"", ":", ">", "<", "§", "~", "`", "'", "]", "[", "-", ".", "№"
}));
    public static string _selectedProfileName = (string.Empty);
    public static string _selectedProfileName_Copy = (string.Empty);
    /// <summary>
    /// Profile index kept as a string. The rename check runs int.Parse on it in every loop step, so
    /// it must hold a decimal index whenever _profiles is not empty.
    /// </summary>
    public static string _selectedProfileNum = (string.Empty);
    public static string _selectedProfileNumLoaded = (string.Empty);
    /// <summary>
    /// The duplicate-name checks read each element as a Hashtable with a "name" entry. An element's
    /// position in this array is the profile number compared against _selectedProfileNum.
    /// </summary>
    public static UnityScript.Lang.Array _profiles = (new UnityScript.Lang.Array());
    public static string _profile_create_or_rename = (string.Empty);
    public static bool _pauseAllWaves;
    public static float _mouseX_pos_for_library_slide_off;
    public static System.Collections.Hashtable _system_cardsnum = (new Boo.Lang.Hash());
    public static System.Collections.Hashtable _system_cardsnum_str = (new Boo.Lang.Hash());
    /// <summary>
    /// Volumes are whole numbers on a 0–100 scale. Every audio helper divides them by 100f to get
    /// the 0..1 range that AudioSource.volume expects, so 75 becomes 0.75. The _orig pair holds the
    /// saved values while the big-wave quieting is active.
    /// </summary>
    public static int _options_music_volume_orig;
    public static int _options_sound_volume_orig;
    public static int _options_music_volume;
    public static int _options_sound_volume;
    /// <summary>
    /// Written as "1" or "0" by _saveGlobalOptions, in the first and last fields of the options
    /// line.
    /// </summary>
    public static bool _options_is_fullscreen;
    public static bool _options_is_gamecursor = (true);
    public static bool _isGameFinished = (false);
    public static UnityScript.Lang.Array _missionProgress = (new UnityScript.Lang.Array());
    public static string _selectedCardName = (string.Empty);
    public static bool _isTutorial_hasUsedSpell;
    public static bool _isTutorial_hasUsedTrap;
    public static bool _isTutorial_hasUsedWall;
    public static bool _isTutorial_hasUsedBreak;
    public static bool _isTutorial_hasUsedFlagHugeWave;
    public static bool _isTutorial_hasDroppedEmerald;
    public static bool _isTutorial_hasDroppedEmerald_helper;
    public static bool _isTutorial_hasExplodedEmerald;
    public static bool _isTutorial_woodsoldier_stop;
    public static bool _isTutorialShowing;
    public static bool _isTutorialTimerAutoNextByTimer;
    public static float _isTutorialTimer;
    public static float _isTutorialTimerCount = (5F);
    public static bool _isTutorialTimerEnd;
    public static bool _isTutorialBuildHasSet;
    public static bool _isTutorialManaHasTaken;
    public static bool _isTutorialManaHasTakenForCheck;
    public static string _GAME_CURSOR = ("select");
    /// <summary>
    /// These two flags only decide whether newly created sound or music objects start muted.
    /// Objects that already exist change through the _game_On/Off helpers.
    /// </summary>
    public static bool _isSoundOn = (true);
    public static bool _isMusicOn = (true);
    /// <summary>
    /// Ambient source for the global map. The sound-group mute and volume helpers write to it
    /// directly, so it must be assigned before any of them runs.
    /// </summary>
    public static AudioSource _globalmapambient;
    public static float _creditRotatorY;
    public static bool _is_CreditRotating;
    public static int _mouseX_pos_for_music_slide = (184);
    public static int _mouseX_pos_for_sound_slide = (184);
    public static int _mouseX_pos_for_music_slide_off = (184);
    public static UnityScript.Lang.Array _briefingDescriptionArray = (new UnityScript.Lang.Array());
    public static int _briefingDescriptionArrayIndex;
    public static string _briefingDescription_TEXT = (string.Empty);
    public static string _briefingDescription_CHARIMG = (string.Empty);
    public static bool _isCheetManaDisabled = (true);
    public static bool _isCheetCooldownDisabled = (true);
    public static int _deck_offset_x;
    public static int _deck_offset_y;
    public static int _library_deck_offset_x;
    public static int _library_deck_offset_y;
    public static float _library_deck_height = (1F);
    public static string _library_selected_cardname = (string.Empty);
    public static string _library_selected_icon = (string.Empty);
    public static string _library_selected_name = (string.Empty);
    public static string _library_selected_desc = (string.Empty);
    public static string _library_selected_mana = (string.Empty);
    public static bool _isGenerateDeckRuned;
    public static int _mobile_width_battledeck;
    public static bool _isGlobalMapRuned;
    public static int _jackpumpkinhead_numberattack_config;
    public static float _jackpumpkinhead_pauseOutMin_config;
    public static float _jackpumpkinhead_pauseOutMax_config;
    public static float _kinggnome_pauseOutMin_config;
    public static float _kinggnome_pauseOutMax_config;
    public static string _kinggnome_mobsrandom_config = (string.Empty);
    public static float _kinggnome_tankdestroypercent_config;
    public static float _coordsArrowX;
    public static float _coordsArrowY;
    public static float _offsetArrowAnimY;
    public static bool _offsetArrowAnimY_up;
    /// <summary>
    /// Evaluates to 20f.
    /// </summary>
    public static float _system_pausebeforestartwave_from_config = (Convert.ToSingle(20 + 0));
    public static bool _isIphoneTouchHasClicked;
    public static bool _isIphoneTouchCanClick;
    /// <summary>
    /// Evaluates to 4f.
    /// </summary>
    public static float _offset_shell_charge = (Convert.ToSingle(1 + 3));
    public static System.Collections.Hashtable _battleEmptyEnemy = (new Boo.Lang.Hash());
    public static System.Collections.Hashtable _emeraldsSteps = (new Boo.Lang.Hash());
    public static float _someManaHasClickedTime;
    public static float _letNotLooseBattleTime;
    public static UnityScript.Lang.Array _flagsWaves = (new UnityScript.Lang.Array());
    public static float _managenerator_manabubble_hidetime = (5F);
    
    
    public static System.Collections.Hashtable _configSPELLS = (new Boo.Lang.Hash());
    public static System.Collections.Hashtable _configBUILDS = (new Boo.Lang.Hash());
    public static System.Collections.Hashtable _configNPCS = (new Boo.Lang.Hash());
    public static System.Collections.Hashtable _configCOOLDOWNS = (new Boo.Lang.Hash());
    public static System.Collections.Hashtable _configGlobalMap = (new Hashtable());
    public static UnityScript.Lang.Array _configGlobalMapArr = (new UnityScript.Lang.Array());
    public static int _global_map_offset_x;
    public static int _global_map_offset_y;
    public static int shopPAGE;
    public static int shopTOTALPAGE;
    /// <summary>
    /// Formation codes are keyed by the strings "0" to "7" rather than ints. A lookup with a boxed
    /// integer key finds nothing.
    /// </summary>
    public static System.Collections.Hashtable _mapFormation = (new System.Collections.Hashtable
                {
                    { "0", "simple" },
                    { "1", "suicide" },
                    { "2", "1_random_wave" },
                    { "3", "2_random_wave" },
                    { "4", "3_random_wave" },
                    { "5", "2_near_wave" },
                    { "6", "3_near_wave" },
                    { "7", "full_random_except_suicide" }
                });
    public static System.Collections.Hashtable _mapSomething = (new Hashtable());
    /// <summary>
    /// Display order for the library. It holds all 40 card and enemy keys, each of them a key of
    /// _fullCardsMapForLibrary, grouped as towers, spells, the single gain, traps and then enemies.
    /// </summary>
    public static UnityScript.Lang.Array _fullCardsMapForLibraryArrayOrder = (new UnityScript.Lang.Array(
                new object[]
                    {
"managenerator", "lodgemunchkins", "towermunchkins", "icetowermunchkins", "balista", "catapult", "flamethrower", "forpost", "multiarrow", "startower", "spellflashing", "spellfreezing", "spellpoisonouscloud", "spellmadness", "spellfireball", "spellfirewall", "spellarmageddon", "spellmagicalbarrier", "spellcalltoarms", "paling", "bomb", "mine", "poppylawn", "scaredowl", "spike", "simplewall", "superwall", "kustarium", "woodsoldier", "woodcapral", "wooddrummer", "woodgeneral", "sabertoothedtiger", "froggnome", "ozmonkey", "dwarf", "dreven", "mushroom", "jackpumpkinhead", "kinggnome"
}));
    /// <summary>
    /// Maps each tab key of _libraryTabs to one card key of _fullCardsMapForLibrary whose libtype
    /// is that same tab.
    /// </summary>
    public static System.Collections.Hashtable _firstSelectorForLibrarySlots = (new System.Collections.Hashtable
                {
                    { "towers", "managenerator" },
                    { "enemies", "woodsoldier" },
                    { "spells", "spellflashing" },
                    { "traps", "bomb" },
                    { "gains", "paling" }
                });
    public static UnityScript.Lang.Array _noticeCardsAndMobs = (new UnityScript.Lang.Array());
    public static string _currentNoticeCardOrMob_cname = (string.Empty);
    public static string _currentNoticeCardOrMob_name = (string.Empty);
    public static string _currentNoticeCardOrMob_desc = (string.Empty);
    public static string _currentNoticeCardOrMob_manacost = (string.Empty);
    public static string _currentNoticeCardOrMob_iconame = (string.Empty);
    public static bool _currentNoticeCardOrMob_is_mob;
    public static UnityScript.Lang.Array _randomPaidCards = (new UnityScript.Lang.Array());
    public static UnityScript.Lang.Array _forRandomAllPaidCards = (new UnityScript.Lang.Array());
    /// <summary>
    /// Library entries keyed by card name. Each is a table of string fields: manacost (every entry
    /// is "0"), a display name, a description, libtype (one of the five _libraryTabs keys) and
    /// ptype, which is "free" or "paid". Two entries share one display name, so name is not a
    /// unique key.
    /// </summary>
    public static System.Collections.Hashtable _fullCardsMapForLibrary = (new System.Collections.Hashtable
                {
                    { "managenerator", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "法力喷泉" },
                            { "desc", "一座魔法喷泉， 产生法力值。 " },
                            { "libtype", "towers" },
                            { "ptype", "free" }
                        } },
                    { "startower", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "星星炮塔" },
                            { "desc", "一座魔法炮塔， 同时攻击 五个方向的敌人。 " },
                            { "libtype", "towers" },
                            { "ptype", "free" }
                        } },
                    { "lodgemunchkins", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "菜鸟炮塔" },
                            { "desc", "一座每次发射一个火球的防御塔。 " },
                            { "libtype", "towers" },
                            { "ptype", "free" }
                        } },
                    { "towermunchkins", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "菜鸟炮塔" },
                            { "desc", "升级后的防御塔， 能同时发射两个火球。 " },
                            { "libtype", "towers" },
                            { "ptype", "free" }
                        } },
                    { "flamethrower", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "火焰喷射塔" },
                            { "desc", "以毁灭性的火焰来焚烧敌人。 " },
                            { "libtype", "towers" },
                            { "ptype", "free" }
                        } },
                    { "forpost", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "翡翠前哨" },
                            { "desc", "一座防御建筑， 可以朝其前后的敌人开火。 " },
                            { "libtype", "towers" },
                            { "ptype", "free" }
                        } },
                    { "icetowermunchkins", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "寒冰炮塔" },
                            { "desc", "一座能发射寒冰减缓敌人速度并造成伤害的防御炮塔。 " },
                            { "libtype", "towers" },
                            { "ptype", "free" }
                        } },
                    { "balista", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "弩箭" },
                            { "desc", "可以攻击地面和空中的敌人。 " },
                            { "libtype", "towers" },
                            { "ptype", "free" }
                        } },
                    { "catapult", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "投石车" },
                            { "desc", "对战场上任意位置的敌人造成致命伤害。 " },
                            { "libtype", "towers" },
                            { "ptype", "paid" }
                        } },
                    { "multiarrow", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "多重连弩" },
                            { "desc", "一个能同时攻击三条线路地面和空中敌人 的弩箭。 " },
                            { "libtype", "towers" },
                            { "ptype", "paid" }
                        } },
                    { "spike", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "长矛" },
                            { "desc", "长矛从地面升起造成损害。 它们对树人士兵和BOSS没用。 " },
                            { "libtype", "traps" },
                            { "ptype", "free" }
                        } },
                    { "mine", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "地雷" },
                            { "desc", "当敌人踩上去的时候造成巨大的伤害。它们需要时间来激活。 " },
                            { "libtype", "traps" },
                            { "ptype", "free" }
                        } },
                    { "scaredowl", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "恐惧陷阱 " },
                            { "desc", "打击你敌人内心的恐惧。 当他们看到一个陷阱， 几乎每一个敌人都会移动到相邻的路径。 " },
                            { "libtype", "traps" },
                            { "ptype", "free" }
                        } },
                    { "bomb", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "炸弹 " },
                            { "desc", "能杀死相邻方格里的几乎每一个敌人 " },
                            { "libtype", "traps" },
                            { "ptype", "free" }
                        } },
                    { "simplewall", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "墙 " },
                            { "desc", "一座坚实的障碍， 能阻止每一个敌人， 除非他们能跳过去。 " },
                            { "libtype", "traps" },
                            { "ptype", "free" }
                        } },
                    { "superwall", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "高墙 " },
                            { "desc", "任何敌人都不能越过这高耸的石头障碍！  " },
                            { "libtype", "traps" },
                            { "ptype", "free" }
                        } },
                    { "kustarium", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "掠食者 " },
                            { "desc", "这头野生食肉动物捕捉一切移动的东西。 " },
                            { "libtype", "traps" },
                            { "ptype", "paid" }
                        } },
                    { "poppylawn", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "罂粟地" },
                            { "desc", "敌人嗅到罂粟的芳香会暂时陷入沉睡。 " },
                            { "libtype", "traps" },
                            { "ptype", "paid" }
                        } },
                    { "spellpoisonouscloud", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "毒云 " },
                            { "desc", "毒杀进入它的每一个敌人。 " },
                            { "libtype", "spells" },
                            { "ptype", "free" }
                        } },
                    { "spellfireball", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "火球 " },
                            { "desc", "打击四个方格的敌人， 造成巨大的伤害。 " },
                            { "libtype", "spells" },
                            { "ptype", "free" }
                        } },
                    { "spellflashing", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "闪电 " },
                            { "desc", "打击战场上单个方格的每一个敌人。 " },
                            { "libtype", "spells" },
                            { "ptype", "free" }
                        } },
                    { "spellfreezing", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "暴风雪 " },
                            { "desc", "暂时冻结在其路径上的每一个敌人。 " },
                            { "libtype", "spells" },
                            { "ptype", "free" }
                        } },
                    { "spellmadness", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "疯狂 " },
                            { "desc", "让你所选择的一个敌人的攻击他的战友。 " },
                            { "libtype", "spells" },
                            { "ptype", "free" }
                        } },
                    { "spellfirewall", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "火墙 " },
                            { "desc", "焚烧每一条路径上的敌人。 " },
                            { "libtype", "spells" },
                            { "ptype", "free" }
                        } },
                    { "spellarmageddon", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "末日烈焰" },
                            { "desc", "尽情释放炽热的流星， 对每一个击中的敌人造成致命伤害。 " },
                            { "libtype", "spells" },
                            { "ptype", "paid" }
                        } },
                    { "spellcalltoarms", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "战斗的召唤" },
                            { "desc", "暂时增加战场上每一座塔的伤害。 " },
                            { "libtype", "spells" },
                            { "ptype", "paid" }
                        } },
                    { "spellmagicalbarrier", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "魔法屏障 " },
                            { "desc", "暂时在你的炮塔周围创建一个障碍 使得它们更强大。 " },
                            { "libtype", "spells" },
                            { "ptype", "paid" }
                        } },
                    { "paling", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "围墙" },
                            { "desc", "在一座炮塔四周建立围墙， 加固它的防御 " },
                            { "libtype", "gains" },
                            { "ptype", "free" }
                        } },
                    { "woodsoldier", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "木头士兵" },
                            { "desc", "木头士兵是侏儒国王军队的基础单位。 建造炮塔带走他们。 " },
                            { "libtype", "enemies" },
                            { "ptype", "free" }
                        } },
                    { "woodcapral", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "木头下士" },
                            { "desc", "这一勇敢和顽强的木头士兵， 即使他们失去肢体也会继续前进。 " },
                            { "libtype", "enemies" },
                            { "ptype", "free" }
                        } },
                    { "wooddrummer", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "木头鼓手" },
                            { "desc", "鼓手鼓舞战场上的敌人。 " },
                            { "libtype", "enemies" },
                            { "ptype", "free" }
                        } },
                    { "woodgeneral", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "木头将军" },
                            { "desc", "这一强大和危险的敌人即使失去他的头颅也会继续战斗！ " },
                            { "libtype", "enemies" },
                            { "ptype", "free" }
                        } },
                    { "sabertoothedtiger", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "剑齿虎 " },
                            { "desc", "这种危险的掠食者， 可以跳过每个障碍除了高墙。 " },
                            { "libtype", "enemies" },
                            { "ptype", "free" }
                        } },
                    { "froggnome", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "青蛙骑士 " },
                            { "desc", "这些战士知道如何骑乘巨蛙。  他可以跳过每一个障碍， 除了高墙。 " },
                            { "libtype", "enemies" },
                            { "ptype", "free" }
                        } },
                    { "ozmonkey", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "飞天猴子" },
                            { "desc", "阴险的飞天猴子偷袭了你的建筑！ 弩是他存在的祸根。 " },
                            { "libtype", "enemies" },
                            { "ptype", "free" }
                        } },
                    { "dwarf", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "侏儒" },
                            { "desc", "这个敌人挖掘隧道来到后方攻击。 使用翡翠前哨来对付他。 " },
                            { "libtype", "enemies" },
                            { "ptype", "free" }
                        } },
                    { "dreven", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "树人士兵" },
                            { "desc", "树人士兵会召唤野生蘑菇来帮忙。 当他受伤了， 他会捣毁他所在路径的每一个障碍。 使用 魔法来击败他。 " },
                            { "libtype", "enemies" },
                            { "ptype", "free" }
                        } },
                    { "mushroom", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "野生蘑菇" },
                            { "desc", "树人士兵会召唤野生蘑菇来帮忙。 用魔法与大范围的爆炸来击败它们。 " },
                            { "libtype", "enemies" },
                            { "ptype", "free" }
                        } },
                    { "jackpumpkinhead", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "南瓜头目杰克" },
                            { "desc", "杰克是一个普通的稻草人， 但后来黑魔法把他变成了侏儒国王最强大的战士。 杰克向炮塔扔爆炸南瓜。 " },
                            { "libtype", "enemies" },
                            { "ptype", "free" }
                        } },
                    { "kinggnome", new Boo.Lang.Hash
                        {
                            { "manacost", "0" },
                            { "name", "侏儒国王" },
                            { "desc", "地下世界的领主， 背负着一个可以钻透任何东西的机器人。 他是奥兹最危险的敌人！ " },
                            { "libtype", "enemies" },
                            { "ptype", "free" }
                        } }
                });
    public static System.Collections.Hashtable _fullCardsPackMapForShop = (new Hashtable());
    /// <summary>
    /// Shop catalogue of the 28 non-enemy cards found in _fullCardsMapForLibrary. Every "avaible"
    /// field is "1", and type repeats the library's libtype for the same card. The pricecollect and
    /// pricereal fields hold identifier strings, not numeric prices.
    /// </summary>
    public static System.Collections.Hashtable _fullCardsMap = (new System.Collections.Hashtable
                {
                    { "spike", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "buscollprice" },
                            { "pricereal", "busrealprice" },
                            { "cardlabel", "spike" },
                            { "descr", "Spears" },
                            { "type", "traps" }
                        } },
                    { "managenerator", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "manasourcecollprice" },
                            { "pricereal", "manasourcerealprice" },
                            { "cardlabel", "managenerator" },
                            { "descr", "法力喷泉" },
                            { "type", "towers" }
                        } },
                    { "spellarmageddon", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "armageddoncollprice" },
                            { "pricereal", "armageddonrealprice" },
                            { "cardlabel", "spellarmageddon" },
                            { "descr", "Armageddon" },
                            { "type", "spells" }
                        } },
                    { "catapult", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "catapultwinkiescollprice" },
                            { "pricereal", "catapultwinkiesrealprice" },
                            { "cardlabel", "catapult" },
                            { "descr", "投石车" },
                            { "type", "towers" }
                        } },
                    { "spellpoisonouscloud", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "poisoncloudcollprice" },
                            { "pricereal", "poisoncloudrealprice" },
                            { "cardlabel", "spellpoisonouscloud" },
                            { "descr", "毒云 " },
                            { "type", "spells" }
                        } },
                    { "spellfireball", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "fireballcollprice" },
                            { "pricereal", "fireballrealprice" },
                            { "cardlabel", "spellfireball" },
                            { "descr", "火球 " },
                            { "type", "spells" }
                        } },
                    { "spellmagicalbarrier", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "magicalbarriercollprice" },
                            { "pricereal", "magicalbarrierrealprice" },
                            { "cardlabel", "spellmagicalbarrier" },
                            { "descr", "魔法屏障 " },
                            { "type", "spells" }
                        } },
                    { "spellcalltoarms", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "calltoarmscollprice" },
                            { "pricereal", "calltoarmsrealprice" },
                            { "cardlabel", "spellcalltoarms" },
                            { "descr", "战斗的召唤 " },
                            { "type", "spells" }
                        } },
                    { "spellflashing", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "lightningcollprice" },
                            { "pricereal", "lightningrealprice" },
                            { "cardlabel", "spellflashing" },
                            { "descr", "闪电 " },
                            { "type", "spells" }
                        } },
                    { "mine", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "minecollprice" },
                            { "pricereal", "minerealprice" },
                            { "cardlabel", "mine" },
                            { "descr", "地雷" },
                            { "type", "traps" }
                        } },
                    { "scaredowl", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "trapoffearcollprice" },
                            { "pricereal", "trapoffearrealprice" },
                            { "cardlabel", "scaredowl" },
                            { "descr", "恐惧陷阱 " },
                            { "type", "traps" }
                        } },
                    { "multiarrow", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "lotofarrowscollprice" },
                            { "pricereal", "lotofarrowsrealprice" },
                            { "cardlabel", "multiarrow" },
                            { "descr", "多重连弩 " },
                            { "type", "towers" }
                        } },
                    { "spellfreezing", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "frostcollprice" },
                            { "pricereal", "frostrealprice" },
                            { "cardlabel", "spellfreezing" },
                            { "descr", "暴风雪 " },
                            { "type", "spells" }
                        } },
                    { "paling", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "palisadecollprice" },
                            { "pricereal", "palisaderealprice" },
                            { "cardlabel", "paling" },
                            { "descr", "围墙" },
                            { "type", "gains" }
                        } },
                    { "kustarium", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "bushcollprice" },
                            { "pricereal", "bushrealprice" },
                            { "cardlabel", "kustarium" },
                            { "descr", "掠食者 " },
                            { "type", "traps" }
                        } },
                    { "spellmadness", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "follycollprice" },
                            { "pricereal", "follyrealprice" },
                            { "cardlabel", "spellmadness" },
                            { "descr", "疯狂 " },
                            { "type", "spells" }
                        } },
                    { "startower", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "startowercollprice" },
                            { "pricereal", "startowerrealprice" },
                            { "cardlabel", "startower" },
                            { "descr", "星星炮塔" },
                            { "type", "towers" }
                        } },
                    { "spellfirewall", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "firewallcollprice" },
                            { "pricereal", "firewallrealprice" },
                            { "cardlabel", "spellfirewall" },
                            { "descr", "火墙 " },
                            { "type", "spells" }
                        } },
                    { "poppylawn", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "poppylawncollprice" },
                            { "pricereal", "poppylawnrealprice" },
                            { "cardlabel", "poppylawn" },
                            { "descr", "罂粟地" },
                            { "type", "traps" }
                        } },
                    { "simplewall", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "wallcollprice" },
                            { "pricereal", "wallrealprice" },
                            { "cardlabel", "simplewall" },
                            { "descr", "墙 " },
                            { "type", "traps" }
                        } },
                    { "superwall", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "covercollprice" },
                            { "pricereal", "coverrealprice" },
                            { "cardlabel", "superwall" },
                            { "descr", "高墙 " },
                            { "type", "traps" }
                        } },
                    { "towermunchkins", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "towermunchkinscollprice" },
                            { "pricereal", "towermunchkinsrealprice" },
                            { "cardlabel", "towermunchkins" },
                            { "descr", "菜鸟炮塔" },
                            { "type", "towers" }
                        } },
                    { "lodgemunchkins", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "lodgemunchkinscollprice" },
                            { "pricereal", "lodgemunchkinsrealprice" },
                            { "cardlabel", "lodgemunchkins" },
                            { "descr", "菜鸟炮塔" },
                            { "type", "towers" }
                        } },
                    { "flamethrower", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "flamethrowerwinkiescollprice" },
                            { "pricereal", "flamethrowerwinkiesrealprice" },
                            { "cardlabel", "flamethrower" },
                            { "descr", "火焰喷射塔" },
                            { "type", "towers" }
                        } },
                    { "bomb", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "bombcollprice" },
                            { "pricereal", "bombrealprice" },
                            { "cardlabel", "bomb" },
                            { "descr", "炸弹 " },
                            { "type", "traps" }
                        } },
                    { "forpost", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "emeraldoutpostcollprice" },
                            { "pricereal", "emeraldoutpostrealprice" },
                            { "cardlabel", "forpost" },
                            { "descr", "Emerald Outpost" },
                            { "type", "towers" }
                        } },
                    { "icetowermunchkins", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "frozentowercollprice" },
                            { "pricereal", "frozentowerrealprice" },
                            { "cardlabel", "icetowermunchkins" },
                            { "descr", "寒冰炮塔" },
                            { "type", "towers" }
                        } },
                    { "balista", new Boo.Lang.Hash
                        {
                            { "avaible", "1" },
                            { "pricecollect", "bowwinkiescollprice" },
                            { "pricereal", "bowwinkiesrealprice" },
                            { "cardlabel", "balista" },
                            { "descr", "弩箭" },
                            { "type", "towers" }
                        } }
                });
    public static int _systemSLOTS = (10);
    /// <summary>
    /// The value 5 matches the five buckets of _mobs and the rows 0..4 that getRowByVector3 returns
    /// across the board.
    /// </summary>
    public static int mapRows = (5);
    public static System.Collections.Hashtable _gameLevels = (new Hashtable());
    public static System.Collections.Hashtable _battleRightDeck = (new Hashtable());
    public static int _userLevel;
    public static int _userCurrentLevel;
    public static WWW downloadBattleField;
    public static bool isDownloadBattleField;
    /// <summary>
    /// -1 lies outside the row range 0..4, so it never equals a real row.
    /// </summary>
    public static int battleLastRandomRow = (-1);
    public static UnityScript.Lang.Array _commonSpellMagicbarrierEffs = (new UnityScript.Lang.Array());
    public static UnityScript.Lang.Array _commonSpellCalltoarmsEffs = (new UnityScript.Lang.Array());
    public static bool _isSpellMagicbarrier;
    public static bool _isSpellCalltoarms;
    /// <summary>
    /// These percentages apply through absorbDamageForSpellMagicBarrier and
    /// increaseDamageForSpellCallToArms, and only while the matching _isSpell flag is true. Both
    /// start at 0, which leaves damage unchanged until they are set.
    /// </summary>
    public static float _absorbDamagePercent_spellmagicbarrier;
    public static float _increaseDamagePercent_spellcalltoarms;
    public static System.Collections.Hashtable _fireball_craters = (new Boo.Lang.Hash());
    /// <summary>
    /// Evaluates to 5f.
    /// </summary>
    public static float _icetower_durationslowage = (Convert.ToSingle(4 + 1));
    /// <summary>
    /// Evaluates to 30f.
    /// </summary>
    public static float _icetower_percentslowage = (Convert.ToSingle(15 * 2));
    /// <summary>
    /// Evaluates to 20f, the percentage addDamageBonusFromDrummer adds while _drummersLive is
    /// non-empty.
    /// </summary>
    public static float _drummerDamagePercentBonus = (Convert.ToSingle(10 * 2));
    /// <summary>
    /// addDamageBonusFromDrummer reads only the length of this array. One live drummer or ten give
    /// the same bonus.
    /// </summary>
    public static UnityScript.Lang.Array _drummersLive = (new UnityScript.Lang.Array());
    public static bool _isSpellFiredWithOffsetByRow;
    public static bool _isSpellFiredWithOffsetByCell;
    public static bool _isBattleMessageFadeOut;
    public static bool _isBattleMessageFadeIn;
    public static float _battleMessageFade = (1);
    public static System.Collections.Hashtable _managenerator_manaproduct = (new Boo.Lang.Hash());
    public static System.Collections.Hashtable _battleEmeraldBotleHoverToons = (new Boo.Lang.Hash());
    public static System.Collections.Hashtable _battleCatapultHoverToons = (new Boo.Lang.Hash());
    public static System.Collections.Hashtable _battleEmeraldBotles = (new Boo.Lang.Hash());
    public static bool _isCurrentSelectedCardCatapult;
    public static GameObject _currentSelectedCardCatapultGO;
    public static float _currentSelectedCardCatapultTime;
    public static float _currentSelectedCardCatapultOneTime;
    public static GameObject _currentSelectedCardCatapultCursorGO;
    public static bool _isCurrentSelectedCard;
    public static System.Collections.Hashtable _currentSelectedCardHashtable = (new Boo.Lang.Hash());
    public static GameObject _currentSelectedCardCursorGO;
    public static GameObject _currentSelectedCardCursorTransparentGO;
    public static float _currentSelectedCardTime;
    public static bool _isMessageFinalWaveHasShowed;
    public static string _textureMsgTypeCurrent = ("readystart");
    public static string _messageFaceBeforePause = ("None");
    public static int _fadeDownCounterForLooseBattleGame;
    public static bool _isFadeDownCounterForLooseBattleGame;
    public static bool _isGameWasJustLoose;
    public static float _fadeDownCounterForLooseBattleGameTime;
    public static float _allWavesHasGoneTimer;
    public static bool _allWavesHasGone;
    public static System.Collections.Hashtable _battleEmeralds = (new Boo.Lang.Hash());
    public static System.Collections.Hashtable _towers = (new Boo.Lang.Hash());
    public static System.Collections.Hashtable _traps = (new Boo.Lang.Hash());
    /// <summary>
    /// Five empty tables keyed "0" to "4", the same range as the row numbers allowed by mapRows.
    /// </summary>
    public static System.Collections.Hashtable _mobs = (new System.Collections.Hashtable
                {
                    { "0", new System.Collections.Hashtable() },
                    { "1", new System.Collections.Hashtable() },
                    { "2", new System.Collections.Hashtable() },
                    { "3", new System.Collections.Hashtable() },
                    { "4", new System.Collections.Hashtable() }
                });
    /// <summary>
    /// Evaluates to 25, the same starting value as _system_manacount_from_config.
    /// </summary>
    public static int _system_manacount = (Convert.ToInt32(20 + 5));
    public static int _system_manacount_from_config = (Convert.ToInt32(20 + 5));
    public static int _currentOutGoingNpcsFromWaves;
    public static int _currentOutGoingNpcsFromWavesScreen;
    public static float _currentOutGoingNpcsFromWavesScreenTime;
    /// <summary>
    /// Evaluates to 10.
    /// </summary>
    public static int _maxNpcsInWaves = (Convert.ToInt32(5 + 5));
    /// <summary>
    /// Evaluates to 1.
    /// </summary>
    public static int _levelRatingStars_num = (Convert.ToInt32(0 + 1));
    public static UnityScript.Lang.Array _battleWaves = new UnityScript.Lang.Array();
    public static UnityScript.Lang.Array _battleDeckWithAllCards = new UnityScript.Lang.Array();
    public static UnityScript.Lang.Array _battleDeck = new UnityScript.Lang.Array();
    public static System.Collections.Hashtable _battleDeckHash = (new Hashtable());
    public static float _battleDeckCooldownTime;
    public static bool _isPausedByInterface;
    public static bool _isBattleGoingRightNow;
    public static bool _isGameFocused = (true);
    public static bool _isGamePaused;
    public static float _gameFocusLooseTime;
    public static bool _canWeCameraControll;
    public static Vector3 realmPos = default(Vector3);
    /// <summary>
    /// Cache of GUIStyle objects keyed by image name only, filled by generate_CommonStyles.
    /// </summary>
    public static System.Collections.Hashtable _commonStyles_store = (new Hashtable());
    public static int _progressComplicatedLoader;
    public static string _labelComplicatedLoader = (string.Empty);
    public static System.Collections.Hashtable _globalDestroyer = (new Hashtable());
    /// <summary>
    /// Maps a group name such as "globalsound_s" or "globalsound_m" to a Hashtable whose values the
    /// audio helpers read as GameObjects. Any value that is not a live GameObject is skipped.
    /// </summary>
    public static System.Collections.Hashtable _globalDestroyer_groups = (new Hashtable());
    public static AssetBundle gbattlescene;
    public static AssetBundle gmainscene;
    /// <summary>
    /// Bundle from which every sound prefab, clip and style texture in this class is loaded by
    /// name.
    /// </summary>
    public static AssetBundle gass;
    public static GameObject _walkerCamera;
    public static bool isGameLoaded;
    /// <summary>
    /// Carries the c_DestroyController component that runs the fade coroutines, and receives the
    /// group-registration messages sent by the play helpers.
    /// </summary>
    public static GameObject globalBus;
    public static Vector2 gmPos;
    public static Vector2 gmrPos;
    public static Vector2 ngmPos;
    public static bool lockInterface;
    public static Color guiCommonDisableFaceColor;
    public static Color guiWindowDisableFaceColor;
    public static Color guiMessageDisableFaceColor;
    public static bool lockCommonInterface;
    public static bool lockWindowInterface;
    public static bool lockMessageInterface;
    public static bool isGUICommonDisableFace;
    public static bool isGUIWindowDisableFace;
    public static bool isGUIMessageDisableFace;
    public static System.Collections.Hashtable _security_hash = (new System.Collections.Hashtable());
    public static string _libraryTabsCurrent = ("towers");
    public static UnityScript.Lang.Array _libraryTabs = (new UnityScript.Lang.Array(
                new object[]
                    {
"towers", "enemies", "spells", "traps", "gains"
}));
    /// <summary>
    /// Display labels for the same five tab keys as _libraryTabs.
    /// </summary>
    public static System.Collections.Hashtable _libraryTabsNames = (new System.Collections.Hashtable
                {
                    { "towers", "炮塔" },
                    { "enemies", "敌人" },
                    { "spells", "魔法" },
                    { "traps", "陷阱" },
                    { "gains", "升级" }
                });
    
    /// <summary>
    /// Checks for a name clash during a rename. It walks _profiles by position and skips the entry
    /// whose index equals _selectedProfileNum, so the profile being renamed may keep its own name.
    /// With profiles A at 0 and B at 1 and "0" selected, renaming to "A" returns false and renaming
    /// to "B" returns true.
    /// </summary>
    public static bool _isProfileExistsWithTheSameName_for_rename(string pname)
    {
        int i = 0;
        foreach (System.Collections.Hashtable h in _profiles)
        {
            // Parsed on each pass, so an empty or non-numeric _selectedProfileNum throws
            // FormatException as soon as _profiles has an element.
            if (int.Parse(_selectedProfileNum) == i)
            {
                // The counter must advance before continue, or every later index would be off by
                // one and the wrong profile would be skipped.
                i++;
                continue;
            }
            if (RuntimeServices.EqualityOperator(h[("name")], pname))
            {
                return (true);
            }
            i++;
        }
        return (false);
    }
    
    /// <summary>
    /// Same name comparison over every profile with nothing excluded. An empty _profiles returns
    /// false.
    /// </summary>
    public static bool _isProfileExistsWithTheSameName(string pname)
    {
        foreach (System.Collections.Hashtable h in _profiles)
        {
            if (RuntimeServices.EqualityOperator(h[("name")], pname))
            {
                return (true);
            }
        }
        return (false);
    }
    
    /// <summary>
    /// Writes four pipe-separated fields: fullscreen flag, music volume, sound volume and cursor
    /// flag. Fullscreen on, 80, 60 and cursor off give "1|80|60|0". The volumes come from the
    /// arguments, while the two flags come from the current fields.
    /// </summary>
    public static void _saveGlobalOptions(int musicvolume, int soundvolume)
    {
        Persist.writeStringToFilePersistJust((!_options_is_fullscreen ? "0" : "1") + "|" + musicvolume.ToString() + "|" + soundvolume.ToString() + "|" + (!_options_is_gamecursor ? "0" : "1"), "config.ut");
    }
    
    /// <summary>
    /// Mutes every object in the sound group and the global map ambient source. _globalmapambient
    /// must not be null here.
    /// </summary>
    public static void _game_OffSound()
    {
        _p_muteGameSound("globalsound_s", true);
        _globalmapambient.mute = true;
    }
    
    /// <summary>
    /// Reverse of _game_OffSound; it unmutes the same group and the ambient source.
    /// </summary>
    public static void _game_OnSound()
    {
        _p_muteGameSound("globalsound_s", false);
        _globalmapambient.mute = false;
    }
    
    /// <summary>
    /// Music changes touch only the music group. The ambient source is left as it is.
    /// </summary>
    public static void _game_OffMusic()
    {
        _p_muteGameSound("globalsound_m", true);
    }
    
    public static void _game_OnMusic()
    {
        _p_muteGameSound("globalsound_m", false);
    }
    
    /// <summary>
    /// Pushes the stored 0–100 sound setting to the sound group and the ambient source, so 40
    /// becomes 0.4. The * 1f does not change the value.
    /// </summary>
    public static void _game_VolumeSound()
    {
        _p_volumeGameSound("globalsound_s", (_options_sound_volume / 100f) * 1f);
    }
    
    public static void _game_VolumeMusic()
    {
        _p_volumeGameSound("globalsound_m", (_options_music_volume / 100f) * 1f);
    }
    
    /// <summary>
    /// Temporarily lowers both volumes to a third, saving the originals first. Calls must alternate
    /// with the _OFF method: a second call before restoring would save the already reduced values,
    /// and restoring would then keep them. _playUI plays "sound_ui_bigwave" at the saved level, so
    /// that sound stays at full volume.
    /// </summary>
    public static void _game_makeAllSoundAndMusicSomeQuietForBigWaveSoundAndReturnItAgain()
    {
        _options_music_volume_orig = _options_music_volume;
        _options_sound_volume_orig = _options_sound_volume;
        _options_music_volume = (int)Mathf.Floor(_options_music_volume / 3f); // 25/3 = 8.333~~ передаем 8 
        // Floor keeps the value whole, so a sound volume of 60 becomes 20.
        _options_sound_volume = (int)Mathf.Floor(_options_sound_volume / 3f);
        // Applying the values here changes the sources already playing. Sounds created afterwards
        // read the reduced _options_sound_volume.
        _p_volumeGameSound("globalsound_s", (_options_sound_volume / 100f) * 1f);
        _p_volumeGameSound("globalsound_m", (_options_music_volume / 100f) * 1f);
    }
    
    /// <summary>
    /// Restores the values saved by the quieting method and reapplies them to both groups.
    /// </summary>
    public static void _game_makeAllSoundAndMusicSomeQuietForBigWaveSoundAndReturnItAgain_OFF()
    {
        _options_music_volume = _options_music_volume_orig;
        _options_sound_volume = _options_sound_volume_orig;
        _p_volumeGameSound("globalsound_s", (_options_sound_volume / 100f) * 1f);
        _p_volumeGameSound("globalsound_m", (_options_music_volume / 100f) * 1f);
    }
    
    /// <summary>
    /// For the sound group, the ambient source is set alongside the group members.
    /// </summary>
    public static void _p_muteGameSound(string wgroup, bool isMute)
    {
        if (RuntimeServices.EqualityOperator(wgroup, "globalsound_s"))
        {
            _globalmapambient.mute = isMute;
        }
        // An unknown group name does nothing. Entries whose value is not a GameObject, or whose
        // GameObject has been destroyed, fail the as cast or Unity's null comparison and are
        // skipped. A live object without an AudioSource would throw.
        if (_globalDestroyer_groups.ContainsKey(wgroup))
        {
            foreach (System.Collections.DictionaryEntry h in _globalDestroyer_groups[wgroup] as System.Collections.IEnumerable)
            {
                object obj = h.Value;
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    ((AudioSource)go.GetComponent(typeof(AudioSource))).mute = isMute;
                }
            }
        }
    }
    
    /// <summary>
    /// Returns true as soon as any live object in the music group reports isPlaying. It returns
    /// false when the group is missing, empty or silent.
    /// </summary>
    public static bool _p_CheckIfMusicPlaying()
    {
        if (_globalDestroyer_groups.ContainsKey("globalsound_m"))
        {
            foreach (System.Collections.DictionaryEntry h in _globalDestroyer_groups["globalsound_m"] as System.Collections.IEnumerable)
            {
                object obj = h.Value;
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    if (((AudioSource)go.GetComponent(typeof(AudioSource))).isPlaying)
                    {
                        return (true);
                    }
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Sets an absolute 0..1 volume on every live member of the group. For the sound group it also
    /// sets the ambient source.
    /// </summary>
    public static void _p_volumeGameSound(string wgroup, float vol)
    {
        if (RuntimeServices.EqualityOperator(wgroup, "globalsound_s"))
        {
            _globalmapambient.volume = vol;
        }
        if (_globalDestroyer_groups.ContainsKey(wgroup))
        {
            foreach (System.Collections.DictionaryEntry h in _globalDestroyer_groups[wgroup] as System.Collections.IEnumerable)
            {
                object obj = h.Value;
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    ((AudioSource)go.GetComponent(typeof(AudioSource))).volume = vol;
                }
            }
        }
    }
    
    /// <summary>
    /// Fades out and destroys every current music object over 3.5 seconds. Coroutines need a
    /// MonoBehaviour, so they run on the c_DestroyController attached to globalBus. _playMusic
    /// calls this before starting its new track, which gives a cross-fade: old tracks fade out over
    /// 3.5 s while the new one fades in over 4 s.
    /// </summary>
    public static void _p_musicTakeSingle()
    {
        if (_globalDestroyer_groups.ContainsKey("globalsound_m"))
        {
            foreach (System.Collections.DictionaryEntry h in _globalDestroyer_groups["globalsound_m"] as System.Collections.IEnumerable)
            {
                object obj = h.Value;
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    ((c_DestroyController)globalBus.GetComponent(typeof(c_DestroyController))).StartCoroutine(_p_FadeAudio_destroy(3.5f, "FadeOut", go));
                }
            }
        }
    }
    
    /// <summary>
    /// Any fadeType other than "FadeIn" fades out, and both ends of the ramp use the music setting
    /// whatever the object plays. i grows by deltaTime / timer each frame, so with timer 3.5 it
    /// gains about 0.286 per second. The loop ends once i passes 1, and Mathf.Lerp clamps the
    /// overshoot. The object is then destroyed immediately.
    /// </summary>
    public static IEnumerator _p_FadeAudio_destroy(float timer, string fadeType, GameObject someobj){
		if(someobj != null){
			float startt = (fadeType == "FadeIn") ? 0 : _options_music_volume/100f * 1f;
		    float end = (fadeType == "FadeIn") ? _options_music_volume/ 100f * 1f : 0;
		    float i = 0.0f;
		    float step = 1.0f/timer;
			while (i <= 1.0f){
				i += step* Time.deltaTime;
                // The object can vanish between frames. This check then skips the volume write,
                // but the loop still runs to its end.
                if (someobj != null)
                {
                    ((AudioSource)someobj.GetComponent(typeof(AudioSource))).volume = Mathf.Lerp(startt, end, i);
                }
				yield return null;
			}
            UnityEngine.Object.DestroyImmediate(someobj);
		}
	}
    
    /// <summary>
    /// Same volume ramp as _p_FadeAudio_destroy, but the object is kept afterwards. _playMusic uses
    /// it with "FadeIn" over 4 seconds, ending at the music setting.
    /// </summary>
    public static IEnumerator _p_FadeAudio(float timer, string fadeType, GameObject someobj)
    {
        if (someobj != null)
        {
            float startt = (fadeType == "FadeIn") ? 0 : _options_music_volume / 100f * 1f;
            float end = (fadeType == "FadeIn") ? _options_music_volume / 100f * 1f : 0;
            float i = 0.0f;
            float step = 1.0f / timer;
            while (i <= 1.0f)
            {
                i += step * Time.deltaTime;
                if (someobj != null)
                {
                    ((AudioSource)someobj.GetComponent(typeof(AudioSource))).volume = Mathf.Lerp(startt, end, i);
                }
                yield return null;
            }
        }
    }
    
    /// <summary>
    /// Plays a one-off interface sound attached to _walkerCamera. Nothing happens when the camera
    /// is missing or the clip name is empty.
    /// </summary>
    public static void _playUI(string whatsound)
    {
        if (_walkerCamera == null)
        {
            return;
        }
        if (RuntimeServices.EqualityOperator(whatsound, string.Empty))
        {
            return;
        }
        // Parenting the prefab to the camera with zero local position keeps the sound on the
        // camera as it moves.
        GameObject newObj = (GameObject)UnityEngine.Object.Instantiate(gass.Load("sound_2d"), _walkerCamera.transform.position, Quaternion.identity);
        newObj.transform.parent = _walkerCamera.transform;
        newObj.transform.localPosition = Vector3.zero;
        ((AudioSource)newObj.GetComponent(typeof(AudioSource))).clip = (AudioClip)gass.Load(whatsound);
        // _isSoundOn sets only the starting state. Later mute changes reach this object through
        // its group.
        if (RuntimeServices.EqualityOperator(_isSoundOn, false))
        {
            ((AudioSource)newObj.GetComponent(typeof(AudioSource))).mute = true;
        }
        ((AudioSource)newObj.GetComponent(typeof(AudioSource))).volume = (float)(RuntimeServices.EqualityOperator(whatsound, "sound_ui_bigwave")? _options_sound_volume_orig / 100f * 1f : _options_sound_volume / 100f * 1f);
        ((AudioSource)newObj.GetComponent(typeof(AudioSource))).Stop();
        ((AudioSource)newObj.GetComponent(typeof(AudioSource))).Play();
        // Sent under "globalsound_s", the group name that the sound mute and volume helpers look
        // up.
        globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
                            {
        "globalsound_s", 
        newObj
    }));
    }
    
    /// <summary>
    /// Works like _playUI but attaches the sound to the given object, so it follows that object. A
    /// null object or an empty name returns early, and the big-wave volume exception is not
    /// applied.
    /// </summary>
    public static void _playSound(GameObject obj, string whatsound)
    {
        if (obj == null)
        {
            return;
        }
        if (RuntimeServices.EqualityOperator(whatsound, string.Empty))
        {
            return;
        }
        GameObject newObj = (GameObject)UnityEngine.Object.Instantiate(gass.Load("sound_2d"), obj.transform.position, Quaternion.identity);
        newObj.transform.parent = obj.transform;
        newObj.transform.localPosition = Vector3.zero;
        ((AudioSource)newObj.GetComponent(typeof(AudioSource))).clip = (AudioClip)gass.Load(whatsound);
        if (RuntimeServices.EqualityOperator(_isSoundOn, false))
        {
            ((AudioSource)newObj.GetComponent(typeof(AudioSource))).mute = true;
        }
        ((AudioSource)newObj.GetComponent(typeof(AudioSource))).volume = _options_sound_volume / 100f * 1f;
        ((AudioSource)newObj.GetComponent(typeof(AudioSource))).Stop();
        ((AudioSource)newObj.GetComponent(typeof(AudioSource))).Play();
        globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
                            {
        "globalsound_s", 
        newObj
    }));
    }
    
    /// <summary>
    /// Starts a music track on the camera. Existing music is first handed to the fade-out, then the
    /// new object starts muted if _isMusicOn is false and fades in from 0 over 4 seconds.
    /// </summary>
    public static void _playMusic(string whatsound)
    {
        if (_walkerCamera == null)
        {
            return;
        }
        if (RuntimeServices.EqualityOperator(whatsound, string.Empty))
        {
            return;
        }
        // Runs before the new object is sent for registration under "globalsound_m", so the
        // fade-out loop sees only the older tracks.
        _p_musicTakeSingle();
        GameObject newObj = (GameObject)UnityEngine.Object.Instantiate(gass.Load("sound_2d"), _walkerCamera.transform.position, Quaternion.identity);
        newObj.transform.parent = _walkerCamera.transform;
        newObj.transform.localPosition = Vector3.zero;
        ((AudioSource)newObj.GetComponent(typeof(AudioSource))).clip = (AudioClip)gass.Load(whatsound);
        if (RuntimeServices.EqualityOperator(_isMusicOn, false))
        {
            ((AudioSource)newObj.GetComponent(typeof(AudioSource))).mute = true;
        }
        ((AudioSource)newObj.GetComponent(typeof(AudioSource))).Stop();
        ((AudioSource)newObj.GetComponent(typeof(AudioSource))).Play();
        ((c_DestroyController)globalBus.GetComponent(typeof(c_DestroyController))).StartCoroutine(_p_FadeAudio(4, "FadeIn", newObj));
        globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new UnityScript.Lang.Array(new object[]
                            {
        "globalsound_m", 
        newObj
    }));
    }
    
    /// <summary>
    /// Tests a two-level path such as "towers|balista" with separator "|". It is true only when the
    /// outer table has the first key and that key's value, taken as a Hashtable, has the second.
    /// Only the first character of separator is used, and parts after the second are ignored. If
    /// the first key holds something that is not a Hashtable, the as cast gives null and the lookup
    /// throws.
    /// </summary>
    public static bool _containskeys(System.Collections.Hashtable hash, string keys, string separator)
    {
        UnityScript.Lang.Array splittedkeys = (UnityScript.Lang.Array)keys.Split(new char[] {
                separator[0]});
        return ((hash.ContainsKey(splittedkeys[ 0])) && (( hash[ splittedkeys[ 0]] as System.Collections.Hashtable).ContainsKey( splittedkeys[ 1]) ? true : false));
    }
    
    /// <summary>
    /// Returns the value at a two-level path split the same way, without checks. A missing first
    /// key throws NullReferenceException, and a missing second key returns null. Call _containskeys
    /// first when either may be absent.
    /// </summary>
    public static object _getValueByKeys(System.Collections.Hashtable hash, string keys, string separator)
    {
        UnityScript.Lang.Array splittedkeys =  (UnityScript.Lang.Array)keys.Split(new char[] {
                        separator[0]});
        return (hash[ splittedkeys[ 0]] as System.Collections.Hashtable)[ splittedkeys[ 1]];
}
    
    /// <summary>
    /// Chooses the crit chance by remaining life: above half of npcLifeMax it uses chI, otherwise
    /// chH. Random.Range(0, 100) with ints yields 0..99, so a chance of 25 crits on 25 of the 100
    /// values. With max 100, a life of 60 exceeds 50 and selects chI, while a life of 50 selects
    /// chH. A chance of 0 never crits, and 100 or more always does.
    /// </summary>
    public static bool _calculateCritHit(float chH, float chI, int npcLife, int npcLifeMax)
    {
        return ((Convert.ToInt32(npcLife > npcLifeMax / 2f ? UnityEngine.Random.Range(0, 100) >= chI ? 0 : 1 : UnityEngine.Random.Range(0, 100) >= chH ? 0 : 1)) != 0 ? true : false);
    }
    
    /// <summary>
    /// Adds a percentage of the number to itself: 200 and 15 give 230. A negative percent
    /// subtracts.
    /// </summary>
    public static float addPercentOfNumber(float num, float percent)
    {
        return num + num * percent * 1f / 100f;
    }
    
    /// <summary>
    /// With at least one drummer alive, the bonus (20% by default) is added and the result
    /// truncated, so 37 becomes 44 (from 44.4).
    /// </summary>
    public static int addDamageBonusFromDrummer(int damage)
    {
        return _drummersLive.length <= 0 ? damage : (int)(damage + damage * _drummerDamagePercentBonus * 1f / 100f);
    }
    
    /// <summary>
    /// Removes the barrier percentage while the spell is active. The int cast truncates toward
    /// zero, so with 25% a damage of 10 becomes 7 (from 7.5).
    /// </summary>
    public static int absorbDamageForSpellMagicBarrier(int damage)
    {
        return !_isSpellMagicbarrier ? damage : (int)(damage - damage * _absorbDamagePercent_spellmagicbarrier * 1f / 100f);
    }
    
    /// <summary>
    /// Adds the call-to-arms percentage while the spell is active. With 50%, a damage of 7 becomes
    /// 10 (from 10.5).
    /// </summary>
    public static int increaseDamageForSpellCallToArms(int damage)
    {
        return !_isSpellCalltoarms ? damage : (int)(damage + damage * _increaseDamagePercent_spellcalltoarms * 1f / 100f);
    }
    
    public static GameObject testDrawTileUnderNpc(int rr, int cc)
    {
        return (new GameObject());
    }
    
    /// <summary>
    /// Maps world x to a column as floor(9 - (x - 7 + offset) / 4), with an offset of 2 when
    /// isOffset is set. Tiles are 4 units wide and columns count from high x. x = 41 gives
    /// floor(0.5) = 0, x = 37 gives 1 and x = 33 gives 2, matching getVector3OfTileByRowCol.
    /// </summary>
    public static int getCellByVector3(Vector3 pos, bool isOffset)
    {
        return Mathf.FloorToInt(9 - (pos.x - 7 + (!isOffset ? (Convert.ToInt32(0)) : (Convert.ToInt32(0 + 2)))) / 4);
    }
    
    /// <summary>
    /// Maps world z to a row as floor(5 - (z - 5 + offset) / 4). z = 23 gives row 0 and z = 7 gives
    /// row 4, the z values that getStartVector3OfRow uses for those rows.
    /// </summary>
    public static int getRowByVector3(Vector3 pos, bool isOffset)
    {
        return Mathf.FloorToInt(5 - (pos.z - 5 + (!isOffset ? (Convert.ToInt32(0)) : (Convert.ToInt32(0 + 2)))) / 4);
    }
    
    /// <summary>
    /// Entry point of row r is at x = 48, y = 0, z = 23 - 4r, so row 2 is (48, 0, 15).
    /// </summary>
    public static Vector3 getStartVector3OfRow(int r)
    {
        return new Vector3(Convert.ToSingle(11 + 15 + 17 + 5), Convert.ToSingle(0 + 0), Convert.ToSingle(23 - (r * 4)));
    }
    
    /// <summary>
    /// Centre of tile (r, c) is x = 41 - 4c, z = 23 - 4r, so tile (1, 2) is (33, 0, 19).
    /// </summary>
    public static Vector3 getVector3OfTileByRowCol(int r, int c, bool isOffsetR, bool isOffsetC)
    {
        return new Vector3((Convert.ToSingle(0 + 15 + 17 + 5 + 4)) - c * 4, Convert.ToSingle(0 + 0), Convert.ToSingle(23 - (r * 4)));
    }
    
    /// <summary>
    /// Returns false when the point lies in any of three right-edge screen areas, and true
    /// everywhere else. The areas are a 40×120 strip flush with the right edge starting at half the
    /// screen height, and two 146×73 boxes 5 px from the right edge at y 5 and y 83. Rect.Contains
    /// reads only x and y of the Vector3.
    /// </summary>
    public static bool notInterfaceOnGlobalMap(Vector3 mv)
    {
        return ((Convert.ToInt32(((((new Rect(Screen.width - 40, Screen.height / 2, 40, 120)).Contains(mv)) || ((new Rect(Screen.width - 151, 5, 146, 73)).Contains(mv))) || ((new Rect(Screen.width - 151, 83, 146, 73)).Contains(mv))) ? 0 : 1)) != 0 ? true : false);
    }
    
    public static bool notInterface(Vector3 mv)
    {
        return true;
    }
    
    /// <summary>
    /// Wraps Rect.Contains; the int round trip does not change the result.
    /// </summary>
    public static bool isPointInRect(Rect place, Vector2 mv)
    {
        return ((Convert.ToInt32(place.Contains(mv) ? 1 : 0)) != 0 ? true : false);
    }
    
    /// <summary>
    /// Draws a GUI.Box 20 px past every screen edge, so the box's border stays off screen. Like any
    /// GUI call, it only works inside OnGUI.
    /// </summary>
    public static void setBlackSquareOnScreen()
    {
        GUI.Box(new Rect(0 - 20, 0 - 20, Screen.width + 40, Screen.height + 40), string.Empty);
    }
    
    /// <summary>
    /// Outlines text by drawing the shadow style at the eight one-pixel offsets around the
    /// rectangle, then the front style on top at the original position. The shadow shows as a
    /// border around the front text.
    /// </summary>
    public static void GUILabelStroke(Rect rct, string stext, GUIStyle shadow, GUIStyle front)
    {
        GUI.Label(new Rect(rct.x, rct.y + 1, rct.width, rct.height), stext, shadow);
        GUI.Label(new Rect(rct.x + 1, rct.y, rct.width, rct.height), stext, shadow);
        GUI.Label(new Rect(rct.x, rct.y - 1, rct.width, rct.height), stext, shadow);
        GUI.Label(new Rect(rct.x - 1, rct.y, rct.width, rct.height), stext, shadow);
        GUI.Label(new Rect(rct.x + 1, rct.y + 1, rct.width, rct.height), stext, shadow);
        GUI.Label(new Rect(rct.x - 1, rct.y - 1, rct.width, rct.height), stext, shadow);
        GUI.Label(new Rect(rct.x - 1, rct.y + 1, rct.width, rct.height), stext, shadow);
        GUI.Label(new Rect(rct.x + 1, rct.y - 1, rct.width, rct.height), stext, shadow);
        GUI.Label(new Rect(rct.x, rct.y, rct.width, rct.height), stext, front);
    }
    
    /// <summary>
    /// On first use, builds a style with the texture named img as its background and a fixed size,
    /// then caches it by name only. A later call with the same image but other sizes returns the
    /// first style unchanged. The Coerce branch runs only if the stored object is not already a
    /// GUIStyle.
    /// </summary>
    public static GUIStyle generate_CommonStyles(string img, int sideW, int sideH)
    {
        if (!_commonStyles_store.ContainsKey(img))
        {
            GUIStyle stl = new GUIStyle();
            stl.stretchWidth = (false);
            stl.fixedWidth = (float)(sideW);
            stl.fixedHeight = (float)(sideH);
            stl.normal.background = (Texture2D)gass.Load(img);
            _commonStyles_store.Add(img, stl);
        }
        object obj = _commonStyles_store[(object)img];
        GUIStyle gui = obj as GUIStyle;
        if (!(obj is GUIStyle))
        {
            gui = (GUIStyle)RuntimeServices.Coerce(obj, typeof(GUIStyle));
        }
        return gui;
    }
    
    /// <summary>
    /// Square shortcut that shares the same cache, so one image requested at two sizes keeps the
    /// first size.
    /// </summary>
    public static GUIStyle getCommonIconStyle(string icon, int side)
    {
        return generate_CommonStyles(icon, side, side);
    }
    
    public static GUIStyle getCommonImgStyle(string img, int sideW, int sideH)
    {
        return generate_CommonStyles(img, sideW, sideH);
    }
    
    /// <summary>
    /// Depth-first search below root, excluding root itself. Each child is compared by name and
    /// then searched fully before its next sibling, so the first match in that order wins. Returns
    /// null when nothing matches.
    /// </summary>
    public static GameObject TraverseHierarchy(Transform root, string findObjName)
    {
        foreach (Transform subT in root)
        {
            if (RuntimeServices.EqualityOperator(findObjName, subT.name))
            {
                return (subT.gameObject);
            }
            GameObject retgo = TraverseHierarchy(subT, findObjName);
            if (retgo != null)
            {
                return (retgo);
            }
        }
        return (null);
    }
    
    /// <summary>
    /// Stops emission on every legacy ParticleEmitter below root, excluding root itself. Particles
    /// already emitted are left alone.
    /// </summary>
    public static void TurnOffEmittersHierarchy(Transform root)
    {
        foreach (Transform subT in root)
        {
            if (subT != null && subT.gameObject != null)
            {
                ParticleEmitter scr = (ParticleEmitter)subT.gameObject.GetComponent(typeof(ParticleEmitter));
                if (scr != null)
                {
                    scr.emit = (false);
                }
            TurnOffEmittersHierarchy(subT);
            }
        }
    }
    
    /// <summary>
    /// Schedules destruction after dtime seconds. A null object is ignored.
    /// </summary>
    public static void WaiterDestroyer(GameObject someObj, float dtime)
    {
        if (someObj != null)
        {
            UnityEngine.Object.Destroy(someObj, dtime);
        }
    }
    
    /// <summary>
    /// Slides the object 6 units down over dtime with a linear iTween move, then destroys it one
    /// second after the move ends. The position is read before the null check, so someObj must not
    /// be null.
    /// </summary>
    public static void AnimationDeathWaiterDestroyer(GameObject someObj, float dtime)
    {
        GameObject argument = someObj;
        Hashtable tweenParams = (new Boo.Lang.Hash
                {
                    { "x", someObj.transform.position.x },
                    { "y", someObj.transform.position.y - 6 },
                    { "z", someObj.transform.position.z },
                    { "time", dtime },
                    { "delay", 0 },
                    { "easetype", "linear" }
                });
        iTween.MoveTo(argument, tweenParams);
        if (someObj != null)
        {
            UnityEngine.Object.Destroy(someObj, dtime + 1);
        }
    }
    
    /// <summary>
    /// Formats seconds as zero-padded fields joined by sep. Days appear only when non-zero, and
    /// hours only when isJustMinutes is false; with isJustMinutes the dropped hours are not folded
    /// into minutes. 90061 with ":" gives "01:01:01:01". 3700 gives "01:01:40", or "01:40" with
    /// isJustMinutes.
    /// </summary>
    public static string seconds2DHMS(int nSeconds, string sep, bool isJustMinutes)
    {
        UnityScript.Lang.Array ar = new UnityScript.Lang.Array();
        // nSeconds / 86400 is integer division, so FloorToInt receives a value that is already
        // whole.
        int nDays = Mathf.FloorToInt(nSeconds / 86400);
        nSeconds %= 86400;
        int nHours = Mathf.FloorToInt(nSeconds / 3600);
        nSeconds %= 3600;
        int nMinutes = Mathf.FloorToInt(nSeconds / 60);
        nSeconds %= 60;
        if (!isJustMinutes)
        {
            if (nDays > 0)
            {
                // Values below 10 get a leading zero. Larger ones, such as 120 days, are written
                // as they are.
                ar.Push((object)(((Convert.ToInt32(nDays >= 10 ? 0 : 1)) != 0 ? "0" + nDays.ToString() : nDays.ToString())));
            }
            ar.Push((object)(((Convert.ToInt32(nHours >= 10 ? 0 : 1)) != 0 ? "0" + nHours.ToString() : nHours.ToString())));
        }
        ar.Push((object)(((Convert.ToInt32(nMinutes >= 10 ? 0 : 1)) != 0 ? "0" + nMinutes.ToString() : nMinutes.ToString())));
        ar.Push((object)(((Convert.ToInt32(nSeconds >= 10 ? 0 : 1)) != 0 ? "0" + nSeconds.ToString() : nSeconds.ToString())));
        return (((string)(ar.Join(sep))));
    }
    
    /// <summary>
    /// Counts entries by enumerating them, which gives the same number as the table's Count.
    /// </summary>
    public static int getHashLength(System.Collections.Hashtable hh)
    {
        int count = 0;
        foreach (object h in hh)
        {
            count++;
        }
        return (count);
    }
    
    /// <summary>
    /// Advances and draws one sprite-sheet frame per call. helper.x is the frame index and helper.y
    /// the time left on that frame. The caller must keep the returned Vector2 and pass it back next
    /// frame, because Vector2 is a value type and the argument is a copy. The sheet is read as cols
    /// columns of cells, each r.width by r.height.
    /// </summary>
    public static Vector2 GUIAniTexture(Rect r, Texture img, int frameCount, int cols, float rate, Vector2 helper, bool oneShot)
    {
        helper.y = helper.y - Time.deltaTime;
        // When the timer runs out, it restarts at rate and the frame advances. The index wraps to
        // 0 at frameCount unless oneShot is set, in which case it is not wrapped.
        if ((Convert.ToInt32(helper.y <= 0 ? 1 : 0)) != 0)
        {
            helper.y = rate;
            helper.x = helper.x + 1;
            if ((Convert.ToInt32(helper.x >= frameCount && !oneShot ? 1 : 0)) != 0)
            {
                helper.x = (Convert.ToInt32(0));
            }
        }
        // Frame 5 with cols 4 gives row 1, column 1.
        int row = Mathf.FloorToInt(helper.x) / cols;
        int column = Mathf.FloorToInt(helper.x) - (row * cols);
        GUI.BeginGroup(r);
        // Drawing the whole texture shifted by the cell's offset, inside a group clipped to r,
        // leaves only that cell visible.
        GUI.DrawTexture(new Rect(-column * r.width, -row * r.height, (float)(img.width), (float)(img.height)), img);
        GUI.EndGroup();
        return (helper);
    }
    
    /// <summary>
    /// Writes a flat JSON object with one property per entry. Keys are coerced to strings and each
    /// value is passed as a string; a value that is not a string arrives as null. Property order
    /// follows the Hashtable's enumeration, not insertion order.
    /// </summary>
    public static string sj(System.Collections.Hashtable ht)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        JsonWriter writer = new JsonWriter(sb);
        writer.WriteObjectStart();
        foreach (System.Collections.DictionaryEntry entry in ht)
        {
            writer.WritePropertyName(((string)(RuntimeServices.Coerce(entry.Key, typeof(string)))));
            writer.Write((string)(entry.Value as string));
        }
        writer.WriteObjectEnd();
        string retStr = sb.ToString();
        return (retStr);
    }
    
    /// <summary>
    /// Writes the same object wrapped in brackets, forming a one-element JSON array that sjread
    /// turns into a single record.
    /// </summary>
    public static string sjplus(System.Collections.Hashtable ht)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        JsonWriter writer = new JsonWriter(sb);
        writer.WriteObjectStart();
        foreach (System.Collections.DictionaryEntry entry in ht)
        {
            writer.WritePropertyName(((string)(RuntimeServices.Coerce(entry.Key, typeof(string)))));
            writer.Write((string)(entry.Value as string));
        }
        writer.WriteObjectEnd();
        string retStr = sb.ToString();
        return "[" + retStr + "]";
    }
    
    /// <summary>
    /// Rebuilds flat objects from JSON text into an array of Hashtables, one record per closing
    /// brace. After a property name it reads the next token and stores that token's value, so
    /// strings, numbers and booleans come through. Nested objects and arrays are not rebuilt: their
    /// value is stored as null, and a nested closing brace ends the record early. Empty input gives
    /// an empty array, and a repeated name within one object makes Hashtable.Add throw.
    /// </summary>
    public static UnityScript.Lang.Array sjread(string str)
    {
        UnityScript.Lang.Array _arr = new UnityScript.Lang.Array();
        string input = str;
        JsonReader reader = new JsonReader(input);
        Hashtable _ht = new Hashtable();
        while (reader.Read())
        {
            if (reader.Token == JsonToken.ObjectEnd)
            {
                // Copying into a fresh table before clearing keeps the pushed record independent
                // of the buffer reused for the next object.
                Hashtable ht1 = new Hashtable();
                foreach (System.Collections.DictionaryEntry hh in _ht)
                {
                    ht1[hh.Key] = hh.Value;
                }
                _arr.Push(ht1);
                _ht.Clear();
                _ht = new Hashtable();
                continue;
            }
            if (reader.Token == JsonToken.PropertyName)
            {
                object obj = reader.Value;
                string jsonname = obj as string;
                if (!(obj is string))
                {
                    jsonname = (string)(RuntimeServices.Coerce(obj, typeof(string)));
                }
                reader.Read();
                _ht.Add(jsonname, reader.Value);
                continue;
            }
        }
        return (_arr);
    }
    /// <summary>
    /// Shallow copy: keys and values are shared with the source, and only the table itself is new.
    /// </summary>
    public static Hashtable cloneHashtable(Hashtable wantclone)
    {
        Hashtable newHash = new Hashtable();
        foreach (System.Collections.DictionaryEntry ht in wantclone)
        {
            newHash.Add(ht.Key, ht.Value);
        }
        return (newHash);
    }
    /// <summary>
    /// Merges wantconcat into original, overwriting values for keys both tables share and adding
    /// the rest. wantconcat is left unchanged.
    /// </summary>
    public static void concatHashtable(Hashtable original, Hashtable wantconcat)
    {
        foreach (System.Collections.DictionaryEntry ht in wantconcat)
        {
            if ((original).ContainsKey(ht.Key))
            {
                original[ht.Key] = ht.Value;
                continue;
            }
            original.Add(ht.Key, ht.Value);
        }
    }
    
    /// <summary>
    /// Disables every Renderer on the object and its active children. This hides the object without
    /// deactivating it, so its scripts keep running.
    /// </summary>
    public static void setGameObjectInvisible(GameObject one)
    {
        UnityScript.Lang.Array compos = (UnityScript.Lang.Array)(one.GetComponentsInChildren(typeof(Renderer)));
        foreach (Renderer rend in compos)
        {
            rend.enabled = (false);
        }
    }
    
    /// <summary>
    /// Re-enables the same renderers. Any renderer that was already disabled before hiding is
    /// turned on as well.
    /// </summary>
    public static void setGameObjectVisible(GameObject one)
    {
        UnityScript.Lang.Array compos = (UnityScript.Lang.Array)(one.GetComponentsInChildren(typeof(Renderer)));
        foreach (Renderer rend in compos)
        {
            rend.enabled = (true);
        }
    }
    
    /// <summary>
    /// Maps a level to (lvl² + 5) · 2 + 4, so level 3 becomes 32 and level 0 becomes 14.
    /// </summary>
    public static int _cryptLevel(int lvl)
    {
        return  (Convert.ToInt32(lvl * lvl + 5) * 2 + 4);
    }
    
    /// <summary>
    /// Inverts _cryptLevel by computing (crypt - 4) / 2 - 5 and taking the truncated square root.
    /// 32 gives 28 / 2 - 5 = 9, and the root of 9 is 3. A value that _cryptLevel did not produce,
    /// such as 40, is not rejected; it comes back as a truncated root, 3 in that case.
    /// </summary>
    public static int _uncryptLevel(int crypt)
    {
        return (Convert.ToInt32((int)Mathf.Sqrt(Convert.ToInt32((((Convert.ToInt32(crypt - 4)) / 2) - 5)))));
    }
    
    /// <summary>
    /// Builds the string key + "ab" + value + device identifier + "cd" + value, with the value
    /// appearing twice, and passes it to CommonUtils.Md5. Because SystemInfo.deviceUniqueIdentifier
    /// is mixed in, the same key and value need not give the same result on another device.
    /// </summary>
    public static string _calculateSecuritySigning(string somekey, string somevalue)
    {
        return CommonUtils.Md5(somekey + "ab" + somevalue + SystemInfo.deviceUniqueIdentifier + "cd" + somevalue);
    }
    
    public static void _generateSecuritySignings(string somekey, string somevalue)
    {
        string currentMD5 = _calculateSecuritySigning(somekey, somevalue);
        if ((_security_hash).ContainsKey(somekey + "@hash"))
        {
            _security_hash[somekey + "@hash"] = currentMD5;
        }
        else
        {
            _security_hash.Add(somekey + "@hash", currentMD5);
        }
    }
    
    /// <summary>
    /// Returns the stored signature, or an empty string when none was generated for the key.
    /// </summary>
    public static string _getSecuritySigning(string somekey)
    {
        if ((_security_hash).ContainsKey(somekey + "@hash"))
        {
            object obj = _security_hash[somekey + "@hash"];
            string retSign = obj as string;
            if (!(obj is string))
            {
                retSign = (string)(RuntimeServices.Coerce(obj, typeof(string)));
            }
            return (retSign);
        }
        return (string.Empty);
    }

}
