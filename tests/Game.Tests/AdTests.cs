/*
 * Tests the game's ads by running it as a separate process whose HTTP_PROXY points at a local
 * server, which answers each ad list or image request by URL path alone from files the test
 * supplies. List and Png build those files; each test splits the printed output at its screen
 * listings and looks for texture sizes, positions and log lines such as OpenURL and AdMob calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Game.Tests
{
	public class AdTests
	{
		[Fact]
		public void TheInHouseAdvertShowsItsImageOnTheIntroAndAfterALevelAndOpensItsLink()
		{
			// The first screen is listed on the intro after 60 frames, the second after level 1 is
			// skipped to its win, and each is followed by a click on the advert.
			string output = Run("frames 60; screen; dump AdvertButton; click AdvertButton; frames 3; " + GameRun.Level(1)
				+ "; " + GameRun.SkipToWin + "; screen; dump AdvertButton; click AdvertButton; frames 3",
				List("/ad/1.json", "1", "3"), Png("/img/1.png", 320, 90), Png("/img/3.png", 640, 288));
			// Splitting at the marker leaves parts[0] as the output before the first screen; each
			// later part holds one screen plus whatever was printed until the next, so a click's
			// log lines land in the same part.
			string[] parts = output.Split("--- screen");
			Assert.Contains("texture AdvertButton 320x90", parts[1]);
			Assert.Contains("AdvertButton position (0.20, 0.50, 0.00) euler (-0.00, 0.00, 0.00) scale (0.30, 0.15, 1.00)", parts[1]);
			Assert.Contains("GoogleAnalytics: IAS: IAS Ad Clicked: http://ads.example/go/1\nOpenURL: http://ads.example/go/1", parts[1]);
			Assert.Contains("text WinText:", parts[2]);
			Assert.Contains("texture AdvertButton 640x288", parts[2]);
			// Both scales keep the image's aspect on the stub's 1280x720 screen: 90/320 × 1280/720
			// = 0.5 = 0.15/0.30, and 288/640 × 1280/720 = 0.8 = 0.28/0.35.
			Assert.Contains("scale (0.35, 0.28, 1.00)", parts[2]);
			Assert.Contains("OpenURL: http://ads.example/go/3", parts[2]);
		}

		[Fact]
		public void TheExitScreenShowsTheBannersOpensOneAndClosesOrQuits()
		{
			string output = Run("frames 60; press Escape; frames 25; screen; click PreBanner2; frames 3; press Escape; frames 3; screen; "
				+ "press Escape; frames 25; click Continue; frames 3; screen; press Escape; frames 25; click Exit; frames 3; screen",
				List("/ad/23.json", "pre1", "pre2", "pre3"), Png("/img/pre1.png", 100, 50), Png("/img/pre2.png", 120, 60), Png("/img/pre3.png", 140, 70));
			string[] parts = output.Split("--- screen");
			Assert.Contains("texture PreBanner1 100x50\ntexture Star1\ntexture PreBanner2 120x60\ntexture Star2\ntexture PreBanner3 140x70\ntexture Star3\ntexture Continue\ntexture Exit", parts[1]);
			Assert.Contains("OpenURL: http://ads.example/go/pre2", parts[1]);
			Assert.DoesNotContain("PreBanner", parts[2]);
			Assert.DoesNotContain("PreBanner", parts[3]);
			// Four screen commands give only three listings: once the Exit click has quit the
			// game, the last one prints nothing and the output ends with the quit line.
			Assert.Equal(4, parts.Length);
			Assert.EndsWith("Application.Quit", output.TrimEnd());
		}

		[Fact]
		public void TheMenusShowABannerAndOnlyTheFirstBriefAnInterstitialWhoseDismissalRequestsTheNext()
		{
			string output = Run("frames 60; click DigitalButton; frames 5; click 1; frames 25; click BriefButton; frames 100; click ExitIngame; frames 5; click 1; frames 25",
				List("/ad/1.json", "1"), Png("/img/1.png", 320, 90));
			string[] admob = output.Split('\n').Where(line => line.StartsWith("AdMob: ")).Select(line => line.Substring(7).Split(' ')[0]).ToArray();
			Assert.Equal(new[] { "init", "setTestDevices", "requestInterstital", "destroyBanner", "createBanner", "destroyBanner", "destroyBanner", "createBanner",
				"destroyBanner", "displayInterstital", "interstitial", "requestInterstital" }, admob.Take(12));
			Assert.Single(admob, "displayInterstital");
		}

		[Fact]
		public void WithoutTheServerTheAdvertAndBannerStarsStayHidden()
		{
			string output = new GameRun().Run("frames 60; press Escape; frames 25; screen");
			Assert.Contains("texture PreBanner1\n", output);
			Assert.DoesNotContain("AdvertButton", output);
			Assert.DoesNotContain("Star", output);
		}

		/// <summary>Runs the game through a proxy-form HTTP server on a free port serving the given files by URL path.</summary>
		static string Run(string commands, params (string Path, byte[] Body)[] files)
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Task.Run(() => {
				while (true) {
					using TcpClient client = listener.AcceptTcpClient();
					using NetworkStream stream = client.GetStream();
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string path = new Uri(reader.ReadLine().Split(' ')[1]).AbsolutePath;
					while (reader.ReadLine() is { Length: > 0 }) { }
					// A path with no file gives the default tuple, whose null Body becomes a 404
					// with an empty body.
					byte[] body = files.FirstOrDefault(file => file.Path == path).Body;
					stream.Write(Encoding.ASCII.GetBytes((body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Length: " + (body?.Length ?? 0) + "\r\nConnection: close\r\n\r\n"));
					stream.Write(body ?? new byte[0]);
				}
			});
			try {
				return new GameRun().Run(commands, "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
			} finally {
				listener.Stop();
			}
		}

		/// <summary>An ad list whose slots link to http://ads.example/go/ID and show http://ads.example/img/ID.png.</summary>
		static (string, byte[]) List(string path, params string[] slots)
		{
			return (path, Encoding.UTF8.GetBytes("{\"id_advert\": 1, \"slots\": [" + string.Join(", ", slots.Select(id => "{\"slotid\": \"" + id
				+ "\", \"active\": true, \"adurl\": \"http://ads.example/go/" + id + "\", \"imgurl\": \"http://ads.example/img/" + id + ".png\"}")) + "]}"));
		}

		/// <summary>A PNG's signature and the start of its IHDR chunk, enough to give its size.</summary>
		static (string, byte[]) Png(string path, int width, int height)
		{
			byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 0, 0, 0, 0, 0 };
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(width)).CopyTo(png, 16);
			BitConverter.GetBytes(IPAddress.HostToNetworkOrder(height)).CopyTo(png, 20);
			return (path, png);
		}
	}
}
