// Stands in for the engine's web requests (UnityEngine.WWW, WWWForm) with real HTTP through
// HttpClient. A request runs in the background from the moment it is made; isDone turns true when
// the answer has arrived, so a coroutine can yield the WWW until then.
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
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			files.Add(Tuple.Create(fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
		}

		// Url-encoded fields, or multipart once binary data is added, as the engine sends them.
		internal HttpContent ToContent()
		{
			if (files.Count == 0)
				return new FormUrlEncodedContent(fields);
			MultipartFormDataContent content = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> f in fields)
				content.Add(new StringContent(f.Value, Encoding.UTF8), f.Key);
			foreach (Tuple<string, byte[], string, string> f in files)
			{
				ByteArrayContent part = new ByteArrayContent(f.Item2);
				part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.Item4);
				content.Add(part, f.Item1, f.Item3);
			}
			return content;
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		static int inFlight;

		/// <summary>Requests not yet answered (lets the host wait for them).</summary>
		public static int requestsInFlight { get { return Volatile.Read(ref inFlight); } }

		readonly string m_Url;
		byte[] m_Bytes;
		string m_Error;
		volatile bool m_Done;

		/// <summary>GET request.</summary>
		public WWW(string url)
		{
			m_Url = url;
			Send(new HttpRequestMessage(HttpMethod.Get, url));
		}

		/// <summary>POST request of the form.</summary>
		public WWW(string url, WWWForm form)
		{
			m_Url = url;
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = form.ToContent();
			Send(request);
		}

		void Send(HttpRequestMessage request)
		{
			Interlocked.Increment(ref inFlight);
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await client.SendAsync(request))
					{
						m_Bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					m_Error = e.Message;
				}
				finally
				{
					m_Done = true;
					Interlocked.Decrement(ref inFlight);
				}
			});
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }

		/// <summary>Null on success; the failure or the HTTP status otherwise.</summary>
		public string error { get { return m_Done ? m_Error : null; } }

		public byte[] bytes { get { return m_Done && m_Bytes != null ? m_Bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public void Dispose()
		{
		}
	}
}
