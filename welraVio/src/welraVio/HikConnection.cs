using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using Crestron.SimplSharp;                          				// For Basic SIMPL# Classes
using Crestron.SimplSharp.Net.Http;
using Crestron.SimplSharp.CrestronXml;

using Zenvatix.SimplSharp.Hikvision;              // The constants for pan/tilt/zoom

namespace welraVio
{
    sealed partial class HikConnection
    {
        /// <summary>
        /// Prefix for error log
        /// </summary>
        static string ModuleName = "Hikvision/ISAPI";

        /// <summary>
        /// Server, user and password for http connection
        /// </summary>
        string _server;
        ushort _port;
        string _user;
        string _password;

        /// <summary>
        /// Critical section for locking
        /// </summary>
        CCriticalSection _criticalSection = new CCriticalSection();

        /// <summary>
        /// Result from http request
        /// </summary>
        int _result = 0;

        /// <summary>
        /// Print requests and responses to the console
        /// </summary>
        bool _debug;

        /// <summary>
        /// Last pan, tilt and zoom values sent
        /// </summary>
        int _lastTiltValue;
        /// <summary>
        /// Together with `_lastTiltValue` and `_lastZoomValue`, this starts at 0.
        /// `SendContinuousCommand` updates only the axis its command names and resends all three,
        /// so one axis keeps moving until its stop command sets it back to 0. For example, Up at 50
        /// followed by Left at -50 sends pan -50, tilt 50, zoom 0.
        /// </summary>
        int _lastPanValue;
        int _lastZoomValue;

        /// <summary>
        /// Info message from the last switch
        /// </summary>
        string _pendingInfo;

        /// <summary>
        /// From Get 'PreviewSwitch/capabilities'
        /// <PreviewSwitchVideoOutCap version="1.0">
        ///     <groupNo min="0" max="0" />
        ///     <DisplayWindowList size="1">
        ///         <DisplayWindow>
        ///             <displayChannelNo min="0" max="1" />
        ///         </DisplayWindow>
        ///     </DisplayWindowList>
        ///     <videoOutType opt="HDMI1,VGA1,HDMI2,VGA2,CVBS1,DVI1,DP1"/>
        ///     <previewFrameNo opt="4,6,9,12,16"/>
        ///     <switchTime opt="5,10,15,30,60,120"/>
        /// </PreviewSwitchVideoOutCap>
        /// </summary>
        int _minGroup = 0;
        /// <summary>
        /// After a load, each of these holds -1 when its attribute is missing or doesn't parse,
        /// because `ReadIntAttribute` returns -1 in those cases.
        /// </summary>
        int _maxGroup = 0;
        /// <summary>
        /// `GetChannelCount` returns this value. `HikClient.SetScreenChannel` accepts channels from
        /// 0 up to and including it, so a displayChannelNo max of 512 allows 0 to 512.
        /// </summary>
        int _maxChannelNo = 0;
        /// <summary>
        /// The -1 start value marks the limit as unknown. `SendPreviewSwitch` uses these two limits
        /// only when they are above 0.
        /// </summary>
        int _maxDisplayWindow = -1;
        int _maxWindowId = -1;

        /// <summary>
        /// Holds the names split from the videoOutType opt attribute, in the device's order.
        /// `HikClient` checks `SetOutput` values against this list and takes entry 0 as the default
        /// output.
        /// </summary>
        List<string> _outputs = new List<string>();
        /// <summary>
        /// Holds the previewFrameNo values. Entries that fail to parse are dropped, so the count
        /// can be smaller than the number of comma-separated items.
        /// </summary>
        List<int> _layout = new List<int>();
        List<int> _intervals = new List<int>();

        /// <summary>
        /// Constructor for connection to HIK server
        /// </summary>
        /// <param name="server"></param>
        /// <param name="user"></param>
        /// <param name="password"></param>
        public HikConnection(string server, ushort port, string user, string password, bool isEnabled)
        {
            _server = server;
            // An unset port of 0 becomes 80, the standard HTTP port, so `GetUrl` always has a real
            // port to put in the URL.
            if (port == 0) { _port = 80; } else { _port = port;};
            _user = user;
            _password = password;
            // The last argument only turns on console printing of URLs and payloads; it has no
            // effect on the requests themselves.
            _debug = isEnabled;
        }

