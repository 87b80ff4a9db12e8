/*
 * Holds the singleton's connection settings and session state, plus the helpers every API
 * coroutine shares. Outgoing bodies pass from JsonUtilityToJson through EBody to the connection,
 * and AddHeader applies the three request flags and the cookie. StartHttpCoroutine raises the
 * in-flight count and processResponse lowers it, so the two must always be paired. Successful
 * replies become text in GetMessageBody and typed messages in JsonUtilityFromJson, while failed
 * ones pass through GetErrorBody and GetServerError to yield an error code. IsSession, GetSSKey
 * and ClearSession read and reset the session fields that the session APIs fill.
 */
namespace Network
{
    public partial class NetworkManager : Evlalin.SingletonMonoBehaviour<NetworkManager>
    {
        /// <summary>
        /// Passed to NetworkAPIExt.URL each time a connection is built, so a change affects only
        /// requests created afterwards.
        /// </summary>
        private bool secureProtocol;
        /// <summary>
        /// Requests in flight: raised in StartHttpCoroutine (or by hand in processSessionGateway)
        /// and lowered when the reply is processed.
        /// </summary>
        private int connectionCount;
        /// <summary>
        /// Default host used until SetHostServer replaces it; it is read per connection.
        /// </summary>
        private string hostServer = "localhost:8080";
        /// <summary>
        /// Set by SessionCreate; required by SessionGateway, SessionUpdate and IsSession.
        /// </summary>
        private string nativeToken = string.Empty;
        /// <summary>
        /// Set by SessionGateway; required by SessionUpdate, SessionDelete and IsSession.
        /// </summary>
        private string nativeSessionId = string.Empty;
        private string ssKey = string.Empty;
        /// <summary>
        /// Set by SessionUpdate from the reply header; while non-empty, AddHeader sends it on every
        /// request.
        /// </summary>
        private string cookie = string.Empty;

        /// <summary>
        /// Set once SessionGateway delivers ssKey; while true, GetSSKey passes the key through
        /// KeyConvert.
        /// </summary>
        private bool ssKeyDone;
        /// <summary>
        /// Sent as the Version header on every request.
        /// </summary>
        private string serviceVersion = "1.1.6";
        private string deviceType = "2";

        public void Awake()
        {
            // Keeps the object across scene loads, so session fields and running request
            // coroutines survive scene changes.
            DontDestroyOnLoad(this.gameObject);
        }

        void Start()
        {
        }

        void Update()
        {
        }

        /// <summary>
        /// Zero means no request is waiting between StartHttpCoroutine and its processing.
        /// </summary>
        public static int GetConnectionCount()
        {
            return Instance.connectionCount;
        }

        public static void SetSecureProtocol(bool secure)
        {
            Instance.secureProtocol = secure;
        }

        public static bool IsSecureProtocol()
        {
            return Instance.secureProtocol;
        }

        public static void SetHostServer(string hostServer)
        {
            Instance.hostServer = hostServer;
        }

        public static string GetHostServer()
        {
            return Instance.hostServer;
        }

        /// <summary>
        /// Turns a successful reply into text by content type. Octet-stream is decrypted with
        /// ssKey; JSON is decompressed when Content-Encoding is gzip and read raw otherwise. Any
        /// other type yields an empty string, which processResponse&lt;T&gt; treats as L0002 unless
        /// the status is 204.
        /// </summary>
        private static string GetMessageBody(HttpConnection http, string ssKey)
        {
            string responseMessage = string.Empty;
            if(http.IsContentOctetStream())
            {
                responseMessage = Ninja.DecryptBody(http.GetMessageBody(), ssKey);
            }
            else if(http.IsContentJson())
            {
                if(http.IsContentEncodingGzip())
                {
                    responseMessage = Ninja.DecompressBody(http.GetMessageBody());
                }
                else
                {
                    responseMessage = http.GetMessageBody();
                }
            }
            return responseMessage;
        }

