/*
 * These components run the scene UI of a level-based game. inGameMenuManagerNew keeps its first
 * instance alive across scene loads and destroys later copies. Each frame it shows or hides the
 * win, last-level win and restart panels from the static flags BodyTriggerJS.finish and
 * Motorcycle_ControllerJS.crashed. After each scene load it may show a rate prompt, whose answer
 * is stored in PlayerPrefs. The remaining classes set a level label, size a full-screen background
 * that reacts to clicks and Escape, and scale the touch controls from a 1024x768 layout.
 */
using System;
using UnityEngine;

[Serializable]
public class inGameMenuManagerNew : MonoBehaviour
{
    [NonSerialized]
    private static bool created = false;

    public GameObject WinScreen;

    public GameObject WinScreenLastLevel;

    public GameObject RestartScreen;

    public GameObject MenuBackground;

    public GameObject RateUsScreen;

    /// <summary>
    /// 0 lets the rate prompt appear; 1 stops it for good.
    /// </summary>
    public int RateMeScreenReminder;

    public string StoreLink;

    public GameObject MobileControllsManager;

    public inGameMenuManagerNew() {
    }

    public virtual void Start()
    {
        // A nonzero inspector value wins over the stored one; only 0 reads PlayerPrefs, which
        // gives 0 when the key was never written.
        if (RateMeScreenReminder == 0)
        {
            RateMeScreenReminder = PlayerPrefs.GetInt("RateMeScreenReminder", 0);
        }
        if (!created)
        {
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    public virtual void Update()
    {
        // The search runs again every frame while the field is null, because GameObject.Find
        // returns only active objects in the loaded scene.
        if (MobileControllsManager == null)
        {
            MobileControllsManager = GameObject.Find("MobileControlsManager");
        }
        // The win panels follow the finish flag on every frame, so they hide again as soon as it
        // clears; scene 20 gets the last-level panel instead of the normal one.
        if (BodyTriggerJS.finish)
        {
            if (Application.loadedLevel != 20)
            {
                WinScreen.SetActive(true);
            }
            else
            {
                WinScreenLastLevel.SetActive(true);
            }
        }
        else
        {
            WinScreen.SetActive(false);
            WinScreenLastLevel.SetActive(false);
        }
        // Finishing takes priority: a crash after the finish leaves the restart panel hidden.
        if (Motorcycle_ControllerJS.crashed && !BodyTriggerJS.finish)
        {
            RestartScreen.SetActive(true);
        }
        else
        {
            RestartScreen.SetActive(false);
        }
        // This runs last, so in scenes 0 and 21 all three panels are hidden whatever the static
        // flags still hold.
        if (Application.loadedLevel == 0 || Application.loadedLevel == 21)
        {
            RestartScreen.SetActive(false);
            WinScreen.SetActive(false);
            WinScreenLastLevel.SetActive(false);
        }
    }

    public virtual void LoadLevelSelectScreen()
    {
        // Scene 21 is the same index that menu_bg_resize loads on a click.
        Application.LoadLevel(21);
    }

    public virtual void Restart()
    {
        // Reloads the scene at the current build index.
        Application.LoadLevel(Application.loadedLevel);
    }

    public virtual void LoadNextLevel()
    {
        // Build index plus one, e.g. from scene 5 it loads scene 6.
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public virtual void RateMe()
    {
        RateUsScreen.SetActive(false);
        // The controls object is re-enabled on every answer, where Update has found it by name; a
        // build that is not for mobile has removed it.
        if (MobileControllsManager != null)
        {
            MobileControllsManager.SetActive(true);
        }
        // The field stops the prompt for the rest of this session; PlayerPrefs.Save writes it to
        // disk so Start reads 1 on later launches.
        RateMeScreenReminder = 1;
        PlayerPrefs.SetInt("RateMeScreenReminder", 1);
        PlayerPrefs.Save();
        // The link opens only after the choice is saved.
        Application.OpenURL(StoreLink);
    }

    public virtual void RemindMelater()
    {
        RateUsScreen.SetActive(false);
        if (MobileControllsManager != null)
        {
            MobileControllsManager.SetActive(true);
        }
    }

    /// <summary>
    /// Same as RateMe, except that it opens no link.
    /// </summary>
    public virtual void NoThanks()
    {
        RateUsScreen.SetActive(false);
        if (MobileControllsManager != null)
        {
            MobileControllsManager.SetActive(true);
        }
        RateMeScreenReminder = 1;
        PlayerPrefs.SetInt("RateMeScreenReminder", 1);
        PlayerPrefs.Save();
    }

    public virtual void OnLevelWasLoaded(int index)
    {
        // The index argument is not used; the test reads Application.loadedLevel. For example,
        // scene 10 gives 10 % 5 == 0, so the prompt shows while the reminder is 0. Scene 0 also
        // gives 0 % 5 == 0, which is why it is excluded.
        Debug.Log("Loaded Level");
        // RemindMelater leaves RateMeScreenReminder at 0, so the prompt comes back on the next
        // fifth level. RateMe and NoThanks set it to 1, here and in PlayerPrefs for later launches.
        if (Application.loadedLevel % 5 == 0 && Application.loadedLevel != 0 && RateMeScreenReminder == 0)
        {
            RateUsScreen.SetActive(true);
        }
    }

    public virtual void Main()
    {
    }
}

[Serializable]
public class iphoneText : MonoBehaviour
{
    public Texture texture2;

    public iphoneText() {
    }

    /// <summary>
    /// On Android or iPhone the texture is swapped to texture2. The level test below can then clear
    /// it: scenes above 1 clear it at once, while scenes 0 and 1 keep it for five seconds until
    /// RemoveTut runs.
    /// </summary>
    public virtual void Start()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ((GUITexture)this.gameObject.GetComponent(typeof(GUITexture))).texture = this.texture2;
        }
        // For example, scene 3 clears the texture here, and scene 1 clears it only through the
        // delayed RemoveTut.
        if (Application.loadedLevel > 1)
        {
            ((GUITexture)this.gameObject.GetComponent(typeof(GUITexture))).texture = null;
        }
        else
        {
            Invoke("RemoveTut", 5f);
        }
        ((GUIText)this.gameObject.GetComponent(typeof(GUIText))).text = "LEVEL " + Application.loadedLevel;
    }

    /// <summary>
    /// The label is rebuilt every frame from the build index, e.g. "LEVEL 7" in scene 7.
    /// </summary>
    public virtual void Update()
    {
        ((GUIText)this.gameObject.GetComponent(typeof(GUIText))).text = "LEVEL " + Application.loadedLevel;
    }

    public virtual void RemoveTut()
    {
        ((GUITexture)this.gameObject.GetComponent(typeof(GUITexture))).texture = null;
    }

    public virtual void Main()
    {
    }
}

[Serializable]
public class menu_bg_resize : MonoBehaviour
{
    public bool buttonActive;

