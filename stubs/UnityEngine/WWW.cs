// Stand-in for Unity's WWW: file:// and loopback http:// only; any other address answers with an error and sends nothing.
using System;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine {
    public class WWW : CustomYieldInstruction {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(30) };
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone => true;
        public override bool keepWaiting => !isDone;

        // The request is answered before the constructor returns, so a yield on it resumes on the next frame.
        public WWW(string url) {
            try {
                Uri u = new Uri(url);
                if (u.IsFile) {
                    bytes = File.ReadAllBytes(u.LocalPath);
                } else if (u.Scheme == Uri.UriSchemeHttp && (u.Host == "localhost" || IPAddress.TryParse(u.DnsSafeHost, out IPAddress ip) && IPAddress.IsLoopback(ip))) {
                    using HttpResponseMessage r = client.GetAsync(u).GetAwaiter().GetResult();
                    bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                } else {
                    error = "Cannot resolve destination host";
                }
            } catch (Exception e) {
                error = e.Message;
            }
        }
    }
}