        /// <summary>
        /// Always returns non-empty text. A non-empty octet-stream body is decrypted, a JSON body
        /// is used as is, and if that leaves nothing a JSON error object is built from the status.
        /// Example: an empty body with status 503 gives errorCode L0006, and an empty status string
        /// counts as 0 and gives L0001.
        /// </summary>
        private static string GetErrorBody(HttpConnection http, string ssKey)
        {
            string responseMessage = string.Empty;

            string body = http.GetMessageBody();
            if(!string.IsNullOrEmpty(body) && http.IsContentOctetStream())
            {
                responseMessage = Ninja.DecryptBody(body, ssKey);
            }
            if (!string.IsNullOrEmpty(body) && http.IsContentJson())
            {
                responseMessage = body;
            }

            if (string.IsNullOrEmpty(responseMessage))
            {
                int statusCode = 0;
                if (!string.IsNullOrEmpty(http.GetStatusCode()))
                {
                    statusCode = int.Parse(http.GetStatusCode());
                }
                if (statusCode == 408)
                {
                    responseMessage = @"{""errorCode"":""L0005""}";
                }
                else if (statusCode == 503)
                {
                    responseMessage = @"{""errorCode"":""L0006""}";
                }
                else if (statusCode == 501)
                {
                    responseMessage = @"{""errorCode"":""L0007""}";
                }
                else if (statusCode == 0)
                {
                    responseMessage = @"{""errorCode"":""L0001""}";
                }
                else
                {
                    responseMessage = @"{""errorCode"":""L0004""}";
                }
            }

            return responseMessage;
        }

        /// <summary>
        /// Empty plain text stays empty instead of being encrypted, so CheckEBody can treat an
        /// empty result as failure.
        /// </summary>
        private static string EBody(string body, string ssKey)
        {
            if (string.IsNullOrEmpty(body))
            {
                return string.Empty;
            }
            return Ninja.EncryptBody(body, ssKey);
        }

        /// <summary>
        /// Resets every field IsSession checks plus ssKeyDone, so GetSSKey returns empty and
        /// AddHeader stops sending the cookie.
        /// </summary>
        private static void ClearSession()
        {
            NetworkManager instance = Instance;
            instance.nativeToken = string.Empty;
            instance.nativeSessionId = string.Empty;
            instance.ssKey = string.Empty;
            instance.ssKeyDone = false;
            instance.cookie = string.Empty;
        }

        /// <summary>
        /// True only when token, session id, key and cookie are all non-empty; the checks stop at
        /// the first empty one.
        /// </summary>
        private static bool IsSession()
        {
            NetworkManager instance = Instance;
            bool session = true;
            if (string.IsNullOrEmpty(instance.nativeToken))
            {
                session = false;
            }
            else if (string.IsNullOrEmpty(instance.nativeSessionId))
            {
                session = false;
            }
            else if (string.IsNullOrEmpty(instance.ssKey))
            {
                session = false;
            }
            else if (string.IsNullOrEmpty(instance.cookie))
            {
                session = false;
            }
            return session;
        }

        /// <summary>
        /// A null or empty key gives an empty string. After processSessionGateway sets ssKeyDone,
        /// the stored key goes through KeyConvert on every call; before that, the raw value is
        /// returned.
        /// </summary>
        private static string GetSSKey()
        {
            NetworkManager instance = Instance;
            if (instance.ssKey == null || instance.ssKey.Equals(string.Empty))
            {
                return string.Empty;
            }
            else if (instance.ssKeyDone)
            {
                return KeyConvert.b55cea838ff942d5aee6d96adee2b6b7(instance.ssKey);
            }
            else
            {
                return instance.ssKey;
            }
        }

        /// <summary>
        /// Common headers go on every request. Flag 0 adds an octet-stream Content-Type, flag 1
        /// asks for octet-stream with gzip, and flag 2 asks for JSON with identity only when flag 1
        /// is false. The array must have at least three entries whenever flag 1 is false.
        /// </summary>
        private void AddHeader(HttpConnection http, bool[] checkTypes)
        {
            http.AddHeader("DeviceType", deviceType);
            http.AddHeader("Version", serviceVersion);
            // Local time as 17 digits: four for the year, two each for month, day, 24-hour hour,
            // minute and second, then three for milliseconds.
            http.AddHeader("DateTime", System.DateTime.Now.ToString("yyyyMMddHHmmssfff"));

            if(checkTypes[0])
            {
                http.AddHeader("Content-Type", "application/octet-stream; charset=UTF-8");
            }

            if(checkTypes[1])
            {
                http.AddHeader("Accept", "application/octet-stream");
                http.AddHeader("Accept-Encoding", "gzip");
            }
            else if(checkTypes[2])
            {
                http.AddHeader("Accept", "application/json");
                http.AddHeader("Accept-Encoding", "identity");
            }

            if(!string.IsNullOrEmpty(cookie))
            {
                http.AddHeader("Cookie", cookie);
            }
        }

