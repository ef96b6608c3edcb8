/*
 * Forwards Crestron control signals to a HikClient that drives pan, tilt, zoom and presets, and
 * reports the client's status back as outputs. A push on INITIALISE passes the address, port,
 * user, password and offline key parameters to InitialisePTZ. Pushes on the direction and zoom
 * inputs send a start code through Ptz, and releases send the stop code for that axis. Changes to
 * the channel, speed and preset number inputs go through PtzParam, and changes to the preset name
 * go through PtzSetPresetName. FunctionMain registers ONUPDATESTATUS as the client's Status
 * delegate, so results come back as a numeric status plus at most one raised flag output.
 */
using System;
using Crestron.SimplSharp;

using Crestron;
using Crestron.Logos.SplusObjects;
using Crestron.Logos.SplusLibrary;

using Zenvatix.SimplSharp.Hikvision;

namespace UserModule_HIKVISION_PTZ__ZENVATIX__V3_00
{
    /// <summary>
    /// Holds one HikClient per module instance in G_HIK, which every handler shares. Signal
    /// handlers open their execution context with SplusThreadStartCode and the status callback with
    /// SplusSimplSharpDelegateThreadStartCode, and both close it through ObjectFinallyHandler.
    /// </summary>
    public class UserModuleClass_HIKVISION_PTZ__ZENVATIX__V3_00 : SplusObject
    {
        static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
        
        
        // Variables
        private HikClient G_HIK;
         /// <summary>
         /// Reads all five parameters at the moment of the push, so each push sends whatever values
         /// they hold then. The argument order is address, port, user, password, offline key, which
         /// differs from the parameter index order 10 to 14 declared below, where the offline key
         /// sits at 12.
         /// </summary>
         object INITIALISE_OnPush_0(Object __EventInfo__) // Handle digital event
        
