using System.Linq;
using Nvr;
using UserModule_HIKVISION_NVR__ZENVATIX__V3_00;
using UserModule_HIKVISION_CHANNEL_HELPER__ZENVATIX__V3_00;
using UserModule_HIKVISION_PTZ__ZENVATIX__V3_00;
using Crestron.Logos.SplusObjects;
using welraVio;
using Zenvatix.SimplSharp.Hikvision;
using Xunit;
using static Tests.Host;

namespace Tests
{
    public class NvrModuleTests
    {
        static UserModuleClass_HIKVISION_NVR__ZENVATIX__V3_00 NewNvr(int port, string password = "admin")
        {
            return Start(new UserModuleClass_HIKVISION_NVR__ZENVATIX__V3_00("nvr", "1", CrestronStringEncoding.eEncodingASCII), port, password);
        }

        [Fact]
        public void InitialiseLoadsTheRecordersCapabilities()
        {
            using (NvrServer recorder = StartRecorder(new NvrSettings()))
            {
                SplusObject nvr = NewNvr(recorder.Port);
                Pulse(nvr, "INITIALISE");
                // The test expects these NvrSettings defaults: channels up to 32, three outputs,
                // four layouts and four intervals.
                Assert.Equal(new[] { "32", "3", "4", "4" }, new[] { "MAX_CHANNEL#", "OUTPUT_COUNT#", "LAYOUT_COUNT#", "INTERVAL_COUNT#" }.Select(s => Get(nvr, s)));
                // Slots past the count read empty for text and 0 for numbers, so reading one slot
                // past the end shows where each list stops.
                Assert.Equal(new[] { "HDMI1", "VGA1", "HDMI2", "" }, Enumerable.Range(1, 4).Select(i => Get(nvr, "OUTPUT[" + i + "]")));
                Assert.Equal(new[] { "1", "4", "9", "16", "0" }, Enumerable.Range(1, 5).Select(i => Get(nvr, "LAYOUT[" + i + "]")));
                Assert.Equal(new[] { "0", "5", "10", "30", "0" }, Enumerable.Range(1, 5).Select(i => Get(nvr, "INTERVAL[" + i + "]")));
                // A good reply sets CMDSTATUS# to 1 and raises CMDOK.
                Assert.Equal("1", Get(nvr, "CMDOK"));
                Assert.Equal("1", Get(nvr, "CMDSTATUS#"));
            }
        }

        [Fact]
        public void RefreshShowsTheErrorBeforeInitialiseAndChangedCapabilitiesAfter()
        {
            NvrSettings settings = new NvrSettings();
            using (NvrServer recorder = StartRecorder(settings))
            {
                SplusObject nvr = NewNvr(recorder.Port);
                Pulse(nvr, "REFRESH_CAPABILITIES");
                // Before INITIALISE there are no capabilities, so the error text goes into the
                // first output slot and all the counts stay 0.
                Assert.Equal("Error - No NVR Capabilities", Get(nvr, "OUTPUT[1]"));
                Assert.Equal(new[] { "0", "0", "0" }, new[] { "OUTPUT_COUNT#", "LAYOUT_COUNT#", "INTERVAL_COUNT#" }.Select(s => Get(nvr, s)));

                Pulse(nvr, "INITIALISE");
                // The recorder holds this same settings object, so these changes reach its next
                // answer without a restart.
                settings.Outputs = new[] { "DP1" }.ToList();
                settings.MaxChannel = 64;
                Pulse(nvr, "REFRESH_CAPABILITIES");
                Assert.Equal("1", Get(nvr, "OUTPUT_COUNT#"));
                Assert.Equal("DP1", Get(nvr, "OUTPUT[1]"));
                // The refresh clears the slots that the old three-output list had filled.
                Assert.Equal("", Get(nvr, "OUTPUT[2]"));
                Assert.Equal("64", Get(nvr, "MAX_CHANNEL#"));
            }
        }

        [Fact]
        public void ChoicesAreConfirmedOrRefusedKeepingTheLastValid()
        {
            using (NvrServer recorder = StartRecorder(new NvrSettings()))
            {
                SplusObject nvr = NewNvr(recorder.Port);
                Pulse(nvr, "INITIALISE");
                Set(nvr, "OUTPUT_LABEL$", "VGA1");
                // Each accepted choice is echoed as valid, and a refused one names the value that
                // is kept, which is the last accepted one.
                Assert.Equal("Output: 'VGA1' is valid", Get(nvr, "ADDITIONALINFO$"));
                Set(nvr, "OUTPUT_LABEL$", "DP1");
                Assert.Equal("Output:  'DP1' is invalid! 'VGA1' will be used.", Get(nvr, "ADDITIONALINFO$"));
                Set(nvr, "LAYOUT_SIZE#", "9");
                Assert.Equal("Layout: '9' is valid", Get(nvr, "ADDITIONALINFO$"));
                Set(nvr, "LAYOUT_SIZE#", "7");
                Assert.Equal("Layout: '7' is invalid! '9' will be used.", Get(nvr, "ADDITIONALINFO$"));
                Set(nvr, "SWITCH_INTERVAL#", "10");
                Assert.Equal("Interval: '10' is valid", Get(nvr, "ADDITIONALINFO$"));
                Set(nvr, "SWITCH_INTERVAL#", "7");
                Assert.Equal("Interval: '7' is invalid! '10' will be used.", Get(nvr, "ADDITIONALINFO$"));
            }
        }