        /// <summary>
        /// Overload with no body; it delegates with an empty string, which makes a POST go out
        /// without a body.
        /// </summary>
        private System.Collections.IEnumerator RequestCoroutine(HttpConnection http, NetworkAPIExt.RequestType requestType, float timeOut)
        {
            return RequestCoroutine(http, requestType, string.Empty, timeOut);
        }

        /// <summary>
        /// Chooses the HttpConnection call by request type: a POST of UTF-8 bytes when a body
        /// exists, a bodyless POST when it is empty, and a GET for any other type, which drops the
        /// body.
        /// </summary>
        private System.Collections.IEnumerator RequestCoroutine(HttpConnection http, NetworkAPIExt.RequestType requestType, string requestBody, float timeOut)
        {
            if (requestType == NetworkAPIExt.RequestType.Post)
            {
                if (string.IsNullOrEmpty(requestBody))
                {
                    return http.PostRequest(timeOut);
                }
                return http.PostRequest(System.Text.Encoding.UTF8.GetBytes(requestBody), timeOut);
            }
            return http.GetRequest(timeOut);
        }

        /// <summary>
        /// Decodes a failure body into ServerError. GetErrorBody is called with a null key, so
        /// encrypted error bodies are decrypted without the session key, and a body that does not
        /// parse gives L0003.
        /// </summary>
        private NetworkCommand.ServerError GetServerError(HttpConnection http)
        {
            string body = GetErrorBody(http, null);
            NetworkCommand.ServerError responseError;
            if (string.IsNullOrEmpty(body))
            {
                responseError = new NetworkCommand.ServerError();
                responseError.errorCode = "L0001";
            }
            else
            {
                responseError = JsonUtilityFromJson<NetworkCommand.ServerError>(body);
                if (responseError == null)
                {
                    responseError = new NetworkCommand.ServerError();
                    responseError.errorCode = "L0003";
                }
            }
            return responseError;
        }

        /// <summary>
        /// Returns default(T) for an empty body or when JsonUtility throws, logging the exception
        /// message; callers treat a null result as a parse failure.
        /// </summary>
        private static T JsonUtilityFromJson<T>(string body)
        {
            T t = default(T);
            if (string.IsNullOrEmpty(body))
            {
                return t;
            }

            try
            {
                t = UnityEngine.JsonUtility.FromJson<T>(body);
            }
            catch (System.Exception ex)
            {
                Evlalin.Debug.Log(ex.Message);
            }
            return t;
        }

        /// <summary>
        /// Returns an empty string for a null message or a serialization exception; each caller
        /// decides whether empty is an error.
        /// </summary>
        private static string JsonUtilityToJson<T>(T message)
        {
            string body = string.Empty;
            if (message == null)
            {
                return body;
            }

            try
            {
                body = UnityEngine.JsonUtility.ToJson(message);
            }
            catch (System.Exception ex)
            {
                Evlalin.Debug.Log(ex.Message);
            }
            return body;
        }

        private static void RequestLog(NetworkAPI api)
        {
            Evlalin.Debug.Log("<color=blue>NetworkManager::Request" + api.ToString() + "()</color>");
        }

