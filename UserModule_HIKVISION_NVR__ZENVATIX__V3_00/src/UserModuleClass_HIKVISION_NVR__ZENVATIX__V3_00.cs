/*
 * Connects a Crestron SIMPL+ module's joins to a HikClient instance held in G_HIK. Digital pushes
 * and analog or serial changes on the inputs become method calls or property writes on G_HIK.
 * G_HIK reports back through three delegates that FunctionMain wires up: a status code that drives
 * the flag and status outputs, a capabilities result that refills the label, layout and interval
 * output arrays, and a free-text info string. LogosSplusInitialize creates and registers every
 * join and its handler, and LogosSimplSharpInitialize creates G_HIK. Every handler and
 * FunctionMain dereference G_HIK, so it has to exist before any of them runs.
 */
using System;

using Crestron.SimplSharp;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;

namespace UserModule_HIKVISION_NVR__ZENVATIX__V3_00
{
    public class UserModuleClass_HIKVISION_NVR__ZENVATIX__V3_00 : SplusObject
    {
        // Digital Input
        private const uint INITIALISE__DigitalInput__ = 0u;
        /// <summary>
        /// Digital inputs are numbered 0 to 3, in their own index space, separate from the
        /// analog/serial indices below.
        /// </summary>
        private const uint REFRESH_CAPABILITIES__DigitalInput__ = 1u;
        private const uint DEBUG__DigitalInput__ = 2u;
        private const uint SET_NVR_OUTPUT__DigitalInput__ = 3u;

        // Analog/Serial Input
        private const uint OUTPUT_LABEL__DOLLAR____AnalogSerialInput__ = 0u;
        /// <summary>
        /// Serial and analog inputs share one index space, so the string input OUTPUT_LABEL takes 0
        /// and the analog inputs start at 1.
        /// </summary>
        private const uint LAYOUT_SIZE__POUND____AnalogSerialInput__ = 1u;
        private const uint SWITCH_INTERVAL__POUND____AnalogSerialInput__ = 2u;
        /// <summary>
        /// Base of a 64-element block, so SCREENCHANNEL[1] through SCREENCHANNEL[64] take analog
        /// input indices 3 to 66.
        /// </summary>
        private const uint SCREENCHANNEL__AnalogSerialInput__ = 3u; // Range of Analog

        // Digital Output
        private const uint CMDOK__DigitalOutput__ = 0u;
        /// <summary>
        /// Each digital output flag matches one or more status codes decoded in ONUPDATESTATUS.
        /// </summary>
        private const uint DEVICEBUSY__DigitalOutput__ = 1u;
        private const uint DEVICEERROR__DigitalOutput__ = 2u;
        private const uint INVALIDOP__DigitalOutput__ = 3u;
        private const uint INVALIDMSG__DigitalOutput__ = 4u;
        private const uint REBOOTREQUIRED__DigitalOutput__ = 5u;
        private const uint AUTHERROR__DigitalOutput__ = 6u;
        private const uint COMMSERROR__DigitalOutput__ = 7u;

        // Analog/Serial Output
        private const uint CMDSTATUS__POUND____AnalogSerialOutput__ = 0u;
        private const uint ADDITIONALINFO__DOLLAR____AnalogSerialOutput__ = 1u;
        private const uint MAX_CHANNEL__POUND____AnalogSerialOutput__ = 2u;
        private const uint OUTPUT_COUNT__POUND____AnalogSerialOutput__ = 3u;
        private const uint LAYOUT_COUNT__POUND____AnalogSerialOutput__ = 4u;
        private const uint INTERVAL_COUNT__POUND____AnalogSerialOutput__ = 5u;
        /// <summary>
        /// Ten serial outputs at indices 6 to 15, which leaves 16 free as the next base.
        /// </summary>
        private const uint OUTPUT__AnalogSerialOutput__ = 6u; // Range of Serial
        /// <summary>
        /// Ten analog outputs at indices 16 to 25.
        /// </summary>
        private const uint LAYOUT__AnalogSerialOutput__ = 16u; // Range of Analog
        /// <summary>
        /// Ten analog outputs at indices 26 to 35.
        /// </summary>
        private const uint INTERVAL__AnalogSerialOutput__ = 26u; // Range of Analog

        // Parameters
        private const uint ADDRESS__Parameter__ = 10u;
        private const uint PORT__Parameter__ = 11u;
        private const uint OFFLINEKEY__Parameter__ = 12u;
        private const uint HIKUSER__Parameter__ = 13u;
        private const uint HIKPASSWORD__Parameter__ = 14u;

