/*
 * Keeps static language and message tables. LoadLanguages fills the language list from the
 * comma-separated text n.kd(). When k.jf.wt holds 999, it sets that index from the current
 * culture, then calls LoadMessages for the current language. LoadMessages fills the message table
 * from n.bdt(), using the column whose header equals the language name, and GetMessage reads from
 * that table. MapToLocaleCode turns a language name into a locale code. ApplyLanguage reloads the
 * messages and passes that code to a.I1iIil1Il1II.ayz().bkf.
 */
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
    /// Returns null rather than throwing when index is outside the list.
    /// </summary>
    public static he GetLanguage(int index)
    {
        if (index >= 0 && index < GetLanguages().Count)
        {
            return GetLanguages()[index];
        }
        return null;
    }

    /// <summary>
    /// Uses the stored index k.jf.wt. If no language exists at that index, a fixed fallback name
    /// from hg.awm is returned.
    /// </summary>
    public static string CurrentLanguageName()
    {
        he language = GetLanguage(k.jf.wt);
        if (language != null)
        {
            return language.avx();
        }
        return hg.awm(-1963942345);
    }

    public static void LoadLanguages()
    {
        GetLanguages().Clear();
        CultureInfo currentCulture = CultureInfo.CurrentCulture;
        int detectedIndex = 0;
        using (StringReader stringReader = new StringReader(n.kd()))
        {
            // The header row is read and discarded.
            stringReader.ReadLine().Split(',');
            string line;
            while ((line = stringReader.ReadLine()) != null)
            {
                // Each row needs at least three cells: its 1-based number, the value stored with
                // avx (compared with the culture's two-letter ISO name) and the value stored with
                // avy. Shorter rows throw IndexOutOfRangeException.
                string[] cells = line.Split(',');
                he language = new he();
                language.avx(cells[1]);
                language.avy(cells[2]);
                if (currentCulture.TwoLetterISOLanguageName == language.avx())
                {
                    // For example, a row starting "3" whose avx value matches gives detectedIndex
                    // 2. With no match, detectedIndex stays 0.
                    detectedIndex = int.Parse(cells[0]) - 1;
                }
                GetLanguages().Add(language);
            }
        }
        // Only the value 999 is replaced by the detected index; any other stored index is kept.
        if (k.jf.wt == 999)
        {
            k.jf.wt = detectedIndex;
        }
        LoadMessages(CurrentLanguageName());
    }

    public static void LoadMessages(string languageName)
    {
        GetMessages().Clear();
        string message;
        using (StringReader stringReader = new StringReader(n.bdt()))
        {
            // Columns are matched by header name. When no header matches, column equals the
            // column count and only rows with extra fields are used.
            string[] header = stringReader.ReadLine().Split(',');
            int column = 0;
            while (column < header.Length && !languageName.Equals(header[column]))
            {
                column++;
            }
            string line;
            while ((line = stringReader.ReadLine()) != null)
            {
                Regex regex = new Regex(hg.awm(-1963942340));
                string[] cells = regex.Split(line);
                if (cells.Length == 0)
                {
                    continue;
                }
                // The first cell must parse as an int, or FormatException is thrown.
                int key = int.Parse(cells[0]);
                if (cells.Length > column)
                {
                    message = cells[column];
                    // An empty cell falls back to the second cell of the row.
                    if (message.Equals(string.Empty))
                    {
                        message = cells[1];
                    }
                    message = message.Replace(hg.awm(-1963942393), hg.awm(-1963942388));
                    message = message.TrimStart('"');
                    message = message.TrimEnd('"');
                    // Dictionary.Add throws ArgumentException if the same key appears twice.
                    GetMessages().Add(key, message);
                }
            }
        }
    }

    public static string GetMessage(int id)
    {
        string value = string.Empty;
        if (GetMessages().ContainsKey(id))
        {
            GetMessages().TryGetValue(id, out value);
        }
        else
        {
            // An unknown id shows a message box that includes the id, and an empty string is
            // returned.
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
            // Names that match none of the five comparisons get this default code.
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
        // Messages are reloaded before the locale code is passed on.
        LoadMessages(languageName);
        string localeCode = MapToLocaleCode(languageName);
        a.I1iIil1Il1II.ayz().bkf(localeCode);
    }
}
