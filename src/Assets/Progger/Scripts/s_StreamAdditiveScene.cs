/*
 * Runs the startup screen. On Start it checks that the desktop is at least 1024×768, reads or
 * resets the saved options, and applies the cursor, slider and resolution settings. After one
 * second it hands control to the "_splash" object by message. When
 * s_StreamAdditiveScene_beginDownloadAndPlayGame is called, it loads two asset bundles in turn
 * into Global while showing a progress panel, then loads the "game" level. Flags set by the
 * startup checks switch OnGUI to a blocking error dialog whose button either quits or, after a
 * corrupted config, resumes loading with defaults.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using UnityEngine;

[System.Serializable]
public class s_StreamAdditiveScene : MonoBehaviour
{
    /// <summary>
    /// Current bundle request: startDownload replaces it for each bundle and OnGUI reads its
    /// progress, so the bar restarts from zero for the second bundle.
    /// </summary>
    private WWW download = null;
    public GUIStyle backProgress = null;
    public GUIStyle frontProgress = null;
    public GUIStyle labelProgress = null;
    public GUIStyle labelProgressShadow = null;
    public GUIStyle backGround = null;
    public GUIStyle titleGround = null;
    public GUIStyle labelBetaProgress = null;
    public GUIStyle labelBetaProgressShadow = null;
    public GUIStyle gamecursor = null;
    public GUIStyle new_quitquestion_background = null;
    public GUIStyle font_arial_24_bold_center_s = null;
    public GUIStyle font_arial_24_bold_center = null;
    public GUIStyle font_arial_16_bold_center = null;
    public GUIStyle mobile_realbattle_menu_btn = null;

    /// <summary>
    /// Caption over the progress bar, set by startDownload at each loading stage.
    /// </summary>
    string whatDownloadLabel = string.Empty;
    /// <summary>
    /// Percent of the current request, 0 to 100, recomputed on every OnGUI pass.
    /// </summary>
    int progress = 0;

    /// <summary>
    /// Set once loading begins and never cleared here; it switches OnGUI to the loading screen.
    /// </summary>
    bool _isStartDownloadGame = false;

    /// <summary>
    /// Each of these three flags, when set, makes OnGUI draw the error dialog with its own message.
    /// </summary>
    bool _isAnotherCopyRun = false;
    bool _isDisplayError = false;
    bool _wasConfigFileCorrupted = false;

    public virtual void Awake()
    {
        // 30 - произвольно. 30,60,72 - хорошо для на глаз для математики и физики.
        // 25,50 - для всего остального - для анимации кадры.
        Application.targetFrameRate = 30;

        Application.runInBackground = false;
    }

    /// <summary>
    /// Counts running processes that share this process's name. The current one is among them, so
    /// two or more means another copy. Only with a single copy does it go on to the resolution
    /// check, and an InvalidOperationException skips both steps.
    /// </summary>
    private void _killDuplicateProcesses()
    {
        try
        {
            Process currentProcess = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(currentProcess.ProcessName);

            if (processes.Length >= 2) _isAnotherCopyRun = true;
            else this.checkForMinResolution();
        }

        catch (System.InvalidOperationException ex){ }
    }

    /// <summary>
    /// Defaults used when there is no config or it failed to parse. It sets every value the parser
    /// sets, so a partly read file leaves no mix of old and default values.
    /// </summary>
    private void _autoconfig()
    {
        Global._options_music_volume = 60;
        Global._options_sound_volume = 70;
        Global._options_is_fullscreen = true;
        Global._options_is_gamecursor = true;

        Global._isSoundOn = true;
        Global._isMusicOn = true;
    }

    public virtual void Start()
    {
        this.checkForMinResolution();
    }

    private void checkForMinResolution()
    {
        // Checks the desktop resolution, not the window. For example, a 1280×720 display fails on
        // height (720 < 768) and shows the error dialog instead of starting.
        if (Screen.currentResolution.width < 1024 || Screen.currentResolution.height < 768)
        {
            _isDisplayError = true;
        }
        else
        {
            this.RealStart();
        }
    }

    private void RealStart()
    {
        // Config is four '|'-separated integers: fullscreen flag, music volume, sound volume and
        // cursor flag. For example, "1|60|70|1" gives fullscreen, music 60, sound 70 and the game
        // cursor on. A flag is true only for 1.
        if (Persist._isExistsFile(Persist.pathForDocumentsFilePersistJust("config.ut")) == true)
        {
            try
            {
                string[] parsed_config_file = ((string)Persist.readStringFromFilePersistJust("config.ut")).Split("|"[0]);

                Global._options_is_fullscreen = (int.Parse(parsed_config_file[0]) == 1) ? true : false;
                Global._options_music_volume = int.Parse(parsed_config_file[1]);
                Global._options_sound_volume = int.Parse(parsed_config_file[2]);
                Global._options_is_gamecursor = (int.Parse(parsed_config_file[3]) == 1) ? true : false;

                // Only a zero volume changes these; a non-zero value leaves them as they were.
                if (Global._options_sound_volume == 0) Global._isSoundOn = false;
                if (Global._options_music_volume == 0) Global._isMusicOn = false;

                StartCoroutine(this.goon_next_loading());
            }
            catch (System.Exception ex)
            {
                try
                {
                    File.Delete(Persist.pathForDocumentsFilePersistJust("config.ut"));
                }
                catch (System.Exception exzx) { }

                this._autoconfig();

                this._wasConfigFileCorrupted = true;
            }
        }
        else
        {
            this._autoconfig();

            StartCoroutine(this.goon_next_loading());
        }
    }

    private IEnumerator goon_next_loading()
    {
        // With the game cursor on, the system cursor is hidden and OnGUI draws one at
        // Global.gmrPos instead.
        if (Global._options_is_gamecursor) Screen.showCursor = false;
        else Screen.showCursor = true;

        // Maps a volume of 0–100 onto a slider x from 184 to 340; for example, volume 60 gives
        // floor(93.6 - 156 + 340) = 277.
        Global._mouseX_pos_for_music_slide = (int) Mathf.FloorToInt(156 * (Global._options_music_volume / 100f) - 156 + 340);
        Global._mouseX_pos_for_sound_slide = (int)Mathf.FloorToInt(156 * (Global._options_sound_volume / 100f) - 156 + 340);

        // Fullscreen uses the desktop's native size, while windowed mode is fixed at the minimum
        // of 1024×768.
        if (Global._options_is_fullscreen)
        {
            Resolution nativeScreen = Screen.currentResolution;

            Screen.SetResolution(nativeScreen.width, Screen.currentResolution.height, true);
        }
        else Screen.SetResolution(1024, 768, false);

        yield return new WaitForSeconds(1f);

        // Passes the splash image file name to the _splash object. GameObject.Find returns null
        // when no object has that name, and the call then throws.
        GameObject.Find("_splash").SendMessage("s_SplashScene_beginPlaySplashImages", Global._globalSplashScreenImagesFileName);
    }

    public virtual void s_StreamAdditiveScene_beginDownloadAndPlayGame()
    {
        // The flag shows the loading screen at once, before the first request exists, which is why
        // OnGUI checks download for null.
        _isStartDownloadGame = true;

        StartCoroutine(this.startDownload());
    }

    private IEnumerator startDownload()
    {
        whatDownloadLabel = "加载资源 ";

        // Bundle paths per platform: Windows/OSX players and iPhone read inside the data folder,
        // the editor one level above it, and Android inside the APK through a jar: URL.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer) download = new WWW("file://" + Application.dataPath + "/resources.unity3d");

        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) download = new WWW("file://" + Application.dataPath + "/../resources.unity3d");

        else if (Application.platform == RuntimePlatform.IPhonePlayer) download = new WWW("file://" + Application.dataPath + "/resources.unity3d");

        else if (Application.platform == RuntimePlatform.Android) download = new WWW("jar:file://" + Application.dataPath + "!/assets/resources.unity3d");

        // Waits until the request finishes, so assetBundle is read only on a completed request.
        yield return download;

        // The first bundle goes to Global.gass and the second to Global.gmainscene.
        Global.gass = download.assetBundle;

        yield return new WaitForSeconds(1f);

        whatDownloadLabel = "加载模块";

        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer) download = new WWW("file://" + Application.dataPath + "/original.unity3d");

        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) download = new WWW("file://" + Application.dataPath + "/../original.unity3d");

        else if (Application.platform == RuntimePlatform.IPhonePlayer) download = new WWW("file://" + Application.dataPath + "/original.unity3d");

        else if (Application.platform == RuntimePlatform.Android) download = new WWW("jar:file://" + Application.dataPath + "!/assets/original.unity3d");

        yield return download;

        Global.gmainscene = download.assetBundle;

        yield return new WaitForSeconds(1f);

        whatDownloadLabel = "初始化 ";

        yield return new WaitForSeconds(1f);

        // Loads the "game" level by name, replacing this scene, after a one-second pause on the
        // last caption.
        Application.LoadLevel("game");
    }

    /// <summary>
    /// Draws the text in the shadow style at the eight one-pixel offsets around rct, then in the
    /// front style on top, giving a one-pixel outline.
    /// </summary>
    private void GUILabelStroke(Rect rct, string stext, GUIStyle shadow, GUIStyle front)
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

    public virtual void OnGUI()
    {
        if (_isStartDownloadGame)
        {
            GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "", backGround);
            GUI.EndGroup();

            // The panel is anchored 360 px from the right edge and 93 px from the bottom, so it
            // stays in that corner at any resolution.
            GUI.BeginGroup(new Rect(Screen.width - 360, Screen.height - 93, 337, 93));
            GUI.Box(new Rect(0, 21, 337, 52), "", backProgress);

            // The bar is skipped before the first request exists and whenever a request reports an
            // error.
            if (download != null && download.error == null)
            { 
                // Converts the 0–1 progress to a whole percent; for example, 0.5 becomes 50.
                this.progress = UnityScript.Lang.UnityBuiltins.parseInt(this.download.progress * 100);

                GUI.BeginGroup(new Rect(39, 36, 259, 16));
                // The inner group clips the full-width bar to progress*259/100 pixels using
                // integer division, so 50 percent shows 129 px.
                GUI.BeginGroup(new Rect(0, 0, progress * 259 / 100, 16));
                GUI.Box(new Rect(0, 0, 259, 16), "", frontProgress);
                GUI.EndGroup();
                GUI.EndGroup();
            }

            GUILabelStroke(new Rect(0, 0, 337, 60), whatDownloadLabel, labelProgressShadow, labelProgress);

            GUI.EndGroup();

            // The cursor is drawn after the panel so it appears on top.
            if (Global._options_is_gamecursor == true)
            {
                GUI.BeginGroup(new Rect(Global.gmrPos.x, Global.gmrPos.y, 35, 35));
                GUI.Box(new Rect(0, 0, 35, 35), "", this.gamecursor);
                GUI.EndGroup();
            }
        }

        // Drawn after the loading screen, so it covers that screen if both are active.
        if(_isAnotherCopyRun || _isDisplayError || _wasConfigFileCorrupted)
        {
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "", backGround);

            GUI.BeginGroup(new Rect(Screen.width / 2 - 218, Screen.height / 2 - 151, 436, 282));
            GUI.Box(new Rect(0, 0, 436, 282), string.Empty, new_quitquestion_background);

            Global.GUILabelStroke(new Rect(0, 25, 436, 40), "Error", font_arial_24_bold_center_s, font_arial_24_bold_center);
            
            if(this._isAnotherCopyRun)
            {
                GUI.Label(new Rect(0, 75, 436, 70), "该游戏的另一个副本已经运行了！ ", this.font_arial_16_bold_center);
            }
            if(this._isDisplayError)
            {
                GUI.Label(new Rect(0, 75, 436, 70), "游戏不支持该分辨率。 \n最小的是1024×768。 ", this.font_arial_16_bold_center);
            }

            if(this._wasConfigFileCorrupted)
            {
                GUI.Label(new Rect(0, 75, 436, 70), "配置文件已损坏。 \n所有设置 被重置为默认值。  ", this.font_arial_16_bold_center);
            }

            // After a corrupted config, the button clears the flag and resumes the loading that
            // RealStart skipped; for the other errors it quits the application.
            if (GUI.Button(new Rect(145, 165, 146, 73), "", mobile_realbattle_menu_btn))
            {
                if (this._wasConfigFileCorrupted)
                {
                    this._wasConfigFileCorrupted = false;

                    StartCoroutine(this.goon_next_loading());
                }
                else Application.Quit();
            }

            // The caption follows the same flag as the button, so it names the action the button
            // will take.
            Global.GUILabelStroke(new Rect(145, 188, 146, 73), (this._wasConfigFileCorrupted == false) ? "退出" : "确定", font_arial_24_bold_center_s, font_arial_24_bold_center);
            GUI.EndGroup();
            
            if (Global._options_is_gamecursor == true)
            {
                GUI.BeginGroup(new Rect(Global.gmrPos.x, Global.gmrPos.y, 35, 35));
                GUI.Box(new Rect(0, 0, 35, 35), "", this.gamecursor);
                GUI.EndGroup();
            }
        }
    }

    public virtual void Update()
    {
        // Converts the mouse position from screen coordinates (origin bottom-left) to GUI
        // coordinates (origin top-left), and stops updating once Global.isGameLoaded is true.
        if (Global.isGameLoaded == false)
        {
            Vector3 mousePos = Input.mousePosition;
            Global.gmrPos = new Vector2(mousePos.x, Screen.height - mousePos.y);
        }
    }
}
