// Part of the engine's plain stand-in: UnityEngine.WWW.
using System;
using System.Collections;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine;

/// <summary>A real HTTP request sent at once in the background: GET without data, POST (form encoded) with it.
/// A coroutine yielding it waits until isDone.</summary>
public class WWW
{
    static readonly HttpClient client = new();
    volatile bool done;
    byte[] data;
    string errorText;

    public WWW(string url, byte[] postData, Hashtable headers)
    {
        this.url = url;
        Task.Run(() => Send(postData, headers));
    }

    public string url { get; }
    public bool isDone => done;
    /// <summary>Null on success; "404 Not Found" style for an HTTP error status; "couldn't connect to host" when nothing answers.</summary>
    public string error => done ? errorText : null;
    public string text => done && data != null ? Encoding.UTF8.GetString(data) : "";

    async Task Send(byte[] postData, Hashtable headers)
    {
        try
        {
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
            }
            foreach (DictionaryEntry h in headers) request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value?.ToString());
            using HttpResponseMessage response = await client.SendAsync(request);
            data = await response.Content.ReadAsByteArrayAsync();
            if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
        }
        catch (HttpRequestException) { errorText = "couldn't connect to host"; }
        catch (Exception e) { errorText = e.Message; }
        finally { done = true; }
    }
}
