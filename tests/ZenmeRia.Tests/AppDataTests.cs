/*
 * Round-trip tests for GameInfo's launcher and client files, MirUtil's JSON and file-lock helpers,
 * and ProcessChecker's client slots. The GameInfo and ProcessChecker tests use real files in the
 * folder GetSaveFolderPath gives, so each deletes its file first to get a known start.
 */
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;
using ZenmeRia.Util;

namespace ZenmeRia.Tests
{
    public class GameInfoTests
    {
        private const string TestGameNo = "test";

        private static string ClientDataPath => Path.Combine(GameInfo.GetSaveFolderPath(), "clientdata.mgd");

        [Fact]
        public void LauncherDataIsSavedAndLoadedBack()
        {
            string path = Path.Combine(GameInfo.GetSaveFolderPath(), TestGameNo + "_gamedata.mgd");
            File.Delete(path);

            // With no file, LoadLauncherData returns false but still fills data with defaults,
            // which the next lines check and then edit.
            Assert.False(GameInfo.LoadLauncherData(TestGameNo, out GameData data));
            Assert.Equal("-1", data.region);
            Assert.Equal("DirectX", data.dx_version);
            Assert.Equal("0", data.launcher_version);

            data.region = "1";
            data.dx_version = GraphicEngine.DirectX12.ToString();
            data.launcher_url = "http://127.0.0.1:30015";
            Assert.True(GameInfo.WriteGameData(TestGameNo, data));

            Assert.True(GameInfo.LoadLauncherData(TestGameNo, out GameData loaded));
            Assert.Equal("1", loaded.region);
            Assert.Equal("DirectX12", loaded.dx_version);
            Assert.Equal("http://127.0.0.1:30015", loaded.launcher_url);
            // The test never set execname, so SYDENO is a default that has to survive the write
            // and the load.
            Assert.Equal("SYDENO", loaded.execname);
            File.Delete(path);
        }

        [Fact]
        public void ClientDataIsSavedAndLoadedBack()
        {
            File.Delete(ClientDataPath);
            // As with launcher data, a missing file gives false plus defaults, and the process ids
            // default to -1.
            Assert.False(GameInfo.LoadClientData(out ClientData data));
            Assert.Equal("0", data.client_main_version);
            Assert.Equal("-1", data.two_process_id);

            data.client_main_version = "3";
            data.client_sub_version = "7";
            Assert.True(GameInfo.WriteClientData(data));

            Assert.True(GameInfo.LoadClientData(out ClientData loaded));
            Assert.Equal("3", loaded.client_main_version);
            Assert.Equal("7", loaded.client_sub_version);
            Assert.Equal("-1", loaded.one_process_id);
            File.Delete(ClientDataPath);
        }
    }

    public class MirUtilTests
    {
        [Fact]
        public void GetObjectGivesTheValueOrTheDefault()
        {
            JObject obj = JObject.Parse("{\"Code\": 200, \"Msg\": \"ok\", \"ImageFileData\": [\"a.png\", \"b.png\"]}");
            // GetObject returns values as strings, so the number 200 comes back as "200". A
            // missing key or a null object gives the default, which is empty when none is passed.
            Assert.Equal("200", MirUtil.GetObject(obj, "Code", "0"));
            Assert.Equal("ok", MirUtil.GetObject(obj, "Msg"));
            Assert.Equal("x", MirUtil.GetObject(obj, "Missing", "x"));
            Assert.Equal(string.Empty, MirUtil.GetObject(obj, "Missing"));
            Assert.Equal("x", MirUtil.GetObject(null, "Code", "x"));
            Assert.Equal(new[] { "a.png", "b.png" }, JArray.Parse(MirUtil.GetObject(obj, "ImageFileData")).ToObject<string[]>());
        }

        [Fact]
        public void WaitFileUnLockWaitsOnlyForAHeldFile()
        {
            string path = Path.GetTempFileName();
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                // While this stream holds the file with FileShare.None, the wait gives up at the
                // 200 limit and returns false.
                Assert.False(MirUtil.WaitFileUnLock(path, 200));
            }
            // Once the file is released, and also once it is deleted, it counts as unlocked.
            Assert.True(MirUtil.WaitFileUnLock(path, 200));
            File.Delete(path);
            Assert.True(MirUtil.WaitFileUnLock(path, 200));
        }
    }

    public class ProcessCheckerTests
    {
        [Fact]
        public void ClientRunsInItsSlotAndFreesItWhenItExits()
        {
            File.Delete(Path.Combine(GameInfo.GetSaveFolderPath(), "clientdata.mgd"));
            ManualResetEvent exited = new ManualResetEvent(false);
            // -2 differs from slot 0 and from -1, so the last check fails unless the handler
            // stored the real slot.
            int freedSlot = -2;

            // /bin/sleep 1 is a real process that ends by itself after a second. The Exited
            // handler runs on another thread, so it signals the event.
            ProcessChecker.RunClient(0, "/bin/sleep", "1", delegate (object sender, System.EventArgs e)
            {
                freedSlot = ProcessChecker.ExitClient(((Process)sender).Id);
                exited.Set();
            });

            Assert.True(ProcessChecker.IsClientRun(0));
            Assert.False(ProcessChecker.IsClientRun(1));
            // Waits up to 10000 ms for the exit. By then ExitClient, given the process id, must
            // have returned slot 0 and freed it.
            Assert.True(exited.WaitOne(10000));
            Assert.Equal(0, freedSlot);
            Assert.False(ProcessChecker.IsClientRun(0));
        }
    }
}
