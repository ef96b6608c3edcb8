using System;
using Crestron.SimplSharp;                          				// For Basic SIMPL# Classes
using Crestron.SimplSharp.Net;
using Crestron.SimplSharp.Net.Http;
using welraVio;

namespace Zenvatix.SimplSharp.Hikvision
{
    /// <summary>
    /// Bridges the control program and the recorder's HTTP API. Switching and PTZ commands only go
    /// out when a connection exists and the licence gate passes.
    /// </summary>
    public class HikClient
    {
        /// <summary>
        /// Prefix for error log
        /// </summary>
        internal static string LogSource = "Hikvision/Client";

        /// <summary>
        /// Is Client connected?
        /// </summary>
        internal bool Initialised = false;

        /// <summary>
        /// Hikvision class
        /// </summary>
        internal HikConnection Connection;

        /// <summary>
        /// Poll timer
        /// </summary>
        internal CTimer PollTimer;

        /// <summary>
        /// Licence check
        /// </summary>
        internal LicenceGate LicenceGate;

        /// <summary>
        /// Delegate 1 - return a number - used for Connection state, capabilities.
        /// </summary>
        /// <param name="val"></param>
        public delegate void IntDelegate(ushort val);

        /// <summary>
        /// Delegate 2 - return a string - used for printing info messages.
        /// </summary>
        /// <param name="val"></param>
        public delegate void StringDelegate(SimplSharpString val);

        /// <summary>
        /// This is used to report connection state.
        /// </summary>
        public IntDelegate Status { get; set; }

        /// <summary>
        /// This is used to report some server capabilities (license)
        /// </summary>
        public IntDelegate Capabilities { get; set; }

        /// <summary>
        /// Additional info
        /// </summary>
        public StringDelegate AdditionalInfo { get; set; }

        /// <summary>
        /// Flag which determines if we should add verbose info to the error log.
        /// Defaults to false so we don't add to error log constantly.
        /// </summary>
        public bool DebugIsOn = false;

        /// <summary>
        /// Maximum number of channels
        /// </summary>
        public ushort MaxChannels { get { return Connection == null ? (ushort)0 : (ushort)Connection.GetChannelCount(); } }

        /// <summary>
        /// Maximum number of outputs
        /// </summary>
        public ushort MaxOutputs { get { return Connection == null ? (ushort)0 : (ushort)Connection.GetOutputCount(); } }

        /// <summary>
        /// Maximum number of layouts
        /// </summary>
        public ushort MaxLayouts { get { return Connection == null ? (ushort)0 : (ushort)Connection.GetPreviewFrameCount(); } }

        /// <summary>
        /// Maximum number of intervals
        /// </summary>
        public ushort MaxIntervals { get { return Connection == null ? (ushort)0 : (ushort)Connection.GetSwitchTimeCount(); } }

        /// <summary>
        /// Get label for output index - exposed to SIMPL
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public SimplSharpString OutputLabel(ushort idx) { return new SimplSharpString(Connection == null ? "Out of range!" : Connection.GetOutputLabel(idx)); }

        /// <summary>
        /// Get internal value for layout index - exposed to SIMPL
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public ushort LayoutValue(ushort idx) { return Connection == null ? (ushort)0 : (ushort)Connection.GetPreviewFrame(idx); }

        /// <summary>
        /// Get internal value for interval index - exposed to SIMPL
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public ushort IntervalValue(ushort idx) { return Connection == null ? (ushort)0 : (ushort)Connection.GetSwitchTime(idx); }

        /// <summary>
        /// Output - must be a valid output
        /// </summary>
        string _output = string.Empty;

        /// <summary>
        /// Default is first layout
        /// </summary>
        int _layout = 0;

        /// <summary>
        /// Default is first interval
        /// </summary>
        int _interval = 0;

        /// <summary>
        /// Sets output from exposed SIMPL input
        /// </summary>
        /// <param name="inValue"></param>
        public void SetOutput(SimplSharpString inValue)
        {
            // Connection is null until Initialise or InitialisePTZ runs, so setters called earlier
            // are dropped with a warning.
            if (this.Connection == null)
            {
                ErrorLog.Warn("SetOutput: Module not yet initialised");
                return;
            }
            // Only names in the output list read from the device are accepted. Until capabilities
            // are loaded that list is empty, so every name is rejected and the previous output is
            // kept.
            string newOutput = inValue.ToString();
            if (this.Connection.GetVideoOutTypes().Contains(newOutput))
            {
                this._output = newOutput;
                Log("Output: '" + newOutput + "' is valid");
            }
            else Log("Output:  '" + newOutput + "' is invalid! '" + this._output + "' will be used.");
        }