    public menu_bg_resize() {
    }

    public virtual void Start()
    {
        // pixelInset is a Rect struct, so each change goes to a copy that must be assigned back.
        // Width and height become the screen size in pixels, so the texture fills the screen at
        // any resolution.
        GUITexture background = (GUITexture)this.gameObject.GetComponent(typeof(GUITexture));
        Rect inset = background.pixelInset;
        inset.width = Screen.width;
        background.pixelInset = inset;
        inset = background.pixelInset;
        inset.height = Screen.height;
        background.pixelInset = inset;
    }

    public virtual void Update()
    {
        // buttonActive is true only between OnMouseEnter and OnMouseExit, so Fire1 loads scene 21
        // only while the pointer is over this object's collider.
        if (this.buttonActive && Input.GetButtonDown("Fire1"))
        {
            Application.LoadLevel(21);
        }
        // Escape quits from any position of the pointer.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public virtual void OnMouseEnter()
    {
        this.buttonActive = true;
    }

    public virtual void OnMouseExit()
    {
        this.buttonActive = false;
    }

    public virtual void Main()
    {
    }
}

[Serializable]
public class mobileControls : MonoBehaviour
{
    /// <summary>
    /// Start overwrites these references by looking up scene objects by name, so inspector values
    /// are replaced.
    /// </summary>
    public GameObject bracke;