        private DigitalInput INITIALISE;
        private DigitalInput REFRESH_CAPABILITIES;
        private DigitalInput DEBUG;
        private DigitalInput SET_NVR_OUTPUT;
        private StringInput OUTPUT_LABEL__DOLLAR__;
        private AnalogInput LAYOUT_SIZE__POUND__;
        private AnalogInput SWITCH_INTERVAL__POUND__;
        /// <summary>
        /// Sixty-four analog inputs, each bound to the same change handler, which finds out from
        /// the event which element changed.
        /// </summary>
        private InOutArray<AnalogInput> SCREENCHANNEL;

        private DigitalOutput CMDOK;
        private DigitalOutput DEVICEBUSY;
        private DigitalOutput DEVICEERROR;
        private DigitalOutput INVALIDOP;
        private DigitalOutput INVALIDMSG;
        private DigitalOutput REBOOTREQUIRED;
        private DigitalOutput AUTHERROR;
        private DigitalOutput COMMSERROR;
        private AnalogOutput CMDSTATUS__POUND__;
        private StringOutput ADDITIONALINFO__DOLLAR__;
        private AnalogOutput MAX_CHANNEL__POUND__;
        private AnalogOutput OUTPUT_COUNT__POUND__;
        private AnalogOutput LAYOUT_COUNT__POUND__;
        private AnalogOutput INTERVAL_COUNT__POUND__;
        /// <summary>
        /// Fixed at ten entries, so UPDATECAPABILITIES fills or clears slots 1 to 10 only.
        /// </summary>
        private InOutArray<StringOutput> OUTPUT;
        private InOutArray<AnalogOutput> LAYOUT;
        private InOutArray<AnalogOutput> INTERVAL;

        private StringParameter ADDRESS;
        private UShortParameter PORT;
        private StringParameter OFFLINEKEY;
        private StringParameter HIKUSER;
        private StringParameter HIKPASSWORD;

        /// <summary>
        /// Created in LogosSimplSharpInitialize and shared by every handler and callback in this
        /// class.
        /// </summary>
        private Zenvatix.SimplSharp.Hikvision.HikClient G_HIK;
        /// <summary>
        /// Declares no fields, so it adds no members of its own to the non-volatile structure.
        /// </summary>
        private SplusNVRAM _SplusNVRAM;

        // ===========================================================================
        // Functions

