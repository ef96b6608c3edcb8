/*
 * Pages 64 screen-channel values through a bank of 16 window slots, so a panel that shows a set
 * number of windows per page can read and set the channels page by page. The windows-per-page
 * input sets the page count to 64 divided by that count and clamps the current page to it. Page up
 * and page down step the current page between 1 and that count. Page steps and nonzero count
 * changes call REFRESHPAGEWINDOW, which copies the current page's slice of SCREENCHANNEL into
 * PAGE_WINDOW_OUT and zeros the unused slots. A write to a page window input is stored both in its
 * slot output and in the matching screen channel, so SCREENCHANNEL holds the state that later
 * refreshes read back.
 */
using System;
using Crestron.SimplSharp;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;

namespace UserModule_HIKVISION_CHANNEL_HELPER__ZENVATIX__V3_00
{
    public class UserModuleClass_HIKVISION_CHANNEL_HELPER__ZENVATIX__V3_00 : SplusObject
    {
        /// <summary>
        /// These are the signal indices within each list. The init loops add 0 to 15 or 0 to 63 to
        /// the base values, so PAGE_WINDOW inputs take 1–16, PAGE_WINDOW_OUT outputs take 2–17 and
        /// SCREENCHANNEL outputs take 18–81.
        /// </summary>
        private const uint PAGE_UP__DigitalInput__ = 0;
        private const uint PAGE_DOWN__DigitalInput__ = 1;
        private const uint WINDOWS_PER_PAGE__POUND____AnalogSerialInput__ = 0;
        private const uint PAGE_WINDOW__AnalogSerialInput__ = 1;
        private const uint CURRENT_PAGE__POUND____AnalogSerialOutput__ = 0;
        private const uint MAX_PAGES__POUND____AnalogSerialOutput__ = 1;
        private const uint PAGE_WINDOW_OUT__AnalogSerialOutput__ = 2;
        private const uint SCREENCHANNEL__AnalogSerialOutput__ = 18;
        
        private Crestron.Logos.SplusObjects.DigitalInput PAGE_UP;
        private Crestron.Logos.SplusObjects.DigitalInput PAGE_DOWN;
        private Crestron.Logos.SplusObjects.AnalogInput WINDOWS_PER_PAGE__POUND__;
        private InOutArray<AnalogInput> PAGE_WINDOW;
        private Crestron.Logos.SplusObjects.AnalogOutput CURRENT_PAGE__POUND__;
        private Crestron.Logos.SplusObjects.AnalogOutput MAX_PAGES__POUND__;
        private InOutArray<AnalogOutput> PAGE_WINDOW_OUT;
        /// <summary>
        /// These 64 outputs keep the last value written for each channel. They are the store that
        /// REFRESHPAGEWINDOW reads from when it fills a page's slots.
        /// </summary>
        private InOutArray<AnalogOutput> SCREENCHANNEL;
        private SplusNVRAM _SplusNVRAM;
        
