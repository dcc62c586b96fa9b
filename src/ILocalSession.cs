using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Abstract session which reads the achievement definitions from a local resource file.
/// </summary>
public abstract class ILocalSession : Session
{
    private ProductInfo currentProduct;

    private Achievement[] _achievementInfo = new Achievement[0];

    /// <summary>
    /// Badge definitions are reloaded only when ProductInfo.current changes; a missing asset or
    /// null product gives an empty list.
    /// </summary>
    private Achievement[] achievementInfo
    {
        get
        {
            // check if information has to be refreshed
            if (currentProduct != ProductInfo.current)
            {
                currentProduct = ProductInfo.current;
                if (ProductInfo.current == null)
                    _achievementInfo = new Achievement[0];
                else
                {
                    // try loading badges file
                    TextAsset badgeAsset = Resources.Load<TextAsset>(ProductInfo.current.badgestore);
                    if (!badgeAsset)
                        _achievementInfo = new Achievement[0];
                    else
                    {
                        // try parsing the badges
                        XmlSerializer badgeSerializer = new XmlSerializer(typeof(Achievement[]), new XmlRootAttribute("achievements"));
                        using (StringReader badgeReader = new StringReader(badgeAsset.text))
                        {
                            _achievementInfo = (Achievement[])badgeSerializer.Deserialize(badgeReader);
                        }
                        // Sorted by slug in descending order, so the meta pass below and
                        // FirstOrDefault go through the badges in that order.
                        _achievementInfo = _achievementInfo.OrderByDescending(ach => ach.slug).ToArray();
                    }
                }
            }
            return _achievementInfo;
        }
    }

    /// <summary>
    /// Sends the achievements.
    /// </summary>
    /// <param name="achievements">Earned achievements.</param>
    public override void SendAchievements(params AchievementRef[] achievements)
    {
        // Records before sending which ones were already earned, because SendAchievementsImpl adds
        // them to the set and CheckAchievement would then report all as earned.
        var isSkipped = System.Array.ConvertAll(achievements, (AchievementRef a) => CheckAchievement(a)); // local copy of what the server says

        SendAchievementsImpl(achievements);

        // send callback only on badges that weren't already passed
        for (int i = 0; i < achievements.Length; i++)
        {
            // An event is raised once for each badge not already earned, also when its slug is
            // passed twice in one call.
            if (!isSkipped[i] && System.Array.IndexOf(achievements, achievements[i]) == i) OnAchievementEarned(achievements[i].DeRef());
        }

        // check meta achievements
        RecheckMetaAchievements();
    }

    /// <summary>
    /// Recheck the achievements for ones satisfied only through other achievements.
    /// </summary>
    public void RecheckMetaAchievements()
    {
        bool modified;
        // Repeats until nothing changes, so a meta badge that depends on another meta badge is
        // awarded in a later pass.
        do {
            modified = false;
            foreach (Achievement ach in achievementInfo)
            {
                if (ach.meta.Count == 0) continue;
                if (CheckAchievement(ach.Ref())) continue;
                // A meta badge is earned when every badge in its meta list is earned; badges with
                // an empty list are skipped.
                if (ach.meta.All(CheckAchievement))
                {
                    SendAchievementsImpl(ach.Ref());
                    OnAchievementEarned(ach);
                    modified = true;
                }
            }
        } while (modified);
    }

    /// <summary>
    /// Gets information about an achievement.
    /// </summary>
    /// <param name="slug">The name of the achievement.</param>
    public override Achievement GetAchievementInfo(string slug)
    {
        var ach = achievementInfo.FirstOrDefault(a => a.slug == slug);
        if (ach == null)
            return null;
        // The cached Achievement is changed in place, so passed on every copy handed out reflects
        // the last check.
        ach.passed = CheckAchievement(ach.Ref());
        return ach;
    }

    /// <summary>
    /// Gets all defined achievements.
    /// </summary>
    public override System.Collections.Generic.HashSet<Achievement> GetAchievements()
    {
        var set = new System.Collections.Generic.HashSet<Achievement>();
        foreach (Achievement ach in achievementInfo)
        {
            ach.passed = CheckAchievement(ach.Ref());
            set.Add(ach);
        }
        return set;
    }

    protected abstract void SendAchievementsImpl(params AchievementRef[] achievements);
}