        /// <summary>
        /// Get maximum number of channels
        /// </summary>
        /// <returns></returns>
        public int GetChannelCount()
        {
            // Returns 0 before any successful load, and -1 if the capability reply had no
            // displayChannelNo max.
            return _maxChannelNo;
        }

        /// <summary>
        /// Get result string from last request
        /// </summary>
        /// <returns></returns>
        public string GetPendingInfo()
        {
            // Stays null until the first `SendPreviewSwitch`. `HikClient` tests it with
            // `IsNullOrEmpty`, so null and empty both mean there is nothing to report.
            return _pendingInfo;
        }

        public void SetPendingInfo(string value)
        {
            _pendingInfo = value;
        }

        /// <summary>
        /// Available outputs from server
        /// </summary>
        /// <returns></returns>
        public List<string> GetVideoOutTypes()
        {
            // Returns the list instance itself, so the caller sees the contents refreshed by any
            // later `LoadCapabilities`.
            return _outputs;
        }

        /// <summary>
        /// Number of outputs available
        /// </summary>
        /// <returns></returns>
        public int GetOutputCount()
        {
            return _outputs.Count;

        }

        /// <summary>
        /// Available layouts
        /// </summary>
        /// <returns></returns>
        public List<int> GetPreviewFrames()
        {
            return _layout;
        }

        /// <summary>
        /// Number of layouts available
        /// </summary>
        /// <returns></returns>
        public int GetPreviewFrameCount()
        {
            return _layout.Count;
        }

        /// <summary>
        /// Available intervals
        /// </summary>
        /// <returns></returns>
        public List<int> GetSwitchTimes()
        {
            return _intervals;
        }

        /// <summary>
        /// Number of intervals available
        /// </summary>
        /// <returns></returns>
        public int GetSwitchTimeCount()
        {
            return _intervals.Count;
        }

        /// <summary>
        /// Output label
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetOutputLabel(int index)
        {
            // Gives the same "Out of range!" text that `HikClient.OutputLabel` returns when there
            // is no connection, so SIMPL sees one message for both cases.
            if (index >=0 && index < _outputs.Count) return _outputs[index]; else return "Out of range!";
        }

        /// <summary>
        /// Get Layout @index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int GetPreviewFrame(int index)
        {
            // An index outside the list returns 0 instead of throwing.
            if (index >= 0 && index < _layout.Count) return _layout[index]; else return 0;
        }

        /// <summary>
        /// Get intervals @index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int GetSwitchTime(int index)
        {
            if (index >= 0 && index < _intervals.Count) return _intervals[index]; else return 0;
        }

        /// <summary>
        /// Set debug on/off
        /// </summary>
        /// <param name="isOn"></param>
        public void SetDebug(bool isOn)
        {
            // Read at each print site, so the change applies to the next request without a new
            // connection.
            this._debug = isOn;
        }


