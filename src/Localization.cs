using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;

public sealed class Localization
{
    private static List<he> languages = new List<he>();

    private static Dictionary<int, string> messages = new Dictionary<int, string>();

    public static List<he> GetLanguages()
    {
        return languages;
    }

    public static void SetLanguages(List<he> list)
    {
        languages = list;
    }

    public static Dictionary<int, string> GetMessages()
    {
        return messages;
    }

    public static void SetMessages(Dictionary<int, string> table)
    {
        messages = table;
    }

    /// <summary>
    /// An index outside the list returns null instead of throwing.
    /// </summary>
    public static he GetLanguage(int index)
    {
        if (index >= 0 && index < GetLanguages().Count)
        {
            return GetLanguages()[index];
        }
        return null;
    }

    public static string CurrentLanguageName()
    {
        he language = GetLanguage(k.jf.wt);
        if (language != null)
        {
            return language.avx();
        }
        // Fallback name used when the stored index matches no loaded language.
        return hg.awm(-1963942345);
    }

    /// <summary>
    /// Table rows are "id,name,extra" after one header line. The id is 1-based, so matching id 3
    /// selects list index 2.
    /// </summary>
    public static void LoadLanguages()
    {
        GetLanguages().Clear();
        CultureInfo currentCulture = CultureInfo.CurrentCulture;
        int num = 0;
        using (StringReader stringReader = new StringReader(n.kd()))
        {
            stringReader.ReadLine().Split(',');
            string text;
            while ((text = stringReader.ReadLine()) != null)
            {
                string[] array = text.Split(',');
                he language = new he();
                string s = array[0];
                language.avx(array[1]);
                language.avy(array[2]);
                // Compares the culture's two-letter code with column 1. With no match the index
                // stays 0.
                if (currentCulture.TwoLetterISOLanguageName == language.avx())
                {
                    num = int.Parse(s) - 1;
                }
                GetLanguages().Add(language);
            }
        }
        // 999 marks that no language has been chosen yet, so only then is the detected one
        // applied.
        if (k.jf.wt == 999)
        {
            k.jf.wt = num;
        }
        LoadMessages(CurrentLanguageName());
    }

    public static void LoadMessages(string languageName)
    {
        GetMessages().Clear();
        string text;
        using (StringReader stringReader = new StringReader(n.bdt()))
        {
            // Columns are matched by header name. When no header matches, num equals the column
            // count and only rows with extra fields are used.
            string[] array = stringReader.ReadLine().Split(',');
            int num = 0;
            while (num < array.Length && !languageName.Equals(array[num]))
            {
                num++;
            }
            string text2;
            while ((text2 = stringReader.ReadLine()) != null)
            {
                Regex regex = new Regex(hg.awm(-1963942340));
                string[] array2 = regex.Split(text2);
                if (array2.Length == 0)
                {
                    continue;
                }
                int key = int.Parse(array2[0]);
                if (array2.Length > num)
                {
                    text = array2[num];
                    // An empty translation falls back to column 1.
                    if (text.Equals(string.Empty))
                    {
                        text = array2[1];
                    }
                    text = text.Replace(hg.awm(-1963942393), hg.awm(-1963942388));
                    text = text.TrimStart('"');
                    text = text.TrimEnd('"');
                    // Dictionary.Add throws on a repeated id.
                    GetMessages().Add(key, text);
                }
            }
        }
    }

    /// <summary>
    /// A missing id shows a message box and returns an empty string, never null.
    /// </summary>
    public static string GetMessage(int id)
    {
        string value = string.Empty;
        if (GetMessages().ContainsKey(id))
        {
            GetMessages().TryGetValue(id, out value);
        }
        else
        {
            MessageBox.Show(hg.awm(-1963945484) + id.ToString(), hg.awm(-1963948078));
        }
        return value;
    }

    public static string CurrentLocaleCode()
    {
        return CurrentLocaleCode(k.jf.wt);
    }

    public static string MapToLocaleCode(string languageName)
    {
        string result;
        if (languageName.Equals(hg.awm(-1963945517)))
        {
            result = hg.awm(-1963945512);
        }
        else if (languageName.Equals(hg.awm(-1963945578)))
        {
            result = hg.awm(-1963945600);
        }
        else if (languageName.Equals(hg.awm(-1963945662)))
        {
            result = hg.awm(-1963945652);
        }
        else if (languageName.Equals(hg.awm(-1963945714)))
        {
            result = hg.awm(-1963945737);
        }
        else if (languageName.Equals(hg.awm(-1963945807)))
        {
            result = hg.awm(-1963945794);
        }
        else
        {
            // Any unrecognised language name maps to this default code.
            result = hg.awm(-1963945866);
        }
        return result;
    }

    public static string CurrentLocaleCode(int index)
    {
        return MapToLocaleCode(CurrentLanguageName());
    }

    public static void ApplyLanguage(int index)
    {
        string languageName = CurrentLanguageName();
        // Messages are reloaded before the locale code is passed on, so both follow the same
        // current language.
        LoadMessages(languageName);
        string localeCode = MapToLocaleCode(languageName);
        a.I1iIil1Il1II.ayz().bkf(localeCode);
    }
}
