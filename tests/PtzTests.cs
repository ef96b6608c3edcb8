using Nvr;
using UserModule_HIKVISION_PTZ__ZENVATIX__V3_00;
using Crestron.Logos.SplusObjects;
using welraVio;
using Zenvatix.SimplSharp.Hikvision;
using Xunit;
using static Tests.Host;

namespace Tests
{
    public class PtzTests
    {
        /// <summary>
        /// This is internal so that NvrModuleTests can build a PTZ module for its status flag
        /// checks.
        /// </summary>
        internal static UserModuleClass_HIKVISION_PTZ__ZENVATIX__V3_00 NewPtz(int port)
        {
            return Start(new UserModuleClass_HIKVISION_PTZ__ZENVATIX__V3_00("ptz", "2", CrestronStringEncoding.eEncodingASCII), port, "admin");
        }

        [Fact]
        public void TheLicenceGateStopsEveryPtzCommandAfterInitialise()
        {
            using (NvrServer recorder = StartRecorder(new NvrSettings()))
            {
                SplusObject ptz = NewPtz(recorder.Port);
                // Any offline key leaves the licence unconfirmed, so after INITIALISE every push
                // below is refused.
                Set(ptz, "OFFLINEKEY", "ANY-KEY");
                Pulse(ptz, "INITIALISE");
                Set(ptz, "CHANNEL#", "2");
                Set(ptz, "PRESETNAME$", "Door");
                foreach (string push in new[] { "PTZUP", "PTZRIGHT", "PTZZOOMIN", "PRESETSTORE", "PRESETRECALL" })
                {
                    Pulse(ptz, push);
                }
                // Nothing reached the recorder: there is no movement on channel 2, no name for
                // preset 1, and CMDOK was never raised.
                Assert.Null(recorder.GetMovement(2));
                Assert.Null(recorder.GetPresetName(2, 1));
                Assert.Equal("0", Get(ptz, "CMDOK"));
            }
        }

        [Fact]
        public void BehindTheGateEachAxisKeepsItsLastValue()
        {
            using (NvrServer recorder = StartRecorder(new NvrSettings()))
            {
                HikConnection connection = Connect(recorder, false);
                Assert.True(connection.SendContinuousCommand(HikPtz.Right, 2, 50));
                Assert.True(connection.SendContinuousCommand(HikPtz.Up, 2, 30));
                // Movement reads pan, tilt, zoom: Right set pan to 50 and Up set tilt to 30.
                Assert.Equal(new[] { 50, 30, 0 }, recorder.GetMovement(2));
                // PanStop zeroes pan alone, and tilt keeps 30.
                Assert.True(connection.SendContinuousCommand(HikPtz.PanStop, 2, 0));
                Assert.Equal(new[] { 0, 30, 0 }, recorder.GetMovement(2));
                // The speed is stored with its sign, so zoom out reads -100.
                Assert.True(connection.SendContinuousCommand(HikPtz.ZoomOut, 2, -100));
                Assert.Equal(new[] { 0, 30, -100 }, recorder.GetMovement(2));
            }
        }

        [Fact]
        public void BehindTheGateAStoredPresetIsRecalledAndAnUnknownOneRefused()
        {
            using (NvrServer recorder = StartRecorder(new NvrSettings()))
            {
                HikConnection connection = Connect(recorder, false);
                // Store keeps the name under channel 2, preset 3.
                Assert.True(connection.SendPresetCommand(HikPtz.StorePreset, 2, 3, "Door"));
                Assert.Equal("Door", recorder.GetPresetName(2, 3));
                Assert.True(connection.SendPresetCommand(HikPtz.RecallPreset, 2, 3, null));
                Assert.Equal(1, connection.GetLastStatus());
                // Preset 4 was never stored on channel 2, so the recall returns false with status
                // 4.
                Assert.False(connection.SendPresetCommand(HikPtz.RecallPreset, 2, 4, null));
                Assert.Equal(4, connection.GetLastStatus());
            }
        }
    }
}
