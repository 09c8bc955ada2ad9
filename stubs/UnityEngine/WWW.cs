// Stand-in for the Unity engine (not the engine itself): WWW does a real HTTP GET with
// System.Net.Http, through the proxy named by the http_proxy environment variable when it is set.
// The download is made when the WWW is created (the frame waits for it), so that frames driven
// faster than real time still see it done at the next one, as a coroutine's `yield return www` does.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		readonly Result m_result;
		Texture2D m_texture;

		sealed class Result { public byte[] bytes = new byte[0]; public string error; }

		public WWW(string url)
		{
			m_result = Fetch(url).GetAwaiter().GetResult();
		}

		/// <summary>Null when the download succeeded; the failure otherwise (e.g. "404 Not Found").</summary>
		public string error { get { return m_result.error; } }
		public string text { get { return Encoding.UTF8.GetString(m_result.bytes); } }

		/// <summary>
		/// A placeholder texture of the downloaded image's size (8x8 when it is not a PNG or JPEG, as
		/// for a failed download).
		/// </summary>
		public Texture2D texture
		{
			get
			{
				if (m_texture == null)
				{
					m_texture = new Texture2D(8, 8);
					m_texture.LoadImage(m_result.bytes);
				}
				return m_texture;
			}
		}

		static async Task<Result> Fetch(string url)
		{
			Result r = new Result();
			try
			{
				using (HttpClient client = MakeClient())
				using (HttpResponseMessage resp = await client.GetAsync(url).ConfigureAwait(false))
				{
					r.bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!resp.IsSuccessStatusCode) r.error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner.InnerException != null) inner = inner.InnerException;
				r.error = inner.Message;
			}
			return r;
		}

		static HttpClient MakeClient()
		{
			HttpClientHandler handler = new HttpClientHandler();
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			if (string.IsNullOrEmpty(proxy)) proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
			if (!string.IsNullOrEmpty(proxy))
			{
				if (!proxy.Contains("://")) proxy = "http://" + proxy;
				handler.Proxy = new WebProxy(new Uri(proxy));
				handler.UseProxy = true;
			}
			HttpClient client = new HttpClient(handler, true);
			client.Timeout = TimeSpan.FromSeconds(30);
			return client;
		}
	}
}
