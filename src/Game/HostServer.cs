/*
 * Describes a server setup as a name, app and web server addresses, a ready flag and a
 * secure-protocol flag, and keeps one preset in a public static field that any code can read or
 * replace.
 */
using UnityEngine;
using P31RestKit;

namespace Game
{
	public class HostServer
	{
		public struct HostServerData
		{
			public string	Name;
			public string	AppServerURL;
			public string	WebServerURL;
            public bool     Ready;
			public bool		SecureProtocol;

            /// <summary>
            /// The parameter names match the field names, so each this. prefix is needed to assign
            /// the field and not the parameter.
            /// </summary>
            public HostServerData(string Name, string AppServerURL, string WebServerURL, bool Ready, bool SecureProtocol)
            {
                this.Name = Name;
                this.AppServerURL = AppServerURL;
                this.WebServerURL = WebServerURL;
                this.Ready = Ready;
                this.SecureProtocol = SecureProtocol;
            }
		}

        // 本番
        public static HostServerData _defaultHostServerData = new HostServerData("本番サーバー",    "api.game-server.example",        "http://cache.game-server.example/" , true, true);
	}

}