        /// <summary>
        /// The NVRAM structure is empty, so nothing is persisted. An instance is still created and
        /// assigned to NVRAM during initialization.
        /// </summary>
        [SplusStruct(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {

            public SplusNVRAM(SplusObject __caller__) : base(__caller__)
            {
            }
        }
        
        #region Constructors

        public UserModuleClass_HIKVISION_CHANNEL_HELPER__ZENVATIX__V3_00(string InstanceName, string ReferenceID, Crestron.Logos.SplusObjects.CrestronStringEncoding nEncodingType) : base(InstanceName, ReferenceID, nEncodingType) {}

        #endregion Constructors
        
        // Callbacks
        object PAGE_UP_OnPush_0(Object __EventInfo__)
        {
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
            SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
            __context__.SourceCodeLine = 86;
            // The new page is clamped to MAX_PAGES, so page 16 of 16 stays at 16.
            CURRENT_PAGE__POUND__  .Value = (ushort) (Functions.Min( MAX_PAGES__POUND__  .Value , CURRENT_PAGE__POUND__  .Value + 1 )) ; 
            __context__.SourceCodeLine = 87;
            REFRESHPAGEWINDOW (  __context__  ) ; 
            
            
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
        }
        
        
        object PAGE_DOWN_OnPush_1(Object __EventInfo__)
        {
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
            SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
            __context__.SourceCodeLine = 92;
            // Value - 1 is computed as an int, so at page 1 it gives 0 and Max lifts it back to 1
            // instead of wrapping the ushort.
            CURRENT_PAGE__POUND__  .Value = (ushort) (Functions.Max( 1 , CURRENT_PAGE__POUND__  .Value - 1 )) ; 
            __context__.SourceCodeLine = 93;
            REFRESHPAGEWINDOW (  __context__  ) ; 
            
            
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
        }
        
        
        object WINDOWS_PER_PAGE__POUND___OnChange_2(Object __EventInfo__)
        {
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
            SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
            __context__.SourceCodeLine = 98;
            // A zero count is ignored, which also keeps the division below from dividing by zero.
            if ( Functions.TestForTrue  ( Functions.BoolToInt ( WINDOWS_PER_PAGE__POUND__  .UshortValue > 0)  ) ) 
                { 
                __context__.SourceCodeLine = 100;
                // This is integer division. For example, 4 windows gives 16 pages, while 5 windows
                // gives 12 pages, which cover channels 1–60 and leave 61–64 unreachable by paging.
                MAX_PAGES__POUND__  .Value = (ushort) ( (64 / WINDOWS_PER_PAGE__POUND__  .UshortValue) ) ; 
                __context__.SourceCodeLine = 101;
                // This pulls the current page back when the new count leaves fewer pages. For
                // example, page 10 becomes page 8 when the count changes to 8, because that gives
                // 8 pages.
                CURRENT_PAGE__POUND__  .Value = (ushort) (Functions.Min( CURRENT_PAGE__POUND__  .Value , MAX_PAGES__POUND__  .Value )) ; 
                __context__.SourceCodeLine = 102;
                REFRESHPAGEWINDOW (  __context__  ) ; 
                } 
            
            
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
        }
        
        
        object PAGE_WINDOW_OnChange_3(Object __EventInfo__)
        {
            SignalEventArgs __args__ = (SignalEventArgs)__EventInfo__;
            try
            {
            SplusExecutionContext __context__ = SplusThreadStartCode(__args__);
            
            ushort WINDOW = 0;
            ushort ABSOLUTEPOSITION = 0;
            
            
            __context__.SourceCodeLine = 111;
            // This is the 1-based index of the PAGE_WINDOW input that changed, since one handler
            // serves all 16.
            WINDOW = (ushort) (Functions.GetLastModifiedArrayIndex( __args__ )) ; 
            __context__.SourceCodeLine = 112;
            // This is the zero-based offset of the current page's first channel. For example, page
            // 3 at 4 windows per page gives (3-1)*4 = 8.
            ABSOLUTEPOSITION = (ushort) ( ((CURRENT_PAGE__POUND__  .Value - 1) * WINDOWS_PER_PAGE__POUND__  .UshortValue) ) ; 
            __context__.SourceCodeLine = 114;
            // Slots beyond the windows-per-page count are ignored, so only windows visible on the
            // page write through.
            if ( Functions.TestForTrue  ( Functions.BoolToInt ( WINDOW <= WINDOWS_PER_PAGE__POUND__  .UshortValue)  ) ) 
                { 
                __context__.SourceCodeLine = 116;
                PAGE_WINDOW_OUT [ WINDOW]  .Value = PAGE_WINDOW [ WINDOW] .UshortValue ; 
                __context__.SourceCodeLine = 117;
                // Continuing the example, window 2 on page 3 writes screen channel 8+2 = 10.
                // REFRESHPAGEWINDOW shows this value again when the page is revisited.
                SCREENCHANNEL [ (ABSOLUTEPOSITION + WINDOW)]  .Value = PAGE_WINDOW [ WINDOW] .UshortValue ; 
                } 
            
            
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( __args__ ); }
            return this;
        }
        public override object FunctionMain (  object __obj__ ) 
            { 
            try
            {
                SplusExecutionContext __context__ = SplusFunctionMainStartCode();
                
                __context__.SourceCodeLine = 127;
                // These are the starting values of 64 pages and page 1, used until a
                // windows-per-page value arrives and recomputes them.
                MAX_PAGES__POUND__  .Value = 64 ; 
                __context__.SourceCodeLine = 128;
                CURRENT_PAGE__POUND__  .Value = 1 ; 
                __context__.SourceCodeLine = 131;
                WaitForInitializationComplete ( ) ; 
                
                
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler( ); }
            return __obj__;
            }
            
        
        
        
        
        /// <summary>
        /// This creates every input and output object and registers each under its index in the
        /// framework lists, then attaches the handlers. The array loops fill slots i+1, so the
        /// arrays are used with indices starting at 1, which matches the 1-based window numbers
        /// used by the handlers.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            _SplusNVRAM = new SplusNVRAM( this );
            
            PAGE_UP = new Crestron.Logos.SplusObjects.DigitalInput( PAGE_UP__DigitalInput__, this );
            m_DigitalInputList.Add( PAGE_UP__DigitalInput__, PAGE_UP );
            
            PAGE_DOWN = new Crestron.Logos.SplusObjects.DigitalInput( PAGE_DOWN__DigitalInput__, this );
            m_DigitalInputList.Add( PAGE_DOWN__DigitalInput__, PAGE_DOWN );
            
            WINDOWS_PER_PAGE__POUND__ = new Crestron.Logos.SplusObjects.AnalogInput( WINDOWS_PER_PAGE__POUND____AnalogSerialInput__, this );
            m_AnalogInputList.Add( WINDOWS_PER_PAGE__POUND____AnalogSerialInput__, WINDOWS_PER_PAGE__POUND__ );
            
            
            PAGE_WINDOW = new InOutArray<AnalogInput>( 16, this );
            for( uint i = 0; i < 16; i++ )
            {
                PAGE_WINDOW[i+1] = new Crestron.Logos.SplusObjects.AnalogInput( PAGE_WINDOW__AnalogSerialInput__ + i, PAGE_WINDOW__AnalogSerialInput__, this );
                m_AnalogInputList.Add( PAGE_WINDOW__AnalogSerialInput__ + i, PAGE_WINDOW[i+1] );
            }
            
            CURRENT_PAGE__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( CURRENT_PAGE__POUND____AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( CURRENT_PAGE__POUND____AnalogSerialOutput__, CURRENT_PAGE__POUND__ );
            
            MAX_PAGES__POUND__ = new Crestron.Logos.SplusObjects.AnalogOutput( MAX_PAGES__POUND____AnalogSerialOutput__, this );
            m_AnalogOutputList.Add( MAX_PAGES__POUND____AnalogSerialOutput__, MAX_PAGES__POUND__ );
            
            
            PAGE_WINDOW_OUT = new InOutArray<AnalogOutput>( 16, this );
            for( uint i = 0; i < 16; i++ )
            {
                PAGE_WINDOW_OUT[i+1] = new Crestron.Logos.SplusObjects.AnalogOutput( PAGE_WINDOW_OUT__AnalogSerialOutput__ + i, this );
                m_AnalogOutputList.Add( PAGE_WINDOW_OUT__AnalogSerialOutput__ + i, PAGE_WINDOW_OUT[i+1] );
            }
            
            
            SCREENCHANNEL = new InOutArray<AnalogOutput>( 64, this );
            for( uint i = 0; i < 64; i++ )
            {
                SCREENCHANNEL[i+1] = new Crestron.Logos.SplusObjects.AnalogOutput( SCREENCHANNEL__AnalogSerialOutput__ + i, this );
                m_AnalogOutputList.Add( SCREENCHANNEL__AnalogSerialOutput__ + i, SCREENCHANNEL[i+1] );
            }
            
            
            PAGE_UP.OnDigitalPush.Add( new InputChangeHandlerWrapper( PAGE_UP_OnPush_0, false ) );
            PAGE_DOWN.OnDigitalPush.Add( new InputChangeHandlerWrapper( PAGE_DOWN_OnPush_1, false ) );
            WINDOWS_PER_PAGE__POUND__.OnAnalogChange.Add( new InputChangeHandlerWrapper( WINDOWS_PER_PAGE__POUND___OnChange_2, false ) );
            // One handler is attached to all 16 window inputs and tells them apart through
            // GetLastModifiedArrayIndex.
            for( uint i = 0; i < 16; i++ )
                PAGE_WINDOW[i+1].OnAnalogChange.Add( new InputChangeHandlerWrapper( PAGE_WINDOW_OnChange_3, false ) );
            
            _SplusNVRAM.PopulateCustomAttributeList( true );
            
            NVRAM = _SplusNVRAM;
        }
        
        public override void LogosSimplSharpInitialize()
        {
        }
        
        #region Functions
        
        /// <summary>
        /// This rebuilds the 16 slot outputs for the current page. Visible slots are filled from
        /// SCREENCHANNEL and the remaining slots are set to 0. It must run after CURRENT_PAGE or
        /// WINDOWS_PER_PAGE has changed, because it reads both.
        /// </summary>
        void REFRESHPAGEWINDOW (  SplusExecutionContext __context__ ) 
            { 
            
            ushort MAXWINDOWS = 0;
            
            ushort WINDOW = 0;
            
            ushort LASTWINDOW = 0;
            
            
            __context__.SourceCodeLine = 67;
            // The count is capped at 16 because only 16 PAGE_WINDOW_OUT outputs exist.
            MAXWINDOWS = (ushort) (Functions.Min( WINDOWS_PER_PAGE__POUND__  .UshortValue , 16 )) ; 
            __context__.SourceCodeLine = 68;
            // This base offset is the same value that PAGE_WINDOW_OnChange_3 computes as
            // ABSOLUTEPOSITION, so reads here and writes there address the same channels. For
            // example, at page 2 with 4 windows, slots 1–4 show channels 5–8.
            LASTWINDOW = (ushort) ( ((CURRENT_PAGE__POUND__  .Value - 1) * WINDOWS_PER_PAGE__POUND__  .UshortValue) ) ; 
            __context__.SourceCodeLine = 70;
            ushort __FN_FORSTART_VAL__1 = 1 ;
            ushort __FN_FOREND_VAL__1 = MAXWINDOWS; 
            int __FN_FORSTEP_VAL__1 = 1; 
            // The loop test checks both bounds, so when MAXWINDOWS is 0 the start of 1 already
            // exceeds the end and no slot is copied.
            for ( WINDOW  = __FN_FORSTART_VAL__1; (__FN_FORSTEP_VAL__1 > 0)  ? ( (WINDOW  >= __FN_FORSTART_VAL__1) && (WINDOW  <= __FN_FOREND_VAL__1) ) : ( (WINDOW  <= __FN_FORSTART_VAL__1) && (WINDOW  >= __FN_FOREND_VAL__1) ) ; WINDOW  += (ushort)__FN_FORSTEP_VAL__1) 
                { 
                __context__.SourceCodeLine = 72;
                PAGE_WINDOW_OUT [ WINDOW]  .Value = (ushort) ( SCREENCHANNEL[ (LASTWINDOW + WINDOW)] .Value ) ; 
                __context__.SourceCodeLine = 70;
                } 
            
            __context__.SourceCodeLine = 75;
            // Clearing starts just after the last visible slot. With 16 windows per page the start
            // is 17, which is above the end of 16, so nothing is cleared.
            ushort __FN_FORSTART_VAL__2 = (ushort) ( (MAXWINDOWS + 1) ) ;
            ushort __FN_FOREND_VAL__2 = 16; 
            int __FN_FORSTEP_VAL__2 = 1; 
            for ( WINDOW  = __FN_FORSTART_VAL__2; (__FN_FORSTEP_VAL__2 > 0)  ? ( (WINDOW  >= __FN_FORSTART_VAL__2) && (WINDOW  <= __FN_FOREND_VAL__2) ) : ( (WINDOW  <= __FN_FORSTART_VAL__2) && (WINDOW  >= __FN_FOREND_VAL__2) ) ; WINDOW  += (ushort)__FN_FORSTEP_VAL__2) 
                { 
                __context__.SourceCodeLine = 77;
                // A zeroed slot shows that the window is not in use at the current
                // windows-per-page count.
                PAGE_WINDOW_OUT [ WINDOW]  .Value = 0 ; 
                __context__.SourceCodeLine = 75;
                } 
            
            
            }
        
        #endregion Functions

        /// <summary>
        /// This wrapper exposes the event's bool results as 1 or 0 ints.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() { }
            public new void Close() { base.Close(); }
            public new int Reset() { return (base.Reset() == true) ? 1 : 0; }
            public new int Set() { return (base.Set() == true) ? 1 : 0; }
            public new int Wait( int timeOutInMs ) { return (base.Wait( timeOutInMs ) == true) ? 1 : 0; }
        }
        /// <summary>
        /// This wrapper returns the mutex wait result as 1 or 0 instead of bool.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() { }
            public new void Close() { base.Close(); }
            public new void ReleaseMutex() { base.ReleaseMutex(); }
            public new int WaitForMutex() { return (base.WaitForMutex() == true) ? 1 : 0; }
        }
         /// <summary>
         /// This returns 1 for a null reference and 0 otherwise.
         /// </summary>
         public int IsNull (object obj){ return (obj == null) ? 1 : 0; }
        private static CCriticalSection g_criticalSection = new CCriticalSection();
        
        
    }
}
