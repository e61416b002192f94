using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The window's state is static, so these run one after another and reset it first.
public class AppTests
{
    static Thread StartMain()
    {
        Module1.myForm_IsRunning = false;
        Module1.myForm_IsQuitting = false;
        Module1.Thread1Running = false;
        // Set to true so each test can see the scheduler flag cleared when the app ends.
        Module1.xSchedulerRunning = true;
        Globals.myForm = null;
        // Each run of Main hooks the handler again.
        Application.ThreadException -= App.OnUnhandled;
        Thread main = new Thread(App.Main);
        main.SetApartmentState(ApartmentState.STA);
        main.Start();
        // Handlers can only be attached once Main has created the form.
        Until(() => Globals.myForm != null);
        return main;
    }

    static void Until(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done())
        {
            Assert.True(DateTime.Now < end, "timed out");
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void WindowIsRepaintedUntilClosedThenSchedulerEnds()
    {
        Thread main = StartMain();
        int paints = 0;
        Globals.myForm.Paint += (s, e) => Interlocked.Increment(ref paints);
        Until(() => Module1.Thread1Running && paints > 5);
        // The form belongs to the main thread, so closing is posted to it.
        Globals.myForm.BeginInvoke(new Action(Globals.myForm.Close));
        Assert.True(main.Join(5000));
        Assert.True(Globals.oThread1.Join(1000));
        Assert.False(Module1.Thread1Running);
        Assert.False(Module1.xSchedulerRunning);
    }

    [Fact]
    public void UnhandledExceptionShowsMessageThenQuits()
    {
        Thread main = StartMain();
        int thrown = 0;
        Globals.myForm.Paint += (s, e) =>
        {
            // Only the first paint throws, so the repaint loop raises a single message box.
            if (Interlocked.Exchange(ref thrown, 1) == 0)
                throw new InvalidOperationException("paint failed");
        };
        Form box = null;
        // The message box is the only other open form.
        Until(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Globals.myForm)) != null);
        Assert.Equal("DFV Global Exeception", box.Text);
        // Mono's message box keeps the text it shows in msgbox_text.
        Assert.Equal("paint failed", box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
        Assert.False(Module1.myForm_IsQuitting);
        box.BeginInvoke(new Action(box.Close));
        Assert.True(main.Join(5000));
        Assert.True(Module1.myForm_IsQuitting);
        Assert.True(Globals.oThread1.Join(1000));
        Assert.False(Module1.xSchedulerRunning);
    }

    [Fact]
    public void WorkerEndsSchedulerWhenQuitBeforeWindowRuns()
    {
        Module1.myForm_IsRunning = false;
        // Quitting with the window never running: the worker must still clear both flags.
        Module1.myForm_IsQuitting = true;
        Module1.xSchedulerRunning = true;
        Thread1.ThreadProc();
        Assert.False(Module1.Thread1Running);
        Assert.False(Module1.xSchedulerRunning);
    }

    [Fact]
    public void UninitializerRunsHandlersLastAddedFirstOnUnload()
    {
        string file = Path.GetTempFileName();
        // A child domain is needed so that unloading it fires the handlers.
        AppDomain child = AppDomain.CreateDomain("child", null, AppDomain.CurrentDomain.SetupInformation);
        // The static callback runs in the child domain and reads the path from its data.
        child.SetData("file", file);
        child.DoCallBack(AddHandlers);
        Assert.Equal("", File.ReadAllText(file));
        AppDomain.Unload(child);
        Assert.Equal("second;first;", File.ReadAllText(file));
    }

    static void AddHandlers()
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler((s, e) => Append("first;"));
        ModuleUninitializer._ModuleUninitializer.AddHandler((s, e) => Append("second;"));
    }

    static void Append(string text)
    {
        File.AppendAllText((string) AppDomain.CurrentDomain.GetData("file"), text);
    }
}
