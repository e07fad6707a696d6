// Stand-in for BestHTTP: sends the request for real with System.Net.Http and hands the answer to
// the callback on the engine's frame loop; no answer gives a null response. The environment
// variable BESTHTTP_BASE_URL, when set, points every request at that server, keeping path and query.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods
    {
        Get,
        Post
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public string DataAsText { get; internal set; }
    }

    public class HTTPRequest
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly List<KeyValuePair<string, string>> m_headers = new List<KeyValuePair<string, string>>();
        readonly OnRequestFinishedDelegate m_callback;
        readonly Uri m_uri;
        readonly HTTPMethods m_method;

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            m_uri = uri;
            m_method = methodType;
            m_callback = callback;
        }

        public void AddHeader(string name, string value) => m_headers.Add(new KeyValuePair<string, string>(name, value));

        public void SetHeader(string name, string value)
        {
            m_headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            AddHeader(name, value);
        }

        public HTTPRequest Send()
        {
            string baseUrl = Environment.GetEnvironmentVariable("BESTHTTP_BASE_URL");
            Uri target = string.IsNullOrEmpty(baseUrl) ? m_uri : new Uri(new Uri(baseUrl), m_uri.PathAndQuery);
            HttpRequestMessage message = new HttpRequestMessage(m_method == HTTPMethods.Get ? HttpMethod.Get : HttpMethod.Post, target);
            foreach (KeyValuePair<string, string> h in m_headers)
            {
                if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value))
                {
                    message.Content ??= new ByteArrayContent(Array.Empty<byte>());
                    message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            Task.Run(async () =>
            {
                // Unlike the library's HTTPRequest, which exposes State and Exception after a
                // failure, this stub records neither. A caller sees a failed or timed-out request
                // only as a null response, while any HTTP status still yields a response.
                HTTPResponse response = null;
                try
                {
                    HttpResponseMessage answer = await s_client.SendAsync(message);
                    response = new HTTPResponse { StatusCode = (int)answer.StatusCode, DataAsText = await answer.Content.ReadAsStringAsync() };
                }
                catch (Exception e)
                {
                    Debug.Log("HTTPRequest " + target + " failed: " + e.Message);
                }
                Engine.Post(() => m_callback(this, response));
            });
            return this;
        }
    }
}