        /// <summary>
        /// Layout - defaults to 0 - but must be a valid layout
        /// </summary>
        public ushort Layout
        {
            // Holds a layout value such as 4 or 9 read from the device, not an index into the
            // layout list.
            get
            {
                return (ushort)_layout;
            }
            set
            {
                // Without a connection the value is discarded rather than stored for later.
                if (this.Connection == null)
                {
                    ErrorLog.Warn("Layout: Module not yet initialised");
                    return;
                }
                // The value must appear in the device's layout list; otherwise the earlier layout
                // stays in force.
                if (this.Connection.GetPreviewFrames().Contains(value))
                {
                    this._layout = value;
                    Log("Layout: '" + value + "' is valid");
                }
                else Log("Layout: '" + value + "' is invalid! '" + this._layout + "' will be used.");
            }
        }

        /// <summary>
        /// Interval - defaults to 0 - but must be a valid interval
        /// </summary>
        public ushort Interval
        {
            // Holds an interval value from the device's list, not an index.
            get
            {
                return (ushort)_interval;
            }
            set
            {
                // Without a connection the value is discarded rather than stored for later.
                if (this.Connection == null)
                {
                    ErrorLog.Warn("Interval: Module not yet initialised");
                    return;
                }
                // Same rule as Layout: a value missing from the device's list leaves the old
                // interval in place.
                if (this.Connection.GetSwitchTimes().Contains(value))
                {
                    this._interval = value;
                    Log("Interval: '" + value + "' is valid");
                }
                else Log("Interval: '" + value + "' is invalid! '" + this._interval + "' will be used.");
            }
        }

        /// <summary>
        /// Self-explanatory
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="hikUser"></param>
        /// <param name="hikPassword"></param>
        public void Initialise(SimplSharpString ipAddress, ushort port, SimplSharpString hikUser, SimplSharpString hikPassword, SimplSharpString Licence)
        {
            // Setup module w/o PTZ
            InitialiseClient(ipAddress, port, hikUser, hikPassword, Licence);

            // Refresh capabilites
            RefreshCapabilities();
        }

        /// <summary>
        /// Self-explanatory
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="hikUser"></param>
        /// <param name="hikPassword"></param>
        public void InitialisePTZ(SimplSharpString ipAddress, ushort port, SimplSharpString hikUser, SimplSharpString hikPassword, SimplSharpString Licence)
        {
            // Switching disabled - PTZ enabled
            InitialiseClient(ipAddress, port, hikUser, hikPassword, Licence);
        }

        /// <summary>
        /// Setup the http api client
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="hikUser"></param>
        /// <param name="hikPassword"></param>
        void InitialiseClient(SimplSharpString ipAddress, ushort port, SimplSharpString hikUser, SimplSharpString hikPassword, SimplSharpString Licence)
        {
            // Init zee licence
            if (!this.Initialised)
            {
                // The licence gate is built only on the first call. Later calls reuse it and only
                // rebuild the connection.
                this.InitLicence();
                // Set here, before the connection exists, so this flag marks that the licence was
                // set up, not that the device is reachable.
                this.Initialised = true;
            }
            // Then initialise HikVision library
            this.Connection = new HikConnection(ipAddress.ToString(), port, hikUser.ToString(), hikPassword.ToString(), DebugIsOn);
        }

        /// <summary>
        /// Initialise the license object
        /// </summary>
        void InitLicence()
        {
            // Settings handed to LicenceGate. The gate reads them when it is constructed, so they
            // must be set before that line.
            ClientConfig objLicence = new ClientConfig();
            objLicence.SetProductCode("UCMHIKVISION");
            objLicence.SetVendor("Hikvision");
            objLicence.SetAppName("EyeSeaEwe");
            objLicence.SetEnabled(false);
            objLicence.SetCached(true);
            this.LicenceGate = new LicenceGate(objLicence);
        }

