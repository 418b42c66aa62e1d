/*
 * Saves launcher settings per game, and one shared client state, as JSON files in a "ZenmeRia"
 * folder under local app data. GetSaveFolderPath finds or creates that folder. LoadLauncherData
 * and WriteGameData read and write "<gameno>_gamedata.mgd", and InitGameData turns a parsed object
 * into a GameData. LoadClientData and WriteClientData do the same for the single "clientdata.mgd".
 * The load and write methods swallow their exceptions, report failure through a bool, and begin
 * with a 10 ms Thread.Sleep.
 */
using ZenmeRia.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace ZenmeRia
{
    /// <summary>
    /// Per-game settings, all held as strings even where the value is numeric, such as region "-1".
    /// WriteGameData writes the JsonProperty names as keys and InitGameData reads the same names,
    /// so renaming a key on only one side breaks the round trip.
    /// </summary>
    public struct GameData
    {
        [JsonProperty(PropertyName = "execname")]
        public string execname { get; set; }

        [JsonProperty(PropertyName = "launcher_version")]
        public string launcher_version { get; set; }

        [JsonProperty(PropertyName = "launcher_url")]
        public string launcher_url { get; set; }

        [JsonProperty(PropertyName = "bundle_url")]
        public string bundle_url { get; set; }

        [JsonProperty(PropertyName = "auth_url")]
        public string auth_url { get; set; }

        [JsonProperty(PropertyName = "banner_url")]
        public string banner_url { get; set; }

        [JsonProperty(PropertyName = "td_channel_code")]
        public string td_channel_code { get; set; }

        [JsonProperty(PropertyName = "qk_product_code")]
        public string qk_product_code { get; set; }

        [JsonProperty(PropertyName = "qk_open_id")]
        public string qk_open_id { get; set; }

        [JsonProperty(PropertyName = "qk_login_url")]
        public string qk_login_url { get; set; }

        [JsonProperty(PropertyName = "qk_channel_code")]
        public string qk_channel_code { get; set; }

        [JsonProperty(PropertyName = "dx_version")]
        public string dx_version { get; set; }

        [JsonProperty(PropertyName = "region")]
        public string region { get; set; }

        [JsonProperty(PropertyName = "rsl_ratio")]
        public string rsl_ratio { get; set; }
    }

    /// <summary>
    /// The installed client version and the ids of the processes running in client slots 0 and 1,
    /// kept in clientdata.mgd.
    /// </summary>
    public struct ClientData
    {
        [JsonProperty(PropertyName = "client_main_version")]
        public string client_main_version { get; set; }

        [JsonProperty(PropertyName = "client_sub_version")]
        public string client_sub_version { get; set; }

        [JsonProperty(PropertyName = "one_process_id")]
        public string one_process_id { get; set; }

        [JsonProperty(PropertyName = "two_process_id")]
        public string two_process_id { get; set; }
    }

    /// <summary>
    /// Reads and writes the per-game and client JSON files in the "ZenmeRia" folder under
    /// local app data.
    /// </summary>
    public class GameInfo
    {
        private const string SaveFolderPath = "ZenmeRia";

        /// <summary>
        /// Fills each field of outData through MirUtil.GetObject, passing the key and the value to
        /// use in its place. outData is passed by ref, so the caller's struct is filled in place.
        /// LoadLauncherData calls this with a null obj when there is no file.
        /// </summary>
        public static void InitGameData(ref GameData outData, JObject obj)
        {
            outData.execname = MirUtil.GetObject(obj, "execname", "SYDENO");
            outData.region = MirUtil.GetObject(obj, "region", "-1");

            outData.launcher_version = MirUtil.GetObject(obj, "launcher_version", "0");
            outData.dx_version = MirUtil.GetObject(obj, "dx_version", GraphicEngine.DirectX.ToString());
            outData.rsl_ratio = MirUtil.GetObject(obj, "rsl_ratio", "0");

            //WinCP 서버인 경우 기본 바인딩 항목
            outData.launcher_url = MirUtil.GetObject(obj, "launcher_url", "http://203.0.113.10:30015");
            outData.bundle_url = MirUtil.GetObject(obj, "bundle_url", "http://203.0.113.10:30015");
            outData.auth_url = MirUtil.GetObject(obj, "auth_url", "http://203.0.113.10:5011");
            outData.banner_url = MirUtil.GetObject(obj, "banner_url", "http://203.0.113.10:30015/MirM_BannerInfo.txt");
            outData.td_channel_code = MirUtil.GetObject(obj, "td_channel_code", "123456");
            outData.qk_product_code = MirUtil.GetObject(obj, "qk_product_code", "YOUR_PRODUCT_CODE");
            outData.qk_open_id = MirUtil.GetObject(obj, "qk_open_id", "YOUR_OPEN_ID");
            outData.qk_login_url = MirUtil.GetObject(obj, "qk_login_url", "http://sdk.publisher.example/open/oauth");
            outData.qk_channel_code = MirUtil.GetObject(obj, "qk_channel_code", "default");
        }

        /// <summary>
        /// Returns LocalApplicationData combined with "ZenmeRia" and creates the folder if it is
        /// absent. All exceptions are swallowed. If the app data folder is missing, the result is
        /// an empty string, so a caller's Path.Combine gives a bare name such as "clientdata.mgd",
        /// resolved against the current directory. If only CreateDirectory fails, the path is still
        /// returned, and the caller's later file open fails into its own catch.
        /// </summary>
        public static string GetSaveFolderPath()
        {
            string appDataPath = string.Empty;
            string SafeFolderPath = string.Empty;
            try
            {
                appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (false == Directory.Exists(appDataPath))
                {
                    throw new Exception("Not Found AppData Folder");
                }

                SafeFolderPath = Path.Combine(appDataPath, SaveFolderPath);
                if (false == Directory.Exists(SafeFolderPath))            
                {
                    Directory.CreateDirectory(SafeFolderPath);
                }                
            }
            catch (Exception ex)
            {
            }

            return SafeFolderPath;
        }

        /// <summary>
        /// Returns true only when "&lt;_gameno&gt;_gamedata.mgd" exists, is non-empty and parses;
        /// for example, _gameno "7" reads 7_gamedata.mgd. A missing file still runs InitGameData
        /// with a null object but returns false. An empty file returns false with every field null.
        /// Any other failure returns false, with outData filled only as far as it got.
        /// </summary>
        public static bool LoadLauncherData(string _gameno, out GameData outData)
        {
            outData = new GameData();
                        
            string _bytes = string.Empty;
            string savepath = String.Empty;

            try
            {
                Thread.Sleep(10);
                string saveFolderPath = GetSaveFolderPath();
                savepath = Path.Combine(saveFolderPath, string.Format("{0}_gamedata.mgd", _gameno));

                if (File.Exists(savepath))
                {
                    using (StreamReader streamReader = new StreamReader(savepath, Encoding.UTF8))
                    {
                        _bytes = streamReader.ReadToEnd();
                    }

                    if (_bytes == "")
                        return false;
                    // A lone backslash would be read as a JSON escape, so a hand-written value
                    // like C:\Game would fail to parse; only then is the text read again with
                    // each backslash as a slash, giving C:/Game. Escapes written by
                    // WriteGameData stay as they are.
                    JObject obj;
                    try
                    {
                        obj = JObject.Parse(_bytes);
                    }
                    catch (JsonReaderException)
                    {
                        _bytes = _bytes.Replace('\\', '/');
                        // If the text still fails to parse after the replacement, this throws out
                        // of the inner catch into the outer one, and the method returns false.
                        obj = JObject.Parse(_bytes);
                    }
                    InitGameData(ref outData, obj);
                }
                else
                {                    
                    InitGameData(ref outData, null);
                    return false;
                }
            }

            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when clientdata.mgd exists, is non-empty and parses. A missing file or
        /// any exception sets "0", "0", "-1", "-1", the same values GetObject is given for absent
        /// keys, and returns false. An empty file returns false with every field still null.
        /// </summary>
        public static bool LoadClientData(out ClientData outClientData)
        {
            outClientData = new ClientData();
            string _bytes = string.Empty;
            string savepath = string.Empty;

            try
            {
                Thread.Sleep(10);
                string saveFolderPath = GetSaveFolderPath();
                savepath = Path.Combine(saveFolderPath, "clientdata.mgd");

                if (File.Exists(savepath))
                {
                    using (StreamReader streamReader = new StreamReader(savepath, Encoding.UTF8))
                    {
                        _bytes = streamReader.ReadToEnd();
                    }

                    if (_bytes == "")
                        return false;
                    // Unlike LoadLauncherData, every backslash becomes a slash before the first
                    // parse, not only after a failed one, so any JSON escape sequence in the file
                    // is changed too.
                    _bytes = _bytes.Replace('\\', '/');

                    JObject obj = JObject.Parse(_bytes);
                    outClientData.client_main_version = MirUtil.GetObject(obj, "client_main_version", "0");
                    outClientData.client_sub_version = MirUtil.GetObject(obj, "client_sub_version", "0");
                    outClientData.one_process_id = MirUtil.GetObject(obj, "one_process_id", "-1");
                    outClientData.two_process_id = MirUtil.GetObject(obj, "two_process_id", "-1");

                    return true;
                }
                else
                {
                    outClientData.client_main_version = "0";
                    outClientData.client_sub_version = "0";
                    outClientData.one_process_id = "-1";
                    outClientData.two_process_id = "-1";
                    return false;
                }
            }

            catch (Exception ex)
            {
                outClientData.client_main_version = "0";
                outClientData.client_sub_version = "0";
                outClientData.one_process_id = "-1";
                outClientData.two_process_id = "-1";
                return false;
            }
        }

        /// <summary>
        /// Overwrites "&lt;_gameno&gt;_gamedata.mgd" with _mirdata as JSON, using the JsonProperty
        /// names as keys, and returns false if anything throws. Backslashes in values are written
        /// escaped, so LoadLauncherData parses them on the first try.
        /// </summary>
        public static bool WriteGameData(string _gameno, GameData _mirdata)
        {
            bool issuccess = true;
            Thread.Sleep(10);
            string _bytes = string.Empty;
            try
            {
                string saveFolderPath = GetSaveFolderPath();
                string savepath = Path.Combine(saveFolderPath, string.Format("{0}_gamedata.mgd", _gameno));
                _bytes = JsonConvert.SerializeObject(_mirdata);

                JsonSerializer serializer = new JsonSerializer();
                // Null properties are left out of the file instead of being written as null, so
                // the next load sees them as absent keys.
                serializer.NullValueHandling = NullValueHandling.Ignore;

                // StreamWriter creates or truncates the file and writes UTF-8, matching the UTF-8
                // readers in the load methods.
                using (StreamWriter sw = new StreamWriter(savepath))
                using (JsonWriter writer = new JsonTextWriter(sw))
                {
                    serializer.Serialize(writer, _mirdata);
                }
            }
            catch (Exception ex)
            {
                issuccess = false;
            }
            return issuccess;
        }

        /// <summary>
        /// Does the same overwrite as WriteGameData, but to the one clientdata.mgd that every game
        /// number shares.
        /// </summary>
        public static bool WriteClientData(ClientData inClientData)
        {
            bool issuccess = true;
            Thread.Sleep(10);
            string _bytes = string.Empty;
            try
            {
                string saveFolderPath = GetSaveFolderPath();
                string savepath = Path.Combine(saveFolderPath, "clientdata.mgd");

                // MirUtil.WaitFileUnLock gets the path and 10000 before the file is opened; if
                // opening still fails, the exception lands in the catch and the method returns
                // false.
                MirUtil.WaitFileUnLock(savepath,10000);
                Thread.Sleep(10);
                _bytes = JsonConvert.SerializeObject(inClientData);

                JsonSerializer serializer = new JsonSerializer();
                serializer.NullValueHandling = NullValueHandling.Ignore;

                using (StreamWriter sw = new StreamWriter(savepath))
                using (JsonWriter writer = new JsonTextWriter(sw))
                {
                    serializer.Serialize(writer, inClientData);
                }
            }
            catch (Exception ex)
            {
                issuccess = false;
            }
            return issuccess;
        }

    }
}