        /// <summary>
        /// Wraps IsSession with a warning that names the API; callers map false to
        /// ArgumentMismatch.
        /// </summary>
        private static bool CheckSession(NetworkAPI api)
        {
            if (!IsSession())
            {
                Evlalin.Debug.LogWarning("NetworkManager::Request" + api.ToString() + "() session error");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Serializes, then encrypts. An empty string from either step is logged and returned as
        /// empty, which every caller turns into RequestError.Error.
        /// </summary>
        private static string CheckEBody<T>(NetworkAPI api, T request, string key)
        {
            string requestBody = EBody(JsonUtilityToJson<T>(request), key);
            if (string.IsNullOrEmpty(requestBody))
            {
                Evlalin.Debug.LogWarning("NetworkManager::Request" + api.ToString() + "()");
                return string.Empty;
            }
            return requestBody;
        }

        /// <summary>
        /// Builds the URL from the current host and protocol settings and applies AddHeader, so the
        /// cookie in effect at this moment is the one sent.
        /// </summary>
        private HttpConnection CreateHttpConnection(NetworkAPI api, bool[] checkTypes)
        {
            HttpConnection http = new HttpConnection(this, NetworkAPIExt.URL(api, hostServer, secureProtocol));
            AddHeader(http, checkTypes);
            return http;
        }

        /// <summary>
        /// Raises connectionCount before waiting on the request coroutine. The matching decrement
        /// is in processResponse, so every caller must call one of the two overloads after yielding
        /// or the count stays high.
        /// </summary>
        private System.Collections.IEnumerator StartHttpCoroutine(NetworkAPI api, HttpConnection http, string requestBody)
        {
            connectionCount++;
            yield return StartCoroutine(RequestCoroutine(http, NetworkAPIExt.Type(api), requestBody, NetworkAPIExt.TimeOut(api)));
        }

        /// <summary>
        /// Status-only handling: success needs only http.IsSuccess, and the body is never read. On
        /// failure the errorCode comes from GetServerError, and the transport error is logged.
        /// </summary>
        private NetworkCommand.ResponseResult processResponse(NetworkAPI api, HttpConnection http)
        {
            connectionCount--;
            NetworkCommand.ResponseResult result = new NetworkCommand.ResponseResult(http);
            if (http.IsSuccess())
            {
                result.success = true;
                Evlalin.Debug.Log("<color=green>NetworkManager::Response" + api.ToString() + "()</color> statusCode = " + result.statusCode);
            }
            else
            {
                NetworkCommand.ServerError responseError = GetServerError(http);
                result.errorCode = responseError.errorCode;
                Evlalin.Debug.LogWarning("NetworkManager::Response" + api.ToString() + "() statusCode = " + result.statusCode + " errorCode = " + result.errorCode + " errorMessage = " + http.GetError());
            }
            return result;
        }

        /// <summary>
        /// Resets responseMessage to default(T) first, so instances callers preallocate are always
        /// replaced. On success, a body that does not parse gives L0003; an empty body is accepted
        /// only for status 204, which sets success with L0001, and gives L0002 otherwise.
        /// </summary>
        private NetworkCommand.ResponseResult processResponse<T>(NetworkAPI api, HttpConnection http, string key, out T responseMessage)
        {
            connectionCount--;
            responseMessage = default(T);
            NetworkCommand.ResponseResult result = new NetworkCommand.ResponseResult(http);
            if (http.IsSuccess())
            {
                string body = GetMessageBody(http, key);
                if (!string.IsNullOrEmpty(body))
                {
                    responseMessage = JsonUtilityFromJson<T>(body);
                    if (responseMessage != null)
                    {
                        result.success = true;
                        Evlalin.Debug.Log("<color=green>NetworkManager::Response" + api.ToString() + "()</color> statusCode = " + result.statusCode);
                    }
                    else
                    {
                        result.errorCode = "L0003";
                        Evlalin.Debug.LogWarning("NetworkManager::Response" + api.ToString() + "() statusCode = " + result.statusCode);
                    }
                }
                else if (http.GetStatusCode().CompareTo("204") == 0)
                {
                    result.success = true;
                    result.errorCode = "L0001";
                    Evlalin.Debug.Log("NetworkManager::Response" + api.ToString() + "() statusCode = " + result.statusCode);
                }
                else
                {
                    result.errorCode = "L0002";
                    Evlalin.Debug.LogWarning("NetworkManager::Response" + api.ToString() + "() statusCode = " + result.statusCode);
                }
            }
            else
            {
                NetworkCommand.ServerError responseError = GetServerError(http);
                result.errorCode = responseError.errorCode;
                Evlalin.Debug.LogWarning("NetworkManager::Response" + api.ToString() + "() statusCode = " + result.statusCode + " errorCode = " + result.errorCode + " errorMessage = " + http.GetError());
            }
            return result;
        }
    }
}
