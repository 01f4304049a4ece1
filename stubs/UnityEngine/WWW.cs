// Stand-in for Unity's WWW and WWWForm: the request is really sent (HttpClient). The setting GAMES_SERVER
// (e.g. http://127.0.0.1:5080) replaces the scheme and host of every URL, so no run leaves this machine
// when GAMES_SERVER is set (the start and the tests set it).
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly string url;
        readonly WWWForm form;
        bool finished;
        string _text = "", _error;

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            this.form = form;
        }

        public string text { get { Wait(); return _text; } }

        public string error { get { Wait(); return _error; } }

        /// <summary>The address the request really goes to.</summary>
        public static string Route(string url)
        {
            var server = Environment.GetEnvironmentVariable("GAMES_SERVER");
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out var u))
                return url;
            return server.TrimEnd('/') + u.PathAndQuery;
        }

        internal void Wait()
        {
            if (finished)
                return;
            finished = true;
            try
            {
                var target = Route(url);
                var response = form == null
                    ? client.GetAsync(target).Result
                    : client.PostAsync(target, new FormUrlEncodedContent(form.fields)).Result;
                _text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode)
                    _error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                _text = "";
                _error = "Cannot connect to destination host: " + (e.InnerException ?? e).Message;
            }
        }
    }
}