        [Fact]
        public void AHelperWindowPastTheChannelMaximumIsOutOfRange()
        {
            using (NvrServer recorder = StartRecorder(new NvrSettings()))
            {
                SplusObject nvr = NewNvr(recorder.Port);
                SplusObject helper = new UserModuleClass_HIKVISION_CHANNEL_HELPER__ZENVATIX__V3_00("helper", "3", CrestronStringEncoding.eEncodingASCII);
                helper.OutputWritten += output =>
                {
                    // Each SCREENCHANNEL output of the helper is forwarded to the NVR input of the
                    // same name.
                    if (output.Name.StartsWith("SCREENCHANNEL[")) nvr.GetSignal(output.Name).SetValue(output.GetValue());
                };
                helper.Start();
                Pulse(nvr, "INITIALISE");
                Set(helper, "WINDOWS_PER_PAGE#", "4");
                // On page 1 with 4 windows, window 1 is screen channel 1. The value 32 equals
                // MAX_CHANNEL# and is taken, so the info line still reads the interval message
                // rather than a range error.
                Set(helper, "PAGE_WINDOW[1]", "32");
                Assert.Equal("Interval: '0' is valid", Get(nvr, "ADDITIONALINFO$"));
                Set(helper, "PAGE_WINDOW[2]", "33");
                Assert.Equal("Value out of range!", Get(nvr, "ADDITIONALINFO$"));
            }
        }

        [Fact]
        public void SwitchBeforeInitialiseIsInvalidAndBehindTheGateSendsTheLayout()
        {
            using (NvrServer recorder = StartRecorder(new NvrSettings()))
            {
                SplusObject nvr = NewNvr(recorder.Port);
                Pulse(nvr, "SET_NVR_OUTPUT");
                Assert.Equal("Client is invalid or unlicenced", Get(nvr, "ADDITIONALINFO$"));

                // This connection bypasses the module's gate, and it loads capabilities first, as
                // INITIALISE does.
                HikConnection connection = Connect(recorder, false);
                connection.LoadCapabilities();
                int[] screen = new int[64];
                // Channel 3 appears twice, so the second copy is zeroed. The switch still succeeds
                // with status 1, and a warning is left as pending info.
                screen[0] = 3;
                screen[1] = 5;
                screen[2] = 3;
                connection.SendPreviewSwitch("VGA1", 4, 5, screen);
                Assert.Equal(1, connection.GetLastStatus());
                Assert.Equal("Duplicate channels detected - you can only use a channel ONCE", connection.GetPendingInfo());
                NvrLayout layout = recorder.GetLayout("VGA1");
                // The recorder keeps 16 channel slots whatever the frame count: 3, 5, the zeroed
                // duplicate, then 13 empty slots.
                Assert.Equal(new[] { 3, 5, 0 }.Concat(new int[13]), layout.Channels);
                Assert.Equal(4, layout.Frames);
                Assert.Equal(5, layout.Interval);

                // An empty output name is refused with a message, and Assert.Same shows the
                // recorder's stored layout was not replaced.
                connection.SendPreviewSwitch("", 4, 5, new int[64]);
                Assert.Equal("Output must be set before switching", connection.GetPendingInfo());
                Assert.Same(layout, recorder.GetLayout("VGA1"));
            }
        }

        [Fact]
        public void DebugPrintsRequestsAndPayloadsOnlyWhileHigh()
        {
            using (NvrServer recorder = StartRecorder(new NvrSettings()))
            {
                SplusObject nvr = NewNvr(recorder.Port);
                string url = string.Format("ISAPI: http://127.0.0.1:{0}/ISAPI/System/Video/outputs/PreviewSwitch/capabilities", recorder.Port);
                Set(nvr, "DEBUG", "1");
                Assert.Contains(url, Console(() => Pulse(nvr, "INITIALISE")));
                Set(nvr, "DEBUG", "0");
                // With DEBUG low, the refresh prints no request line.
                Assert.DoesNotContain("ISAPI:", Console(() => Pulse(nvr, "REFRESH_CAPABILITIES")));

                // A debug connection prints the request and response bodies under these markers.
                HikConnection connection = Connect(recorder, true);
                connection.LoadCapabilities();
                string printed = Console(() => connection.SendPreviewSwitch("HDMI1", 1, 0, new int[64]));
                Assert.Contains("*** REQUEST", printed);
                Assert.Contains("<previewFrameNo>1", printed);
                Assert.Contains("*** RESPONSE", printed);
                Assert.Contains("<statusCode>1", printed);
            }
        }