        private void UPDATECAPABILITIES(SplusExecutionContext __context__, ushort OK)
        {
            // The buffer has a capacity of 32 characters, and each output label passes through it
            // before it is written to OUTPUT.
            CrestronString sTemp = new CrestronString(CrestronStringEncoding.eEncodingASCII, 32, this);

            __context__.SourceCodeLine = 149;
            // Any nonzero value counts as success, because ONUPDATECAPABILITIES passes its
            // argument straight through.
            if (OK > 0)
            {
                __context__.SourceCodeLine = 151;
                // The four counts are published first, and the loops below read their limits back
                // from these outputs rather than from G_HIK.
                MAX_CHANNEL__POUND__.Value = G_HIK.MaxChannels;
                __context__.SourceCodeLine = 152;
                OUTPUT_COUNT__POUND__.Value = G_HIK.MaxOutputs;
                __context__.SourceCodeLine = 153;
                LAYOUT_COUNT__POUND__.Value = G_HIK.MaxLayouts;
                __context__.SourceCodeLine = 154;
                INTERVAL_COUNT__POUND__.Value = G_HIK.MaxIntervals;

                // Update the OUTPUT(Output Label) strings
                __context__.SourceCodeLine = 156;
                // OUTPUT is 1-based while G_HIK's label index is 0-based, hence i - 1. With
                // MaxOutputs = 4, OUTPUT[1..4] receive OutputLabel(0..3).
                for (int i = 1; i <= OUTPUT_COUNT__POUND__.Value; i++)
                {
                    __context__.SourceCodeLine = 158;
                    sTemp.UpdateValue(G_HIK.OutputLabel((ushort)(i - 1))); //Output Labels
                    __context__.SourceCodeLine = 159;
                    OUTPUT[i].UpdateValue(sTemp);
                }

                //Clear out omitted output names
                __context__.SourceCodeLine = 161;
                // Blanks the slots past the reported count, so labels from an earlier, larger
                // result do not linger. With a count of 4, OUTPUT[5..10] are emptied.
                for (int i = OUTPUT_COUNT__POUND__.Value + 1; i <= 10; i++)
                {
                    __context__.SourceCodeLine = 163;
                    OUTPUT[i].UpdateValue("");
                }

                //Update our Layout Values
                __context__.SourceCodeLine = 166;
                // Same 1-based to 0-based mapping: LAYOUT[i] takes LayoutValue(i - 1).
                for (int i = 1; i <= LAYOUT_COUNT__POUND__.Value; i++)
                {
                    __context__.SourceCodeLine = 168;
                    LAYOUT[i].Value = G_HIK.LayoutValue((ushort)(i - 1));
                }

                //Clear leftover saved layouts
                __context__.SourceCodeLine = 170;
                // Zeroes LAYOUT slots from count + 1 up to the fixed size of 10.
                for (int i = LAYOUT_COUNT__POUND__.Value + 1; i <= 10; i++)
                {
                    __context__.SourceCodeLine = 172;
                    LAYOUT[i].Value = 0;
                }

                //Update our Interval Values
                __context__.SourceCodeLine = 175;
                // INTERVAL[i] takes IntervalValue(i - 1), the same way as the layouts.
                for (int i = 1; i <= INTERVAL_COUNT__POUND__.Value; i++)
                {
                    __context__.SourceCodeLine = 177;
                    INTERVAL[i].Value = G_HIK.IntervalValue((ushort)(i - 1));
                }

                //Clear leftover saved intervals
                __context__.SourceCodeLine = 179;
                // Zeroes INTERVAL slots from count + 1 up to 10.
                for (int i = INTERVAL_COUNT__POUND__.Value + 1; i <= 10; i++)
                {
                    __context__.SourceCodeLine = 181;
                    INTERVAL[i].Value = 0;
                }
            }
            else
            {
                __context__.SourceCodeLine = 186;
                // On failure the first label slot carries the error text. The three counts are
                // zeroed, while MAX_CHANNEL__POUND__ is left at its previous value.
                OUTPUT[1].UpdateValue("Error - No NVR Capabilities");
                __context__.SourceCodeLine = 187;
                OUTPUT_COUNT__POUND__.Value = 0;
                __context__.SourceCodeLine = 188;
                LAYOUT_COUNT__POUND__.Value = 0;
                __context__.SourceCodeLine = 189;
                INTERVAL_COUNT__POUND__.Value = 0;

                __context__.SourceCodeLine = 191;
                // Starts at 2 so that the error text just written to OUTPUT[1] is kept.
                for (int i = 2; i <= 10; i++)
                {
                    __context__.SourceCodeLine = 193;
                    OUTPUT[i].UpdateValue("");
                }

                __context__.SourceCodeLine = 196;
                // Every layout and interval slot is zeroed, because no counts are available to
                // bound them.
                for (int i = 1; i <= 10; i++)
                {
                    __context__.SourceCodeLine = 198;
                    LAYOUT[i].Value = 0;
                }

                __context__.SourceCodeLine = 201;
                for (int i = 1; i <= 10; i++)
                {
                    __context__.SourceCodeLine = 203;
                    INTERVAL[i].Value = 0;
                }
            }
        }

        // ===========================================================================

