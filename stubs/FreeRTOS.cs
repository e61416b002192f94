// Stand-in for the FreeRTOS kernel, which is native code not available here: it only records
// whether the scheduler still runs. Ending it does not end the process.
internal static partial class Module1
{
    public static bool xSchedulerRunning = true;

    public static void vTaskEndScheduler()
    {
        xSchedulerRunning = false;
    }
}
