using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Extension methods for sequences of named entities.
/// </summary>
public static class NamedEntityExtensions
{
    /// <summary>
    /// The first entity with this name; null when there is none.
    /// </summary>
    public static T Lookup<T>(this IEnumerable<T> entities, string name) where T : NamedEntity
    {
        return entities.FirstOrDefault(e => e.name == name);
    }
}
