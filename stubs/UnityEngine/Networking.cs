// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking) in the headless build. The request is
// sent when SendWebRequest is called and its answer is handed to the main loop, so `completed`
// runs on the next frame, as Unity raises it on the main thread.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public bool isDone { get; private set; }
        readonly HttpRequestMessage message = new HttpRequestMessage();

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation(this);
            try
            {
                message.Method = new HttpMethod(method);
                message.RequestUri = new Uri(url);
                if (uploadHandler != null)
                    message.Content = new ByteArrayContent(uploadHandler.data);
                if (uploadHandler != null && uploadHandler.contentType != null)
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                // Unlike Unity, whose SendWebRequest returns at once and transfers in the
                // background, this call blocks the caller until the whole response is read or the
                // shared client's 10-second timeout passes; Unity's own timeout defaults to none.
                using (HttpResponseMessage response = client.Send(message))
                {
                    responseCode = (long)response.StatusCode;
                    byte[] body = response.Content.ReadAsByteArrayAsync().Result;
                    if (downloadHandler != null) downloadHandler.data = body;
                    if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = (e.InnerException ?? e).Message;
            }
            Engine.RunOnMainThread(() =>
            {
                isDone = true;
                op.Complete();
            });
            return op;
        }

        public void Dispose() { message.Dispose(); }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; private set; }
        public event Action<AsyncOperation> completed;
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; isDone = false; }
        internal void Complete()
        {
            isDone = true;
            if (completed != null) completed(this);
        }
    }

    public class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
