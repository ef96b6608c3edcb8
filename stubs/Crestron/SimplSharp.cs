// Stand-in for the control processor's SIMPL# runtime (Crestron.SimplSharp): only the members
// that the modules and the library call. The console and the error log go to standard output
// and standard error; the locks and events are handed to System.Threading.
using System;
using System.Threading;

namespace Crestron.SimplSharp
{
    /// <summary>
    /// Text passed between SIMPL+ and SIMPL#
    /// </summary>
    public class SimplSharpString
    {
        string _value;

        public SimplSharpString(string value)
        {
            _value = value ?? string.Empty;
        }

        public override string ToString()
        {
            return _value;
        }
    }

    /// <summary>
    /// The processor's console, written to standard output
    /// </summary>
    public static class CrestronConsole
    {
        public static void PrintLine(string message)
        {
            Console.Out.WriteLine(message);
        }

        public static void PrintLine(string format, params object[] args)
        {
            Console.Out.WriteLine(format, args);
        }
    }

    /// <summary>
    /// The processor's error log, written to standard error
    /// </summary>
    public static class ErrorLog
    {
        public static void Error(string format, params object[] args)
        {
            Console.Error.WriteLine("Error: " + Format(format, args));
        }

        public static void Warn(string format, params object[] args)
        {
            Console.Error.WriteLine("Warning: " + Format(format, args));
        }

        /// <summary>
        /// A message without arguments is written as it is, braces and all
        /// </summary>
        static string Format(string format, object[] args)
        {
            return args.Length == 0 ? format : string.Format(format, args);
        }
    }

    /// <summary>
    /// Lock held between Enter and Leave
    /// </summary>
    public class CCriticalSection
    {
        readonly object _lock = new object();

        public void Enter()
        {
            Monitor.Enter(_lock);
        }

        public void Leave()
        {
            Monitor.Exit(_lock);
        }
    }

    /// <summary>
    /// Auto-reset event
    /// </summary>
    public class CEvent
    {
        readonly EventWaitHandle _event = new EventWaitHandle(false, EventResetMode.AutoReset);

        public void Close()
        {
            _event.Close();
        }

        public bool Reset()
        {
            return _event.Reset();
        }

        public bool Set()
        {
            return _event.Set();
        }

        public bool Wait(int timeOutInMs)
        {
            return _event.WaitOne(timeOutInMs);
        }
    }

    /// <summary>
    /// Mutex
    /// </summary>
    public class CMutex
    {
        readonly Mutex _mutex = new Mutex();

        public void Close()
        {
            _mutex.Close();
        }

        public void ReleaseMutex()
        {
            _mutex.ReleaseMutex();
        }

        public bool WaitForMutex()
        {
            return _mutex.WaitOne();
        }
    }

    /// <summary>
    /// Timer; the library only declares a field of it, so it has no members here
    /// </summary>
    public class CTimer
    {
    }
}
