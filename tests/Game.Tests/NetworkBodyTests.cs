/*
 * Checks the client's body handling and key exchange: Ninja's session-key round trip,
 * decompressing a Base64 gzip body, and KeyConvert reading back a key made by the server's private
 * SendKey. It also sends a request set through GameNetworkManager once the start scene has built
 * it. Here a wrong key or an input out of form gives an empty string, not an exception.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using Network;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class NetworkBodyTests
	{
		/// <summary>
		/// Holds non-ASCII characters, so the round trips cover UTF-8 as well.
		/// </summary>
		const string Json = "{\"userID\":1,\"name\":\"ミノ\"}";

		[Fact]
		public void ABodyEncryptedWithTheSessionKeyDecryptsOnlyWithThatKeyAndAGzipBodyDecompresses()
		{
			string body = Ninja.EncryptBody(Json, "0123456789ABCDEF");
			Assert.NotEqual(Json, body);
			Assert.Equal(Json, Ninja.DecryptBody(body, "0123456789ABCDEF"));
			Assert.Equal(string.Empty, Ninja.DecryptBody(body, "FEDCBA9876543210"));

			MemoryStream gzip = new MemoryStream();
			// Disposing the GZipStream writes its trailer before ToArray; MemoryStream.ToArray
			// still works after the stream is closed.
			using (GZipStream stream = new GZipStream(gzip, CompressionMode.Compress)) stream.Write(Encoding.UTF8.GetBytes(Json));
			Assert.Equal(Json, Ninja.DecompressBody(Convert.ToBase64String(gzip.ToArray())));
		}

		[Fact]
		public void KeyConvertGivesBackTheKeyTheServerSentAndNothingForAStringOutOfItsForm()
		{
			// SendKey is private and static, so it is reached by reflection and invoked with a
			// null target.
			MethodInfo sendKey = typeof(GameServer.Server).GetMethod("SendKey", BindingFlags.NonPublic | BindingFlags.Static);
			string sent = (string)sendKey.Invoke(null, new object[] { "0123456789ABCDEF0123456789ABCDEF" });

			Assert.Equal("0123456789ABCDEF0123456789ABCDEF", KeyConvert.b55cea838ff942d5aee6d96adee2b6b7(sent));
			Assert.Equal(string.Empty, KeyConvert.b55cea838ff942d5aee6d96adee2b6b7(new string('A', 1061)));
			Assert.Equal(string.Empty, KeyConvert.b55cea838ff942d5aee6d96adee2b6b7("%%%%"));
		}

		[Fact]
		public void ARequestSetSendsThroughGameNetworkManagerAndTheReplyReachesTheCallback()
		{
			string address = "127.0.0.1:8918";
			Environment.SetEnvironmentVariable("GAME_SERVER_ADDRESS", address);
			Environment.SetEnvironmentVariable("GAME_SERVER_STATE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
			GameServer.Server server = GameServer.Server.Start(address);
			try
			{
				// The start scene builds GameNetworkManager once its bundles are in; a fade still running holds it there,
				// before the next scene, however late in the run the test comes.
				Host.SceneNamespaces["TouchEffectScene"] = null;
				// Added only when absent, so running the test again in the same process does not
				// add the assembly twice.
				if (!Host.Assemblies.Contains(typeof(GameNetworkManager).Assembly)) Host.Assemblies.Add(typeof(GameNetworkManager).Assembly);
				Host.LoadScene("ApplicationScene");
				UnityEngine.GameObject fade = new UnityEngine.GameObject("fadeController");
				for (int i = 0; i < 3000 && UnityEngine.GameObject.Find("Game.GameNetworkManager") == null; i++) Host.RunFrame();
				// Once the manager exists, the start scene's coroutines are stopped and the fade
				// removed, so the scene goes no further while the request runs.
				UnityEngine.GameObject.Find("ApplicationScene").GetComponent<ApplicationScene.Root>().StopAllCoroutines();
				UnityEngine.Object.DestroyImmediate(fade);
				NetworkManager.SetHostServer(address);
				GameNetworkCommand.ResponseServiceInfo info = null;
				bool ended = false;
				GameNetworkRequestSet.GetServiceInfo(r => info = r, GameNetworkManager.ConnectingWindowType.None, () => ended = true);
				// The manager is active as soon as the request set starts, before any frame, and
				// inactive again once the end callback has run.
				Assert.True(GameNetworkManager.IsGameNetworkManagerActive());
				for (int i = 0; i < 1000 && !ended; i++)
				{
					Host.RunFrame();
					System.Threading.Thread.Sleep(5);
				}
				Assert.NotNull(info);
				Assert.Equal("127.0.0.1:8900", info._hostAppServer);
				Assert.True(ended);
				Assert.False(GameNetworkManager.IsGameNetworkManagerActive());
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
