// The host's part, as a control program does it: creates the three user modules, starts them,
// joins the helper's SCREENCHANNEL[1..64] outputs to the NVR module's SCREENCHANNEL[1..64] inputs,
// then drives inputs from typed lines "MODULE.SIGNAL VALUE" and prints every output write as
// "MODULE.SIGNAL = VALUE".
using System;
using System.Collections.Generic;
using Crestron.Logos.SplusObjects;
using UserModule_HIKVISION_CHANNEL_HELPER__ZENVATIX__V3_00;
using UserModule_HIKVISION_NVR__ZENVATIX__V3_00;
using UserModule_HIKVISION_PTZ__ZENVATIX__V3_00;

namespace Example
{
    static class Program
    {
        static void Main()
        {
            // Kept in its own variable as well as in the table, so the helper's handler below can
            // forward to it.
            SplusObject nvr = new UserModuleClass_HIKVISION_NVR__ZENVATIX__V3_00("nvr", "1", CrestronStringEncoding.eEncodingASCII);
            Dictionary<string, SplusObject> modules = new Dictionary<string, SplusObject>
            {
                { "nvr", nvr },
                { "ptz", new UserModuleClass_HIKVISION_PTZ__ZENVATIX__V3_00("ptz", "2", CrestronStringEncoding.eEncodingASCII) },
                { "helper", new UserModuleClass_HIKVISION_CHANNEL_HELPER__ZENVATIX__V3_00("helper", "3", CrestronStringEncoding.eEncodingASCII) }
            };
            foreach (KeyValuePair<string, SplusObject> module in modules)
            {
                string prefix = module.Key;
                module.Value.OutputWritten += output => Console.WriteLine("{0}.{1} = {2}", prefix, output.Name, output.GetValue());
            }
            // This second handler on the helper runs after the printing one. It copies each
            // SCREENCHANNEL[n] write onto the NVR input of the same name, and that SetValue may
            // run the NVR's change handlers before this returns.
            modules["helper"].OutputWritten += output =>
            {
                if (output.Name.StartsWith("SCREENCHANNEL[")) nvr.GetSignal(output.Name).SetValue(output.GetValue());
            };
            // Handlers are attached before Start, so any write made while a module starts is
            // printed too. Start is also what names the signals, and GetSignal finds none before
            // it.
            foreach (SplusObject module in modules.Values)
            {
                module.Start();
            }

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                // For "nvr.SCREENCHANNEL[3] 5" the target is "nvr.SCREENCHANNEL[3]" and the value
                // is "5". With no space the value is empty. Everything after the first space,
                // later spaces included, is the value.
                int space = line.IndexOf(' ');
                string target = space < 0 ? line : line.Substring(0, space);
                string value = space < 0 ? string.Empty : line.Substring(space + 1);
                // Only the first dot splits the module from the signal, so "ptz.A.B" asks the ptz
                // module for "A.B".
                int dot = target.IndexOf('.');
                SplusObject module;
                if (dot < 0 || !modules.TryGetValue(target.Substring(0, dot), out module))
                {
                    Console.WriteLine("Unknown module: " + target);
                    continue;
                }
                SplusSignal signal = module.GetSignal(target.Substring(dot + 1));
                // SetValue gives false for an output, which takes no host writes, and for text the
                // input cannot take, such as "2" on a digital input.
                if (signal == null) Console.WriteLine("Unknown signal: " + target);
                else if (!signal.SetValue(value)) Console.WriteLine("Not taken by {0}: '{1}'", target, value);
            }
        }
    }
}
