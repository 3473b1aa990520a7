// Stand-in for the engine's web request (UnityEngine.WWW and WWWForm): a real HTTP POST of the form,
// x-www-form-urlencoded; a coroutine that yields it waits until the answer comes.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };
        readonly Task task;
        /// <summary>Null on a 2xx answer, else why it failed.</summary>
        public string error { get; private set; }
        public bool isDone => task.IsCompleted;

        public WWW(string url, WWWForm form)
        {
            task = Send(url, new FormUrlEncodedContent(form.fields));
        }

        async Task Send(string url, HttpContent content)
        {
            try
            {
                using HttpResponseMessage answer = await client.PostAsync(url, content);
                if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (System.Exception e)
            {
                error = e.Message;
            }
        }
    }
}