    public GameObject throttle;

    public GameObject left;

    public GameObject right;

    public GameObject undo;

    public GameObject ollie;

    public GameObject exit;

    /// <summary>
    /// The values below are in a 1024x768 reference layout. X positions and most widths scale by
    /// Screen.width / 1024; heights, y positions and the undo size scale by Screen.height / 768.
    /// </summary>
    private int standardWidthSizeBrackeAndThrottle = 110;

    private int standardHeightSizeThrottle = 120;

    private int standardHeightSizeBracke = 120;

    private int standardUndoSize = 95;

    private float standardUndoYPos = 670.9f;

    private float standardUndoXPos = 908.6f;

    private int ratioUndoSize;

    private int ratioUndoYPos;

    private int ratioUndoXPos;

    private int standardUpArrowYPos = 150;

    private int standardUpArrowXPos = 90;

    private float standardxPosBracke = 878.6f;

    private float standardxPosThrottle = 878.6f;

    private int standardyPosBracke = 150;

    private int standardyPosThrottle = 20;

    private int standardSizeArrows = 120;

    private int standardxPosLeftArrows = 15;

    private int standardxPosRightArrows = 170;

    private int standardyPosArrows = 22;

    private int ratioXsize;

    private int ratioYsize;

    private int ratioYsizeBrake;

    private int ratioYposBrake;

    private int rationXposThrottle;

    private int rationXposBracke;

    private int ratioSizeArrows;

    private int rationYPosArrows;

    private int rationXPosLeftArrow;

    private int rationXPosRightArrow;

    private int ratioYPositionUpArrow;

    private int ratioXPositionUpArrow;

    private int ratioYPosThrottle;

    public mobileControls()
    {
        this.standardWidthSizeBrackeAndThrottle = 110;
        this.standardHeightSizeThrottle = 120;
        this.standardHeightSizeBracke = 120;
        this.standardUndoSize = 95;
        this.standardUndoYPos = 670.9f;
        this.standardUndoXPos = 908.6f;
        this.standardUpArrowYPos = 150;
        this.standardUpArrowXPos = 90;
        this.standardxPosBracke = 878.6f;
        this.standardxPosThrottle = 878.6f;
        this.standardyPosBracke = 150;
        this.standardyPosThrottle = 20;
        this.standardSizeArrows = 120;
        this.standardxPosLeftArrows = 15;
        this.standardxPosRightArrows = 170;
        this.standardyPosArrows = 22;
    }

