/*
 * Builds a lookup of localized texts from a CSV text asset under Resources, with one row per
 * E_LanguageText key. LoadLanguage must run before GetLangText, which throws for any key the table
 * lacks.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;


public class DataLoadManager : Singleton<DataLoadManager>
{
    /// <summary>
    /// Matches only commas that are followed by an even number of quotes up to the end of the line,
    /// which means commas outside quoted fields. For example, a,"b,c",d splits into a, "b,c" and d.
    /// </summary>
    private string SPLIT_RE = ",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))";
    private string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
    private char[] TRIM_CHARS = { '\"' };
    private Dictionary<E_LanguageText, st_language> m_dic = new Dictionary<E_LanguageText, st_language>();

    public void LoadLanguage(E_LANGUAGE code)
    {
        m_dic.Clear();
        m_dic = Read(code);
    }

    public string GetLangText(E_LanguageText t)
    {
        return m_dic[t].text;
    }

    // csv Read
    public Dictionary<E_LanguageText, st_language> Read(E_LANGUAGE code)
    {
        Dictionary<E_LanguageText, st_language> table = new Dictionary<E_LanguageText, st_language>();

        TextAsset data = Resources.Load("Langguage/Language_" + code.ToString()) as TextAsset;

        string[] lines = Regex.Split(data.ToString(), LINE_SPLIT_RE);

        if (lines.Length <= 1) return table;

        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = Regex.Split(lines[i], SPLIT_RE);

            if (values.Length == 0 || values[0] == "") continue;
            for (int j = 0; j < values.Length; j++)
            {
                values[j] = GetVerification(values[j]);
            }

            st_language entry = new st_language();
            // Enum.Parse throws on an unknown key name, a row with fewer than three fields throws
            // on indexing, and a repeated key makes Add throw.
            E_LanguageText key = (E_LanguageText)System.Enum.Parse(typeof(E_LanguageText), values[0]);


            entry.title = values[0];
            entry.text = values[1];
            entry.desc = values[2];


            table.Add(key, entry);
        }

        return table;
    }

    private string GetVerification(string str)
    {
        return str.TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace(@"\", "");
    }

}
