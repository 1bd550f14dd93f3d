// Stand-in for the Unity engine (UnityEngine.WWW), not the engine itself: an HTTP GET that a coroutine can wait on.
// A URL is first offered to the in-process Responders (stand-ins for web services); only a URL none of them serves
// goes out over HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>Each returns the response body for a URL it serves, or null.</summary>
        internal static readonly List<Func<string, string>> Responders = new List<Func<string, string>>();

        static readonly HttpClient client = new HttpClient();

        readonly Task<string> request;

        public WWW(string url)
        {
            foreach (var responder in Responders)
            {
                string body = responder(url);
                if (body != null)
                {
                    request = Task.FromResult(body);
                    return;
                }
            }
            request = client.GetStringAsync(url);
        }

        public bool isDone => request.IsCompleted;
        public override bool keepWaiting => !isDone;

        /// <summary>The response body once done; "" while loading or after an error.</summary>
        public string text => request.IsCompletedSuccessfully ? request.Result : "";

        /// <summary>Nothing native to release here: the request runs to its end on the shared client.</summary>
        public void Dispose() { }
    }
}
