using System.Collections.Generic;

/// <summary>
/// A set of tag names.
/// </summary>
public class POITags
{
    HashSet<string> tags = new HashSet<string>();

    /// <summary>
    /// Reads a comma-separated list; each tag is trimmed and lower case.
    /// </summary>
    public static POITags Parse(string list)
    {
        POITags result = new POITags();
        foreach (string tag in list.Split(','))
        {
            if (tag.Trim().Length > 0)
            {
                result.tags.Add(tag.Trim().ToLower());
            }
        }
        return result;
    }

    /// <summary>
    /// True when the two sets share a tag.
    /// </summary>
    public bool Test_AnySet(POITags other)
    {
        return tags.Overlaps(other.tags);
    }
}
