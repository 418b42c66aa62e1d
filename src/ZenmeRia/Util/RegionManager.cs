using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace ZenmeRia.Util
{
    /// <summary>
    /// The launcher's texts per language, from the embedded RegionText.csv: its header names the
    /// languages after the id column, and each row holds one id's text in each of them, in quotes
    /// where it contains a comma.
    /// </summary>
    public static class RegionManager
    {
        private const string TableResourceName = "ZenmeRia.RegionText.csv";

        private const string DefaultLocaleKey = "en";

        /// <summary>
        /// The row that names each language in itself, as the options list shows it.
        /// </summary>
        private const int LanguageNameId = 100;

        /// <summary>
        /// The row that holds the font family of each language.
        /// </summary>
        private const int FontFamilyId = 101;

        private static readonly Regex CsvSplit = new Regex(",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");

        private static readonly List<string> _localeKeys = new List<string>();

        private static readonly Dictionary<int, string[]> _texts = new Dictionary<int, string[]>();

        private static int _currentIndex;

        static RegionManager()
        {
            using (Stream stream = typeof(RegionManager).Assembly.GetManifestResourceStream(TableResourceName))
            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                string[] header = reader.ReadLine().Split(',');
                for (int i = 1; i < header.Length; i++)
                {
                    _localeKeys.Add(header[i]);
                }

                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length == 0)
                    {
                        continue;
                    }
                    string[] cells = CsvSplit.Split(line);
                    string[] texts = new string[_localeKeys.Count];
                    for (int i = 0; i < texts.Length; i++)
                    {
                        texts[i] = cells[i + 1].Trim('"');
                    }
                    _texts.Add(int.Parse(cells[0]), texts);
                }
            }
        }

        /// <summary>
        /// region is GameData.region: "-1" follows the system's UI language, and English where that
        /// is not in the table; any other value is the index of a language.
        /// </summary>
        public static void SetRegion(string region)
        {
            if (!int.TryParse(region, out int index) || index < 0 || index >= _localeKeys.Count)
            {
                index = _localeKeys.IndexOf(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
                if (index < 0)
                {
                    index = _localeKeys.IndexOf(DefaultLocaleKey);
                }
            }
            _currentIndex = index;
        }

        public static int GetCurrentIndex()
        {
            return _currentIndex;
        }

        /// <summary>
        /// The name of each language in the table, in index order.
        /// </summary>
        public static List<string> GetLanguageNames()
        {
            return new List<string>(_texts[LanguageNameId]);
        }

        /// <summary>
        /// The text of id in the current language; string.Empty for an unknown id.
        /// </summary>
        public static string GetString(int id)
        {
            if (_texts.TryGetValue(id, out string[] texts))
            {
                return texts[_currentIndex];
            }
            return string.Empty;
        }

        public static string GetCurrentLocaleKey()
        {
            return _localeKeys[_currentIndex];
        }

        public static string NowFontPath()
        {
            return GetString(FontFamilyId);
        }
    }
}
