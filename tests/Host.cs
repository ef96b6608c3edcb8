using System;
using System.IO;
using Crestron.Logos.SplusObjects;
using Nvr;
using welraVio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Does the host's part for the tests: the recorder stand-in on a free loopback port, and the
    /// modules started and driven through the runtime stand-in's host-side surface
    /// </summary>
    static class Host
    {
        public static NvrServer StartRecorder(NvrSettings settings)
        {
            NvrServer recorder = new NvrServer(settings);
            recorder.Start(0);
            return recorder;
        }

        /// <summary>
        /// A connection to the recorder behind the licence gate, as HikClient makes it
        /// </summary>
        public static HikConnection Connect(NvrServer recorder, bool debug)
        {
            return new HikConnection("127.0.0.1", (ushort)recorder.Port, "admin", "admin", debug);
        }

        /// <summary>
        /// Start the module and give it the recorder's address and credentials
        /// </summary>
        public static T Start<T>(T module, int port, string password) where T : SplusObject
        {
            module.Start();
            Set(module, "ADDRESS", "127.0.0.1");
            Set(module, "PORT", port.ToString());
            Set(module, "HIKUSER", "admin");
            Set(module, "HIKPASSWORD", password);
            return module;
        }

        public static void Set(SplusObject module, string name, string value)
        {
            Assert.True(module.GetSignal(name).SetValue(value), name);
        }

        public static void Pulse(SplusObject module, string name)
        {
            Set(module, name, "1");
            Set(module, name, "0");
        }

        public static string Get(SplusObject module, string name)
        {
            return module.GetSignal(name).GetValue();
        }

        /// <summary>
        /// What the action writes to the console
        /// </summary>
        public static string Console(Action action)
        {
            TextWriter old = System.Console.Out;
            StringWriter text = new StringWriter();
            System.Console.SetOut(text);
            try
            {
                action();
            }
            finally
            {
                System.Console.SetOut(old);
            }
            return text.ToString();
        }
    }
}