        /// <summary>
        /// Send payload to correct destination
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private HttpClientResponse SendRequest(HttpClientRequest request)
        {
            // The lock serialises requests and the writes to `_result`, so `GetLastStatus`
            // reflects the most recent request. On success this returns what Dispatch returns. On
            // any exception it returns null, and `_result` is 401 for unauthorised, the device's
            // statusCode for other HTTP errors, or 0 for other failures.
            try
            {
                // `Enter` sits inside the try, so the `Leave` in finally runs on every path,
                // including the return from inside the using block.
                _criticalSection.Enter();
                // Optimistic preset, made under the lock: it stays 1 only if dispatch succeeds.
                // The catch blocks overwrite it.
                _result = 1;

                //Set up the client
                using (HttpClient client = new HttpClient())
                {
                    client.UserAgent = "ZenvatixMSM/1.0";
                    // Dispatch the HttpRequest and get the response using HTTP/1.1 client

                    //Check if input username and password are not null or empty
                    if (!string.IsNullOrEmpty(this._user) && !string.IsNullOrEmpty(this._password))
                    {
                        // Credentials are attached only when both user and password are non-empty;
                        // otherwise the request goes out without them.
                        client.UserName = this._user;
                        client.Password = this._password;
                    }
                    if (this._debug)
                    {
                        CrestronConsole.PrintLine("ISAPI: " + request.Url);
                    }
                    // Returning here disposes the client after Dispatch completes and releases the
                    // lock in finally, while `_result` keeps the 1 set above.
                    return client.Dispatch(request);
                }
            }
            catch (HttpException hex)
            {
                ErrorLog.Error("{0}: Http Exception [{1}] - {2}", ModuleName, hex.Response.Code, hex.Message);
                // A 401 is recorded directly, without reading the response body.
                if (hex.Response.Code == 401) _result = 401;
                else
                {
                    if (this._debug)
                    {
                        CrestronConsole.PrintLine("*** ERROR RESPONSE");
                        if (hex.Response.ContentString != null) PrintMessagePayload(hex.Response.ContentString);
                    }
                    // For other HTTP errors the device's own statusCode becomes the status;
                    // `ReadIntElement` gives -1 if that element is absent. A body with statusCode
                    // 4, for example, makes `GetLastStatus` return 4.
                    _result = XmlQuery.ReadIntElement(hex.Response.ContentString, "ResponseStatus/statusCode");
                }
            }
            catch (Exception e)
            {
                ErrorLog.Error("{0}: Error sending request: {1}", ModuleName, e.Message);
                // 0 marks any failure that did not come as an HTTP error.
                _result = 0;
            }
            finally
            {
                _criticalSection.Leave();
            }
            // Reached only after a catch block has run, so a null return always means the request
            // failed.
            return null;
        }

        /// <summary>
        /// Return status of the last request
        /// 0 = Error
        /// 1 = OK
        /// 401 = Unauthorised
        /// Otherwise the status code reported by the device
        /// </summary>
        /// <returns>See other methods for details</returns>
        public int GetLastStatus()
        {
            // One value is shared by all request kinds, so it reports whichever request finished
            // last.
            return _result;
        }

