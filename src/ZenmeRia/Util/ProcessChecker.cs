using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace ZenmeRia.Util
{
    /// <summary>
    /// Client slots 0 and 1. The id of the process running in each slot is kept in clientdata.mgd
    /// (one_process_id, two_process_id), so a client started by an earlier run of the launcher is
    /// still seen.
    /// </summary>
    public static class ProcessChecker
    {
        private const string NoProcess = "-1";

        private static string GetSlotId(ClientData clientData, int slot)
        {
            return slot == 0 ? clientData.one_process_id : clientData.two_process_id;
        }

        private static void SetSlotId(ref ClientData clientData, int slot, string processId)
        {
            if (slot == 0)
                clientData.one_process_id = processId;
            else
                clientData.two_process_id = processId;
        }

        /// <summary>
        /// The process kept in the slot, or null when the slot is free or its process has ended.
        /// </summary>
        private static Process GetClientProcess(int slot)
        {
            GameInfo.LoadClientData(out ClientData clientData);
            if (!int.TryParse(GetSlotId(clientData, slot), out int processId) || processId < 0)
            {
                return null;
            }
            try
            {
                Process process = Process.GetProcessById(processId);
                return process.HasExited ? null : process;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Starts the client with exit events and keeps its id in the slot. A client that fails to
        /// start claims no slot; its error is shown to the user.
        /// </summary>
        public static void RunClient(int slot, string exePath, string arguments, EventHandler exited)
        {
            Process process = new Process();
            process.StartInfo = new ProcessStartInfo(exePath, arguments)
            {
                UseShellExecute = false
            };
            process.EnableRaisingEvents = true;
            process.Exited += exited;
            try
            {
                process.Start();
            }
            catch (Exception ex)
            {
                ShowRunError(ex.Message);
                return;
            }

            GameInfo.LoadClientData(out ClientData clientData);
            SetSlotId(ref clientData, slot, process.Id.ToString());
            GameInfo.WriteClientData(clientData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowRunError(string message)
        {
            App.ShowCommonPopup(message, PopupCommon.ButtonType.BtnOne);
        }

        public static bool IsClientRun(int slot)
        {
            return GetClientProcess(slot) != null;
        }

        /// <summary>
        /// Frees the slot that held processId and returns it; -1 when no slot held it.
        /// </summary>
        public static int ExitClient(int processId)
        {
            GameInfo.LoadClientData(out ClientData clientData);
            string id = processId.ToString();
            for (int slot = 0; slot < 2; slot++)
            {
                if (GetSlotId(clientData, slot) == id)
                {
                    SetSlotId(ref clientData, slot, NoProcess);
                    GameInfo.WriteClientData(clientData);
                    return slot;
                }
            }
            return -1;
        }

        /// <summary>
        /// Attaches the handler to a client still running in the slot from an earlier start of the
        /// launcher.
        /// </summary>
        public static void SetProcessExitedEvent(int slot, EventHandler exited)
        {
            Process process = GetClientProcess(slot);
            if (process == null)
            {
                return;
            }
            try
            {
                process.EnableRaisingEvents = true;
                process.Exited += exited;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ends both clients; their exit events free the slots.
        /// </summary>
        public static void GameKill()
        {
            for (int slot = 0; slot < 2; slot++)
            {
                Process process = GetClientProcess(slot);
                if (process == null)
                {
                    continue;
                }
                try
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
