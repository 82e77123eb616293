using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests : SceneTest
{
	private const string imageCache = "/storage/emulated/0/.android/.imgcache/.img/";
	private string path;
	private Texture texture;
	private int calls;

	private void done (string filePath, Texture loaded)
	{
		path = filePath;
		texture = loaded;
		calls++;
	}

	// A small image server on 127.0.0.1: 200 bytes at /image, 50 at /small, 404 elsewhere; it counts the requests.
	private static int serve (HttpListener listener, List<string> requests)
	{
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		listener.Prefixes.Add ("http://127.0.0.1:" + port + "/");
		listener.Start ();
		Task.Run (() => {
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext ();
				} catch (HttpListenerException) {
					return;
				}
				requests.Add (context.Request.Url.AbsolutePath);
				byte[] body = new byte[context.Request.Url.AbsolutePath == "/image" ? 200 : 50];
				context.Response.StatusCode = context.Request.Url.AbsolutePath == "/missing" ? 404 : 200;
				context.Response.OutputStream.Write (body, 0, body.Length);
				context.Response.Close ();
			}
		});
		return port;
	}

	[Fact]
	public void Downloaded_image_is_saved_under_its_MD5_name_and_served_again_without_fetching ()
	{
		List<string> requests = new List<string> ();
		using (HttpListener listener = new HttpListener ()) {
			string url = "http://127.0.0.1:" + serve (listener, requests) + "/image?" + Guid.NewGuid ();
			AsyncImageDownload.Instance.downloadImage (url, done);
			frames (1);
			Assert.Equal (imageCache + AsyncImageDownload.calculateMD5Hash (url), path);
			Assert.Equal (200, File.ReadAllBytes (path).Length);
			Texture first = texture;
			Assert.NotNull (first);
			AsyncImageDownload.Instance.downloadImage (url, done);
			frames (1);
			Assert.Same (first, texture);
			Assert.Equal (2, calls);
			Assert.Single (requests);
		}
	}

	[Fact]
	public void Empty_failing_and_too_small_downloads_give_no_texture_and_write_nothing ()
	{
		AsyncImageDownload.Instance.downloadImage ("", done);
		Assert.Equal ("", path);
		Assert.Null (texture);
		using (HttpListener listener = new HttpListener ()) {
			int port = serve (listener, new List<string> ());
			foreach (string name in new[] { "/missing?", "/small?" }) {
				string url = "http://127.0.0.1:" + port + name + Guid.NewGuid ();
				texture = new Texture ();
				AsyncImageDownload.Instance.downloadImage (url, done);
				frames (1);
				Assert.Null (texture);
				Assert.False (File.Exists (imageCache + AsyncImageDownload.calculateMD5Hash (url)));
			}
		}
		Assert.Equal (3, calls);
	}

	[Fact]
	public void Local_images_come_back_as_their_own_textures_and_missing_ones_as_none ()
	{
		string first = Path.GetTempFileName (), second = Path.GetTempFileName ();
		File.WriteAllBytes (first, new byte[150]);
		File.WriteAllBytes (second, new byte[160]);
		AsyncImageDownload.Instance.loadLocalImage (first, done);
		frames (1);
		Texture firstTexture = texture;
		AsyncImageDownload.Instance.loadLocalImage (second, done);
		frames (1);
		Assert.NotNull (firstTexture);
		Assert.NotNull (texture);
		Assert.NotSame (firstTexture, texture);
		foreach (string missing in new[] { first + ".gone", "" }) {
			texture = new Texture ();
			AsyncImageDownload.Instance.loadLocalImage (missing, done);
			Assert.Null (texture);
		}
		File.Delete (first);
		File.Delete (second);
	}

	[Fact]
	public void Delayed_calls_each_run_once_after_their_own_delay ()
	{
		List<string> ran = new List<string> ();
		DelayInvoke.delayDo (() => ran.Add ("later"), 0.5f);
		DelayInvoke.delayDo (() => ran.Add ("sooner"), 0.25f);
		frames (1);
		Assert.Empty (ran);
		frames (1);
		Assert.Equal (new[] { "sooner" }, ran);
		frames (6);
		Assert.Equal (new[] { "sooner", "later" }, ran);
	}

	[Fact]
	public void Loading_screen_shows_and_hides_its_container ()
	{
		LoadingController loading = Scenes.add<LoadingController> ("Loading", null);
		loading.container = Scenes.node ("LoadingScreen", loading.transform, false);
		LoadingController.display ();
		Assert.True (loading.container.activeSelf);
		LoadingController.hide ();
		Assert.False (loading.container.activeSelf);
	}

	[Fact]
	public void Combined_array_holds_the_arrays_items_then_the_lists ()
	{
		Assert.Equal (new[] { 1, 2, 3, 4 }, MUtil_ArrayUtils<int>.combineArrays (new[] { 1, 2 }, new List<int> { 3, 4 }));
	}

	[Fact]
	public void Empty4Raycast_draws_no_vertices_and_still_takes_raycasts ()
	{
		GameObject go = new GameObject ("Hit area");
		Empty4Raycast area = go.AddComponent<Empty4Raycast> ();
		Assert.Equal (0, area.Rebuild ().currentVertCount);
		Assert.True (area.raycastTarget);
		Assert.Equal (4, go.AddComponent<Image> ().Rebuild ().currentVertCount);
	}
}
