namespace TelleRen
{
    /// <summary>
    /// An HTTP request in the shape the host's PerformHttpRequestInternal reads once it is
    /// serialized to JSON.
    /// </summary>
    public class request<T1, T2, T3, T4>
    {
        public T1 url { get; set; }
        public T2 method { get; set; }
        public T3 data { get; set; }
        public T4 headers { get; set; }

        public request(T1 url, T2 method, T3 data, T4 headers)
        {
            this.url = url;
            this.method = method;
            this.data = data;
            this.headers = headers;
        }
    }
}
