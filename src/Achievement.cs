/*
 * Holds one achievement record that XML serialization fills in, compares achievements by slug
 * alone, and reads values packed into that slug. The slug is split on '-' and read by position:
 * index 1 is a product tag, index 2 a numeric level, index 3 a level tag and index 4 an ordinal.
 * The extension methods convert between a full Achievement and an AchievementRef that carries only
 * the slug, and resolve refs through Session.current.
 */
using UnityEngine;
using System;

using System.Collections.Generic;
using System.Xml.Serialization;



/// <summary>
/// Represents an achievable milestone
/// </summary>
public class Achievement {
	[XmlAttribute]
	public string slug; // Internal handle
	public string name; // User-readable
	public string description; // Additional clarifying detail; shown in pop-up
	public IImage icon; // Used in a variety of displays
	
	[XmlArrayItem("achievement")]
	public List<AchievementRef> meta; // Not used in LevelQ
	
	/// <summary>
	/// Used to mark when an achievement is gained.
	/// </summary>
	public bool passed; // Has it been achieved?
	
	
	/// <summary>
	/// This constructor is for use by XML serialization only
	/// </summary>
	[Obsolete("This constructor is for use by XML serialization only", true)]
	public Achievement() {}
	
	public Achievement(string slug, string name, string description, bool passed, IImage icon) {
		this.slug = slug;
		this.name = name;
		this.description = description;
		
		this.passed = passed;
		this.icon = icon;
	}
	
	/// <summary>
	/// An AchievementRef with the same slug also counts as equal, and GetHashCode hashes that same
	/// slug so hashed collections agree with Equals.
	/// </summary>
	public override bool Equals(object obj)	{
		if(obj is Achievement) {
			return slug == ((Achievement)obj).slug;
		} else if(obj is AchievementRef) {
			return slug == ((AchievementRef)obj).slug;
		}
		return false;
	}
	
	public override int GetHashCode() {
		return slug.GetHashCode();
	}
	
	public string GetProductTag() {
		return slug.Split('-')[1];
	}
	
	public Level GetLevel() {
		// For a slug such as "a-b-3-c-7" this yields Mastery and GetOrdinal yields 7; a slug with
		// fewer parts makes the index throw.
		return (Level)int.Parse(slug.Split('-')[2]);
	}
	
	public string GetLevelTag() {
		return slug.Split('-')[3];
	}
	
	public int GetOrdinal() {
		return int.Parse(slug.Split('-')[4]);
	}
	
	public enum Level {
		Motivation = 1,
		Progress = 2,
		Mastery = 3,
		Knowledge = 4,
		Certification = 5
	}
}

/// <summary>
/// A list of achievement extensions.
/// </summary>
public static class ExtensionsForAchievementRef {
	public static Achievement DeRef(this AchievementRef r) {
		return Session.current.GetAchievementInfo(r.slug);
	}
	
	public static AchievementRef Ref(this Achievement a) {
		return new AchievementRef(a.slug);
	}
	
	public static IEnumerable<Achievement> DeRef(this IEnumerable<AchievementRef> c) {
		foreach(AchievementRef r in c)
			yield return r.DeRef();
	}
}
