// Stand-in for the Unity PList reader class (PList : Dictionary<object,object>), built on plist-cil.
using System;
using System.Collections.Generic;
using System.Text;
using Claunia.PropertyList;

// Values: nested dicts are PList, arrays List<object>, integers int, reals float, booleans bool,
// strings string, dates DateTime, data byte[]. A missing key reads as null.
public class PList : Dictionary<object, object>
{
    public PList()
    {
    }

    // Loads an XML or binary plist file (throws as File.Open does when it is missing).
    public PList(string path)
    {
        Fill(PropertyListParser.Parse(path));
    }

    // Replaces the contents with the plist held in a string (XML as text).
    public void PListFromString(string text)
    {
        Clear();
        Fill(PropertyListParser.Parse(Encoding.UTF8.GetBytes(text ?? "")));
    }

    public new object this[object key]
    {
        get
        {
            object value;
            return key != null && TryGetValue(key, out value) ? value : null;
        }
        set { base[key] = value; }
    }

    private void Fill(NSObject root)
    {
        var dict = root as NSDictionary;
        if (dict == null)
            throw new FormatException("plist root is not a dictionary");
        foreach (KeyValuePair<string, NSObject> entry in dict)
            base[entry.Key] = Convert(entry.Value);
    }

    private static object Convert(NSObject o)
    {
        switch (o)
        {
            case null: return null;
            case NSDictionary d:
                var p = new PList();
                p.Fill(d);
                return p;
            case NSArray a:
                var list = new List<object>(a.Count);
                foreach (NSObject item in a) list.Add(Convert(item));
                return list;
            case NSString s: return s.Content;
            case NSNumber n:
                if (n.isBoolean()) return n.ToBool();
                if (n.isInteger()) return n.ToInt();
                return n.floatValue();
            case NSDate date: return date.Date;
            case NSData data: return data.Bytes;
            case UID uid: return uid.Bytes;
            default: return o.ToString();
        }
    }
}
