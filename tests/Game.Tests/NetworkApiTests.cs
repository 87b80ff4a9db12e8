/*
 * Checks that NetworkAPI values build their URL from the host, a scheme chosen by the bool and the
 * API's own path, and that a value outside the table throws ArgumentOutOfRangeException.
 */
using System;
using Network;
using Xunit;

namespace Game.Tests
{
	public class NetworkApiTests
	{
		[Fact]
		public void UrlJoinsSchemeHostAndThePathOfTheApi()
		{
			Assert.Equal("https://example.test/app/api/v1/service/info", NetworkAPI.ServiceInfo.URL("example.test", true));
			Assert.Equal("http://example.test/app/api/v1/service/version", NetworkAPI.ServiceVersion.URL("example.test", false));
			Assert.Equal(NetworkAPIExt.RequestType.Post, NetworkAPI.ServiceInfo.Type());
		}

		[Fact]
		public void AnApiOutsideTheTableThrows()
		{
			Assert.Throws<ArgumentOutOfRangeException>(() => ((NetworkAPI)106).URL("example.test", true));
		}
	}
}
