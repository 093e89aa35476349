// Stand-in for NGUI's Localization: texts by key and language, read from Resources/Localization.txt (CSV).
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    static string[] header;
    static Dictionary<string, string[]> rows;
    static string current;

    public static string language
    {
        get
        {
            Load();
            return current;
        }
        set { current = value; }
    }

    public static string Get(string key, bool warnIfMissing = true)
    {
        Load();
        int col = System.Array.IndexOf(header, current);
        string[] row;
        if (col > 0 && rows.TryGetValue(key, out row) && col < row.Length && row[col] != "")
        {
            return row[col];
        }
        if (warnIfMissing)
        {
            Debug.LogWarning("Localization: no " + current + " " + key);
        }
        return key;
    }

    static void Load()
    {
        if (rows != null)
        {
            return;
        }
        rows = new Dictionary<string, string[]>();
        header = new string[0];
        TextAsset asset = Resources.Load("Localization") as TextAsset;
        foreach (string raw in asset == null ? header : asset.text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            if (line != "")
            {
                string[] f = Split(line);
                if (header.Length == 0)
                {
                    header = f;
                }
                else
                {
                    rows[f[0]] = f;
                }
            }
        }
        if (current == null && header.Length > 1)
        {
            current = header[1];
        }
    }

    static string[] Split(string line)
    {
        List<string> f = new List<string>();
        string s = "";
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
            {
                s += c;
                i++;
            }
            else if (c == '"')
            {
                quoted = !quoted;
            }
            else if (c == ',' && !quoted)
            {
                f.Add(s);
                s = "";
            }
            else
            {
                s += c;
            }
        }
        f.Add(s);
        return f.ToArray();
    }
}
