using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Class responsible for showing a brief notification about a newly awarded badge.
/// </summary>
[RequireComponent(typeof(ChallengeManager))]
public class BadgeNotifier : MonoBehaviour
{
    /// <summary>
    /// Queue storing which achievements have been awarded but have yet to be displayed.
    /// 
    /// When displaying a new badge a cue is added to the queue and removed after
    /// the badge has been shown. This is to avoid the player earning multiple achievements
    /// and not only seeing the last one.
    /// </summary>
    Queue<Achievement> achievements = new Queue<Achievement>();

    /// <summary>
    /// Time to display each achievements.
    /// </summary>
    private const float displayDuration = 4f;

    /// <summary>
    /// Style for the notification texts.
    /// </summary>
    public GUIStyle textStyle;
    
    /// <summary>
    /// Rect for the notification window.
    /// </summary>
    public Rect windowRect;

    /// <summary>
    /// AudioClip for the badge sound.
    /// </summary>
    public AudioClip badgeSound;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
		// Subscribes on the current session at start; OnDestroy unsubscribes from Session.current,
		// so a different session there by then would keep this handler attached.
		Session.current.AchievementEarned += EnqueueAchievement;
    }

    /// <summary>
    /// Releases object.
    /// </summary>
    void OnDestroy()
    {
		Session.current.AchievementEarned -= EnqueueAchievement;
    }

    public bool HasProgressBadge()
    {
        return achievements.Any(a => a.GetLevel() == Achievement.Level.Progress);
    }

    public bool HasMotivationBadge()
    {
        return achievements.Any(a => a.GetLevel() == Achievement.Level.Motivation);
    }
    
    /// <summary>
    /// Shows the achievement at the head of the queue on the GUI.
    /// 
    /// The achievement is removed from the queue once its display time has passed.
    /// </summary>
    void OnGUI()
    {
        if (!CS2N.showBadges || !achievements.Any())
            return;

        // Peek, not Dequeue: the head stays visible on every OnGUI pass until NextAchievement
        // removes it after displayDuration seconds.
        Achievement a = achievements.Peek();
        GUILayout.BeginArea(windowRect);
            GUILayout.BeginHorizontal();
                GUILayout.Label(a.icon.GetImage(), GUIStyle.none, GUILayout.Width(120), GUILayout.Height(120));
                GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.Space(3);
            GUILayout.Label(a.name.ToUpper(), textStyle);
        GUILayout.EndArea();
    }

    /// <summary>
    /// Enqueues an achievement to be displayed.
    /// 
    /// The achievement will be rendered some time passes, this will allow
    /// the player to see all the achievements he earned every time matter what.
    /// For example: if he earned 3 achievements simultaneusly only the related
    /// has to be rendered, avoiding the "shoot 'n run" effect.
    /// </summary>
    public void EnqueueAchievement(Achievement ach)
    {
        // Null achievements are ignored so OnGUI never peeks a null entry.
        if(ach == null) return;

        if (CS2N.showBadges)
        {
            achievements.Enqueue(ach);
            if (badgeSound)
                AudioSource.PlayClipAtPoint(badgeSound, Vector3.zero);
            // Only one repeating timer runs at a time; a second badge joins the queue and waits
            // its turn instead of shortening the first one's 4 second display.
            if (!IsInvoking("NextAchievement"))
                InvokeRepeating("NextAchievement", displayDuration, displayDuration);
        }
    }

    public void NextAchievement()
    {
        // The timer only runs while the queue is non-empty, so Dequeue has an item here; the timer
        // stops once the last badge is gone.
        achievements.Dequeue();
        if (!achievements.Any())
            CancelInvoke("NextAchievement");
    }
}
