/*
 * Runs the startup scene: it creates whichever persistent handler objects are still missing, waits
 * for the save data and the intro timer, then loads the menu. On web player builds it first checks
 * the source file and page it was loaded from, and after startup it shows a choice between
 * fullscreen and windowed play before loading the menu.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{

    public Transition trans;

    public Texture2D bannerTexture;
    public Texture2D iconTexture;
    public Texture2D messageBgTexture;

    public Font titleFont;
    public Font titleOutLineFont;
    public Font messageFont;
    public bool animationComplete;
    public bool showGoFullScreen;
    void Start()
    {
        // -1 leaves the frame rate to the platform default.
        Application.targetFrameRate = -1;
        if (Application.platform == RuntimePlatform.OSXWebPlayer ||
                  Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            // If either check fails, Start returns before any handler is created or the timer is
            // started.
            if (UnityEngine.Application.srcValue != "Webplayer.unity3d")
                return;
            if (string.Compare(UnityEngine.Application.absoluteURL, "http://games.example/demo/Webplayer.unity3d", true) != 0)
                    return;
        }

        // Each handler is created only when its static instance is null, so an existing one is
        // kept.
        if (MessageHandler.instance == null)
        {
            GameObject mhGO = new GameObject("MessageHandler");
            mhGO.AddComponent(typeof(MessageHandler));
            // These lines rely on instance being set while AddComponent runs.
            MessageHandler.instance.tex = messageBgTexture;
            MessageHandler.instance.gs.font = messageFont;
            MessageHandler.instance.gs.normal.textColor = Color.white;
        }

        if (SettingsHandler.instance == null)
        {
            GameObject shGO = new GameObject("SettingsHandler");
            shGO.AddComponent(typeof(SettingsHandler));
        }     

        if (SaveHandler.instance == null)
        {
            GameObject thGO = new GameObject("SavegameHandler");
            // AddComponent runs SaveHandler.Awake at once, which sets instance; the textures are
            // assigned before Init loads or creates the save.
            thGO.AddComponent(typeof(SaveHandler));
            SaveHandler.instance.bannerTexture = bannerTexture;
            SaveHandler.instance.iconTexture = iconTexture;
            SaveHandler.instance.Init();
        }

        
        if (LoadHandler.instance == null)
        {
            GameObject lhGO = new GameObject("LoadHandler");
            lhGO.AddComponent(typeof(LoadHandler));
        }

        // Hands AnimationComplete to Tools.Invoke with 14 as the delay argument; Update waits for
        // the flag it sets.
        Tools.Invoke("AnimationComplete", 14.00f, gameObject);
        
    }

    void Update()
    {
        // Both the save load and the intro must be done; on web players the OnGUI buttons load the
        // menu instead.
        if (SaveHandler.instance.readyToLoad && animationComplete)
        {
            if (UnityEngine.Application.platform != RuntimePlatform.OSXWebPlayer &&
                UnityEngine.Application.platform != RuntimePlatform.WindowsWebPlayer)
            {
                LoadHandler.LoadMenu();
            }
            else
            {
                ShowGoFullScreen();
            }
        }
    }

    public void AnimationComplete()
    {
        animationComplete = true;
    }
	
	public void ShowGoFullScreen() 
	{
        showGoFullScreen = true;
	}

    void OnGUI()
    {
        if (!showGoFullScreen)
            return;

        // Aspect ratio of the desktop resolution, used to pick a matching fullscreen mode.
        float targetratio = Screen.currentResolution.width / (float)Screen.currentResolution.height;
        // Two 150x50 buttons sit side by side, 20 pixels either side of the screen center.
        Rect r_all = new Rect(Screen.width * 0.50f - 170, Screen.height * 0.50f - 25f, 150, 50);
        if (GUI.Button(r_all, "Play Fullscreen"))
        {

            Resolution[] resolutions = Screen.resolutions;

            int targetResolutionIndex = -1;
            for (int i = 0; i < resolutions.Length; i++)
            {
                Resolution res = resolutions[i];
                float cmpratio = res.width / (float)res.height;
                
                // object.Equals on the boxed floats needs an exact match; 1280x720 matches a
                // 1920x1080 desktop because both divide to the same float. The last matching mode
                // no wider than 1500 wins.
                if (res.width <= 1500 && object.Equals(targetratio, cmpratio))
                {
                    
                    targetResolutionIndex = i;
                }
            }
            // With no match the resolution is left as it is, and the menu still loads.
            if (targetResolutionIndex != -1)
                Screen.SetResolution(resolutions[targetResolutionIndex].width, resolutions[targetResolutionIndex].height, true);

            LoadHandler.LoadMenu();
        }

        Rect r_win = new Rect(Screen.width * 0.50f + 20, Screen.height * 0.50f - 25f, 150, 50);
        if (GUI.Button(r_win, "Play Windowed"))
        {
            LoadHandler.LoadMenu();
        }
    }

}