        [Fact]
        public void TheLicenceGateRefusesTheSwitchAfterInitialise()
        {
            using (NvrServer recorder = StartRecorder(new NvrSettings()))
            {
                SplusObject nvr = NewNvr(recorder.Port);
                // Any offline key still leaves the licence unconfirmed, so after INITIALISE the
                // switch is refused and no HDMI1 layout reaches the recorder.
                Set(nvr, "OFFLINEKEY", "ANY-KEY");
                Pulse(nvr, "INITIALISE");
                Pulse(nvr, "SET_NVR_OUTPUT");
                Assert.Equal("Client is invalid or unlicenced", Get(nvr, "ADDITIONALINFO$"));
                Assert.Null(recorder.GetLayout("HDMI1"));
            }
        }

        [Fact]
        public void AWrongPasswordIsAnAuthErrorAndNoRecorderACommsError()
        {
            using (NvrServer recorder = StartRecorder(new NvrSettings()))
            {
                SplusObject nvr = NewNvr(recorder.Port, "wrong");
                Pulse(nvr, "INITIALISE");
                // The recorder's 401 is passed through as the status and raises AUTHERROR.
                Assert.Equal("401", Get(nvr, "CMDSTATUS#"));
                Assert.Equal("1", Get(nvr, "AUTHERROR"));
            }
            // No recorder is started on this free port, so the failed connection gives status 0
            // and COMMSERROR, with CMDOK low.
            SplusObject alone = NewNvr(NvrServer.FreePort());
            Pulse(alone, "INITIALISE");
            Assert.Equal("0", Get(alone, "CMDSTATUS#"));
            Assert.Equal("1", Get(alone, "COMMSERROR"));
            Assert.Equal("0", Get(alone, "CMDOK"));
        }

        [Fact]
        public void ARecorderRefusalLeavesItsStatusCode()
        {
            using (NvrServer recorder = StartRecorder(new NvrSettings()))
            {
                HikConnection connection = Connect(recorder, false);
                connection.LoadCapabilities();
                // Layout 7 is not among the recorder's layouts, so the recorder refuses it with
                // status 6.
                connection.SendPreviewSwitch("HDMI1", 7, 0, new int[64]);
                Assert.Equal(6, connection.GetLastStatus());
                // Preset 2 on channel 1 was never stored, so the recall fails with status 4.
                Assert.False(connection.SendPresetCommand(HikPtz.RecallPreset, 1, 2, null));
                Assert.Equal(4, connection.GetLastStatus());
            }
        }

        [Fact]
        public void EachStatusCodeRaisesItsOneFlag()
        {
            // The flags and codes line up by index: code 0 is COMMSERROR and 401 is AUTHERROR.
            string[] flags = { "CMDOK", "DEVICEBUSY", "DEVICEERROR", "INVALIDOP", "INVALIDMSG", "REBOOTREQUIRED", "AUTHERROR", "COMMSERROR" };
            ushort[] codes = { 1, 2, 3, 4, 5, 7, 401, 0 };
            // Neither module needs a recorder here, because ONUPDATESTATUS is called directly and
            // the free ports only give them an address.
            UserModuleClass_HIKVISION_NVR__ZENVATIX__V3_00 nvr = NewNvr(NvrServer.FreePort());
            UserModuleClass_HIKVISION_PTZ__ZENVATIX__V3_00 ptz = PtzTests.NewPtz(NvrServer.FreePort());
            // Codes 6 and 8 are tried as well: 6 raises INVALIDMSG, the same flag as 5, and 8
            // raises no flag.
            foreach (ushort code in codes.Concat(new ushort[] { 6, 8 }))
            {
                nvr.ONUPDATESTATUS(code);
                ptz.ONUPDATESTATUS(code);
                foreach (SplusObject module in new SplusObject[] { nvr, ptz })
                {
                    Assert.Equal(code.ToString(), Get(module, "CMDSTATUS#"));
                    string raised = code == 6 ? "INVALIDMSG" : code == 8 ? null : flags[System.Array.IndexOf(codes, code)];
                    // Every other flag must read 0, so each update clears the flag that the
                    // previous code raised.
                    Assert.Equal(flags.Select(f => f == raised ? "1" : "0"), flags.Select(f => Get(module, f)));
                }
            }
        }
    }
}
