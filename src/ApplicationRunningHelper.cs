/*
 * Checks whether another process with the same name as the current one is running. If one is
 * found, it restores that process's main window and brings it to the front, then returns true. The
 * window calls are imported from User32.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using WindowsPriderix.Helpers;

public static class ApplicationRunningHelper
{
    [DllImport("User32")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("User32")]
    private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

    [DllImport("User32")]
    private static extern bool IsIconic(IntPtr hWnd);

    public static bool AlreadyRunning()
    {
        var currentProcess = Process.GetCurrentProcess();

        var processName = currentProcess.ProcessName;
        var runningProcesses = Process.GetProcessesByName(processName);

        // The current process is always in this list, so more than one match means another process
        // shares the name.
        if (runningProcesses.Length > 1)
        {
            for (int i = 0; i < runningProcesses.Length; i++)
            {
                // Only the first other instance found is activated. True is returned whatever the
                // window calls report.
                if (runningProcesses[i].Id != currentProcess.Id)
                {
                    IntPtr hWnd = runningProcesses[i].MainWindowHandle;
                    // Restores a minimized window before it is brought to the front.
                    ShowWindowAsync(hWnd, (int)NativeMethods.WindowShowStyle.Restore);
                    SetForegroundWindow(hWnd);
                    break;
                }
            }

            return true;
        }
        else
        {
            return false;
        }
    }
}
