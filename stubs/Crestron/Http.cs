// Stand-in for the SIMPL# runtime's HTTP client (Crestron.SimplSharp.Net.Http): only the members
// that the library calls. Dispatch sends a real request through System.Net.Http and answers an
// authentication challenge with the user name and password.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace Crestron.SimplSharp.Net.Http
{
    public enum RequestType
    {
        Get,
        Put
    }

    /// <summary>
    /// Address of a request
    /// </summary>
    public class UrlParser
    {
        string _url;

        public UrlParser(string url)
        {
            _url = url;
        }

        public override string ToString()
        {
            return _url;
        }
    }

    public class HttpClientRequest
    {
        public RequestType RequestType { get; set; }
        public UrlParser Url { get; set; }
        public string ContentString { get; set; }
    }

    public class HttpClientResponse
    {
        public int Code { get; set; }
        public string ContentString { get; set; }
    }

    /// <summary>
    /// Thrown for a reply whose status is not 2xx; it carries that reply
    /// </summary>
    public class HttpException : Exception
    {
        public HttpException(string message, HttpClientResponse response) : base(message)
        {
            Response = response;
        }

        public HttpClientResponse Response { get; private set; }
    }

    public class HttpClient : IDisposable
    {
        public string UserAgent { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Send the request and wait for its reply. A 2xx reply is returned, any other throws
        /// HttpException, and a connection failure throws as it comes.
        /// </summary>
        public HttpClientResponse Dispatch(HttpClientRequest request)
        {
            using (HttpClientHandler handler = new HttpClientHandler())
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(handler))
            using (HttpRequestMessage message = new HttpRequestMessage(request.RequestType == RequestType.Put ? HttpMethod.Put : HttpMethod.Get, request.Url.ToString()))
            {
                if (UserName != null) handler.Credentials = new NetworkCredential(UserName, Password);
                if (UserAgent != null) message.Headers.TryAddWithoutValidation("User-Agent", UserAgent);
                if (request.ContentString != null) message.Content = new StringContent(request.ContentString, Encoding.UTF8, "application/xml");
                using (HttpResponseMessage reply = client.Send(message))
                using (StreamReader reader = new StreamReader(reply.Content.ReadAsStream()))
                {
                    HttpClientResponse response = new HttpClientResponse();
                    response.Code = (int)reply.StatusCode;
                    response.ContentString = reader.ReadToEnd();
                    if (!reply.IsSuccessStatusCode) throw new HttpException(string.Format("{0} {1}", response.Code, reply.ReasonPhrase), response);
                    return response;
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
