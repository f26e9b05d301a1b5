/*
 * Keeps a process-wide stack of EventHandler callbacks and runs them when the application domain
 * unloads or the process exits. The static constructor creates the lock and the single instance,
 * and that instance's constructor subscribes one handler to both events. AddHandler pushes under
 * the lock, and the unload handler walks the stack under the same lock.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace f
{
    internal class ModuleUninitializer : Stack
    {
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the delegate now, so invoking it during teardown needs no further
                // compilation work.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                // lockTaken is set only when Enter actually acquired the monitor, so Exit never
                // runs for a lock this thread does not hold.
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            } // finally
        } // AddHandler

        [SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        } // ModuleUninitializer.ctor

        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(@lock, ref lockTaken);
                // Stack enumeration starts at the most recent push, so handlers run in reverse
                // order of registration; null entries are skipped.
                foreach (EventHandler current in this)
                {
                    if (current != null)
                    {
                        current(source, arguments);
                    } // if
                } // for
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            } // finally
        } // SingletonDomainUnload
    } // ModuleUninitializer
} // f
