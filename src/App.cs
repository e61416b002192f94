using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;


    internal class App
    {
        [STAThread]
        public static void Main()
        {
            Application.ThreadException += new ThreadExceptionEventHandler(OnUnhandled);
            Globals.myForm = new MSVC_Test02.MyForm();
            Globals.oThread1 = new Thread(new ThreadStart(Thread1.ThreadProc));
            Globals.oThread1.Start();
            Application.Run(Globals.myForm);
        }

        // Application Thread Exception Handler
        public static void OnUnhandled(object sender, ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, "DFV Global Exeception");
            // Setting the quit flag before exiting lets the polling worker leave its loop and stop
            // the scheduler.
            Module1.myForm_IsQuitting = true;
            Application.ExitThread();
        }

    }

class ModuleUninitializer : System.Collections.Stack
{
    private static object @lock;

    internal static ModuleUninitializer _ModuleUninitializer;

    /// <summary>Initializes ModuleUninitializer.</summary>
    [System.Security.SecurityCritical]
    static ModuleUninitializer()
    {
        @lock = new object();
        _ModuleUninitializer = new ModuleUninitializer();
    }

    // Should really never spend any significant time inside a lock.
    /// <summary>
    /// Adds an EventHandler to an internal
    /// list.
    /// </summary>
    /// <param name="handler">An EventHandler to be called when ProcessExit or 
    /// DomainUnload is raised.</param>
    [System.Security.SecuritySafeCritical]
    internal void AddHandler(System.EventHandler handler)
    {
        // taken records whether Monitor.Enter actually acquired the lock, so finally releases only
        // a lock that is held.
        bool taken = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            // The ref overload sets taken inside the protected region, so an asynchronous abort
            // cannot leave the lock held and unreleased.
            System.Threading.Monitor.Enter(@lock, ref taken);
            // Preparing the delegate now means it needs no JIT work when it runs during shutdown.
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
            // Stack order means handlers run last-added first when the domain unloads.
            base.Push(handler);
        }
        finally
        {
            if (taken)
                System.Threading.Monitor.Exit(@lock);
        }
    }

    [System.Security.SecuritySafeCritical]
    private ModuleUninitializer()
    {
        System.EventHandler singletonUnloadHandler =
            new System.EventHandler(SingletonDomainUnload);

        System.AppDomain currentDomain = System.AppDomain.CurrentDomain;
        // The same handler is hooked to both events so cleanup runs whether the domain unloads or
        // the process exits.
        currentDomain.DomainUnload += singletonUnloadHandler;
        currentDomain.ProcessExit += singletonUnloadHandler;
    }

    // Runs whenever one of our AppDomains is unloaded.
    /// <summary>
    /// The method called when ProcessExit or 
    /// DomainUnload is raised. This will invoke
    /// each of the handlers in the internal list.
    /// </summary>
    /// <param name="source">not used</param>
    /// <param name="arguments">not used</param>
    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    [System.Security.SecurityCritical]
    private void SingletonDomainUnload(object source,
                                       System.EventArgs arguments)
    {
        bool taken = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            System.Threading.Monitor.Enter(@lock, ref taken);
            // Handlers run while the lock is held, so a handler that calls AddHandler from another
            // thread would block until the loop finishes.
            foreach (System.EventHandler handler in this)
                handler(source, arguments);
        }
        finally
        {
            if (taken)
                System.Threading.Monitor.Exit(@lock);
        }
    }
}
