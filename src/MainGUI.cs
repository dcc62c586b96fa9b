/*
 * Draws the main menu with IMGUI on every OnGUI pass. It shows a column of buttons, a splash image
 * that changes every six seconds, a version label, and one optional panel (robot, options, media
 * or badges). Each panel button toggles its own flag, clears the other flags and hides loginGUI,
 * so at most one panel shows at a time. The flags are read at the end of OnGUI, after the splash,
 * so the panel draws over it. For CS2N sessions that are online, OnGUI also runs a single version
 * check; its callbacks turn on a download button when the first listed version is newer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class MainGUI : MonoBehaviour
{
    /// <summary>
    /// Parent folder of Application.dataPath, set in Start. The media buttons join it with
    /// ProductInfo.current.documentbase and a PDF file name.
    /// </summary>
    private string BASE_DIR;

    public GUIStyle windowBackgroundStyle;

    public Rect mainButtonsRect;
    public GUIStyle mainButtonStyle;
    public GUIStyle mainButtonStyleLocked;

    public Rect robotWindowRect;
    public Rect robotTitleTextRect;
    public Rect robotStatsRect;

    public GUIStyle robotButtonStyle;
    public GUIStyle robotTitleTextStyle;
    public GUIStyle robotStatsTextStyle;

    public bool bDrawRobotWindow;
    public bool bDrawOptionsWindow;
    public bool bDrawMediaWindow;
    public bool bDrawAchiementsWindow;

    public Rect optionsWindowRect;
    public Rect soundEffectToggleRect;
    public Rect visualEffectToggleRect;

    public GUIStyle qualityLabelStyle;
    public GUIStyle qualityButtonStyle;
    public GUIStyle qualityListStyle;
    public GUIStyle qualityBoxStyle;
    public GUIStyle toggleStyle;
    public GUIStyle labelTextStyle;
    public GUIStyle optionsButtonStyle;
    public GUIStyle smallerOptionsButtonStyle;

    public Rect versionNumberRect;
    public GUIStyle versionNumberStyle;

    public GUIStyle mediaButtonStyle;
    public Rect mediaWindowRect;

    public Texture2D[] splashImages;
    public Rect splashImageRect;

    public LoginGUI loginGUI;

    /// <summary>
    /// Set only from the download-URL callback, so the update panel appears only after a newer
    /// version's URL arrives.
    /// </summary>
    private bool bShowUpdateButton;
    /// <summary>
    /// Ensures the version query is sent only once per component lifetime.
    /// </summary>
    private bool bVersionCheckAlreadyRun;

    public GUIStyle updateTextStyle;
    public GUIStyle updateButtonStyle;
    public Rect updateRect;

    public Rect AchievementsWindowRect;
    public Rect AchievementsWindowAreaRect;

    public GUIStyle AchievementwindowStyle;
    public GUIStyle BadgeStyle;
    public GUIStyle DiamondStyle;

    public int linespace;

    public GUIStyle closeButton;
    public Rect closeButtonRect;

    public Rect PDFButtonRect;
    public GUIStyle PDFButtonStyle;

    public GUIStyle fullNameTextStyle;

    /// <summary>
    /// Stays empty until GetDownloadUrl answers. updateVersion holds the first listed download's
    /// version text.
    /// </summary>
    string downloadURL = string.Empty;
    string updateVersion = string.Empty;
	string fullName;

    /// <summary>
    /// Cached stats for the selected robot, rebuilt in drawRobotWindow when the selection changes.
    /// </summary>
    RobotStats robotStats;
    public RobotPreview robotPreview;

    void drawRobotWindow()
    {
        GUI.Label(robotTitleTextRect, RobotInfo.current.name.ToUpper(), robotTitleTextStyle);

        GUILayout.BeginArea(robotWindowRect, windowBackgroundStyle);
        {
            GUILayout.BeginVertical();
            {
                foreach (RobotInfo info in RobotInfo.List)
                {
                    // Toggle is drawn on for the current robot, and clicking another entry makes
                    // it current. This makes the list act as a single-choice selector.
                    if (GUILayout.Toggle(RobotInfo.current == info, info.name.ToUpper(), robotButtonStyle))
                    {
                        RobotInfo.current = info;
                    }
                }
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();

        // Compares by name, so a selection change rebuilds the stats on the next drawn frame.
        if (robotStats.info.name != RobotInfo.current.name)
        {
            robotStats = new RobotStats(RobotInfo.current);
        }

        GUILayout.BeginArea(robotStatsRect);
        {
            // Bounds sizes are multiplied by 100 and shown as whole centimetres. The first wheel's
            // radius is multiplied by 200 for a diameter, so a radius of 0.05 shows as "10.0 cm
            // diameter". The robot must have at least one wheel.
            GUILayout.Label("Length: " + (100 * robotStats.bounds.size.z).ToString("F0") + " cm | Width: " + (100 * robotStats.bounds.size.x).ToString("F0") + " cm\n" +
                            "Wheels: " + (200 * robotStats.wheels[0].radius).ToString("F1") + " cm diameter",
                            robotStatsTextStyle);
        }
        GUILayout.EndArea();
    }

    void drawOptionsWindow()
    {
        GUILayout.BeginArea(optionsWindowRect, windowBackgroundStyle);
        {
            GUILayout.BeginVertical();
            {
                GUILayout.Label("VISUAL EFFECTS:", labelTextStyle);
                // The toggles use fixed rects rather than layout slots. Each frame writes the
                // result straight back to Options.
                Options.enableVisualEffects = GUI.Toggle(visualEffectToggleRect, Options.enableVisualEffects, GUIContent.none, toggleStyle);

                GUILayout.Label("SOUND EFFECTS:", labelTextStyle);
                Options.enableSound = GUI.Toggle(soundEffectToggleRect, Options.enableSound, GUIContent.none, toggleStyle);

                GUILayout.Label(new GUIContent("GRAPHICS QUALITY:", "GRAPHICS QUALITY:"), labelTextStyle);
                // Rebuilt every frame from QualitySettings.names, so the list matches the quality
                // levels the project defines.
                GUIContent[] qualityOptions = Array.ConvertAll(QualitySettings.names, delegate(string s) { return new GUIContent(s); });

                // Options.graphicsQualityLevel indexes qualityOptions for both the rect size and
                // the button label, so it must be a valid quality index.
                Options.graphicsQualityLevel = GUI2.ComboBox(GUILayoutUtility.GetRect(qualityOptions[Options.graphicsQualityLevel], optionsButtonStyle),
                                                        Options.graphicsQualityLevel,
                                                        qualityOptions[Options.graphicsQualityLevel],
                                                        qualityOptions,
                                                        optionsButtonStyle,
                                                        qualityBoxStyle,
                                                        smallerOptionsButtonStyle);
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();
    }

    void drawMediaWindow()
    {
        GUILayout.BeginArea(mediaWindowRect, windowBackgroundStyle);
        {
            GUILayout.BeginVertical();
            {
                if (GUILayout.Button(new GUIContent("ATLANTIS MAP", "ATLANTIS MAP"), mediaButtonStyle))
                {
                    // Opens the PDF found at BASE_DIR, then the product's document folder, then
                    // map.pdf. The next two buttons follow the same pattern with their own file
                    // names.
                    Application.OpenURL(System.IO.Path.Combine(BASE_DIR, System.IO.Path.Combine(ProductInfo.current.documentbase, "map.pdf")));
                }

                if (GUILayout.Button(new GUIContent("ROBOTICS TODAY", "ROBOTICS TODAY"), mediaButtonStyle))
                {
                    Application.OpenURL(System.IO.Path.Combine(BASE_DIR, System.IO.Path.Combine(ProductInfo.current.documentbase, "roboticstoday.pdf")));
                }

                if (GUILayout.Button(new GUIContent("TEACHER GUIDE", "TEACHER GUIDE"), mediaButtonStyle))
                {
                    Application.OpenURL(System.IO.Path.Combine(BASE_DIR, System.IO.Path.Combine(ProductInfo.current.documentbase, "teacherguide.pdf")));
                }

                if (GUILayout.Button(new GUIContent("RVW WEBSITE", "RVW WEBSITE"), mediaButtonStyle))
                {
                    Application.OpenURL("http://www.simulator.example");
                }
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();
    }
    List<Achievement> _AchievementsToShow = new List<Achievement>();

    void Awake()
    {
        // Caps the menu at 60 frames per second.
        Application.targetFrameRate = 60;
        // Built here so drawRobotWindow always has stats to compare against the current robot.
        robotStats = new RobotStats(RobotInfo.current);
        bShowUpdateButton = false;
        bVersionCheckAlreadyRun = false;
    }

    void Start()
    {
        BASE_DIR = new System.IO.DirectoryInfo(Application.dataPath).Parent.ToString();
    }
	
	void OnGUI()
    {
        // The flag is set before the asynchronous call, so frames drawn while the reply is pending
        // do not send the query again.
        if(Session.current is CS2N && !bVersionCheckAlreadyRun && Session.current.IsOnline())
        {
            bVersionCheckAlreadyRun = true;
            ((CS2N)Session.current).ListVersions(delegate(CS2N.Download[] downloads)
            {
                updateVersion = downloads[0].version;
                // Versions are compared as strings with CompareTo. Only when the first listed
                // version sorts after the running version is a download URL requested.
                if(downloads[0].version.CompareTo(ProductInfo.current.version) > 0)
                {
                    ((CS2N)Session.current).GetDownloadUrl(downloads[0], delegate(string url)
                    {
                        downloadURL = url;
                        bShowUpdateButton = true;
                    });
                }
            });
        }
        if(bShowUpdateButton)
        {
            GUILayout.BeginArea(updateRect);
            {
                GUILayout.BeginVertical();
                {           
                    GUILayout.Label("NEW VERSION: " + updateVersion + " AVAILABLE!", updateTextStyle); 
                    if(GUILayout.Button(new GUIContent("DOWNLOAD NOW", string.Empty), updateButtonStyle))
                    {
                        // If no URL has been received by click time, a fixed activities page is
                        // opened instead.
                        if(downloadURL == string.Empty)
                        {
							downloadURL = "http://www.learning.example/activities";
                        }

                        Application.OpenURL(downloadURL);
                    }
                }
                GUILayout.EndVertical();
            }
            GUILayout.EndArea(); 
        }  
        string LoginButtonTxt = "LOG IN";


        GUILayout.BeginArea(mainButtonsRect);
        {
            GUILayout.BeginVertical();
            {
				
				if(Session.current.IsOnline())
				{
						LoginButtonTxt = "LOG OUT";
				}
				else
				{
						LoginButtonTxt = "LOG IN";
				}

				if(GUILayout.Button(new GUIContent(LoginButtonTxt, LoginButtonTxt), mainButtonStyle))
                {
                    // Logging out replaces the session with a NullSession. When offline, the
                    // button shows or hides the login panel instead. Every panel closes either
                    // way.
                    if(Session.current.IsOnline())
                    {
                        Session.current = new NullSession();
                    }
                    else
                    {
                        loginGUI.enabled = !loginGUI.enabled;
                    }
                    bDrawMediaWindow = false;
                    bDrawOptionsWindow = false;
                    bDrawRobotWindow = false;
                    bDrawAchiementsWindow = false;
                }

                if (GUILayout.Button(new GUIContent("PLAY", "PLAY"), mainButtonStyle))
                {
                    // Playing while offline starts a GuestSession and closes the login panel, so
                    // the game always has a session.
                    if (!Session.current.IsOnline())
                    {
                        Session.current = new GuestSession();
                        loginGUI.enabled = false;
                    }

                    // Play always begins at the level's first starting point.
                    LevelInfo.currentStartingPoint = LevelInfo.current.startpoints.First();

                    // The static flag is set by PlayIntroMovie, so the intro plays once per run
                    // and later plays go straight to the level.
                    if (!PlayIntroMovie.hasIntroVideoPlayed)
                    {
                        Application.LoadLevel ( "IntroVideo" );
                    }
                    else
                    {
                        Application.LoadLevel("Atlantis Path");
                    }
                }

                // Each panel button follows the same rule: toggle its own flag, clear the rest,
                // hide loginGUI.
                if (GUILayout.Button(new GUIContent("ROBOT", "ROBOT"), mainButtonStyle))
                {
                    bDrawMediaWindow = false;
                    bDrawOptionsWindow = false;
                    loginGUI.enabled = false;
                    bDrawRobotWindow = !bDrawRobotWindow;
                    bDrawAchiementsWindow = false;
                }

                if (GUILayout.Button(new GUIContent("MEDIA", "MEDIA"), mainButtonStyle))
                {
                    bDrawMediaWindow = !bDrawMediaWindow;
                    bDrawOptionsWindow = false;
                    loginGUI.enabled = false;
                    bDrawRobotWindow = false;
                    bDrawAchiementsWindow = false;
                }
                if (GUILayout.Button(new GUIContent("BADGES", "BADGES"), mainButtonStyle))
                {
                    bDrawMediaWindow = false;
                    bDrawRobotWindow = false;
                    loginGUI.enabled = false;
                    bDrawOptionsWindow = false;
                    // The list is reloaded on every press, so opening the panel shows the
                    // session's current badges.
                    LoadAchievements();
                    bDrawAchiementsWindow = !bDrawAchiementsWindow;
                    
                }
                if (GUILayout.Button(new GUIContent("OPTIONS", "OPTIONS"), mainButtonStyle))
                {
                    bDrawMediaWindow = false;
                    bDrawRobotWindow = false;
                    loginGUI.enabled = false;
                    bDrawOptionsWindow = !bDrawOptionsWindow;
                    bDrawAchiementsWindow = false;
                }				

                // The robot preview shows its ports only while the robot panel is open.
                robotPreview.showPorts = bDrawRobotWindow;
            }
            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();
		
        GUI.Label(versionNumberRect, "VERSION: " + ProductInfo.current.version, versionNumberStyle);

		// Switches images every 6 seconds and wraps around. With 3 images, 13 s gives (int)2.16 =
		// 2, which shows image 2; 19 s gives 3 % 3 = 0. splashImages must not be empty, because
		// the modulo would then divide by zero.
		int index = (int)(Time.timeSinceLevelLoad / 6.0f) % splashImages.Length;

        // The splash is hidden while the robot panel uses that space.
        if (!bDrawRobotWindow)
        {
		    GUI.Label(splashImageRect, splashImages[index]);
        }

        // anything that is bDrawStuff related must be before this line so it draws infront of the background.
        if(bDrawRobotWindow)
        {
            drawRobotWindow();
        }
        if(bDrawOptionsWindow)
        {
            drawOptionsWindow();
        }
        if(bDrawMediaWindow)
        {
            drawMediaWindow();
        }   
        if(bDrawAchiementsWindow)
        {       
            drawAchievmentsWindow();  
        }
	}

   public float lineSpaceForName = 10;
   public void drawAchievmentsWindow()
    {
        // Turns GUI.enabled back on so the badge panel's controls react even if an earlier control
        // turned it off.
        GUI.enabled = true;
        GUILayout.BeginArea(AchievementsWindowAreaRect, AchievementwindowStyle);
        {
            // An empty full name is shown as "Guest".
            fullName = Session.current.GetUserFullName();
            if( fullName == string.Empty )
            {
                fullName = "Guest";
            }
            GUILayout.Label( fullName + "'s Badges: ", fullNameTextStyle );

            // PDF creation is handed to the PDFGeneration component on this same object.
            if ( GUI.Button ( PDFButtonRect, "Create PDF", PDFButtonStyle))
            {
                // make pdf
                GetComponent<PDFGeneration>().GeneratePDF();
            }

            GUILayout.Space(lineSpaceForName);
            GUILayout.BeginVertical();
            {
                GUILayout.Space(10);

                GUILayout.BeginHorizontal();
                {
                    int j = 0;
                    // Lays out badges in rows of five. When i reaches 5*j, the open row closes, a
                    // new row begins (after linespace, except before the first row), and j
                    // increases. A diamond is drawn after a badge only if another badge follows in
                    // the same row. For example, 7 badges give a row of 0 to 4 with four diamonds
                    // and a row of 5 to 6 with one diamond.
                    for( int i = 0; i < _AchievementsToShow.Count; i++ )
                    {
                        if( i == 5 * j )
                        {
                            GUILayout.EndHorizontal();
                            if(i != 0)
                            {
                               GUILayout.Space(linespace);
                            }
                            GUILayout.BeginHorizontal();
                        }
                        // Copies BadgeStyle so each badge can set its own icon as background
                        // without changing the shared style.
                        GUIStyle myStyle = new GUIStyle(BadgeStyle);
                        myStyle.normal.background = _AchievementsToShow[i].icon.GetImage();
                        GUILayout.Label(_AchievementsToShow[i].name.Trim(), myStyle);
                        if(i + 1 < _AchievementsToShow.Count && i + 1 != 5 * j)
                        {
                            GUILayout.Label(string.Empty, DiamondStyle);
                        }
                        if( i == 5 * j )
                        {
                            j++;
                        }
                    }
                }
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();	          
    }

    void LoadAchievements()
    {
        // Keeps only passed achievements and leaves out the one with the listed slug.
        _AchievementsToShow = Session.current.GetAchievements().Where(ach => ach.passed && ach.slug != "RVW-RUAT-2-WORLD-1").ToList();
    }
}
