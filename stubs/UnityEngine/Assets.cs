// Stand-in for the Unity engine (see Object.cs): assets, rendering settings, sound, storage, the network and scenes.
// Nothing is drawn or played: images keep no pixels, sounds only take their length of game time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public enum TextureFormat
	{
		ARGB32
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height, TextureFormat format, bool mipmap)
		{
		}

		public bool LoadImage (byte[] data)
		{
			return data.Length > 0;
		}
	}

	public class Material : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Renderer : Component
	{
		public Transform probeAnchor;
	}

	public class Collider : Component
	{
	}

	public static class LayerMask
	{
		private static Dictionary<string, int> layers = new Dictionary<string, int> ();

		// Each name its own number, from the first user layer on.
		public static int NameToLayer (string layerName)
		{
			if (!layers.ContainsKey (layerName))
				layers [layerName] = 8 + layers.Count;
			return layers [layerName];
		}
	}

	public enum FogMode
	{
		Exponential
	}

	public static class RenderSettings
	{
		public static FogMode fogMode;
		public static Color fogColor;
		public static float fogDensity;
	}

	public class LightProbes : Object
	{
	}

	public class LightProbeGroup : Component
	{
	}

	public enum LightmapsMode
	{
		NonDirectional
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightProbes lightProbes;
		public static LightmapsMode lightmapsMode;
		public static LightmapData[] lightmaps;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		private float endTime = -1f;

		public bool isPlaying { get { return Time.time < endTime; } }

		public void Play ()
		{
			endTime = Time.time + clip.length;
		}
	}

	// Kept in a file beside the program, so that a second start sees the values, as on a device.
	public static class PlayerPrefs
	{
		private static string file = Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.json");
		private static Dictionary<string, string> values = File.Exists (file) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (file)) : new Dictionary<string, string> ();

		public static string GetString (string key, string defaultValue)
		{
			string value;
			return values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			values [key] = value;
			File.WriteAllText (file, JsonSerializer.Serialize (values));
		}

		public static int GetInt (string key, int defaultValue)
		{
			return int.Parse (GetString (key, defaultValue.ToString ()));
		}

		public static void SetInt (string key, int value)
		{
			SetString (key, value.ToString ());
		}

		public static float GetFloat (string key, float defaultValue)
		{
			return float.Parse (GetString (key, defaultValue.ToString (CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
		}

		public static void SetFloat (string key, float value)
		{
			SetString (key, value.ToString (CultureInfo.InvariantCulture));
		}

		public static void DeleteAll ()
		{
			values.Clear ();
			File.Delete (file);
		}
	}

	// Fetches an http URL over the network, or a file URL ("file:///" + absolute path) from disk, before the
	// coroutine that yields it goes on; error is null on success.
	public class WWW
	{
		private static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		public string error;
		public byte[] bytes;

		public WWW (string url)
		{
			try {
				if (url.StartsWith ("file://")) {
					bytes = File.ReadAllBytes (url.Substring ("file://".Length));
					return;
				}
				HttpResponseMessage response = client.GetAsync (url).Result;
				if (response.IsSuccessStatusCode)
					bytes = response.Content.ReadAsByteArrayAsync ().Result;
				else
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = e.GetBaseException ().Message;
			}
		}

		public AssetBundle assetBundle { get { return error == null ? new AssetBundle () : null; } }

		public static WWW LoadFromCacheOrDownload (string url, int version)
		{
			return new WWW (url);
		}
	}

	public class AssetBundle : Object
	{
		public void Unload (bool unloadAllLoadedObjects)
		{
		}
	}

	public static class Application
	{
		// No level is streamed here.
		public static bool CanStreamedLevelBeLoaded (string levelName)
		{
			return false;
		}

		// A scene change: every object that DontDestroyOnLoad did not keep is destroyed; the host then builds the new scene.
		public static void LoadLevel (string levelName)
		{
			foreach (GameObject go in GameObject.all.ToArray ())
				if (go.transform.parent == null && !go.kept)
					go.destroy ();
		}
	}
}
