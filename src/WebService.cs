using System.Collections;
using UnityEngine;

/// <summary>
/// Plain HTTP requests through the engine's WWW, answered through callbacks.
/// </summary>
public static class WebService
{
    /// <summary>
    /// Receives the text of a successful answer.
    /// </summary>
    public delegate void WebResponseHandler(string response);

    /// <summary>
    /// Receives the error of a failed request, in the engine's words (e.g. "404 Not Found").
    /// </summary>
    public delegate void WebErrorHandler(string error);

    /// <summary>
    /// A coroutine that requests <paramref name="url"/> (GET without data, POST with it), waits for
    /// the answer, then calls <paramref name="errorHandler"/> with the error or
    /// <paramref name="callback"/> with the text; a null handler is skipped.
    /// </summary>
    public static IEnumerator request(string url, byte[] data, Hashtable headers, WebResponseHandler callback, WebErrorHandler errorHandler)
    {
        WWW www = new WWW(url, data, headers ?? new Hashtable());
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            if (errorHandler != null) errorHandler(www.error);
        }
        else if (callback != null)
        {
            callback(www.text);
        }
    }
}
