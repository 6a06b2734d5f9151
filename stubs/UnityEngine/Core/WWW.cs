// Stand-in for the Unity engine (UnityEngine.WWW): URL escaping with spaces as '+', and a download to yield on in a coroutine
// (file:// URLs and plain paths read the file at once, so runs stay repeatable; http/https use HttpClient on a background
// task).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly Task<string> download;

		/// <summary>Null while loading and on success; the failure's message otherwise.</summary>
		public string error
		{
			get
			{
				if (!download.IsCompleted || download.Status == TaskStatus.RanToCompletion)
					return null;
				Exception e = download.Exception?.GetBaseException();
				return e != null && !string.IsNullOrEmpty(e.Message) ? e.Message : "Download failed";
			}
		}

		/// <summary>The downloaded text; empty while loading and on failure.</summary>
		public string text
		{
			get { return download.Status == TaskStatus.RanToCompletion ? download.Result ?? string.Empty : string.Empty; }
		}

		public override bool keepWaiting
		{
			get { return !download.IsCompleted; }
		}

		public WWW(string url)
		{
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
			{
				download = Task.Run(() => Get(uri));
				return;
			}
			try
			{
				download = Task.FromResult(File.ReadAllText(uri != null && uri.IsFile ? uri.LocalPath : url));
			}
			catch (Exception e)
			{
				download = Task.FromException<string>(e);
			}
		}

		static async Task<string> Get(Uri uri)
		{
			using (HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false))
			{
				if (!response.IsSuccessStatusCode)
					throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
			}
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}
}