        /// <summary>
        /// Force a refresh of things like Output, Layout, Interval
        /// </summary>
        public void RefreshCapabilities()
        {
            // Abort if null
            if (this.Connection != null)
            {
                // Capabilities must be loaded first, because the defaulting below and the output,
                // layout and interval setters all check against these lists.
                this.Connection.LoadCapabilities();
                UpdateStatus();
                UpdateCapabilities(true);

                // Update our outputs
                if (string.IsNullOrEmpty(_output) && this.Connection.GetOutputCount() > 0)
                    SetOutput(new SimplSharpString(this.Connection.GetVideoOutTypes()[0]));
                // Zero counts as unset, so a layout chosen earlier is kept across refreshes and
                // only an unset one takes the device's first entry.
                if (this._layout == 0 && this.Connection.GetPreviewFrameCount() > 0)
                    Layout = (ushort)this.Connection.GetPreviewFrames()[0];
                // Zero counts as unset here too. A device whose first listed interval is 0 is
                // handled the same as the unset case.
                if (this._interval == 0 && this.Connection.GetSwitchTimeCount() > 0)
                    Interval = (ushort)this.Connection.GetSwitchTimes()[0];
            }
            else
            {
                // Reached when RefreshCapabilities is called before Initialise. The capabilities
                // callback then reports 0.
                ErrorLog.Error("{0}: Cannot instantiate client - this is a FATAL error.", LogSource);
                UpdateCapabilities(false);
            }
        }

        /// <summary>
        /// Set debug on/off via Crestron SIMPL
        /// </summary>
        /// <param name="isOn"></param>
        public void Debug(ushort isOn)
        {
            // Only the value 1 turns debug on; any other number turns it off.
            DebugIsOn = isOn == 1;
            if (Connection != null) Connection.SetDebug(DebugIsOn);
        }

        /// <summary>
        /// Update connection state
        /// </summary>
        void UpdateStatus()
        {
            // The delegate is copied to a local first, so a handler cleared between the null check
            // and the call cannot cause a null call.
            IntDelegate del = Status;
            if (del != null)
                if (Connection != null)
                    del((ushort)Connection.GetLastStatus());
        }

        /// <summary>
        /// Update capabilities
        /// </summary>
        void UpdateCapabilities(bool value)
        {
            // Reports 1 after a capability load and 0 when there is no connection.
            IntDelegate del = Capabilities;
            if (del != null)
                del((ushort)(value ? 1 : 0));
        }

        /// <summary>
        /// Update the additional info
        /// </summary>
        /// <param name="value"></param>
        void Log(string value)
        {
            // Reported with or without a connection, so an invalid client is reported too.
            StringDelegate del = AdditionalInfo;
            if (del != null)
                del(new SimplSharpString(value));
        }

        /// <summary>
        /// Send PTZ command to HIKVision
        /// </summary>
        /// <param name="cmd">Command from <see cref="HikPtz"/></param>
        public void Ptz(ushort cmd)
        {
            // Ignored entirely without a connection or a passing licence, and in that case no
            // status is reported.
            if (this.Connection != null)
            {
                // LicenceGate is created before the connection in InitialiseClient, so it is set
                // whenever Connection is set.
                if (this.LicenceGate.R())
                {
                    // Cast without range checking. Values outside the listed commands fall through
                    // the switch and send nothing.
                    HikPtz ptz = (HikPtz)cmd;
                    switch (ptz)
                    {
                        // Sign gives direction: Up, Right and ZoomIn use the positive speed, while
                        // Down, Left and ZoomOut negate it.
                        case HikPtz.Up:
                            this.Connection.SendContinuousCommand(ptz, this._channel, this._tiltSpeed);
                            break;
                        case HikPtz.Down:
                            this.Connection.SendContinuousCommand(ptz, _channel, -1 * _tiltSpeed);
                            break;
                        case HikPtz.Left:
                            this.Connection.SendContinuousCommand(ptz, _channel, -1 * _panSpeed);
                            break;
                        case HikPtz.Right:
                            this.Connection.SendContinuousCommand(ptz, _channel, _panSpeed);
                            break;
                        case HikPtz.ZoomIn:
                            this.Connection.SendContinuousCommand(ptz, _channel, _zoomSpeed);
                            break;
                        case HikPtz.ZoomOut:
                            this.Connection.SendContinuousCommand(ptz, _channel, -1 * _zoomSpeed);
                            break;
                        // The stops send 0 only for their own axis; HikConnection keeps the other
                        // axes at their last values.
                        case HikPtz.TiltStop:
                        case HikPtz.PanStop:
                        case HikPtz.ZoomStop:
                            this.Connection.SendContinuousCommand(ptz, _channel, 0);
                            break;
                        // Both preset actions use the current channel, preset number and preset
                        // name.
                        case HikPtz.RecallPreset:
                        case HikPtz.StorePreset:
                            this.Connection.SendPresetCommand(ptz, _channel, _preset, _presetName);
                            break;

                    }
                    // Reports the result code of the request just made.
                    UpdateStatus();
                }
            }
        }

