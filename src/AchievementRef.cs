using System.Xml.Serialization;

/// <summary>
/// Refers to an achievement by its slug, e.g. in a meta badge's list in the badge file
/// (&lt;achievement&gt;slug&lt;/achievement&gt;). Equal to any reference or achievement with the same slug.
/// </summary>
public class AchievementRef
{
    /// <summary>
    /// The slug of the achievement referred to.
    /// </summary>
    [XmlText]
    public string slug;

    /// <summary>
    /// This constructor is for use by XML serialization only.
    /// </summary>
    public AchievementRef() {}

    /// <summary>
    /// Refers to the achievement with this slug.
    /// </summary>
    public AchievementRef(string slug)
    {
        this.slug = slug;
    }

    /// <summary>
    /// Equal to an AchievementRef or Achievement with the same slug.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is AchievementRef)
            return slug == ((AchievementRef)obj).slug;
        if (obj is Achievement)
            return slug == ((Achievement)obj).slug;
        return false;
    }

    /// <summary>
    /// The slug's hash code, as Achievement's.
    /// </summary>
    public override int GetHashCode()
    {
        return slug.GetHashCode();
    }
}
