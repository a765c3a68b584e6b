// Stand-in for the Unity engine's WWW and WWWForm (not the real engine): real HTTP GET/POST on a background task.
// When the environment variable UNITY_WWW_REDIRECT is set (e.g. http://127.0.0.1:5123) every request goes to that base
// URL instead, keeping path and query, and carries the original host in the header X-Original-Host. When
// EngineHost.Reachability is NotReachable a request fails at once with "Could not resolve host".
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		private static readonly HttpClient s_client = new HttpClient();

		private byte[] m_bytes = new byte[0];
		private string m_error;
		private volatile bool m_isDone;

		public WWW(string a_url) : this(a_url, null, null)
		{
		}

		public WWW(string a_url, WWWForm a_form) : this(a_url, a_form.data, "application/x-www-form-urlencoded")
		{
		}

		private WWW(string a_url, byte[] a_postData, string a_contentType)
		{
			if (EngineHost.Reachability == iPhoneNetworkReachability.NotReachable)
			{
				Finish(null, "Could not resolve host");
				return;
			}
			Uri t_uri;
			if (!Uri.TryCreate(a_url, UriKind.Absolute, out t_uri))
			{
				Finish(null, "Malformed URL");
				return;
			}
			HttpRequestMessage t_request = new HttpRequestMessage(a_postData != null ? HttpMethod.Post : HttpMethod.Get, t_uri);
			string t_redirect = Environment.GetEnvironmentVariable("UNITY_WWW_REDIRECT");
			if (!string.IsNullOrEmpty(t_redirect))
			{
				t_request.RequestUri = new Uri(t_redirect.TrimEnd('/') + t_uri.PathAndQuery);
				t_request.Headers.TryAddWithoutValidation("X-Original-Host", t_uri.Authority);
			}
			if (a_postData != null)
			{
				t_request.Content = new ByteArrayContent(a_postData);
				t_request.Content.Headers.TryAddWithoutValidation("Content-Type", a_contentType);
			}
			Task.Run(() => Send(t_request));
		}

		private async Task Send(HttpRequestMessage a_request)
		{
			try
			{
				using (HttpResponseMessage t_response = await s_client.SendAsync(a_request))
				{
					byte[] t_body = await t_response.Content.ReadAsByteArrayAsync();
					Finish(t_body, t_response.IsSuccessStatusCode ? null : (int)t_response.StatusCode + " " + t_response.ReasonPhrase);
				}
			}
			catch (OperationCanceledException)
			{
				Finish(null, "Timed out");
			}
			catch (Exception)
			{
				Finish(null, "Couldn't connect to host");
			}
		}

		private void Finish(byte[] a_bytes, string a_error)
		{
			m_bytes = a_bytes ?? new byte[0];
			m_error = a_error;
			m_isDone = true;
		}

		public bool isDone { get { return m_isDone; } }

		// Null while loading or on success.
		public string error { get { return m_isDone ? m_error : null; } }

		private byte[] bytes { get { return m_isDone ? m_bytes : new byte[0]; } }

		public string text
		{
			get
			{
				string t_text = Encoding.UTF8.GetString(bytes);
				return t_text.Length > 0 && t_text[0] == '\uFEFF' ? t_text.Substring(1) : t_text;
			}
		}

		// A new texture sized from the PNG or JPEG header; 8x8 when the data is no such image.
		public Texture2D texture
		{
			get
			{
				int t_width;
				int t_height;
				return ImageSize(bytes, out t_width, out t_height) ? new Texture2D(t_width, t_height) : new Texture2D(8, 8);
			}
		}

		public static string EscapeURL(string a_s)
		{
			return System.Web.HttpUtility.UrlEncode(a_s, Encoding.UTF8);
		}

		private static bool ImageSize(byte[] a_data, out int a_width, out int a_height)
		{
			a_width = 0;
			a_height = 0;
			// PNG: signature, then the IHDR chunk with big-endian width and height at 16 and 20.
			if (a_data.Length >= 24 && a_data[0] == 0x89 && a_data[1] == 'P' && a_data[2] == 'N' && a_data[3] == 'G')
			{
				a_width = (a_data[16] << 24) | (a_data[17] << 16) | (a_data[18] << 8) | a_data[19];
				a_height = (a_data[20] << 24) | (a_data[21] << 16) | (a_data[22] << 8) | a_data[23];
				return true;
			}
			// JPEG: walk the segments to a start-of-frame marker (C0..CF except C4, C8, CC).
			if (a_data.Length >= 4 && a_data[0] == 0xFF && a_data[1] == 0xD8)
			{
				int t_pos = 2;
				while (t_pos + 9 < a_data.Length)
				{
					if (a_data[t_pos] != 0xFF)
					{
						t_pos++;
						continue;
					}
					int t_marker = a_data[t_pos + 1];
					if (t_marker == 0xFF)
					{
						t_pos++;
						continue;
					}
					int t_length = (a_data[t_pos + 2] << 8) | a_data[t_pos + 3];
					if (t_marker >= 0xC0 && t_marker <= 0xCF && t_marker != 0xC4 && t_marker != 0xC8 && t_marker != 0xCC)
					{
						a_height = (a_data[t_pos + 5] << 8) | a_data[t_pos + 6];
						a_width = (a_data[t_pos + 7] << 8) | a_data[t_pos + 8];
						return true;
					}
					t_pos += 2 + t_length;
				}
			}
			return false;
		}
	}

	public sealed class WWWForm
	{
		private readonly StringBuilder m_body = new StringBuilder();

		public void AddField(string a_fieldName, string a_value)
		{
			if (m_body.Length > 0)
			{
				m_body.Append('&');
			}
			m_body.Append(WWW.EscapeURL(a_fieldName)).Append('=').Append(WWW.EscapeURL(a_value));
		}

		// application/x-www-form-urlencoded body.
		public byte[] data { get { return Encoding.UTF8.GetBytes(m_body.ToString()); } }
	}
}