        /// <summary>
        /// Pass PTZ parameters from SIMPL
        /// </summary>
        /// <param name="param"></param>
        /// <param name="val"></param>
        public void PtzParam(ushort param, ushort val)
        {
            // Unknown parameter numbers are ignored.
            HikPtzParam p = (HikPtzParam)param;
            switch (p)
            {
                case HikPtzParam.Channel:
                    // Channel is stored as given, with no range check.
                    _channel = val;
                    break;
                case HikPtzParam.TiltSpeed:
                    // Speeds arrive as 0-65535 from the control program and are stored as 0-100.
                    // They default to 50 until first set.
                    _tiltSpeed = LevelToPercentage(val);
                    break;
                case HikPtzParam.PanSpeed:
                    _panSpeed = LevelToPercentage(val);
                    break;
                case HikPtzParam.ZoomSpeed:
                    _zoomSpeed = LevelToPercentage(val);
                    break;
                case HikPtzParam.Preset:
                    _preset = val;
                    break;
            }
        }

        /// <summary>
        /// Set custom preset name affixes for Preset nos. 11-36
        /// </summary>
        /// <param name="presetName"></param>
        public void PtzSetPresetName(SimplSharpString presetName)
        {
            // Used as the preset name only when a preset is stored.
            _presetName = presetName.ToString();
        }

        /// <summary>
        /// Convert a 0-65535 value to a percentage
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        int LevelToPercentage(ushort val)
        {
            // Integer division truncates. For example, 65535 gives 100, 32768 gives 49 and 655
            // gives 0. The largest product, 6553500, fits in an int.
            return (val * 100) / 65535;
        }

        /// <summary>
        /// Send switch to HIKVision
        /// </summary>
        public void OutputSwitch()
        {
            // Sends the layout of all 64 screen slots in one request. The device decides how many
            // windows it uses.
            if (Connection != null && LicenceGate.R())
            {
                this.Connection.SendPreviewSwitch(this._output, this._layout, this._interval, _screen);
                UpdateStatus();
                // Holds messages such as "output not set" or "duplicate channel" that
                // SendPreviewSwitch records.
                if (!string.IsNullOrEmpty(this.Connection.GetPendingInfo()))
                {
                    Log(this.Connection.GetPendingInfo());
                }
            }
            else Log("Client is invalid or unlicenced");
        }

        /// <summary>
        /// Output screen and switch
        /// </summary>
        int[] _screen = new int[64];

        /// <summary>
        /// Sets screen channel from exposed SIMPL input
        /// </summary>
        /// <param name="value"></param>
        public void SetScreenChannel(ushort screen, ushort channel)
        {
            if (this.Connection == null)
            {
                ErrorLog.Warn("SetScreenChannel: Module not yet initialised");
                return;
            }
            // Channel 0 is allowed and clears the window. The upper bound is the channel maximum
            // from capabilities, which is 0 before capabilities load, so only 0 is accepted then.
            // The ushort checks against 0 are always true.
            if (screen >= 0 && screen < _screen.Length && channel >= 0 && channel <= this.Connection.GetChannelCount())
            {
                this._screen[screen] = channel;
            } else Log("Value out of range!");
        }

        /// <summary>
        /// Constructor - just setup screen array
        /// </summary>
        public HikClient()
        {
            // The array is already zero-filled by the runtime; this makes the empty start state
            // explicit.
            for (int i = 0; i < _screen.Length; i++)
            {
                _screen[i] = 0;
            }
        }

        /// <summary>
        /// Holds the camera channel
        /// </summary>
        int _channel = 1;

        /// <summary>
        /// Pan/tilt/zoom speeds
        /// </summary>
        int _panSpeed = 50;
        /// <summary>
        /// Defaults sit on the 0-100 scale produced by LevelToPercentage.
        /// </summary>
        int _tiltSpeed = 50;
        int _zoomSpeed = 50;

        /// <summary>
        /// Which preset to affect?
        /// </summary>
        int _preset = 1;

        /// <summary>
        /// Optional preset name
        /// </summary>
        string _presetName = "Preset";
    }
}