    public virtual void Start()
    {
        // On a controller that is not for mobile, the children and this object are destroyed.
        // Destroy takes effect at the end of the frame, so the rest of Start still runs on them.
        if (!((Motorcycle_ControllerJS)GameObject.Find("Motorcycle").GetComponent(typeof(Motorcycle_ControllerJS))).forMobile)
        {
            foreach (Transform child in this.transform)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
            UnityEngine.Object.Destroy(this.gameObject);
        }
        this.bracke = GameObject.Find("brake");
        this.throttle = GameObject.Find("throttle");
        this.left = GameObject.Find("left");
        this.right = GameObject.Find("right");
        this.undo = GameObject.Find("undo");
        this.ollie = GameObject.Find("ollie");
        this.exit = GameObject.Find("esc");
        // Int fields use integer arithmetic: multiply, then truncating division. Width 1280 gives
        // 1280 * 120 = 153600, and 153600 / 1024 = 150.
        this.ratioSizeArrows = (int)(Screen.width * this.standardSizeArrows / 1024);
        this.rationYPosArrows = (int)(Screen.height * this.standardyPosArrows / 768);
        this.ratioYposBrake = (int)(Screen.height * this.standardyPosBracke / 768);
        this.ratioYPositionUpArrow = (int)(Screen.height * this.standardUpArrowYPos / 768);
        this.ratioXPositionUpArrow = (int)(Screen.width * this.standardUpArrowXPos / 1024);
        this.ratioYPosThrottle = (int)(Screen.height * this.standardyPosThrottle / 768);
        // Undo and exit take their size from height alone and use it for both sides, so they stay
        // square. Height 720 gives 720 * 95 / 768 = 89.
        this.ratioUndoSize = (int)(Screen.height * this.standardUndoSize / 768);
        this.ratioXsize = (int)(Screen.width * this.standardWidthSizeBrackeAndThrottle / 1024);
        this.ratioYsize = (int)(Screen.height * this.standardHeightSizeThrottle / 768);
        this.ratioYsizeBrake = (int)(Screen.height * this.standardHeightSizeBracke / 768);
        // Float reference values make this float math, truncated by the cast. Width 1280 gives
        // 1280 * 878.6 / 1024 = 1098.25, stored as 1098.
        this.rationXposThrottle = (int)(Screen.width * this.standardxPosThrottle / 1024);
        this.rationXposBracke = (int)(Screen.width * this.standardxPosBracke / 1024);
        this.rationXPosLeftArrow = (int)(Screen.width * this.standardxPosLeftArrows / 1024);
        this.rationXPosRightArrow = (int)(Screen.width * this.standardxPosRightArrows / 1024);

        GUITexture throttleTexture = (GUITexture)this.throttle.GetComponent(typeof(GUITexture));
        GUITexture brakeTexture = (GUITexture)this.bracke.GetComponent(typeof(GUITexture));
        GUITexture ollieTexture = (GUITexture)this.ollie.GetComponent(typeof(GUITexture));
        GUITexture leftTexture = (GUITexture)this.left.GetComponent(typeof(GUITexture));
        GUITexture rightTexture = (GUITexture)this.right.GetComponent(typeof(GUITexture));
        GUITexture undoTexture = (GUITexture)this.undo.GetComponent(typeof(GUITexture));
        GUITexture exitTexture = (GUITexture)this.exit.GetComponent(typeof(GUITexture));
        Rect inset;

        // Each field is changed on a copy of the Rect and written back, because pixelInset returns
        // a struct.
        inset = throttleTexture.pixelInset;
        inset.width = this.ratioXsize;
        throttleTexture.pixelInset = inset;
        inset = throttleTexture.pixelInset;
        inset.height = this.ratioYsize;
        throttleTexture.pixelInset = inset;
        inset = throttleTexture.pixelInset;
        inset.y = this.ratioYPosThrottle;
        throttleTexture.pixelInset = inset;

        inset = brakeTexture.pixelInset;
        inset.width = this.ratioXsize;
        brakeTexture.pixelInset = inset;
        inset = brakeTexture.pixelInset;
        inset.height = this.ratioYsizeBrake;
        brakeTexture.pixelInset = inset;

        // Throttle and brake share one x and width; they differ only in y (20 versus 150 reference
        // pixels) and in the height field used.
        inset = throttleTexture.pixelInset;
        inset.x = this.rationXposThrottle;
        throttleTexture.pixelInset = inset;

        inset = brakeTexture.pixelInset;
        inset.x = this.rationXposBracke;
        brakeTexture.pixelInset = inset;
        inset = brakeTexture.pixelInset;
        inset.y = this.ratioYposBrake;
        brakeTexture.pixelInset = inset;

        // The ollie button is square at the arrow size, placed at 90, 150 in reference pixels.
        inset = ollieTexture.pixelInset;
        inset.width = this.ratioSizeArrows;
        ollieTexture.pixelInset = inset;
        inset = ollieTexture.pixelInset;
        inset.height = this.ratioSizeArrows;
        ollieTexture.pixelInset = inset;
        inset = ollieTexture.pixelInset;
        inset.x = this.ratioXPositionUpArrow;
        ollieTexture.pixelInset = inset;
        inset = ollieTexture.pixelInset;
        inset.y = this.ratioYPositionUpArrow;
        ollieTexture.pixelInset = inset;

        // The left and right arrows share size and y (22); only x differs, 15 versus 170.
        inset = leftTexture.pixelInset;
        inset.width = this.ratioSizeArrows;
        leftTexture.pixelInset = inset;
        inset = leftTexture.pixelInset;
        inset.height = this.ratioSizeArrows;
        leftTexture.pixelInset = inset;

        inset = rightTexture.pixelInset;
        inset.width = this.ratioSizeArrows;
        rightTexture.pixelInset = inset;
        inset = rightTexture.pixelInset;
        inset.height = this.ratioSizeArrows;
        rightTexture.pixelInset = inset;

        inset = leftTexture.pixelInset;
        inset.x = this.rationXPosLeftArrow;
        leftTexture.pixelInset = inset;

        inset = rightTexture.pixelInset;
        inset.x = this.rationXPosRightArrow;
        rightTexture.pixelInset = inset;
        inset = rightTexture.pixelInset;
        inset.y = this.rationYPosArrows;
        rightTexture.pixelInset = inset;

        inset = leftTexture.pixelInset;
        inset.y = this.rationYPosArrows;
        leftTexture.pixelInset = inset;

        inset = undoTexture.pixelInset;
        inset.height = this.ratioUndoSize;
        undoTexture.pixelInset = inset;
        inset = undoTexture.pixelInset;
        inset.width = this.ratioUndoSize;
        undoTexture.pixelInset = inset;

        // Height 768 gives 670 for the undo y, because 670.9 is truncated; width 1024 gives 908
        // for its x.
        this.ratioUndoYPos = (int)(Screen.height * this.standardUndoYPos / 768);
        this.ratioUndoXPos = (int)(Screen.width * this.standardUndoXPos / 1024);

        inset = undoTexture.pixelInset;
        inset.x = this.ratioUndoXPos;
        undoTexture.pixelInset = inset;
        inset = undoTexture.pixelInset;
        inset.y = this.ratioUndoYPos;
        undoTexture.pixelInset = inset;

        // Exit copies undo's y and size, but its x is left as set in the scene.
        inset = exitTexture.pixelInset;
        inset.y = this.ratioUndoYPos;
        exitTexture.pixelInset = inset;
        inset = exitTexture.pixelInset;
        inset.height = this.ratioUndoSize;
        exitTexture.pixelInset = inset;
        inset = exitTexture.pixelInset;
        inset.width = this.ratioUndoSize;
        exitTexture.pixelInset = inset;
    }

    public virtual void Update()
    {
        // Every touch that has just begun or is held still is tested, so a held finger on undo
        // reloads the scene on each frame it stays there. Exit loads scene 0.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary)
            {
                if (((GUITexture)this.undo.GetComponent(typeof(GUITexture))).HitTest(touch.position))
                {
                    Application.LoadLevel(Application.loadedLevel);
                }
                if (((GUITexture)this.exit.GetComponent(typeof(GUITexture))).HitTest(touch.position))
                {
                    Application.LoadLevel(0);
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}

/// <summary>
/// Holds a loadingScreen reference set on the object in the scene.
/// </summary>
[Serializable]
public class select_level_menu : MonoBehaviour
{
    public GameObject loadingScreen;

    public select_level_menu() {
    }

    public virtual void Main()
    {
    }
}
