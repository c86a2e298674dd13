// Stand-in for the maker's Foss.TemplateLibrary and Foss.FossDoc.ThreadManagement libraries, which cannot be had here.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace Foss.TemplateLibrary
{
    /// <summary>Runs a delegate on the thread of a control (or other ISynchronizeInvoke), waiting for its result.</summary>
    public static class SynchronizeInvoker
    {
        public delegate T Invoker<T>();
        public delegate void VoidInvoker();

        public static T Invoke<T>(ISynchronizeInvoke target, Invoker<T> invoker)
        {
            return target.InvokeRequired ? (T)target.Invoke(invoker, null) : invoker();
        }

        public static void Invoke(ISynchronizeInvoke target, VoidInvoker invoker)
        {
            if (target.InvokeRequired)
            {
                target.Invoke(invoker, null);
            }
            else
            {
                invoker();
            }
        }
    }
}

namespace Foss.FossDoc.ThreadManagement
{
    /// <summary>Thread pool whose work items are named; an item's unhandled exception is traced under its name instead of ending the process.</summary>
    public static class MonitoredThreadPoolLocalized
    {
        public static bool QueueUserWorkItem(WaitCallback callback, object state, string name)
        {
            return ThreadPool.QueueUserWorkItem(s =>
            {
                try
                {
                    callback(s);
                }
                catch (Exception exception)
                {
                    Trace.WriteLine(name + ": " + exception);
                }
            }, state);
        }
    }
}