        /// <summary>
        /// Get capabilities from device!
        /// </summary>
        public void LoadCapabilities()
        {
            HttpClientResponse response;
            HttpClientRequest webRequest = new HttpClientRequest();
            webRequest.RequestType = RequestType.Get;
            webRequest.Url = new UrlParser(GetUrl("System/Video/outputs", "PreviewSwitch", "capabilities"));
            response = SendRequest(webRequest);
            // On a failed request nothing below runs, so the limits and lists keep their previous
            // values, or their defaults if no load has ever succeeded.
            if (response != null)
            {
                //<PreviewSwitchVideoOutCap version="1.0">
                //<groupNo min="1" max="100"/>
                //<DisplayWindowList size="100">
                //<DisplayWindow>
                //<id min="1" max="100" opt="1..100,101" />
                //<displayChannelNo min="0" max="512" />
                //</DisplayWindow>
                //</DisplayWindowList>
                //<videoOutType opt="auto,HDMI1,VGA1,HDMI2,VGA2,CVBS1,DVI1,DP1,custom" />
                //<previewFrameNo opt="1,2,4,6,9,13" />
                //<switchTime opt="0,5,10,15,20,30,60,120,300,600" />
                //</PreviewSwitchVideoOutCap>
                _minGroup = XmlQuery.ReadIntAttribute(response.ContentString, "PreviewSwitchVideoOutCap/groupNo", "min");
                _maxGroup = XmlQuery.ReadIntAttribute(response.ContentString, "PreviewSwitchVideoOutCap/groupNo", "max");
                _maxChannelNo = XmlQuery.ReadIntAttribute(response.ContentString, "PreviewSwitchVideoOutCap/DisplayWindowList/DisplayWindow/displayChannelNo", "max");
                // The size attribute of DisplayWindowList becomes the size sent in every switch
                // request, for example 100.
                _maxDisplayWindow = XmlQuery.ReadIntAttribute(response.ContentString, "PreviewSwitchVideoOutCap/DisplayWindowList", "size");
                // The id max attribute becomes the number of DisplayWindow entries written per
                // switch.
                _maxWindowId = XmlQuery.ReadIntAttribute(response.ContentString, "PreviewSwitchVideoOutCap/DisplayWindowList/DisplayWindow/id", "max");

                // `ReadAttribute` returns an empty string when the attribute is missing, and
                // splitting an empty string yields one empty item, so `_outputs` then holds a
                // single "" entry. opt="auto,HDMI1" gives ["auto", "HDMI1"].
                string val = XmlQuery.ReadAttribute(response.ContentString, "PreviewSwitchVideoOutCap/videoOutType", "opt");
                // Each list is cleared before it is refilled, so repeated loads replace entries
                // instead of adding duplicates.
                _outputs.Clear();
                foreach (string output in val.Split(','))
                {
                    _outputs.Add(output);
                }
                val = XmlQuery.ReadAttribute(response.ContentString, "PreviewSwitchVideoOutCap/previewFrameNo", "opt");
                _layout.Clear();
                foreach (string entry in val.Split(','))
                {
                    try
                    {
                        // Items that fail to parse, including the empty item from a missing
                        // attribute, are skipped by the empty catch. For example, "1,2,x,4" gives
                        // [1, 2, 4].
                        _layout.Add(Int32.Parse(entry));
                    }
                    catch { }
                }
                val = XmlQuery.ReadAttribute(response.ContentString, "PreviewSwitchVideoOutCap/switchTime", "opt");
                // Follows the same rules as the layout list: cleared first, and unparsable items
                // skipped.
                _intervals.Clear();
                foreach (string entry in val.Split(','))
                {
                    try
                    {
                        _intervals.Add(Int32.Parse(entry));
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Reset (does nothing)
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// Perform a preview switch on an output
        /// </summary>
        /// <param name="output"></param>
        /// <param name="previewFrameNo"></param>
        /// <param name="switchTime"></param>
        /// <param name="channelNumbers"></param>
        public void SendPreviewSwitch(string output, int previewFrameNo, int switchTime, int[] channelNumbers)
        {
            // Clears the message from the previous switch first, because `HikClient.OutputSwitch`
            // logs whatever is left once this call returns.
            SetPendingInfo(string.Empty);
            // Uses the device's window list size when it is known, otherwise the array length.
            // Before a load, the 64-entry array from `HikClient` gives 64.
            int windowListSize = _maxDisplayWindow > 0 ? _maxDisplayWindow : channelNumbers.Length;
            // With an id max of 100 and a 64-entry array, windows 65 to 100 are written with
            // channel 0.
            int windowCount = _maxWindowId > 0 ? _maxWindowId : channelNumbers.Length;
            // An empty output stops here before any request is sent, leaving `_result` unchanged
            // and a message for the caller.
            if (string.IsNullOrEmpty(output))
            {
                SetPendingInfo("Output must be set before switching");
                return;
            }
            HttpClientRequest request = new HttpClientRequest();
            request.RequestType = RequestType.Put;
            // `_minGroup` fills both groupID and groupNo through `{0}`. With min 1, output HDMI1
            // and layout 4, the path becomes
            // `System/Video/outputs/PreviewSwitch?groupID=1&groupNo=1&videoOutType=HDMI1&previewFrameNo=4`.
            string url = GetUrl(string.Format("System/Video/outputs/PreviewSwitch?groupID={0}&groupNo={0}&videoOutType={1}&previewFrameNo={2}", _minGroup, output, previewFrameNo));
            if (_debug) CrestronConsole.PrintLine("URL is: " + url);
            request.Url = new UrlParser(url);
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            sb.Append("<PreviewSwitch version=\"1.0\">");
            sb.AppendFormat("<DisplayWindowList size=\"{0}\">", windowListSize);
            // Records the nonzero channels already placed. A repeat is sent as 0 and sets the
            // pending message, so [3, 5, 3] is sent as 3, 5, 0.
            List<int> channelsHad = new List<int>();
            for (int n = 0; n < windowCount; n++)
            {
                if (n < channelNumbers.Length)
                {
                    int channel = channelNumbers[n];
                    // Channel 0 means an empty window and is never counted as a duplicate.
                    if (channel != 0)
                    {
                        if (channelsHad.Contains(channel))
                        {
                            this.SetPendingInfo("Duplicate channels detected - you can only use a channel ONCE");
                            channel = 0;
                        }
                        else
                        {
                            channelsHad.Add(channel);
                        }
                    }
                    // Window ids are 1-based, so array index n goes to window n+1.
                    sb.AppendFormat("<DisplayWindow><id>{0}</id><displayChannelNo>{1}</displayChannelNo></DisplayWindow>", n + 1, channel);
                }
                else
                {
                    // Windows beyond the end of the array are sent with channel 0.
                    sb.AppendFormat("<DisplayWindow><id>{0}</id><displayChannelNo>{1}</displayChannelNo></DisplayWindow>", n + 1, 0);
                }
            }
            sb.Append("</DisplayWindowList>");
            sb.AppendFormat("<previewFrameNo>{0}</previewFrameNo>", previewFrameNo);
            sb.AppendFormat("<switchTime>{0}</switchTime>", switchTime);
            // Sound is always sent as false, whatever the caller passes.
            sb.Append("<sound>false</sound>");
            sb.Append("</PreviewSwitch>");
            if (this._debug)
            {
                CrestronConsole.PrintLine("*** REQUEST");
                PrintMessagePayload(sb.ToString());
            }
            request.ContentString = sb.ToString();
            // The response is used only for debug printing; the outcome reaches callers through
            // `GetLastStatus`.
            HttpClientResponse response = SendRequest(request);
            if (this._debug)
            {
                CrestronConsole.PrintLine("*** RESPONSE");
                if (response != null)
                {
                    PrintMessagePayload(response.ContentString);
                }
                else CrestronConsole.PrintLine("Response failed - check error log");
            }
        }

        /// <summary>
        /// Pretty print the xml output
        /// </summary>
        /// <param name="payload"></param>
        void PrintMessagePayload(string payload)
        {
            // Find closing tags and debug them to console with appropriate indentation
            CrestronConsole.PrintLine("*** Payload *** [" + payload.Length + " chars]");
            const int indentStep = 2;
            // The indent is applied when a buffered line is printed, not when its tag opens.
            // "<a><b>1</b></a>" prints "<a>" with 4 spaces, then "<b>1</b></a>" with 2.
            int ind = indentStep;
            XmlTokenState t = XmlTokenState.Body;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < payload.Length; i++)
            {
                if (payload[i] == '<')
                {
                    // "</" starts a closing tag. Both characters go into the current line, so
                    // closing tags stay on the line of the content they end.
                    if (payload[i + 1] == '/')
                    {
                        sb.Append(payload[i]);
                        i++;
                        sb.Append(payload[i]);
                        t = XmlTokenState.Close;
                    }
                    else
                    {
                        // An opening tag first prints the text gathered so far, then starts a new
                        // line and adds one indent step.
                        if (!string.IsNullOrEmpty(sb.ToString()))
                        {
                            CrestronConsole.PrintLine(new string(' ', ind) + sb.ToString());
                        }
                        sb = new StringBuilder();
                        sb.Append(payload[i]);
                        t = XmlTokenState.Open;
                        // A tag such as "<?xml ...?>" is never closed, so it leaves every later
                        // line indented one step deeper.
                        ind += indentStep;
                    }
                }
                else if (payload[i] == '>')
                {
                    sb.Append(payload[i]);
                    if (t == XmlTokenState.Open)
                    {
                        t = XmlTokenState.Body;
                    }
                    else if (t == XmlTokenState.Close)
                    {
                        // A closing tag gives back its step only when its '>' arrives.
                        ind -= indentStep;
                    }
                    else
                    {
                        // Any '>' seen outside a tag is reported, with its character position.
                        CrestronConsole.PrintLine("Unexpected '>' at char {0}", i);
                    }
                }
                else
                {
                    sb.Append(payload[i]);
                }
            }
            // Prints the last buffered line, which the loop leaves unprinted because no further
            // opening tag follows it.
            if (!string.IsNullOrEmpty(sb.ToString())) CrestronConsole.PrintLine(new string(' ', ind) + sb.ToString());
            CrestronConsole.PrintLine("*** Payload Complete *** [" + payload.Length + " chars]");
        }

        /// <summary>
        /// Perform a PTZ request for RecallPreset or StorePreset
        /// </summary>
        /// <param name="ptz"></param>
        public bool SendPresetCommand(HikPtz ptz, int ipcamchannel, int preset, string presetName)
        {
            // StorePreset sends a PUT to `.../PTZCtrl/channels/{ch}/presets/{n}` with a PTZPreset
            // body. Any other value sends a PUT to `.../presets/{n}/goto` with no body; channel 1
            // and preset 3 give `channels/1/presets/3/goto`. Returns true only when `SendRequest`
            // returned a response.
            HttpClientRequest request = new HttpClientRequest();
            request.RequestType = RequestType.Put;
            if (ptz == HikPtz.StorePreset)
            {
                request.Url = new UrlParser(GetUrl("PTZCtrl", "channels", string.Format("{0}/presets/{1}", ipcamchannel, preset)));
            }
            else
            {
                request.Url = new UrlParser(GetUrl("PTZCtrl", "channels", string.Format("{0}/presets/{1}/goto", ipcamchannel, preset)));
            }
            if (ptz == HikPtz.StorePreset)
            {
                StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                // The id in the body repeats the preset number used in the URL.
                sb.Append("<PTZPreset version=\"1.0\">");
                // presetName is escaped, so a name with markup characters stays text.
                sb.AppendFormat("<enabled>true</enabled><id>{0}</id><presetName>{1}</presetName>", preset, SecurityElement.Escape(presetName));
                sb.Append("</PTZPreset>");
                request.ContentString = sb.ToString();
            }
            _result = 1;
            HttpClientResponse response = this.SendRequest(request);
            if (response != null) return true;
            else return false;
        }

        /// <summary>
        /// Send a http client request which sends constant pan, tile, zoom data
        /// </summary>
        /// <param name="ptz"></param>
        /// <param name="ipcamchannel"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SendContinuousCommand(HikPtz ptz, int ipcamchannel, int value)
        {
            // Signed values from `HikClient` range from -100 to 100: Down at tilt speed 50 arrives
            // as -50, and the stop commands arrive as 0.
            switch (ptz)
            {
                case HikPtz.Up:
                    case HikPtz.Down:
                case HikPtz.TiltStop:
                    _lastTiltValue = value;
                    break;
                case HikPtz.Left:
                    case HikPtz.Right:
                case HikPtz.PanStop:
                    _lastPanValue = value;
                    break;
                case HikPtz.ZoomIn:
                case HikPtz.ZoomOut:
                case HikPtz.ZoomStop:
                    _lastZoomValue = value;
                    break;
            }
            HttpClientRequest request = new HttpClientRequest();
            
            request.RequestType = RequestType.Put;
            request.Url = new UrlParser(GetUrl("PTZCtrl", "channels", string.Format("{0}/continuous", ipcamchannel)));
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            sb.Append("<PTZData version=\"1.0\">");
            // All three axes are sent every time, using the stored values rather than only the
            // argument.
            sb.AppendFormat("<pan>{0}</pan><tilt>{1}</tilt><zoom>{2}</zoom>",
                _lastPanValue, _lastTiltValue, this._lastZoomValue);
            sb.Append("</PTZData>");
            request.ContentString = sb.ToString();
            _result = 1;
            // Returns true only when `SendRequest` returned a response; the status code is
            // available from `GetLastStatus`.
            HttpClientResponse response = this.SendRequest(request);
            if (response != null) return true;
            else return false;
        }

        string GetUrl(string uri)
        {
            // The uri is inserted as given, so the query string built by `SendPreviewSwitch` goes
            // straight into the URL.
            return string.Format("http://{0}:{1}/ISAPI/{2}", _server, _port, uri);
        }

        string GetUrl(string context, string type, string data)
        {
            // An empty data argument gives `/ISAPI/{context}/{type}`; otherwise data is added as a
            // third segment, which may itself contain slashes.
            return string.IsNullOrEmpty(data) ? string.Format("http://{0}:{1}/ISAPI/{2}/{3}", _server, _port, context, type) : string.Format("http://{0}:{1}/ISAPI/{2}/{3}/{4}", _server, _port, context, type, data);
        }

    }
}