            { 
            // The cast sits before the try, so the catch and finally below cover only the code
            // after it.
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                // Opens the execution context for this signal event; the finally passes the same
                // event args to ObjectFinallyHandler, so the two are paired on both the normal and
                // the exception path.
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 137;
                // PORT is a UShortParameter and its Value is narrowed to ushort for the call; the
                // string parameters are converted to .NET strings with ToSimplSharpString.
                G_HIK . InitialisePTZ ( ADDRESS  .  ToSimplSharpString ( ) , (ushort)( PORT  .  Value ) , HIKUSER  .  ToSimplSharpString ( ) , HIKPASSWORD  .  ToSimplSharpString ( ) , OFFLINEKEY  .  ToSimplSharpString ( ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            // The handler signature expected by InputChangeHandlerWrapper returns object; all the
            // real work here goes through G_HIK, and the returned value is just this instance.
            return this;
            
        }
        
     /// <summary>
     /// Starts upward tilt on the push edge only; the release of this input is handled by the
     /// shared tilt stop handler, PTZUP_OnRelease_3.
     /// </summary>
     object PTZUP_OnPush_1(Object __EventInfo__) // Handle digital event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 141;
                // Movement codes are positional. 0 and 1 start tilt, 2 stops tilt, 3 and 4 start
                // pan, 5 stops pan, 6 and 7 start zoom, and 8 stops zoom.
                G_HIK . Ptz ( (ushort)( HikPtz.Up ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Starts downward tilt; its release is also wired to PTZUP_OnRelease_3, so up and down share
     /// one stop path.
     /// </summary>
     object PTZDOWN_OnPush_2(Object __EventInfo__) // Handle digital event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 142;
                // The HikPtz member is cast to ushort because Ptz takes a numeric code rather than
                // the enum type.
                G_HIK . Ptz ( (ushort)( HikPtz.Down ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Shared release handler: LogosSplusInitialize attaches it to both PTZUP and PTZDOWN, so
     /// releasing either input sends TiltStop. For example, with up held and down pushed and
     /// released, the release of down still stops tilt while up remains high.
     /// </summary>
     object PTZUP_OnRelease_3(Object __EventInfo__) // Handle digital event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 143;
                G_HIK . Ptz ( (ushort)( HikPtz.TiltStop ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Starts pan to the left; the release is handled by PTZLEFT_OnRelease_6, which PTZRIGHT also
     /// uses.
     /// </summary>
     object PTZLEFT_OnPush_4(Object __EventInfo__) // Handle digital event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 145;
                G_HIK . Ptz ( (ushort)( HikPtz.Left ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Starts pan to the right; no release handler of its own exists, because the right input's
     /// release is routed to PTZLEFT_OnRelease_6.
     /// </summary>
     object PTZRIGHT_OnPush_5(Object __EventInfo__) // Handle digital event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 146;
                G_HIK . Ptz ( (ushort)( HikPtz.Right ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Shared pan stop: attached to the releases of both PTZLEFT and PTZRIGHT, so releasing either
     /// one sends PanStop regardless of which direction is moving.
     /// </summary>
     object PTZLEFT_OnRelease_6(Object __EventInfo__) // Handle digital event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 147;
                G_HIK . Ptz ( (ushort)( HikPtz.PanStop ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Starts zoom in; releasing it runs PTZZOOMIN_OnRelease_9.
     /// </summary>
     object PTZZOOMIN_OnPush_7(Object __EventInfo__) // Handle digital event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 149;
                G_HIK . Ptz ( (ushort)( HikPtz.ZoomIn ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Starts zoom out; its release is also routed to PTZZOOMIN_OnRelease_9, so both zoom inputs
     /// stop through ZoomStop.
     /// </summary>
     object PTZZOOMOUT_OnPush_8(Object __EventInfo__) // Handle digital event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 150;
                G_HIK . Ptz ( (ushort)( HikPtz.ZoomOut ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Shared zoom stop, attached to the releases of both PTZZOOMIN and PTZZOOMOUT.
     /// </summary>
     object PTZZOOMIN_OnRelease_9(Object __EventInfo__) // Handle digital event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 151;
                G_HIK . Ptz ( (ushort)( HikPtz.ZoomStop ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Only the push edge is handled; no release handler is registered for PRESETRECALL. The call
     /// carries no preset number, and the only route by which a preset number reaches G_HIK in this
     /// class is the PRESET# change handler.
     /// </summary>
     object PRESETRECALL_OnPush_10(Object __EventInfo__) // Handle digital event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 153;
                G_HIK . Ptz ( (ushort)( HikPtz.RecallPreset ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Like recall, this reacts only to the push edge and sends no number itself; the preset
     /// number and name reach G_HIK only through the PRESET# and PRESETNAME$ change handlers.
     /// </summary>
     object PRESETSTORE_OnPush_11(Object __EventInfo__) // Handle digital event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 154;
                G_HIK . Ptz ( (ushort)( HikPtz.StorePreset ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Runs on each change event of the CHANNEL# analog input and passes its UshortValue, anywhere
     /// from 0 to 65535, with no range check in this class.
     /// </summary>
     object CHANNEL__POUND___OnChange_12(Object __EventInfo__) // Handle analog event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 156;
                // PtzParam takes a numeric parameter selector, so the HikPtzParam member is cast
                // to ushort just as the movement codes are for Ptz.
                G_HIK . PtzParam ( (ushort)( HikPtzParam.Channel ) , CHANNEL__POUND__  .  UshortValue ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Each change event of TILTSPEED# becomes one PtzParam call, so an input stepping through
     /// several values sends one call per change.
     /// </summary>
     object TILTSPEED__POUND___OnChange_13(Object __EventInfo__) // Handle analog event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 157;
                G_HIK . PtzParam ( (ushort)( HikPtzParam.TiltSpeed ) , TILTSPEED__POUND__  .  UshortValue ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Same pattern as tilt speed, with the PanSpeed selector; the value is passed through
     /// unchecked.
     /// </summary>
     object PANSPEED__POUND___OnChange_14(Object __EventInfo__) // Handle analog event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 158;
                G_HIK . PtzParam ( (ushort)( HikPtzParam.PanSpeed ) , PANSPEED__POUND__  .  UshortValue ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Same pattern with the ZoomSpeed selector.
     /// </summary>
     object ZOOMSPEED__POUND___OnChange_15(Object __EventInfo__) // Handle analog event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 159;
                G_HIK . PtzParam ( (ushort)( HikPtzParam.ZoomSpeed ) , ZOOMSPEED__POUND__  .  UshortValue ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Sends the preset number with the Preset selector; it is the only handler in this class that
     /// passes a preset number to G_HIK.
     /// </summary>
     object PRESET__POUND___OnChange_16(Object __EventInfo__) // Handle analog event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 160;
                G_HIK . PtzParam ( (ushort)( HikPtzParam.Preset ) , PRESET__POUND__  .  UshortValue ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
     /// <summary>
     /// Fires on each change of PRESETNAME$, a StringInput created with a 255-character limit in
     /// LogosSplusInitialize, and passes the converted string to PtzSetPresetName.
     /// </summary>
     object PRESETNAME__DOLLAR___OnChange_17(Object __EventInfo__) // Handle serial event
        
            { 
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                
                __context__.SourceCodeLine = 161;
                G_HIK . PtzSetPresetName ( PRESETNAME__DOLLAR__  .  ToSimplSharpString ( ) ) ; 
                
                
            }
            catch(Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
            
        }
        
    /// <summary>
    /// Callback assigned to G_HIK.Status in FunctionMain, so it runs when the client reports a
    /// result rather than on a signal event. The try has a finally but no catch, so an exception
    /// thrown here propagates back to the client's caller after ObjectFinallyHandler runs.
    /// </summary>
    public void ONUPDATESTATUS ( ushort STATUS ) 
        { 
        try
        {
            // Uses the delegate form of the context start because the call arrives from the
            // library side, not from a signal event with SignalEventArgs.
            SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
            
            __context__.SourceCodeLine = 168;
            // The raw code is always written first, so codes with no matching flag below are still
            // visible on CMDSTATUS#.
            CMDSTATUS__POUND__  .Value = STATUS ; 
            __context__.SourceCodeLine = 169;
            // Each flag below is written on every call, 1 if its code matches and 0 otherwise. The
            // codes tested are all different, so the flag from the previous status is cleared and
            // at most one flag is high afterwards.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (STATUS == 1))  ) ) 
                { 
                __context__.SourceCodeLine = 169;
                CMDOK . Value = 1 ; 
                }
            
            else 
                { 
                __context__.SourceCodeLine = 169;
                CMDOK . Value = 0 ; 
                }
            
            __context__.SourceCodeLine = 170;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (STATUS == 2))  ) ) 
                { 
                __context__.SourceCodeLine = 170;
                DEVICEBUSY . Value = 1 ; 
                }
            
            else 
                { 
                __context__.SourceCodeLine = 170;
                DEVICEBUSY . Value = 0 ; 
                }
            
            __context__.SourceCodeLine = 171;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (STATUS == 3))  ) ) 
                { 
                __context__.SourceCodeLine = 171;
                DEVICEERROR . Value = 1 ; 
                }
            
            else 
                { 
                __context__.SourceCodeLine = 171;
                DEVICEERROR . Value = 0 ; 
                }
            
            __context__.SourceCodeLine = 172;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (STATUS == 4))  ) ) 
                { 
                __context__.SourceCodeLine = 172;
                INVALIDOP . Value = 1 ; 
                }
            
            else 
                { 
                __context__.SourceCodeLine = 172;
                INVALIDOP . Value = 0 ; 
                }
            
            __context__.SourceCodeLine = 173;
            // Two codes share one flag: STATUS 5 or 6 both set INVALIDMSG. For example, STATUS 6
            // gives CMDSTATUS# 6, INVALIDMSG 1 and every other flag 0.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt ( Functions.TestForTrue ( Functions.BoolToInt (STATUS == 5) ) || Functions.TestForTrue ( Functions.BoolToInt (STATUS == 6) ) ))  ) ) 
                { 
                __context__.SourceCodeLine = 173;
                INVALIDMSG . Value = 1 ; 
                }
            
            else 
                { 
                __context__.SourceCodeLine = 173;
                INVALIDMSG . Value = 0 ; 
                }
            
            __context__.SourceCodeLine = 174;
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (STATUS == 7))  ) ) 
                { 
                __context__.SourceCodeLine = 174;
                REBOOTREQUIRED . Value = 1 ; 
                }
            
            else 
                { 
                __context__.SourceCodeLine = 174;
                REBOOTREQUIRED . Value = 0 ; 
                }
            
            __context__.SourceCodeLine = 175;
            // Code 401 is tested exactly, so nearby values such as 400 or 403 leave AUTHERROR at
            // 0.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (STATUS == 401))  ) ) 
                { 
                __context__.SourceCodeLine = 175;
                AUTHERROR . Value = 1 ; 
                }
            
            else 
                { 
                __context__.SourceCodeLine = 175;
                AUTHERROR . Value = 0 ; 
                }
            
            __context__.SourceCodeLine = 176;
            // Zero raises COMMSERROR. A code outside the tested set, such as 8 or 500, leaves
            // every flag at 0 and shows up only on CMDSTATUS#.
            if ( Functions.TestForTrue  ( ( Functions.BoolToInt (STATUS == 0))  ) ) 
                { 
                __context__.SourceCodeLine = 176;
                COMMSERROR . Value = 1 ; 
                }
            
            else 
                { 
                __context__.SourceCodeLine = 176;
                COMMSERROR . Value = 0 ; 
                }
            
            
        }
        finally { ObjectFinallyHandler(); }
        }
        
    /// <summary>
    /// Runs once the module starts and relies on LogosSimplSharpInitialize having already created
    /// G_HIK; if G_HIK were null, the assignment below would throw and ObjectCatchHandler would
    /// receive the exception.
    /// </summary>
    public override object FunctionMain (  object __obj__ ) 
        { 
        try
        {
            SplusExecutionContext __context__ = SplusFunctionMainStartCode();
            
            __context__.SourceCodeLine = 185;
            // Wraps ONUPDATESTATUS in the client's IntDelegate type; this is the only place the
            // callback is attached, so status outputs stay unchanged until it runs.
            G_HIK . Status = new HikClient.IntDelegate( ONUPDATESTATUS ) ; 
            __context__.SourceCodeLine = 188;
            // The delegate is attached before this wait, so the status callback is already in
            // place by the time initialisation completes.
            WaitForInitializationComplete ( ) ; 
            
            
        }
        catch(Exception e) { ObjectCatchHandler(e); }
        finally { ObjectFinallyHandler(); }
        return __obj__; 
        }
        
    /// <summary>
    /// Creates the single HikClient that FunctionMain and every handler use; there is no other
    /// assignment to G_HIK in this class.
    /// </summary>
    public override void LogosSimplSharpInitialize()
        {
        G_HIK  = new HikClient();
        
        
        }
    
    public UserModuleClass_HIKVISION_PTZ__ZENVATIX__V3_00 ( string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType ) : base( InstanceName, ReferenceID, nEncodingType ) 
        {
        }
    
    
    /// <summary>
    /// Returns an int, 1 for null and 0 otherwise, rather than a bool.
    /// </summary>
    public int IsNull(object obj)
    {
     return (obj == null) ? 1 : 0;
    }
    
    /// <summary>
    /// Declares no fields of its own; LogosSplusInitialize creates one instance and assigns it to
    /// NVRAM.
    /// </summary>
    [SplusStructAttribute(-1, true, false)]
    public class SplusNVRAM : SplusStructureBase
    {
    
        public SplusNVRAM( SplusObject __caller__ ) : base( __caller__ ) { }
        
        
    }
    
    /// <summary>
    /// Wraps CEvent so each call that returns bool gives an int instead, 1 for true and 0 for
    /// false.
    /// </summary>
    public class __CEvent__ : CEvent
    {
        public __CEvent__() : base() {}
        public void Close() { base.Close(); }
    
        public int Reset() { return base.Reset() ? 1 : 0; }
        
        public int Set() { return base.Set() ? 1 : 0; }
        
        /// <summary>
        /// Returns 1 if the event was signalled within timeOutInMs milliseconds and 0 otherwise,
        /// mapped from the base bool result.
        /// </summary>
        public int Wait( int timeOutInMs ) { return base.Wait( timeOutInMs ) ? 1 : 0; }
    }
    /// <summary>
    /// Wraps CMutex in the same way, turning the bool result of WaitForMutex into 1 or 0.
    /// </summary>
    public class __CMutex__ : CMutex
    {
        public __CMutex__() : base() {}
        public void Close() { base.Close(); }
    
        public void ReleaseMutex() { base.ReleaseMutex(); }
        
        public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
    }
    
    /// <summary>
    /// Signal indexes: each constant is used both to construct its signal and as its key in the
    /// matching list in LogosSplusInitialize, so an index must be unique within its list.
    /// </summary>
    const uint INITIALISE__DigitalInput__ = 0;
    const uint PTZUP__DigitalInput__ = 1;
    const uint PTZDOWN__DigitalInput__ = 2;
    const uint PTZLEFT__DigitalInput__ = 3;
    const uint PTZRIGHT__DigitalInput__ = 4;
    const uint PTZZOOMIN__DigitalInput__ = 5;
    const uint PTZZOOMOUT__DigitalInput__ = 6;
    const uint PRESETRECALL__DigitalInput__ = 7;
    const uint PRESETSTORE__DigitalInput__ = 8;
    /// <summary>
    /// Analog and string inputs share one index range, which is why PRESETNAME$ takes index 5 after
    /// the five analog inputs at 0 to 4.
    /// </summary>
    const uint CHANNEL__POUND____AnalogSerialInput__ = 0;
    const uint TILTSPEED__POUND____AnalogSerialInput__ = 1;
    const uint PANSPEED__POUND____AnalogSerialInput__ = 2;
    const uint ZOOMSPEED__POUND____AnalogSerialInput__ = 3;
    const uint PRESET__POUND____AnalogSerialInput__ = 4;
    const uint PRESETNAME__DOLLAR____AnalogSerialInput__ = 5;
    /// <summary>
    /// Digital outputs 0 to 7 hold the status flags written by ONUPDATESTATUS; the analog output
    /// list starts again at 0 for CMDSTATUS#.
    /// </summary>
    const uint CMDOK__DigitalOutput__ = 0;
    const uint DEVICEBUSY__DigitalOutput__ = 1;
    const uint DEVICEERROR__DigitalOutput__ = 2;
    const uint INVALIDOP__DigitalOutput__ = 3;
    const uint INVALIDMSG__DigitalOutput__ = 4;
    const uint REBOOTREQUIRED__DigitalOutput__ = 5;
    const uint AUTHERROR__DigitalOutput__ = 6;
    const uint COMMSERROR__DigitalOutput__ = 7;
    const uint CMDSTATUS__POUND____AnalogSerialOutput__ = 0;
    /// <summary>
    /// Parameters are numbered 10 to 14 in the order address, port, offline key, user, password,
    /// which is not the argument order of InitialisePTZ.
    /// </summary>
    const uint ADDRESS__Parameter__ = 10;
    const uint PORT__Parameter__ = 11;
    const uint OFFLINEKEY__Parameter__ = 12;
    const uint HIKUSER__Parameter__ = 13;
    const uint HIKPASSWORD__Parameter__ = 14;
    
    /// <summary>
    /// Signal fields are null until LogosSplusInitialize constructs them; every handler reads or
    /// writes them, so that method must run before any event arrives.
    /// </summary>
    DigitalInput INITIALISE;
    DigitalInput PTZUP;
    DigitalInput PTZDOWN;
    DigitalInput PTZLEFT;
    DigitalInput PTZRIGHT;
    DigitalInput PTZZOOMIN;
    DigitalInput PTZZOOMOUT;
    DigitalInput PRESETRECALL;
    DigitalInput PRESETSTORE;
    AnalogInput CHANNEL__POUND__;
    AnalogInput TILTSPEED__POUND__;
    AnalogInput PANSPEED__POUND__;
    AnalogInput ZOOMSPEED__POUND__;
    AnalogInput PRESET__POUND__;
    StringInput PRESETNAME__DOLLAR__;
    DigitalOutput CMDOK;
    DigitalOutput DEVICEBUSY;
    DigitalOutput DEVICEERROR;
    DigitalOutput INVALIDOP;
    DigitalOutput INVALIDMSG;
    DigitalOutput REBOOTREQUIRED;
    DigitalOutput AUTHERROR;
    DigitalOutput COMMSERROR;
    AnalogOutput CMDSTATUS__POUND__;
    StringParameter ADDRESS;
    UShortParameter PORT;
    StringParameter OFFLINEKEY;
    StringParameter HIKUSER;
    StringParameter HIKPASSWORD;
    
    [SplusStructAttribute(-1, true, false)]
    SplusNVRAM _SplusNVRAM = null;
    
    /// <summary>
    /// Builds every signal, registers each in its list under its index constant, and then attaches
    /// handlers. The attaching comes last because it dereferences the signal fields created above
    /// it.
    /// </summary>
    public override void LogosSplusInitialize()
    {
        _SplusNVRAM = new SplusNVRAM(this);
        
        INITIALISE = new DigitalInput(INITIALISE__DigitalInput__, this);
        m_DigitalInputList.Add(INITIALISE__DigitalInput__, INITIALISE);
        
        PTZUP = new DigitalInput(PTZUP__DigitalInput__, this);
        m_DigitalInputList.Add(PTZUP__DigitalInput__, PTZUP);
        
        PTZDOWN = new DigitalInput(PTZDOWN__DigitalInput__, this);
        m_DigitalInputList.Add(PTZDOWN__DigitalInput__, PTZDOWN);
        
        PTZLEFT = new DigitalInput(PTZLEFT__DigitalInput__, this);
        m_DigitalInputList.Add(PTZLEFT__DigitalInput__, PTZLEFT);
        
        PTZRIGHT = new DigitalInput(PTZRIGHT__DigitalInput__, this);
        m_DigitalInputList.Add(PTZRIGHT__DigitalInput__, PTZRIGHT);
        
        PTZZOOMIN = new DigitalInput(PTZZOOMIN__DigitalInput__, this);
        m_DigitalInputList.Add(PTZZOOMIN__DigitalInput__, PTZZOOMIN);
        
        PTZZOOMOUT = new DigitalInput(PTZZOOMOUT__DigitalInput__, this);
        m_DigitalInputList.Add(PTZZOOMOUT__DigitalInput__, PTZZOOMOUT);
        
        PRESETRECALL = new DigitalInput(PRESETRECALL__DigitalInput__, this);
        m_DigitalInputList.Add(PRESETRECALL__DigitalInput__, PRESETRECALL);
        
        PRESETSTORE = new DigitalInput(PRESETSTORE__DigitalInput__, this);
        m_DigitalInputList.Add(PRESETSTORE__DigitalInput__, PRESETSTORE);
        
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
        
        CHANNEL__POUND__ = new AnalogInput(CHANNEL__POUND____AnalogSerialInput__, this);
        m_AnalogInputList.Add(CHANNEL__POUND____AnalogSerialInput__, CHANNEL__POUND__);
        
        TILTSPEED__POUND__ = new AnalogInput(TILTSPEED__POUND____AnalogSerialInput__, this);
        m_AnalogInputList.Add(TILTSPEED__POUND____AnalogSerialInput__, TILTSPEED__POUND__);
        
        PANSPEED__POUND__ = new AnalogInput(PANSPEED__POUND____AnalogSerialInput__, this);
        m_AnalogInputList.Add(PANSPEED__POUND____AnalogSerialInput__, PANSPEED__POUND__);
        
        ZOOMSPEED__POUND__ = new AnalogInput(ZOOMSPEED__POUND____AnalogSerialInput__, this);
        m_AnalogInputList.Add(ZOOMSPEED__POUND____AnalogSerialInput__, ZOOMSPEED__POUND__);
        
        PRESET__POUND__ = new AnalogInput(PRESET__POUND____AnalogSerialInput__, this);
        m_AnalogInputList.Add(PRESET__POUND____AnalogSerialInput__, PRESET__POUND__);
        
        CMDSTATUS__POUND__ = new AnalogOutput(CMDSTATUS__POUND____AnalogSerialOutput__, this);
        m_AnalogOutputList.Add(CMDSTATUS__POUND____AnalogSerialOutput__, CMDSTATUS__POUND__);
        
        // The 255 sets the longest string PRESETNAME$ holds, and so the longest name
        // PtzSetPresetName can receive from this input.
        PRESETNAME__DOLLAR__ = new StringInput( PRESETNAME__DOLLAR____AnalogSerialInput__, 255, this );
        m_StringInputList.Add( PRESETNAME__DOLLAR____AnalogSerialInput__, PRESETNAME__DOLLAR__ );
        
        ADDRESS = new StringParameter( ADDRESS__Parameter__, this );
        m_ParameterList.Add( ADDRESS__Parameter__, ADDRESS );
        
        PORT = new UShortParameter( PORT__Parameter__, this );
        m_ParameterList.Add( PORT__Parameter__, PORT );
        
        OFFLINEKEY = new StringParameter( OFFLINEKEY__Parameter__, this );
        m_ParameterList.Add( OFFLINEKEY__Parameter__, OFFLINEKEY );
        
        HIKUSER = new StringParameter( HIKUSER__Parameter__, this );
        m_ParameterList.Add( HIKUSER__Parameter__, HIKUSER );
        
        HIKPASSWORD = new StringParameter( HIKPASSWORD__Parameter__, this );
        m_ParameterList.Add( HIKPASSWORD__Parameter__, HIKPASSWORD );
        
        
        // INITIALISE reacts only to its push edge; releasing it does nothing.
        INITIALISE.OnDigitalPush.Add( new InputChangeHandlerWrapper( INITIALISE_OnPush_0, false ) );
        PTZUP.OnDigitalPush.Add( new InputChangeHandlerWrapper( PTZUP_OnPush_1, false ) );
        PTZDOWN.OnDigitalPush.Add( new InputChangeHandlerWrapper( PTZDOWN_OnPush_2, false ) );
        // Release handlers are shared per axis: both tilt inputs use PTZUP_OnRelease_3, both pan
        // inputs use PTZLEFT_OnRelease_6, and both zoom inputs use PTZZOOMIN_OnRelease_9. A new
        // direction input needs its release wired to the stop handler for its axis.
        PTZUP.OnDigitalRelease.Add( new InputChangeHandlerWrapper( PTZUP_OnRelease_3, false ) );
        PTZDOWN.OnDigitalRelease.Add( new InputChangeHandlerWrapper( PTZUP_OnRelease_3, false ) );
        PTZLEFT.OnDigitalPush.Add( new InputChangeHandlerWrapper( PTZLEFT_OnPush_4, false ) );
        PTZRIGHT.OnDigitalPush.Add( new InputChangeHandlerWrapper( PTZRIGHT_OnPush_5, false ) );
        PTZLEFT.OnDigitalRelease.Add( new InputChangeHandlerWrapper( PTZLEFT_OnRelease_6, false ) );
        PTZRIGHT.OnDigitalRelease.Add( new InputChangeHandlerWrapper( PTZLEFT_OnRelease_6, false ) );
        PTZZOOMIN.OnDigitalPush.Add( new InputChangeHandlerWrapper( PTZZOOMIN_OnPush_7, false ) );
        PTZZOOMOUT.OnDigitalPush.Add( new InputChangeHandlerWrapper( PTZZOOMOUT_OnPush_8, false ) );
        PTZZOOMIN.OnDigitalRelease.Add( new InputChangeHandlerWrapper( PTZZOOMIN_OnRelease_9, false ) );
        PTZZOOMOUT.OnDigitalRelease.Add( new InputChangeHandlerWrapper( PTZZOOMIN_OnRelease_9, false ) );
        // Only push handlers are registered for the two preset inputs.
        PRESETRECALL.OnDigitalPush.Add( new InputChangeHandlerWrapper( PRESETRECALL_OnPush_10, false ) );
        PRESETSTORE.OnDigitalPush.Add( new InputChangeHandlerWrapper( PRESETSTORE_OnPush_11, false ) );
        // Each analog input has exactly one change handler, and each one sends a PtzParam call.
        CHANNEL__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( CHANNEL__POUND___OnChange_12, false ) );
        TILTSPEED__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( TILTSPEED__POUND___OnChange_13, false ) );
        PANSPEED__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( PANSPEED__POUND___OnChange_14, false ) );
        ZOOMSPEED__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( ZOOMSPEED__POUND___OnChange_15, false ) );
        PRESET__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( PRESET__POUND___OnChange_16, false ) );
        PRESETNAME__DOLLAR__.OnSerialChange.Add( new InputChangeHandlerWrapper( PRESETNAME__DOLLAR___OnChange_17, false ) );
        
        // Builds the attribute list for the NVRAM structure before it is exposed through the base
        // NVRAM member on the next line.
        _SplusNVRAM.PopulateCustomAttributeList( true );
        
        NVRAM = _SplusNVRAM;
    }
    
    
}

}
