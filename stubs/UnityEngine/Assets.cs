// A plain stand-in of the Unity engine (UnityEngine.dll): assets, Resources.Load from
// Application.dataPath + "/Resources", textures decoded with System.Drawing, and WWW
// (a synchronous GET: file:/// reads a file, http honours http_proxy).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace UnityEngine
{
	public partial class TextAsset : Object
	{
		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			bytes = Encoding.UTF8.GetBytes(text);
		}

		public byte[] bytes { get; internal set; }

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}
	}

	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public partial class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		// rows from the bottom, as Unity keeps them
		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			pixels = (Color[])colors.Clone();
		}

		/// <summary>
		/// Empty in this stub, whereas Unity's Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
		{
		}

		public bool LoadImage(byte[] data)
		{
			try {
				using (Bitmap bmp = new Bitmap(new MemoryStream(data))) {
					width = bmp.Width;
					height = bmp.Height;
					BitmapData bd = bmp.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
					int[] argb = new int[width * height];
					for (int y = 0; y < height; y++) {
						Marshal.Copy(bd.Scan0 + y * bd.Stride, argb, y * width, width);
					}
					bmp.UnlockBits(bd);
					pixels = new Color[width * height];
					for (int y = 0; y < height; y++) {
						for (int x = 0; x < width; x++) {
							int c = argb[(height - 1 - y) * width + x];
							pixels[y * width + x] = new Color(((c >> 16) & 255) / 255.0f, ((c >> 8) & 255) / 255.0f, (c & 255) / 255.0f, ((c >> 24) & 255) / 255.0f);
						}
					}
				}
				return true;
			} catch (ArgumentException) {
				return false;
			}
		}
	}

	public static partial class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// the first file named path.* under Resources that makes an asset of the type
		public static Object Load(string path, Type systemTypeInstance)
		{
			// This stub reads loose files from disk and picks the asset type from the extension,
			// whereas Unity loads assets built into the player from Resources folders.
			string file = Path.Combine(Application.dataPath, "Resources", path);
			string dir = Path.GetDirectoryName(file);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(file) + ".*")) {
				if (f.EndsWith(".meta")) continue;
				Object asset = LoadFile(f);
				if (asset != null && systemTypeInstance.IsInstanceOfType(asset)) {
					asset.name = Path.GetFileNameWithoutExtension(f);
					return asset;
				}
			}
			return null;
		}

		// the movie extensions of MOVIE_FILE_TYPE
		private static readonly string[] movies = { ".mov", ".mpg", ".mpeg", ".mp4", ".avi", ".asf" };

		// an image is a texture, a movie a movie texture, anything else a text asset
		private static Object LoadFile(string file)
		{
			byte[] data = File.ReadAllBytes(file);
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".png" || ext == ".jpg" || ext == ".jpeg") {
				Texture2D tex = new Texture2D(2, 2);
				return tex.LoadImage(data) ? tex : null;
			}
			if (Array.IndexOf(movies, ext) >= 0) {
				return new MovieTexture { data = data };
			}
			return new TextAsset { bytes = data };
		}
	}

	public partial class WWW : IDisposable
	{
		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			try {
				if (url.StartsWith("file://")) {
					bytes = File.ReadAllBytes(LocalPath);
					return;
				}
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
				string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
				if (!string.IsNullOrEmpty(proxy)) req.Proxy = new WebProxy(proxy);
				req.Timeout = 10000;
				using (HttpWebResponse res = (HttpWebResponse)req.GetResponse()) {
					bytes = ReadAll(res.GetResponseStream());
				}
			} catch (WebException e) {
				HttpWebResponse res = e.Response as HttpWebResponse;
				error = res != null ? (int)res.StatusCode + " " + res.StatusDescription : e.Message;
			} catch (IOException e) {
				error = e.Message;
			} catch (UnauthorizedAccessException e) {
				error = e.Message;
			}
		}

		private string LocalPath
		{
			get {
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				while (path.StartsWith("//")) path = path.Substring(1);
				return path;
			}
		}

		private static byte[] ReadAll(Stream s)
		{
			MemoryStream m = new MemoryStream();
			s.CopyTo(m);
			return m.ToArray();
		}

		/// <summary>
		/// Always true here because the constructor fetches synchronously, whereas Unity's WWW
		/// downloads in the background and isDone stays false until it finishes.
		/// </summary>
		public bool isDone
		{
			get { return true; }
		}

		public string text
		{
			get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); }
		}

		public Texture2D texture
		{
			get {
				Texture2D tex = new Texture2D(8, 8);
				if (bytes != null) tex.LoadImage(bytes);
				return tex;
			}
		}

		public void Dispose()
		{
		}
	}
}
