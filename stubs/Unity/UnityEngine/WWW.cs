// Stand-in for UnityEngine.WWW and WWWForm: real HTTP with HttpClient on a background task; isDone flips when the
// reply (or the failure) is in. A form is posted url-encoded.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public WWWForm() { }
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public byte[] data { get { return Encoding.UTF8.GetBytes(Encode()); } }

		internal string Encode()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> f in m_Fields)
			{
				if (sb.Length > 0) sb.Append('&');
				sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
			}
			return sb.ToString();
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();
		static int s_Pending;
		// requests still on their way (EngineHost.RunUntil waits real time while there are some)
		internal static int Pending { get { return Volatile.Read(ref s_Pending); } }

		readonly string m_Url;
		volatile bool m_IsDone;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Texture2D m_Texture;

		public WWW(string url) { m_Url = url; Start(new HttpRequestMessage(HttpMethod.Get, url)); }

		public WWW(string url, WWWForm form)
		{
			m_Url = url;
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = new StringContent(form.Encode(), Encoding.UTF8, "application/x-www-form-urlencoded");
			Start(request);
		}

		public WWW(string url, byte[] postData)
		{
			m_Url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			Start(request);
		}

		void Start(HttpRequestMessage request)
		{
			Interlocked.Increment(ref s_Pending);
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await s_Client.SendAsync(request))
					{
						m_Bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
				}
				finally
				{
					m_IsDone = true;
					Interlocked.Decrement(ref s_Pending);
				}
			});
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_IsDone; } }
		/// <summary>
		/// Goes straight from 0 to 1 when the request ends in this stub, unlike Unity, which
		/// reports progress in between while the download runs.
		/// </summary>
		public float progress { get { return m_IsDone ? 1f : 0f; } }
		public string error { get { return m_IsDone ? m_Error : null; } }
		public byte[] bytes { get { return m_IsDone ? m_Bytes : new byte[0]; } }
		public string text { get { return m_IsDone ? Encoding.UTF8.GetString(m_Bytes) : ""; } }

		// a blank texture (the picture is not decoded)
		public Texture2D texture
		{
			get
			{
				if (m_Texture == null) m_Texture = new Texture2D(m_IsDone && m_Error == null ? 8 : 0, m_IsDone && m_Error == null ? 8 : 0);
				return m_Texture;
			}
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which loads the downloaded image into the given
		/// texture.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D tex) { }

		/// <summary>
		/// Does nothing in this stub, unlike Unity, where Dispose aborts a download still in
		/// progress.
		/// </summary>
		public void Dispose() { }
	}
}
