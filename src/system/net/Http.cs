/*
 * Runs plain HTTP GET and POST requests on one shared HttpClient with a 30-second timeout. Send
 * starts the request as a Task and hands it to a coroutine on Global.Instance. The coroutine waits
 * until the task ends, then calls exactly one of the two callbacks on the frame loop.
 */
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using ui.scene;
using UnityEngine;

namespace system.net
{
    /// <summary>
    /// Plain HTTP requests. Each runs in the background; its answer (the body text) or its error
    /// reaches the callback on the frame loop, like every other event of the game.
    /// </summary>
    public static class Http
    {
        private static readonly HttpClient Client = new HttpClient {Timeout = TimeSpan.FromSeconds(30)};

        public static void Get(string url, Action<string> onOk, Action<string> onError)
        {
            Send(new HttpRequestMessage(HttpMethod.Get, url), onOk, onError);
        }

        public static void Post(string url, string body, Action<string> onOk, Action<string> onError)
        {
            Send(new HttpRequestMessage(HttpMethod.Post, url) {Content = new StringContent(body, Encoding.UTF8, "application/json")}, onOk, onError);
        }

        private static void Send(HttpRequestMessage request, Action<string> onOk, Action<string> onError)
        {
            Global.Instance.StartCoroutine(Deliver(Fetch(request), onOk, onError));
        }

        private static async Task<string> Fetch(HttpRequestMessage request)
        {
            using (var response = await Client.SendAsync(request))
            {
                // A non-success status throws here, so it reaches onError as a failed task, not
                // onOk with an error body.
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }

        private static IEnumerator Deliver(Task<string> task, Action<string> onOk, Action<string> onError)
        {
            // WaitUntil checks the task once per frame, so the callbacks run on the frame loop and
            // not on the thread that finished the request.
            yield return new WaitUntil(() => task.IsCompleted);
            if (task.IsCompletedSuccessfully)
            {
                onOk(task.Result);
            }
            else
            {
                // A faulted task wraps the thrown exception in an AggregateException, so the inner
                // message is passed on. A cancelled task, which includes the 30-second timeout,
                // has no Exception, so the text is "cancelled".
                onError(task.Exception?.InnerException?.Message ?? "cancelled");
            }
        }
    }
}
