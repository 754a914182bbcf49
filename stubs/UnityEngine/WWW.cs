// Stand-in for the Unity engine (UnityEngine): a download by HTTP GET from this machine (loopback) only
// (System.Net.Http, on a background task); a coroutine yielding it resumes in the next frame, which waits for it.
// Rendering and sound are not rebuilt.
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient sClient = new HttpClient();

		readonly Task<byte[]> mTask;
		string mError;

		public WWW(string url)
		{
			// Only this machine (loopback) is reached; a download from elsewhere fails at once.
			if (!new System.Uri(url).IsLoopback)
			{
				mTask = Task.FromException<byte[]>(new HttpRequestException("no network: " + url));
				return;
			}
			mTask = Task.Run(async () =>
			{
				using (HttpResponseMessage r = await sClient.GetAsync(url))
				{
					if (!r.IsSuccessStatusCode)
						mError = (int)r.StatusCode + " " + r.ReasonPhrase;
					return await r.Content.ReadAsByteArrayAsync();
				}
			});
		}

		public bool isDone { get { return mTask.IsCompleted; } }

		/// <summary>Frames are simulated and run faster than a download: the frame waits for it (10 s at most).</summary>
		internal bool WaitDone()
		{
			return ((System.IAsyncResult)mTask).AsyncWaitHandle.WaitOne(10000);
		}

		/// <summary>Null on success, else the HTTP status or the failure (the body of an HTTP error stays in text).</summary>
		public string error
		{
			get
			{
				if (mTask.IsFaulted)
					return mTask.Exception.GetBaseException().Message;
				return mTask.IsCompleted ? mError : null;
			}
		}

		public byte[] bytes { get { return mTask.IsCompletedSuccessfully ? mTask.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		/// <summary>Sizes the texture from the PNG header of the download (pixels are not decoded).</summary>
		public void LoadImageIntoTexture(Texture2D tex)
		{
			byte[] b = bytes;
			if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
				tex.Resize(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
		}
	}
}
