/*
 * Reports device and process memory for the IDeviceInfo members by querying Android's
 * ActivityManager. FreeStorage yields the device's total RAM in bytes, and Uptime yields the
 * current process's summed PSS in kilobytes; Model and Manufacturer turn these into KB and MB
 * text. Each query traces its failure, breaks into an attached debugger and returns zero.
 */
using System;
using Android.App;
using Android.OS;
using Zennorio.Client.Enums;
namespace App
{
	/// <summary>
	/// Memory Handler for the Android OS
	/// </summary>
internal class MemoryReporter : IDeviceInfo
    {
        private ILogger logger;

        internal MemoryReporter(ILogger logger)
        {
            this.logger = logger;
        }

        public long TotalStorage()
        {
            return 0L;
        }

        /// <summary>
        /// Reads MemoryInfo.TotalMem, which is the device's total RAM in bytes, not its free
        /// memory; if any step throws, memForApp is still 0 and that is returned.
        /// </summary>
        public long FreeStorage()
        {
            long memForApp = 0;
            try
            {
                Android.App.ActivityManager activityManager = null;
                Android.App.ActivityManager.MemoryInfo info = null;
                info = new ActivityManager.MemoryInfo();
                activityManager = (ActivityManager)Application.Context.GetSystemService(Android.Content.Context.ActivityService);
                activityManager.GetMemoryInfo(info);
                memForApp = info.TotalMem;
                return memForApp;
            }
            catch (System.Exception ex)
            {
                var trace = ProgramTraceType.ErrorsAndCrashes;
                string errorMessage = "Failed to read memory: " + ex.Message;
                TraceWriter.WriteTrace(trace, errorMessage);
                // Breaks only under an attached debugger, so normal runs just log and continue.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }

            return memForApp;
        }
        public long Uptime()
        {
            long mem = 0;
            int [] pids=null;
            try
            {
                var activityManager = (ActivityManager)Application.Context.GetSystemService(Android.Content.Context.ActivityService);
                var pid = Android.OS.Process.MyPid();
                pids = new int[] { pid };
                // Only this process's pid is passed, so one entry comes back; TotalPss is in
                // kilobytes, and the loop sums whatever entries arrive.
                Debug.MemoryInfo[] memoryInfos = activityManager.GetProcessMemoryInfo(pids);
          
                foreach (Debug.MemoryInfo si in memoryInfos)
                {
                    mem += si.TotalPss;
                }
            }
            catch (System.Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "App Memory Virtual " + ex.Message);
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
            }

            return mem;
        }
        /// <summary>
        /// Forces a full collection and blocks until queued finalizers finish; any failure is
        /// traced as ignorable.
        /// </summary>
        public void Refresh()
        {
            try
            {
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch (System.Exception ex)
            {
                TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Force GC " + ex.Message);
            }
        }

        public string Model()
        {
            // Uptime is already in KB, so multiplying by 1024 and then dividing by 1024 leaves it
            // unchanged: 51200 gives "51200 KB".
            return ConvertVirtualMemToK(Uptime() * 1024);
        }
        public string Manufacturer()
        {
            // Integer division truncates: 4294967296 bytes gives "4096 MB", and a failed read
            // gives "0 MB".
            return ConvertPhyMemToT(FreeStorage());
        }
        public string GetNativeMemoryText()
        {
            // TotalStorage returns 0, so this is always "0 MB".
            return ConvertPhyMemToT(TotalStorage());
        }
        private string ConvertVirtualMemToK(long memory)
        {
            return (memory / 1024).ToString() + " KB";
        }
        private string ConvertPhyMemToT(long memory)
        {
            return (memory / 1048576).ToString() + " MB";
        }

        public string OsVersion()
        {
            return string.Empty;
        }
        public string AppVersion()
        {
            return string.Empty;
        }
    }

}
