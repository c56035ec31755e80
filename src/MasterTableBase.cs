/*
 * Loads a CSV text resource into a list of typed records. Load takes the first line as column
 * names, and ParseLine turns each later line into a name-to-value map. MasterBase.Load then writes
 * each value into the property of the same name by reflection. All stays null until Load runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.Globalization;

public class MasterTableBase<T> where T : MasterBase, new() 
{
    // Variables

    protected List<T> masters = null;




    // Properties

    public List<T> All
    {
        get
        {
            return masters;
        }
    }

    // Functions

    public void Load(string filePath)
    {
        var str = (Resources.Load(filePath, typeof(TextAsset)) as TextAsset).text;
        // Removing carriage returns lets Windows line ends split cleanly; the added newline leaves
        // an empty last line, which ParseLine skips.
        str = str.Trim().Replace("\r", string.Empty) + "\n";
        var lines = str.Split('\n').ToList();

        var headerElements = lines[0].Split(',');
        lines.RemoveAt(0);

        masters = new List<T>();
        foreach (var line in lines)
        {
            ParseLine(line, headerElements);
        }
    }

    private void ParseLine(string line, string[] headerElements)
    {
        var elements = line.Split(',');
        // A blank line splits into one empty element and is skipped without a warning.
        if (elements.Length == 1 && elements[0] == string.Empty)
        {
            return;
        }

        // A row whose column count differs from the header is logged and dropped, so a comma
        // inside a value loses that row.
        if (elements.Length != headerElements.Length)
        {
            Debug.LogWarning(string.Format("can't load: {0}", line));
            return;
        }

        var param = new Dictionary<string, string>();
        for (int i = 0; i < elements.Length; i++)
        {
            param.Add(headerElements[i], elements[i]);
        }

        var tbl = new T();
        tbl.Load(param);
        masters.Add(tbl);
    }
}

public class MasterBase
{
    public void Load(Dictionary<string, string> param)
    {
        foreach (var key in param.Keys)
        {
            SetField(key, param[key]);
        }
    }

    private void SetField(string key, string value)
    {
        const BindingFlags flag = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;

        // The property must be named exactly as its header column and may be public or private.
        // Numbers parse with the invariant culture, so decimals use a dot. Property types other
        // than int, string, double or float are left unset.
        PropertyInfo info = this.GetType().GetProperty(key, flag);

        if (info.PropertyType == typeof(int))
        {
            info.SetValue(this, int.Parse(value, CultureInfo.InvariantCulture), null);
        }
        else if (info.PropertyType == typeof(string))
        {
            info.SetValue(this, value, null);
        }
        else if (info.PropertyType == typeof(double))
        {
            info.SetValue(this, double.Parse(value, CultureInfo.InvariantCulture), null);
        }
        else if (info.PropertyType == typeof(float))
        {
            info.SetValue(this, float.Parse(value, CultureInfo.InvariantCulture), null);
        }
    }
}
