using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// The name/value pairs of one data entry, read from its &lt;property name="..." value="..."/&gt;
/// elements.
/// </summary>
public class DynamicProperties
{
    public Dictionary<string, string> Values = new Dictionary<string, string>();

    public DynamicProperties(XElement entry)
    {
        foreach (XElement property in entry.Elements("property"))
        {
            Values[property.Attribute("name").Value] = property.Attribute("value").Value;
        }
    }
}
