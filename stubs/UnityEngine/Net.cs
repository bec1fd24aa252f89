// Unity engine stand-in: WWW and WWWForm over HttpClient. A coroutine yielding a WWW resumes once the request is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) => m_fields.Add(new KeyValuePair<string, string>(name, value ?? ""));
	}

	public sealed class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.m_fields)) { }
		WWW(string url, HttpContent content)
		{
			m_task = Task.Run(async () =>
			{
				try
				{
					using HttpResponseMessage r = content == null ? await s_http.GetAsync(url) : await s_http.PostAsync(url, content);
					m_bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception ex) { m_error = ex.InnerException?.Message ?? ex.Message; }
			});
		}
		public string error { get { Wait(); return m_error; } }
		public string text { get { Wait(); return Encoding.UTF8.GetString(m_bytes); } }
		void Wait() { try { m_task.Wait(); } catch { } }
		internal override bool keepWaiting { get { Wait(); return false; } }
		/// <summary>
		/// Dispose does nothing here, unlike Unity's WWW, where Dispose aborts a download still in
		/// progress and frees its resources.
		/// </summary>
		public void Dispose() { }
	}
}