        private object INITIALISE_OnPush_0(object __EventInfo__)
        {
            // Every input handler follows one shape: it sets up the execution context, makes a
            // single call on G_HIK, passes any exception to ObjectCatchHandler, and always runs
            // ObjectFinallyHandler for the event.
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 217;
                    // Reads all five parameter values at the moment of the push, so parameter
                    // values are picked up each time INITIALISE is pressed.
                    G_HIK.Initialise(ADDRESS.ToSimplSharpString(), PORT.Value, HIKUSER.ToSimplSharpString(), HIKPASSWORD.ToSimplSharpString(), OFFLINEKEY.ToSimplSharpString());
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// The result does not come back here; it reaches the outputs later through the
        /// Capabilities delegate, ONUPDATECAPABILITIES.
        /// </summary>
        private object REFRESH_CAPABILITIES_OnPush_1(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 223;
                    G_HIK.RefreshCapabilities();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Paired with DEBUG_OnRelease_3, so the level passed to G_HIK.Debug follows the input: 1
        /// while it is high, 0 after it is released.
        /// </summary>
        private object DEBUG_OnPush_2(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 228;
                    G_HIK.Debug(1);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Release handler that passes 0 to G_HIK.Debug.
        /// </summary>
        private object DEBUG_OnRelease_3(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 233;
                    G_HIK.Debug(0);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Only calls OutputSwitch, taking no arguments, so any output, layout, interval or channel
        /// choices must already have been sent to G_HIK through the change handlers below.
        /// </summary>
        private object SET_NVR_OUTPUT_OnPush_4(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 239;
                    G_HIK.OutputSwitch();
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Forwards each new serial value as the output selection on G_HIK.
        /// </summary>
        private object OUTPUT_LABEL__DOLLAR___OnChange_5(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 240;
                    G_HIK.SetOutput(OUTPUT_LABEL__DOLLAR__.ToSimplSharpString());
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Each analog change is written straight to G_HIK.Layout as a ushort, with no range check
        /// here.
        /// </summary>
        private object LAYOUT_SIZE__POUND___OnChange_6(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 241;
                    G_HIK.Layout = LAYOUT_SIZE__POUND__.UshortValue;
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Each analog change is written straight to G_HIK.Interval as a ushort.
        /// </summary>
        private object SWITCH_INTERVAL__POUND___OnChange_7(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    __context__.SourceCodeLine = 242;
                    G_HIK.Interval = SWITCH_INTERVAL__POUND__.UshortValue;
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// One handler serves all 64 SCREENCHANNEL inputs.
        /// </summary>
        private object SCREENCHANNEL_OnChange_8(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    ushort arrayIndex = 0;

                    __context__.SourceCodeLine = 247;
                    // The returned index is 1-based, matching SCREENCHANNEL's indexing.
                    arrayIndex = Functions.GetLastModifiedArrayIndex(__SignalEventArg__);
                    __context__.SourceCodeLine = 248;
                    // Converts to G_HIK's 0-based screen index. If input 5 changes to 12, this
                    // calls SetScreenChannel(4, 12).
                    G_HIK.SetScreenChannel((ushort)(arrayIndex - 1), SCREENCHANNEL[arrayIndex].UshortValue);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        // ===========================================================================
        // Change events from the HikClient class get sent here
        public void ONUPDATESTATUS(ushort STATUS)
        {
            // Called by G_HIK through the Status delegate. There is no catch block, so an
            // exception propagates back to G_HIK's call after ObjectFinallyHandler runs.
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();

                __context__.SourceCodeLine = 256;
                // The raw code is always published, even when no flag below matches it.
                CMDSTATUS__POUND__.Value = STATUS;

                __context__.SourceCodeLine = 257;
                // Each flag is set or cleared on every call, so at most one flag is high
                // afterwards. A code of 8, for example, clears all eight flags while
                // CMDSTATUS__POUND__ still shows 8.
                if (STATUS == 1) { CMDOK.Value = 1; }
                else { CMDOK.Value = 0; }

                __context__.SourceCodeLine = 258;
                if (STATUS == 2) { DEVICEBUSY.Value = 1; }
                else { DEVICEBUSY.Value = 0; }

                __context__.SourceCodeLine = 259;
                if (STATUS == 3) { DEVICEERROR.Value = 1; }
                else { DEVICEERROR.Value = 0; }

                __context__.SourceCodeLine = 260;
                if (STATUS == 4) { INVALIDOP.Value = 1; }
                else { INVALIDOP.Value = 0; }

                __context__.SourceCodeLine = 261;
                // Two codes, 5 and 6, map onto this one flag.
                if (STATUS == 5 || STATUS == 6) { INVALIDMSG.Value = 1; }
                else { INVALIDMSG.Value = 0; }

                __context__.SourceCodeLine = 262;
                if (STATUS == 7) { REBOOTREQUIRED.Value = 1; }
                else { REBOOTREQUIRED.Value = 0; }

                __context__.SourceCodeLine = 263;
                if (STATUS == 401) { AUTHERROR.Value = 1; }
                else { AUTHERROR.Value = 0; }

                __context__.SourceCodeLine = 264;
                // A status of 0 is the only code that raises COMMSERROR.
                if (STATUS == 0) { COMMSERROR.Value = 1; }
                else { COMMSERROR.Value = 0; }
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        /// <summary>
        /// Called by G_HIK through the Capabilities delegate, and hands the success value to
        /// UPDATECAPABILITIES unchanged.
        /// </summary>
        public void ONUPDATECAPABILITIES(ushort SUCCESS)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 269;
                UPDATECAPABILITIES(__context__, SUCCESS);
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        // ===========================================================================
        public void ONUPDATEADDITIONALINFO(SimplSharpString INFO)
        {
            // Called by G_HIK through the AdditionalInfo delegate, and copies the text to
            // ADDITIONALINFO__DOLLAR__ as a plain string.
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 274;
                ADDITIONALINFO__DOLLAR__.UpdateValue(INFO.ToString());
            }
            finally
            {
                ObjectFinallyHandler();
            }
        }

        // ===========================================================================
        public override object FunctionMain(object __obj__)
        {
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusFunctionMainStartCode();

                    __context__.SourceCodeLine = 283;
                    // The delegates are attached before the wait below, so callbacks from G_HIK
                    // have somewhere to go as soon as it raises them.
                    G_HIK.Status = new Zenvatix.SimplSharp.Hikvision.HikClient.IntDelegate(ONUPDATESTATUS);
                    __context__.SourceCodeLine = 284;
                    G_HIK.Capabilities = new Zenvatix.SimplSharp.Hikvision.HikClient.IntDelegate(ONUPDATECAPABILITIES);
                    __context__.SourceCodeLine = 285;
                    G_HIK.AdditionalInfo = new Zenvatix.SimplSharp.Hikvision.HikClient.StringDelegate(ONUPDATEADDITIONALINFO);

                    __context__.SourceCodeLine = 288;
                    // The DEBUG check below runs only after this wait returns, so the input's
                    // value is read once initialization has completed.
                    WaitForInitializationComplete();

                    //Turn on the debug if it was on when the nvr was last saved
                    __context__.SourceCodeLine = 291;
                    if (DEBUG.Value == 1)
                    {
                        __context__.SourceCodeLine = 292;
                        // Debug mode is switched on for an input that is already high at start-up,
                        // without waiting for DEBUG_OnPush_2.
                        G_HIK.Debug(1);
                    }
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler();
            }
            return __obj__;
        }

        /// <summary>
        /// Builds every join object and registers it in the base class lists under its index
        /// constant, then attaches the event handlers.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            _SplusNVRAM = new SplusNVRAM(this);

            INITIALISE = new DigitalInput(INITIALISE__DigitalInput__, this);
            m_DigitalInputList.Add(INITIALISE__DigitalInput__, INITIALISE);

            REFRESH_CAPABILITIES = new DigitalInput(REFRESH_CAPABILITIES__DigitalInput__, this);
            m_DigitalInputList.Add(REFRESH_CAPABILITIES__DigitalInput__, REFRESH_CAPABILITIES);

            DEBUG = new DigitalInput(DEBUG__DigitalInput__, this);
            m_DigitalInputList.Add(DEBUG__DigitalInput__, DEBUG);

            SET_NVR_OUTPUT = new DigitalInput(SET_NVR_OUTPUT__DigitalInput__, this);
            m_DigitalInputList.Add(SET_NVR_OUTPUT__DigitalInput__, SET_NVR_OUTPUT);

            CMDOK = new DigitalOutput(CMDOK__DigitalOutput__, this);
            m_DigitalOutputList.Add(CMDOK__DigitalOutput__, CMDOK);

            DEVICEBUSY = new DigitalOutput(DEVICEBUSY__DigitalOutput__, this);
            m_DigitalOutputList.Add(DEVICEBUSY__DigitalOutput__, DEVICEBUSY);

            DEVICEERROR = new DigitalOutput(DEVICEERROR__DigitalOutput__, this);
            m_DigitalOutputList.Add(DEVICEERROR__DigitalOutput__, DEVICEERROR);

            INVALIDOP = new DigitalOutput(INVALIDOP__DigitalOutput__, this);
            m_DigitalOutputList.Add(INVALIDOP__DigitalOutput__, INVALIDOP);

            INVALIDMSG = new DigitalOutput(INVALIDMSG__DigitalOutput__, this);
            m_DigitalOutputList.Add(INVALIDMSG__DigitalOutput__, INVALIDMSG);

            REBOOTREQUIRED = new DigitalOutput(REBOOTREQUIRED__DigitalOutput__, this);
            m_DigitalOutputList.Add(REBOOTREQUIRED__DigitalOutput__, REBOOTREQUIRED);

            AUTHERROR = new DigitalOutput(AUTHERROR__DigitalOutput__, this);
            m_DigitalOutputList.Add(AUTHERROR__DigitalOutput__, AUTHERROR);

            COMMSERROR = new DigitalOutput(COMMSERROR__DigitalOutput__, this);
            m_DigitalOutputList.Add(COMMSERROR__DigitalOutput__, COMMSERROR);

            LAYOUT_SIZE__POUND__ = new AnalogInput(LAYOUT_SIZE__POUND____AnalogSerialInput__, this);
            m_AnalogInputList.Add(LAYOUT_SIZE__POUND____AnalogSerialInput__, LAYOUT_SIZE__POUND__);

            SWITCH_INTERVAL__POUND__ = new AnalogInput(SWITCH_INTERVAL__POUND____AnalogSerialInput__, this);
            m_AnalogInputList.Add(SWITCH_INTERVAL__POUND____AnalogSerialInput__, SWITCH_INTERVAL__POUND__);

            // InOutArray is 1-based, so element i + 1 is given index base + i. For i = 0 this puts
            // SCREENCHANNEL[1] at analog index 3.
            SCREENCHANNEL = new InOutArray<AnalogInput>(64u, this);
            for (uint i = 0u; i < 64u; i++)
            {
                SCREENCHANNEL[i + 1u] = new AnalogInput(SCREENCHANNEL__AnalogSerialInput__ + i, SCREENCHANNEL__AnalogSerialInput__, this);
                m_AnalogInputList.Add(SCREENCHANNEL__AnalogSerialInput__ + i, SCREENCHANNEL[i + 1u]);
            }

            CMDSTATUS__POUND__ = new AnalogOutput(CMDSTATUS__POUND____AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(CMDSTATUS__POUND____AnalogSerialOutput__, CMDSTATUS__POUND__);

            MAX_CHANNEL__POUND__ = new AnalogOutput(MAX_CHANNEL__POUND____AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(MAX_CHANNEL__POUND____AnalogSerialOutput__, MAX_CHANNEL__POUND__);

            OUTPUT_COUNT__POUND__ = new AnalogOutput(OUTPUT_COUNT__POUND____AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(OUTPUT_COUNT__POUND____AnalogSerialOutput__, OUTPUT_COUNT__POUND__);

            LAYOUT_COUNT__POUND__ = new AnalogOutput(LAYOUT_COUNT__POUND____AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(LAYOUT_COUNT__POUND____AnalogSerialOutput__, LAYOUT_COUNT__POUND__);

            INTERVAL_COUNT__POUND__ = new AnalogOutput(INTERVAL_COUNT__POUND____AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(INTERVAL_COUNT__POUND____AnalogSerialOutput__, INTERVAL_COUNT__POUND__);

            // LAYOUT[1..10] take analog output indices 16 to 25.
            LAYOUT = new InOutArray<AnalogOutput>(10u, this);
            for (uint i = 0u; i < 10u; i++)
            {
                LAYOUT[i + 1u] = new AnalogOutput(LAYOUT__AnalogSerialOutput__ + i, this);
                m_AnalogOutputList.Add(LAYOUT__AnalogSerialOutput__ + i, LAYOUT[i + 1u]);
            }

            // INTERVAL[1..10] take analog output indices 26 to 35.
            INTERVAL = new InOutArray<AnalogOutput>(10u, this);
            for (uint i = 0u; i < 10u; i++)
            {
                INTERVAL[i + 1u] = new AnalogOutput(INTERVAL__AnalogSerialOutput__ + i, this);
                m_AnalogOutputList.Add(INTERVAL__AnalogSerialOutput__ + i, INTERVAL[i + 1u]);
            }

            // This input is created with a 32-character capacity, the same size as the sTemp
            // buffer in UPDATECAPABILITIES.
            OUTPUT_LABEL__DOLLAR__ = new StringInput(OUTPUT_LABEL__DOLLAR____AnalogSerialInput__, 32, this);
            m_StringInputList.Add(OUTPUT_LABEL__DOLLAR____AnalogSerialInput__, OUTPUT_LABEL__DOLLAR__);

            ADDITIONALINFO__DOLLAR__ = new StringOutput(ADDITIONALINFO__DOLLAR____AnalogSerialOutput__, this);
            m_StringOutputList.Add(ADDITIONALINFO__DOLLAR____AnalogSerialOutput__, ADDITIONALINFO__DOLLAR__);

            // OUTPUT[1..10] take serial output indices 6 to 15.
            OUTPUT = new InOutArray<StringOutput>(10u, this);
            for (uint i = 0u; i < 10u; i++)
            {
                OUTPUT[i + 1u] = new StringOutput(OUTPUT__AnalogSerialOutput__ + i, this);
                m_StringOutputList.Add(OUTPUT__AnalogSerialOutput__ + i, OUTPUT[i + 1u]);
            }

            PORT = new UShortParameter(PORT__Parameter__, this);
            m_ParameterList.Add(PORT__Parameter__, PORT);

            ADDRESS = new StringParameter(ADDRESS__Parameter__, this);
            m_ParameterList.Add(ADDRESS__Parameter__, ADDRESS);

            OFFLINEKEY = new StringParameter(OFFLINEKEY__Parameter__, this);
            m_ParameterList.Add(OFFLINEKEY__Parameter__, OFFLINEKEY);

            HIKUSER = new StringParameter(HIKUSER__Parameter__, this);
            m_ParameterList.Add(HIKUSER__Parameter__, HIKUSER);

            HIKPASSWORD = new StringParameter(HIKPASSWORD__Parameter__, this);
            m_ParameterList.Add(HIKPASSWORD__Parameter__, HIKPASSWORD);

            INITIALISE.OnDigitalPush.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(INITIALISE_OnPush_0), false));
            REFRESH_CAPABILITIES.OnDigitalPush.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(REFRESH_CAPABILITIES_OnPush_1), false));
            DEBUG.OnDigitalPush.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(DEBUG_OnPush_2), false));
            // DEBUG is the only input with both a push and a release handler.
            DEBUG.OnDigitalRelease.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(DEBUG_OnRelease_3), false));
            SET_NVR_OUTPUT.OnDigitalPush.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(SET_NVR_OUTPUT_OnPush_4), false));
            OUTPUT_LABEL__DOLLAR__.OnSerialChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(OUTPUT_LABEL__DOLLAR___OnChange_5), false));
            LAYOUT_SIZE__POUND__.OnAnalogChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(LAYOUT_SIZE__POUND___OnChange_6), false));
            SWITCH_INTERVAL__POUND__.OnAnalogChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(SWITCH_INTERVAL__POUND___OnChange_7), false));

            // The same SCREENCHANNEL_OnChange_8 handler is attached to every element, and it works
            // out the element from the event arguments.
            for (uint i = 0u; i < 64u; i++)
            {
                SCREENCHANNEL[i + 1u].OnAnalogChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(SCREENCHANNEL_OnChange_8), false));
            }

            _SplusNVRAM.PopulateCustomAttributeList(true);

            // Hands the structure to the base class as this module's non-volatile storage.
            NVRAM = _SplusNVRAM;
        }

        /// <summary>
        /// Creates the G_HIK instance that FunctionMain and every handler rely on.
        /// </summary>
        public override void LogosSimplSharpInitialize()
        {
            G_HIK = new Zenvatix.SimplSharp.Hikvision.HikClient();
        }

        /// <summary>
        /// Passes the instance name, reference ID and string encoding to SplusObject and does
        /// nothing else.
        /// </summary>
        public UserModuleClass_HIKVISION_NVR__ZENVATIX__V3_00(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
            : base(InstanceName, ReferenceID, nEncodingType)
        {
        }

        /// <summary>
        /// Returns 1 for a null reference and 0 otherwise, as an integer rather than a bool.
        /// </summary>
        public int IsNull(object obj)
        {
            return (obj == null) ? 1 : 0;
        }

        /// <summary>
        /// Static, so this one critical section is shared by every instance of the module class.
        /// </summary>
        private static CCriticalSection g_criticalSection = new CCriticalSection();

        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
            public SplusNVRAM(SplusObject __caller__) : base(__caller__) { }
        }

        /// <summary>
        /// Wraps CEvent so that Reset, Set and Wait return 1 or 0 instead of a bool.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() { }
            public void Close() { base.Close(); }
            public int Reset() { return base.Reset() ? 1 : 0; }
            public int Set() { return base.Set() ? 1 : 0; }
            public int Wait(int timeOutInMs) { return base.Wait(timeOutInMs) ? 1 : 0; }
        }

        /// <summary>
        /// Wraps CMutex so that WaitForMutex returns 1 or 0 instead of a bool.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() { }
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
    }
}
