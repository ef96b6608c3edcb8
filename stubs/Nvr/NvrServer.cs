// Stand-in for the network video recorder (a device): answers, on 127.0.0.1 only, the ISAPI
// HTTP/XML requests that HikConnection sends, from what they carry, keeps the state that they set
// and prints each request with the state that resulted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Nvr
{
    /// <summary>
    /// The recorder's capabilities and credentials
    /// </summary>
    public class NvrSettings
    {
        public List<string> Outputs = new List<string> { "HDMI1", "VGA1", "HDMI2" };
        public List<int> Layouts = new List<int> { 1, 4, 9, 16 };
        public List<int> Intervals = new List<int> { 0, 5, 10, 30 };
        public int MaxChannel = 32;
        public int Windows = 16;
        public string User = "admin";
        public string Password = "admin";
    }

    /// <summary>
    /// One output's layout: the channel in each window, the frame count and the interval
    /// </summary>
    public class NvrLayout
    {
        public int[] Channels;
        public int Frames;
        public int Interval;
    }

    /// <summary>
    /// A request refused with a ResponseStatus statusCode
    /// </summary>
    class RefusedException : Exception
    {
        public int StatusCode;

        public RefusedException(int statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }
    }

    public class NvrServer : IDisposable
    {
        NvrSettings _settings;
        HttpListener _listener = new HttpListener();
        readonly object _lock = new object();

        Dictionary<string, NvrLayout> _layouts = new Dictionary<string, NvrLayout>();
        Dictionary<int, int[]> _movements = new Dictionary<int, int[]>();
        Dictionary<string, string> _presets = new Dictionary<string, string>();

        public NvrServer(NvrSettings settings)
        {
            _settings = settings;
        }

        public int Port { get; private set; }

        /// <summary>
        /// Listen on 127.0.0.1:port; port 0 takes a free one
        /// </summary>
        public void Start(int port)
        {
            Port = port == 0 ? FreePort() : port;
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>
        /// A loopback port that nothing listens on
        /// </summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Stop()
        {
            _listener.Close();
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Layout that an output shows, or null before any switch
        /// </summary>
        public NvrLayout GetLayout(string output)
        {
            lock (_lock)
            {
                NvrLayout layout;
                return _layouts.TryGetValue(output, out layout) ? layout : null;
            }
        }

        /// <summary>
        /// Pan, tilt and zoom of a channel, or null before any move
        /// </summary>
        public int[] GetMovement(int channel)
        {
            lock (_lock)
            {
                int[] movement;
                return _movements.TryGetValue(channel, out movement) ? movement : null;
            }
        }

        /// <summary>
        /// Name of a stored preset, or null
        /// </summary>
        public string GetPresetName(int channel, int preset)
        {
            lock (_lock)
            {
                string name;
                return _presets.TryGetValue(channel + "/" + preset, out name) ? name : null;
            }
        }

        void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                lock (_lock)
                {
                    try
                    {
                        Handle(context);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Request dropped: " + e.Message);
                    }
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            string authorization = request.Headers["Authorization"];
            if (!Authorised(authorization))
            {
                Console.WriteLine("{0} {1}: {2}", request.HttpMethod, path, authorization == null ? "asked for user and password" : "refused, wrong user or password");
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"NVR\"");
                Reply(context, 401, string.Empty);
                return;
            }
            try
            {
                bool capabilities = request.HttpMethod == "GET" && path == "/ISAPI/System/Video/outputs/PreviewSwitch/capabilities";
                string state = capabilities ? "capabilities sent" : Answer(request.HttpMethod, path, request.QueryString["videoOutType"], body);
                Console.WriteLine("{0} {1}: {2}", request.HttpMethod, request.Url.PathAndQuery, state);
                Reply(context, 200, capabilities ? Capabilities() : Status(path, 1, "OK"));
            }
            catch (RefusedException e)
            {
                Console.WriteLine("{0} {1}: refused, {2}", request.HttpMethod, request.Url.PathAndQuery, e.Message);
                Reply(context, e.StatusCode == 4 ? 403 : 400, Status(path, e.StatusCode, e.Message));
            }
        }

        bool Authorised(string header)
        {
            string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(_settings.User + ":" + _settings.Password));
            return header == expected;
        }

        /// <summary>
        /// Carry out a request; the text returned tells the state that resulted
        /// </summary>
        string Answer(string method, string path, string output, string body)
        {
            string[] parts = path.Trim('/').Split('/');
            if (method == "PUT" && path == "/ISAPI/System/Video/outputs/PreviewSwitch")
            {
                return Switch(output, Parse(body));
            }
            if (method == "PUT" && parts.Length >= 5 && parts[1] == "PTZCtrl" && parts[2] == "channels")
            {
                int channel = Number(parts[3], 1, _settings.MaxChannel, "channel");
                if (parts.Length == 5 && parts[4] == "continuous")
                {
                    return Move(channel, Parse(body));
                }
                if (parts.Length >= 6 && parts[4] == "presets")
                {
                    string key = channel + "/" + Number(parts[5], 1, int.MaxValue, "preset");
                    if (parts.Length == 6)
                    {
                        _presets[key] = Parse(body).Descendants().Where(e => e.Name.LocalName == "presetName").Select(e => e.Value).FirstOrDefault();
                        return string.Format("channel {0} preset {1} stored as '{2}'", channel, parts[5], _presets[key]);
                    }
                    if (parts.Length == 7 && parts[6] == "goto")
                    {
                        if (!_presets.ContainsKey(key)) throw new RefusedException(4, "preset " + parts[5] + " was never stored");
                        return string.Format("channel {0} at preset {1} '{2}'", channel, parts[5], _presets[key]);
                    }
                }
            }
            throw new RefusedException(4, "no such operation");
        }

        string Capabilities()
        {
            return string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\"?><PreviewSwitchVideoOutCap version=\"1.0\">" +
                "<groupNo min=\"1\" max=\"1\"/><DisplayWindowList size=\"{0}\"><DisplayWindow><id min=\"1\" max=\"{0}\"/>" +
                "<displayChannelNo min=\"0\" max=\"{1}\"/></DisplayWindow></DisplayWindowList><videoOutType opt=\"{2}\"/>" +
                "<previewFrameNo opt=\"{3}\"/><switchTime opt=\"{4}\"/></PreviewSwitchVideoOutCap>",
                _settings.Windows, _settings.MaxChannel, string.Join(",", _settings.Outputs),
                string.Join(",", _settings.Layouts), string.Join(",", _settings.Intervals));
        }

        string Switch(string output, XElement body)
        {
            if (!_settings.Outputs.Contains(output)) throw new RefusedException(6, "no output " + output);
            NvrLayout layout = new NvrLayout();
            layout.Frames = Number(Value(body, "previewFrameNo"), 0, int.MaxValue, "previewFrameNo");
            layout.Interval = Number(Value(body, "switchTime"), 0, int.MaxValue, "switchTime");
            if (!_settings.Layouts.Contains(layout.Frames)) throw new RefusedException(6, "no layout " + layout.Frames);
            if (!_settings.Intervals.Contains(layout.Interval)) throw new RefusedException(6, "no interval " + layout.Interval);
            List<int> channels = new List<int>();
            foreach (XElement window in body.Descendants().Where(e => e.Name.LocalName == "DisplayWindow"))
            {
                int channel = Number(Value(window, "displayChannelNo"), 0, _settings.MaxChannel, "displayChannelNo");
                if (channel != 0 && channels.Contains(channel)) throw new RefusedException(6, "channel " + channel + " shown twice");
                channels.Add(channel);
            }
            layout.Channels = channels.ToArray();
            _layouts[output] = layout;
            return string.Format("{0} shows layout {1}, interval {2}, channels {3}", output, layout.Frames, layout.Interval, string.Join(",", layout.Channels));
        }

        string Move(int channel, XElement body)
        {
            int[] movement = new int[3];
            string[] axes = { "pan", "tilt", "zoom" };
            for (int i = 0; i < axes.Length; i++)
            {
                movement[i] = Number(Value(body, axes[i]), -100, 100, axes[i]);
            }
            _movements[channel] = movement;
            return string.Format("channel {0} moves pan {1}, tilt {2}, zoom {3}", channel, movement[0], movement[1], movement[2]);
        }

        static XElement Parse(string body)
        {
            try
            {
                return XDocument.Parse(body).Root;
            }
            catch (Exception)
            {
                throw new RefusedException(5, "the body is not XML");
            }
        }

        static string Value(XElement parent, string name)
        {
            return parent.Descendants().Where(e => e.Name.LocalName == name).Select(e => e.Value).FirstOrDefault();
        }

        static int Number(string text, int min, int max, string name)
        {
            int value;
            if (!int.TryParse(text, out value) || value < min || value > max) throw new RefusedException(6, name + " out of range: " + text);
            return value;
        }

        static string Status(string path, int code, string text)
        {
            return string.Format("<?xml version=\"1.0\" encoding=\"UTF-8\"?><ResponseStatus version=\"1.0\"><requestURL>{0}</requestURL>" +
                "<statusCode>{1}</statusCode><statusString>{2}</statusString></ResponseStatus>", path, code, System.Security.SecurityElement.Escape(text));
        }

        static void Reply(HttpListenerContext context, int code, string xml)
        {
            byte[] data = Encoding.UTF8.GetBytes(xml);
            context.Response.StatusCode = code;
            context.Response.ContentType = "application/xml";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }
}
