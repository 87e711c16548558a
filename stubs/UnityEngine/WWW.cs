// Stand-in for UnityEngine's WWW (Unity is not available here): reads local files only; there is no network.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }

		// file:// URLs and plain paths are read at once; any other URL fails
		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath
				: url.Contains("://") ? null : url;
			if (path == null)
				error = "Cannot resolve destination host: no network";
			else if (!File.Exists(path))
				error = "Couldn't open file " + path;
			else
				bytes = File.ReadAllBytes(path);
			if (bytes == null) bytes = new byte[0];
		}

		// a new texture each time, as in Unity
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				if (error == null) tex.LoadImage(bytes);
				return tex;
			}
		}

		public override bool keepWaiting { get { return false; } }
	}
}
