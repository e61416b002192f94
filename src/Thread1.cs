using System.Windows.Forms;

public class Thread1
{

    public static void ThreadProc()
    {
        // If the window is not running yet, this polls every 100 ms until it runs or quits.
        if (Module1.myForm_IsRunning == false)
        {
            while (Module1.myForm_IsQuitting == false)
            {
                System.Threading.Thread.Sleep(100);
                if (Module1.myForm_IsRunning == true)
                    break;
            }
        }
        System.Threading.Thread.Sleep(100);

        // Set only after the startup wait, so the flag marks the refresh loop alone.
        Module1.Thread1Running = true;
        if (Module1.myForm_IsQuitting == false)
        {
            do
            {
                uint i = 5;
                // Five forced refreshes per pass, then a 20 ms pause.
                do
                {
                    Module1.Test_ForceWinIo();
                    i = i - 1;
                }
                while (i > 0);
                System.Threading.Thread.Sleep(20);
            }
            while (Module1.myForm_IsQuitting == false);
        }
        Module1.Thread1Running = false;
        // The scheduler is stopped only after the flag is cleared, on every exit path.
        Module1.vTaskEndScheduler();
    }

}
