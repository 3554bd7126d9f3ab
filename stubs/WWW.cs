// Stands in for Unity's WWW, WWWForm, Network and SystemInfo, as used by GameGUI's leaderboard calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int value)
		{
			AddField(fieldName, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		public string text { get; private set; } = "";
		public string error { get; private set; }
		public bool isDone { get; private set; }

		// Sends the form synchronously, only to LEADERBOARD_URL (keeping the url's path and query).
		public WWW(string url, WWWForm form)
		{
			try
			{
				string server = Environment.GetEnvironmentVariable("LEADERBOARD_URL");
				if (string.IsNullOrEmpty(server))
				{
					// Unity's WWW would try the request, but this stub makes none when
					// LEADERBOARD_URL is unset and only sets this error.
					error = "Cannot connect to host: offline (LEADERBOARD_URL is not set)";
					return;
				}
				Uri baseUri = new Uri(server);
				UriBuilder target = new UriBuilder(url) { Scheme = baseUri.Scheme, Host = baseUri.Host, Port = baseUri.Port };
				using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, target.Uri);
				request.Content = new FormUrlEncodedContent(form != null ? form.fields : new List<KeyValuePair<string, string>>());
				using HttpResponseMessage response = client.Send(request);
				using (StreamReader reader = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8))
					text = reader.ReadToEnd();
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			finally
			{
				// isDone is already true when the constructor returns, unlike Unity's WWW, whose
				// request finishes later and sets isDone only then.
				isDone = true;
			}
		}
	}

	public struct NetworkPlayer
	{
		public string ipAddress;
	}

	public static class Network
	{
		// Offline ("0.0.0.0") unless LEADERBOARD_URL is set.
		public static NetworkPlayer player
		{
			get
			{
				bool online = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("LEADERBOARD_URL"));
				return new NetworkPlayer { ipAddress = online ? "127.0.0.1" : "0.0.0.0" };
			}
		}
	}

	public static class SystemInfo
	{
		static string id;

		// SHA-1 of /etc/machine-id, or of the machine name when that file is missing.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
				{
					byte[] data = File.Exists("/etc/machine-id")
						? File.ReadAllBytes("/etc/machine-id")
						: Encoding.UTF8.GetBytes(Environment.MachineName);
					id = Convert.ToHexStringLower(SHA1.HashData(data));
				}
				return id;
			}
		}
	}
}
