/*
 * Gives every server API a static Request method and a private coroutine that carries it out on
 * the singleton. A Request method logs the call and checks its preconditions. It then builds an
 * empty, plain JSON or encrypted body, starts its coroutine and returns at once, so the outcome
 * reaches the caller only through the handler delegate. Each coroutine except
 * processSessionGateway sets headers from a three-flag array, waits in StartHttpCoroutine and then
 * calls processResponse, which lowers the in-flight count and decodes the reply. Session state is
 * built in order: SessionCreate stores nativeToken, SessionGateway stores nativeSessionId and
 * ssKey, SessionUpdate stores the cookie, and only then does CheckSession pass.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Network
{
    public partial class NetworkManager
    {
        /// <summary>
        /// Needs no session, and the request is serialized with JsonUtility and sent unencrypted. A
        /// null request gives an empty body rather than an error. The returned success only means
        /// the coroutine was started; the server's answer arrives later through responseHandler.
        /// </summary>
        public static NetworkCommand.RequestResult RequestServiceInfo(NetworkCommand.RequestServiceInfo request, NetworkHandler.ResponseServiceInfo responseHandler)
        {
            NetworkAPI api = NetworkAPI.ServiceInfo;
            string body = string.Empty;

            RequestLog(api);

            body = JsonUtilityToJson<NetworkCommand.RequestServiceInfo>(request);

            // StartCoroutine runs processServiceInfo up to its first yield before returning, so
            // the connection and its headers already exist when this method returns.
            Instance.StartCoroutine(Instance.processServiceInfo(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Runs after RequestServiceInfo has returned control, so responseHandler is called on a
        /// later frame. It is called exactly once, with the result and the parsed message.
        /// </summary>
        private IEnumerator processServiceInfo(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseServiceInfo responseHandler)
        {
            // Flags one and three are set, so AddHeader marks the body as octet-stream and asks
            // for a JSON reply with identity encoding. No gzip or decryption is expected on
            // success.
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, true });

            // Suspends until the HTTP coroutine finishes or hits the per-API timeout from
            // NetworkAPIExt.TimeOut. connectionCount has already been raised and stays raised
            // until processResponse runs on the next line.
            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseServiceInfo responseMessage = new NetworkCommand.ResponseServiceInfo();
            // The key is null because no session exists at this stage. The message created on the
            // line above is overwritten through the out parameter, so on any failure the handler
            // receives the type's default value instead.
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseServiceInfo>(api, http, null, out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Takes no request object. The empty body makes RequestCoroutine send a bodyless POST or a
        /// GET, depending on NetworkAPIExt.Type. There is no session check, so this can run before
        /// any login step.
        /// </summary>
        public static NetworkCommand.RequestResult RequestServiceVersion(NetworkHandler.ResponseServiceVersion responseHandler)
        {
            NetworkAPI api = NetworkAPI.ServiceVersion;
            string body = string.Empty;

            RequestLog(api);

            Instance.StartCoroutine(Instance.processServiceVersion(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Only the third flag is set, so the connection carries no Content-Type and accepts plain
        /// JSON. processResponse is given a null key, which matters only if the server still
        /// answers with octet-stream.
        /// </summary>
        private IEnumerator processServiceVersion(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseServiceVersion responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, true });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseServiceVersion responseMessage = new NetworkCommand.ResponseServiceVersion();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseServiceVersion>(api, http, null, out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Same shape as RequestServiceVersion: no preconditions and an empty body, so it can be
        /// called before a session exists. The returned value never reflects server state, only
        /// that the request was queued.
        /// </summary>
        public static NetworkCommand.RequestResult RequestServiceMaintenance(NetworkHandler.ResponseServiceMaintenance responseHandler)
        {
            NetworkAPI api = NetworkAPI.ServiceMaintenance;
            string body = string.Empty;

            RequestLog(api);

            Instance.StartCoroutine(Instance.processServiceMaintenance(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Accepts JSON and reads the reply without a key. A 204 with no body still reports
        /// success, with errorCode L0001 and a default message, so handlers cannot rely on the
        /// message being set when success is true.
        /// </summary>
        private IEnumerator processServiceMaintenance(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseServiceMaintenance responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, true });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseServiceMaintenance responseMessage = new NetworkCommand.ResponseServiceMaintenance();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseServiceMaintenance>(api, http, null, out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Sessionless like the other service queries. Callers must wait for responseHandler before
        /// using the asset version, since this method only queues the request.
        /// </summary>
        public static NetworkCommand.RequestResult RequestAssetVersion(NetworkHandler.ResponseAssetVersion responseHandler)
        {
            NetworkAPI api = NetworkAPI.AssetVersion;
            string body = string.Empty;

            RequestLog(api);

            Instance.StartCoroutine(Instance.processAssetVersion(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Plain JSON reply read with a null key. A body that JsonUtility cannot turn into the
        /// message type makes processResponse report L0003, and the handler gets the default
        /// message.
        /// </summary>
        private IEnumerator processAssetVersion(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseAssetVersion responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, true });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseAssetVersion responseMessage = new NetworkCommand.ResponseAssetVersion();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseAssetVersion>(api, http, null, out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Starts a fresh session chain. ClearSession runs before the coroutine is queued, so any
        /// earlier token, session id, key and cookie are gone even if this request later fails.
        /// </summary>
        public static NetworkCommand.RequestResult RequestSessionCreate(NetworkHandler.ResponseSessionCreate responseHandler)
        {
            NetworkAPI api = NetworkAPI.SessionCreate;
            string body = string.Empty;

            RequestLog(api);

            // Must come before StartCoroutine: the coroutine builds its connection, and AddHeader
            // reads cookie, synchronously inside that call. Clearing first guarantees no Cookie
            // header is sent from an older session.
            ClearSession();

            Instance.StartCoroutine(Instance.processSessionCreate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Asks for an octet-stream, gzip-allowed reply but decrypts it with a null key, since no
        /// session key exists yet. Only the result is passed to the handler; the parsed token is
        /// kept internally.
        /// </summary>
        private IEnumerator processSessionCreate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseSessionCreate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseSessionCreate responseMessage = new NetworkCommand.ResponseSessionCreate();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseSessionCreate>(api, http, null, out responseMessage);
            // nativeToken is stored only on success, and it is the field RequestSessionGateway
            // requires next. After a failure it stays empty because of the ClearSession call in
            // RequestSessionCreate.
            if (result.success)
            {
                nativeToken = responseMessage.nativeToken;
            }

            responseHandler(result);
        }

        /// <summary>
        /// Second step of the chain: it needs the nativeToken stored by SessionCreate and a
        /// non-empty UUID, and otherwise returns ArgumentMismatch. If the encrypted body comes out
        /// empty, it returns RequestError.Error and nothing is sent.
        /// </summary>
        public static NetworkCommand.RequestResult RequestSessionGateway(string UUID, NetworkHandler.ResponseSessionGateway responseHandler)
        {
            NetworkAPI api = NetworkAPI.SessionGateway;
            string body = string.Empty;

            RequestLog(api);

            if (string.IsNullOrEmpty(Instance.nativeToken)
                || string.IsNullOrEmpty(UUID))
            {
                Evlalin.Debug.LogWarning("NetworkManager::RequestSessionGateway() argument mismatch");
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }
            // The request carries the token from the previous step together with the caller's
            // UUID; neither is validated beyond being non-empty.
            NetworkCommand.RequestSessionGateway request = new NetworkCommand.RequestSessionGateway(Instance.nativeToken, UUID);

            // The key argument is null rather than GetSSKey(), so encryption here does not depend
            // on any session key state; ssKey is only delivered by this call's reply.
            body = CheckEBody<NetworkCommand.RequestSessionGateway> (api, request, null);
            if(string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processSessionGateway(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Inlines what CreateHttpConnection, StartHttpCoroutine and processResponse&lt;T&gt; do
        /// elsewhere, because the reply carries the session key itself and is read before any key
        /// exists. connectionCount is raised and lowered by hand around the request and must stay
        /// paired if this is edited.
        /// </summary>
        private IEnumerator processSessionGateway(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseSessionGateway responseHandler)
        {
            // Built directly rather than through CreateHttpConnection, with the same URL inputs:
            // the current hostServer and secureProtocol.
            HttpConnection http = new HttpConnection(this, NetworkAPIExt.URL(api, hostServer, secureProtocol));
            // Flags one and two: octet-stream request body and an octet-stream, gzip-allowed
            // reply.
            bool[] checkTypes = new bool[] { true, true, false };

            AddHeader(http, checkTypes);

            connectionCount++;
            // The request type and timeout come from NetworkAPIExt exactly as in
            // StartHttpCoroutine; only the counter handling is done locally.
            yield return StartCoroutine(RequestCoroutine(http, NetworkAPIExt.Type(api), requestBody, NetworkAPIExt.TimeOut(api)));
            connectionCount--;

            NetworkCommand.ResponseResult result = new NetworkCommand.ResponseResult(http);
            if (http.IsSuccess())
            {
                string messageBody = string.Empty;
                // Content types other than octet-stream and JSON leave messageBody empty, which
                // falls through to the L0002 branch below.
                if (http.IsContentOctetStream())
                {
                    // Decrypted with a null key. Unlike GetMessageBody, a JSON reply is read raw
                    // with no gzip check.
                    messageBody = Ninja.DecryptBody(http.GetMessageBody(), null);
                }
                else if (http.IsContentJson())
                {
                    messageBody = http.GetMessageBody();
                }
                if (!string.IsNullOrEmpty(messageBody))
                {
                    NetworkCommand.ResponseSessionGateway responseMessage = JsonUtilityFromJson<NetworkCommand.ResponseSessionGateway>(messageBody);
                    if (responseMessage != null)
                    {
                        // These three assignments complete the key material. From now on GetSSKey
                        // returns the KeyConvert form of ssKey, but CheckSession still fails until
                        // SessionUpdate supplies the cookie.
                        nativeSessionId = responseMessage.nativeSessionId;
                        ssKey = responseMessage.ssKey;
                        ssKeyDone = true;

                        result.success = true;
                        Evlalin.Debug.Log("<color=green>NetworkManager::ResponseSessionGateway()</color> statusCode = " + result.statusCode);
                        responseHandler(result);
                    }
                    else
                    {
                        // Mirrors processResponse<T>: a body that does not parse gives L0003, and
                        // an empty body gives L0002 in the branch below. Neither branch sets
                        // success, and no session field changes.
                        result.errorCode = "L0003";
                        Evlalin.Debug.LogWarning("<color=green>NetworkManager::ResponseSessionGateway()</color> statusCode = " + result.statusCode);
                        responseHandler(result);
                    }
                }
                else
                {
                    result.errorCode = "L0002";
                    Evlalin.Debug.LogWarning("NetworkManager::ResponseSessionGateway() statusCode = " + result.statusCode);
                    responseHandler(result);
                }
            }
            else
            {
                // On a failed status the error code comes from GetServerError, which builds a code
                // from the HTTP status when the body is empty.
                NetworkCommand.ServerError responseError = GetServerError(http);
                result.errorCode = responseError.errorCode;
                Evlalin.Debug.LogWarning("NetworkManager::ResponseSessionGateway() statusCode = " + result.statusCode + " errorCode = " + result.errorCode + " errorMessage = " + http.GetError());

                responseHandler(result);
            }
        }

        /// <summary>
        /// Third step: it needs nativeToken and nativeSessionId, which only SessionCreate and
        /// SessionGateway set. It does not use CheckSession, because the cookie that check also
        /// requires is what this call obtains.
        /// </summary>
        public static NetworkCommand.RequestResult RequestSessionUpdate(NetworkHandler.ResponseSessionUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.SessionUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (string.IsNullOrEmpty(Instance.nativeToken)
                || string.IsNullOrEmpty(Instance.nativeSessionId))
            {
                Evlalin.Debug.LogWarning("NetworkManager::RequestSessionUpdate() argument mismatch");
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }
            // Only the session id travels in this request.
            NetworkCommand.RequestSessionUpdate request = new NetworkCommand.RequestSessionUpdate(
                                                                    Instance.nativeSessionId
                                                                  );

            // Encrypted with a null key, as for SessionGateway, even though ssKey is set by now.
            body = CheckEBody<NetworkCommand.RequestSessionUpdate>(api, request, null);
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processSessionUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Sends an octet-stream body with no Accept header. The reply body is never read; only the
        /// status and the cookie header matter.
        /// </summary>
        private IEnumerator processSessionUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseSessionUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);
            if(result.success)
            {
                // Storing the cookie is what makes IsSession true. From here AddHeader sends it on
                // every request, and CheckSession-gated APIs can run.
                cookie = http.GetHeaderCookie();
            }

            responseHandler(result);
        }

        /// <summary>
        /// Checks only nativeToken and nativeSessionId, not the key or cookie, so it can close a
        /// session that never completed SessionUpdate.
        /// </summary>
        public static NetworkCommand.RequestResult RequestSessionDelete(NetworkHandler.ResponseSessionDelete responseHandler)
        {
            NetworkAPI api = NetworkAPI.SessionDelete;
            string body = string.Empty;

            RequestLog(api);

            if (string.IsNullOrEmpty(Instance.nativeToken)
                || string.IsNullOrEmpty(Instance.nativeSessionId))
            {
                Evlalin.Debug.LogWarning("NetworkManager::RequestSessionDelete() argument mismatch");
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processSessionDelete(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// All flags are false, so there is no Content-Type or Accept header, but AddHeader still
        /// sends the stored cookie if one exists.
        /// </summary>
        private IEnumerator processSessionDelete(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseSessionDelete responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            // The handler runs before ClearSession, so it still sees the session fields as they
            // were during the request.
            responseHandler(result);

            // Runs whatever the result, so even a failed delete leaves the client with no session.
            // Session-gated calls then return ArgumentMismatch until a new chain completes.
            ClearSession();
        }

        /// <summary>
        /// Sessionless and unencrypted: the request is JSON-serialized as is, and a null request
        /// just sends an empty body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestInfoList(NetworkCommand.RequestInfoList request, NetworkHandler.ResponseInfoList responseHandler)
        {
            NetworkAPI api = NetworkAPI.InfoList;
            string body = string.Empty;

            RequestLog(api);

            body = JsonUtilityToJson<NetworkCommand.RequestInfoList>(request);

            Instance.StartCoroutine(Instance.processInfoList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Reads a plain JSON reply without a key. The handler gets the typed list message, or its
        /// default value when the status or decoding fails.
        /// </summary>
        private IEnumerator processInfoList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseInfoList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, true });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseInfoList responseMessage = new NetworkCommand.ResponseInfoList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseInfoList>(api, http, null, out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Same sessionless pattern as RequestInfoList with its own request type. Serialization
        /// exceptions are logged inside JsonUtilityToJson and leave the body empty instead of
        /// propagating.
        /// </summary>
        public static NetworkCommand.RequestResult RequestInfoDetail(NetworkCommand.RequestInfoDetail request, NetworkHandler.ResponseInfoDetail responseHandler)
        {
            NetworkAPI api = NetworkAPI.InfoDetail;
            string body = string.Empty;

            RequestLog(api);

            body = JsonUtilityToJson<NetworkCommand.RequestInfoDetail>(request);

            Instance.StartCoroutine(Instance.processInfoDetail(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// JSON Accept header only, so the detail message is parsed straight from the unencrypted
        /// reply.
        /// </summary>
        private IEnumerator processInfoDetail(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseInfoDetail responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, true });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseInfoDetail responseMessage = new NetworkCommand.ResponseInfoDetail();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseInfoDetail>(api, http, null, out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// From here on most APIs need a complete session: CheckSession requires nativeToken,
        /// nativeSessionId, ssKey and cookie to be non-empty, otherwise it returns ArgumentMismatch
        /// without touching the network. No body is sent.
        /// </summary>
        public static NetworkCommand.RequestResult RequestCoinGet(NetworkHandler.ResponseCoinGet responseHandler)
        {
            NetworkAPI api = NetworkAPI.CoinGet;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processCoinGet(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Second flag only, so it accepts an encrypted, gzip-allowed reply. GetSSKey is read when
        /// the coroutine resumes after the response, so the key is whichever is current then, and
        /// empty if ClearSession ran in between.
        /// </summary>
        private IEnumerator processCoinGet(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseCoinGet responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseCoinGet responseMessage = new NetworkCommand.ResponseCoinGet();
            // The key passed here decrypts only octet-stream replies; a JSON reply is read or
            // gunzipped without it.
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseCoinGet>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session-gated query with no body; the true result only says the coroutine started.
        /// </summary>
        public static NetworkCommand.RequestResult RequestCoinSummary(NetworkHandler.ResponseCoinSummary responseHandler)
        {
            NetworkAPI api = NetworkAPI.CoinSummary;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processCoinSummary(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Decrypts the reply with the converted session key. A body that decrypts to nothing gives
        /// L0002, and one that does not parse gives L0003; both leave the default message.
        /// </summary>
        private IEnumerator processCoinSummary(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseCoinSummary responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseCoinSummary responseMessage = new NetworkCommand.ResponseCoinSummary();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseCoinSummary>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Unlike the other coin calls it has no CheckSession step, so it can run before login. It
        /// still sends the cookie if one is stored.
        /// </summary>
        public static NetworkCommand.RequestResult RequestCoinCesalimit(NetworkHandler.ResponseCoinCesalimit responseHandler)
        {
            NetworkAPI api = NetworkAPI.CoinCesalimit;
            string body = string.Empty;

            RequestLog(api);

            Instance.StartCoroutine(Instance.processCoinCesalimit(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Handled like the service queries: JSON accepted and no key. An octet-stream reply would
        /// therefore be decrypted with a null key.
        /// </summary>
        private IEnumerator processCoinCesalimit(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseCoinCesalimit responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, true });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseCoinCesalimit responseMessage = new NetworkCommand.ResponseCoinCesalimit();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseCoinCesalimit>(api, http, null, out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Two gates in order: CheckSession first, returning ArgumentMismatch, then CheckEBody,
        /// which serializes the request and encrypts it with the converted session key. An empty
        /// result gives RequestError.Error and no request.
        /// </summary>
        public static NetworkCommand.RequestResult RequestCoinCreate(NetworkCommand.RequestCoinCreate request, NetworkHandler.ResponseCoinCreate responseHandler)
        {
            NetworkAPI api = NetworkAPI.CoinCreate;
            string body = string.Empty;

            RequestLog(api);

            if(!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestCoinCreate>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processCoinCreate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// First two flags: octet-stream request body and octet-stream, gzip-allowed reply, so the
        /// body is encrypted going out and the reply is decrypted coming back.
        /// </summary>
        private IEnumerator processCoinCreate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseCoinCreate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseCoinCreate responseMessage = new NetworkCommand.ResponseCoinCreate();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseCoinCreate>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Same gates as RequestCoinCreate. The encryption key is read at call time, while the
        /// reply key is read again after the response arrives.
        /// </summary>
        public static NetworkCommand.RequestResult RequestCoinUpdateIos(NetworkCommand.RequestCoinUpdateIos request, NetworkHandler.ResponseCoinUpdateIos responseHandler)
        {
            NetworkAPI api = NetworkAPI.CoinUpdateIos;
            string body = string.Empty;

            RequestLog(api);

            if(!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestCoinUpdateIos>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processCoinUpdateIos(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted both ways; the handler gets the parsed update message or its default value.
        /// </summary>
        private IEnumerator processCoinUpdateIos(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseCoinUpdateIos responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseCoinUpdateIos responseMessage = new NetworkCommand.ResponseCoinUpdateIos();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseCoinUpdateIos>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted request behind a session check. Unlike the iOS variant, its handler receives
        /// only the result.
        /// </summary>
        public static NetworkCommand.RequestResult RequestCoinUpdateAndroid(NetworkCommand.RequestCoinUpdateAndroid request, NetworkHandler.ResponseCoinUpdateAndroid responseHandler)
        {
            NetworkAPI api = NetworkAPI.CoinUpdateAndroid;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestCoinUpdateAndroid>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processCoinUpdateAndroid(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Only the Content-Type flag is set and the untyped processResponse is used, so any reply
        /// body is ignored and success depends solely on http.IsSuccess.
        /// </summary>
        private IEnumerator processCoinUpdateAndroid(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseCoinUpdateAndroid responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Session-gated status query with no body; the answer is carried entirely by the result
        /// passed to the handler.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserSystemExist(NetworkHandler.ResponseUserSystemExist responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserSystemExist;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserSystemExist(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// No content flags, so AddHeader adds only the common headers and the cookie. A failed
        /// status becomes an error code through GetServerError.
        /// </summary>
        private IEnumerator processUserSystemExist(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserSystemExist responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Bodiless and session-gated like RequestUserSystemExist; the handler has to inspect
        /// result.success and errorCode.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserSystemCreate(NetworkHandler.ResponseUserSystemCreate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserSystemCreate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserSystemCreate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Status-only response: nothing is decrypted on success, so the session key is not read
        /// here.
        /// </summary>
        private IEnumerator processUserSystemCreate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserSystemCreate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Requires the full session from CheckSession before this request can be sent, and takes
        /// no request object.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserSystemLogin(NetworkHandler.ResponseUserSystemLogin responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserSystemLogin;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserSystemLogin(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Uses the untyped processResponse, which lowers the in-flight count and maps a failed
        /// status to an errorCode.
        /// </summary>
        private IEnumerator processUserSystemLogin(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserSystemLogin responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Session check first, then the request is encrypted with the converted key. An empty
        /// encryption result stops the call with RequestError.Error.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserSystemGet(NetworkCommand.RequestUserSystemGet request, NetworkHandler.ResponseUserSystemGet responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserSystemGet;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserSystemGet>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserSystemGet(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply. The decoded message reaches the handler only when it
        /// parses; otherwise the handler gets the default value with L0003 or L0002.
        /// </summary>
        private IEnumerator processUserSystemGet(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserSystemGet responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserSystemGet responseMessage = new NetworkCommand.ResponseUserSystemGet();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserSystemGet>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Validates its own field before the session. An empty birthYearMonth returns
        /// ArgumentMismatch, the same code a missing session gives, so only the logged warning
        /// tells the two apart.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserSystemBirth(NetworkCommand.RequestUserSystemBirth request, NetworkHandler.ResponseUserSystemBirth responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserSystemBirth;
            string body = string.Empty;

            RequestLog(api);

            if (string.IsNullOrEmpty(request.birthYearMonth))
            {
                Evlalin.Debug.LogWarning("NetworkManager::RequestUserSystemBirth() argument mismatch");
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserSystemBirth>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserSystemBirth(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Sends the encrypted body with an octet-stream Content-Type and reports only the status.
        /// </summary>
        private IEnumerator processUserSystemBirth(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserSystemBirth responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// deviceToken must be non-empty and is checked before the session; both failures return
        /// ArgumentMismatch. An empty encrypted body returns RequestError.Error.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserSystemDevice(NetworkCommand.RequestUserSystemDevice request, NetworkHandler.ResponseUserSystemDevice responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserSystemDevice;
            string body = string.Empty;

            RequestLog(api);

            if (string.IsNullOrEmpty(request.deviceToken))
            {
                Evlalin.Debug.LogWarning("NetworkManager::RequestUserSystemDevice() argument mismatch");
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserSystemDevice>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserSystemDevice(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Status-only handling: a success result means the server accepted the encrypted request,
        /// and no reply body is read.
        /// </summary>
        private IEnumerator processUserSystemDevice(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserSystemDevice responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Checks nativeToken and nativeSessionId directly instead of calling CheckSession, so a
        /// missing key or cookie does not block it.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserSystemDeviceDelete(NetworkHandler.ResponseUserSystemDeviceDelete responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserSystemDeviceDelete;
            string body = string.Empty;

            RequestLog(api);

            if (string.IsNullOrEmpty(Instance.nativeToken)
                || string.IsNullOrEmpty(Instance.nativeSessionId))
            {
                Evlalin.Debug.LogWarning("NetworkManager::RequestUserSystemDeviceDelete() argument mismatch");
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserSystemDeviceDelete(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// No content flags and no body; the result alone tells the handler whether the call
        /// succeeded.
        /// </summary>
        private IEnumerator processUserSystemDeviceDelete(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserSystemDeviceDelete responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Session-gated fetch with no body; it returns before the table arrives.
        /// </summary>
        public static NetworkCommand.RequestResult RequestTableGachaList(NetworkHandler.ResponseTableGachaList responseHandler)
        {
            NetworkAPI api = NetworkAPI.TableGachaList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processTableGachaList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Accepts octet-stream with gzip. GetMessageBody decrypts an octet-stream reply with the
        /// session key, and only a JSON reply marked gzip would be decompressed.
        /// </summary>
        private IEnumerator processTableGachaList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseTableGachaList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseTableGachaList responseMessage = new NetworkCommand.ResponseTableGachaList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseTableGachaList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Request entry point for NetworkAPI.TableLuckyBonus, following the usual pattern: session
        /// check, no body, then processTableLuckyBonus is queued.
        /// </summary>
        public static NetworkCommand.RequestResult ResponseTableLuckyBonus(NetworkHandler.ResponseTableLuckyBonus responseHandler)
        {
            NetworkAPI api = NetworkAPI.TableLuckyBonus;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processTableLuckyBonus(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Typed reply decrypted with the session key; the handler gets the ResponseTableLuckyBonus
        /// message or its default.
        /// </summary>
        private IEnumerator processTableLuckyBonus(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseTableLuckyBonus responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseTableLuckyBonus responseMessage = new NetworkCommand.ResponseTableLuckyBonus();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseTableLuckyBonus>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Bodiless session-gated read; it can succeed only after SessionUpdate has stored the
        /// cookie.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserInfo(NetworkHandler.ResponseUserInfo responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserInfo;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserInfo(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted reply decoded with GetSSKey. A 204 with an empty body reports success with
        /// L0001 and no message.
        /// </summary>
        private IEnumerator processUserInfo(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserInfo responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserInfo responseMessage = new NetworkCommand.ResponseUserInfo();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserInfo>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypts the update with the converted session key. There is no field validation here
        /// beyond serialization and encryption producing a non-empty body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserInfoUpdate(NetworkCommand.RequestUserInfoUpdate request, NetworkHandler.ResponseUserInfoUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserInfoUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserInfoUpdate>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserInfoUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Like the other update calls, it sets only the Content-Type flag and ignores the reply
        /// body.
        /// </summary>
        private IEnumerator processUserInfoUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserInfoUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Takes no request; after the session check the call goes out with an empty body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserInfoBridgeRegistUpdate(NetworkHandler.ResponseUserInfoBridgeRegistUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserInfoBridgeRegistUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserInfoBridgeRegistUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Only the common headers and the cookie are sent, and the outcome is status-only.
        /// </summary>
        private IEnumerator processUserInfoBridgeRegistUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserInfoBridgeRegistUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Session-gated and bodiless; the account message reaches the handler later.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserAccount(NetworkHandler.ResponseUserAccount responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserAccount;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserAccount(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Decrypts and parses ResponseUserAccount with the key that is current when the reply
        /// arrives.
        /// </summary>
        private IEnumerator processUserAccount(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserAccount responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserAccount responseMessage = new NetworkCommand.ResponseUserAccount();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserAccount>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Read-only session call with no body; failures before sending return ArgumentMismatch.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPartyList(NetworkHandler.ResponseUserPartyList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPartyList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserPartyList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Octet-stream, gzip-allowed reply decoded into the party list message.
        /// </summary>
        private IEnumerator processUserPartyList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPartyList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPartyList responseMessage = new NetworkCommand.ResponseUserPartyList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPartyList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypts the party update under the session key; an empty result cancels the call before
        /// anything is queued.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPartyListUpdate(NetworkCommand.RequestUserPartyListUpdate request, NetworkHandler.ResponseUserPartyListUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPartyListUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserPartyListUpdate>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserPartyListUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Content-Type flag only and the untyped processResponse, so no reply payload is returned
        /// to the handler.
        /// </summary>
        private IEnumerator processUserPartyListUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPartyListUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Bodiless profile read behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserProfile(NetworkHandler.ResponseUserProfile responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserProfile;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserProfile(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// The profile message is decrypted with GetSSKey and parsed; any decode failure leaves it
        /// at its default value.
        /// </summary>
        private IEnumerator processUserProfile(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserProfile responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserProfile responseMessage = new NetworkCommand.ResponseUserProfile();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserProfile>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session check, then the request is encrypted with the converted key; the two failure
        /// codes differ (ArgumentMismatch versus Error).
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserProfileCharaUpdate(NetworkCommand.RequestUserProfileCharaUpdate request, NetworkHandler.ResponseUserProfileCharaUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserProfileCharaUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserProfileCharaUpdate>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserProfileCharaUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted body out, status-only result back.
        /// </summary>
        private IEnumerator processUserProfileCharaUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserProfileCharaUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Same gates as the other profile update: session first, then a non-empty encrypted body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserProfileSolcheUpdate(NetworkCommand.RequestUserProfileSolcheUpdate request, NetworkHandler.ResponseUserProfileSolcheUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserProfileSolcheUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserProfileSolcheUpdate>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserProfileSolcheUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Only the Content-Type header is added beyond the common ones; the handler gets no
        /// message.
        /// </summary>
        private IEnumerator processUserProfileSolcheUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserProfileSolcheUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Encrypted request under the session key; it returns success as soon as the coroutine is
        /// queued.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserFollowAdd(NetworkCommand.RequestUserFollowAdd request, NetworkHandler.ResponseUserFollowAdd responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserFollowAdd;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserFollowAdd>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserFollowAdd(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted both ways, so the reply is decrypted with the key read after the response
        /// arrives.
        /// </summary>
        private IEnumerator processUserFollowAdd(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserFollowAdd responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserFollowAdd responseMessage = new NetworkCommand.ResponseUserFollowAdd();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserFollowAdd>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted request behind CheckSession; unlike RequestUserFollowAdd, the handler later
        /// gets only a result.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserFollowDelete(NetworkCommand.RequestUserFollowDelete request, NetworkHandler.ResponseUserFollowDelete responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserFollowDelete;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserFollowDelete>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserFollowDelete(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Status-only handling; the reply body is never decrypted.
        /// </summary>
        private IEnumerator processUserFollowDelete(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserFollowDelete responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Bodiless list read behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserFollowList(NetworkHandler.ResponseUserFollowList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserFollowList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserFollowList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Accepts an encrypted, gzip-allowed reply and parses it into the follow list message.
        /// </summary>
        private IEnumerator processUserFollowList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserFollowList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserFollowList responseMessage = new NetworkCommand.ResponseUserFollowList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserFollowList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypts the request with the converted key; RequestError.Error is returned if
        /// serialization or encryption yields nothing.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserFollowLocationRegist(NetworkCommand.RequestUserFollowLocationRegist request, NetworkHandler.ResponseUserFollowLocationRegist responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserFollowLocationRegist;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserFollowLocationRegist>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserFollowLocationRegist(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Sends octet-stream content and reports status only.
        /// </summary>
        private IEnumerator processUserFollowLocationRegist(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserFollowLocationRegist responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Search parameters travel encrypted; a session is required first.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserFollowLocationSearch(NetworkCommand.RequestUserFollowLocationSearch request, NetworkHandler.ResponseUserFollowLocationSearch responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserFollowLocationSearch;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserFollowLocationSearch>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserFollowLocationSearch(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply; the search result message is default on any failure path.
        /// </summary>
        private IEnumerator processUserFollowLocationSearch(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserFollowLocationSearch responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserFollowLocationSearch responseMessage = new NetworkCommand.ResponseUserFollowLocationSearch();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserFollowLocationSearch>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session-gated read with an empty body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserFollower(NetworkHandler.ResponseUserFollower responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserFollower;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserFollower(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Reply decrypted with GetSSKey and parsed into ResponseUserFollower.
        /// </summary>
        private IEnumerator processUserFollower(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserFollower responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserFollower responseMessage = new NetworkCommand.ResponseUserFollower();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserFollower>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Unlike RequestUserFollower, this takes a request object, which is encrypted before
        /// sending.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserFollowerList(NetworkCommand.RequestUserFollowerList request, NetworkHandler.ResponseUserFollowerList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserFollowerList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserFollowerList>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserFollowerList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Both octet-stream flags are set; the handler receives the parsed follower list or a
        /// default value.
        /// </summary>
        private IEnumerator processUserFollowerList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserFollowerList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserFollowerList responseMessage = new NetworkCommand.ResponseUserFollowerList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserFollowerList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted request behind the session check; the true return only confirms queuing.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserHelperList(NetworkCommand.RequestUserHelperList request, NetworkHandler.ResponseUserHelperList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserHelperList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserHelperList>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserHelperList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted both ways; L0003 is reported if the decrypted text is not valid for the helper
        /// list message.
        /// </summary>
        private IEnumerator processUserHelperList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserHelperList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserHelperList responseMessage = new NetworkCommand.ResponseUserHelperList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserHelperList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Bodiless area list read, gated by CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserAreaList(NetworkHandler.ResponseUserAreaList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserAreaList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserAreaList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Accepts octet-stream with gzip and parses the area list from the decrypted reply.
        /// </summary>
        private IEnumerator processUserAreaList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserAreaList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserAreaList responseMessage = new NetworkCommand.ResponseUserAreaList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserAreaList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypts the prologue update request with the converted session key.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserAreaPrologueUpdate(NetworkCommand.RequestUserAreaPrologueUpdate request, NetworkHandler.ResponseUserAreaPrologueUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserAreaPrologueUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserAreaPrologueUpdate>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserAreaPrologueUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Content-Type flag only; the untyped processResponse reports status without a payload.
        /// </summary>
        private IEnumerator processUserAreaPrologueUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserAreaPrologueUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Takes a request object even though it is a list call; the body is encrypted and must
        /// come out non-empty.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserDungeonList(NetworkCommand.RequestUserDungeonList request, NetworkHandler.ResponseUserDungeonList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserDungeonList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserDungeonList>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserDungeonList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply parsed into the dungeon list message.
        /// </summary>
        private IEnumerator processUserDungeonList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserDungeonList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserDungeonList responseMessage = new NetworkCommand.ResponseUserDungeonList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserDungeonList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session check and encrypted body, as for other state-changing calls.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserDungeonStart(NetworkCommand.RequestUserDungeonStart request, NetworkHandler.ResponseUserDungeonStart responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserDungeonStart;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserDungeonStart>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserDungeonStart(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Status-only result, and the body is encrypted with an octet-stream Content-Type.
        /// </summary>
        private IEnumerator processUserDungeonStart(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserDungeonStart responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Encrypted request; unlike the start call, its reply carries a message.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserDungeonExit(NetworkCommand.RequestUserDungeonExit request, NetworkHandler.ResponseUserDungeonExit responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserDungeonExit;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserDungeonExit>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserDungeonExit(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Both flags set, so the exit message is decrypted with the session key read after the
        /// response.
        /// </summary>
        private IEnumerator processUserDungeonExit(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserDungeonExit responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserDungeonExit responseMessage = new NetworkCommand.ResponseUserDungeonExit();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserDungeonExit>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Takes no request and sends no body; only the session is checked.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserDungeonRetry(NetworkHandler.ResponseUserDungeonRetry responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserDungeonRetry;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserDungeonRetry(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted, gzip-allowed reply parsed into the retry message.
        /// </summary>
        private IEnumerator processUserDungeonRetry(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserDungeonRetry responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserDungeonRetry responseMessage = new NetworkCommand.ResponseUserDungeonRetry();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserDungeonRetry>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted request behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserDungeonHierarchy(NetworkCommand.RequestUserDungeonHierarchy request, NetworkHandler.ResponseUserDungeonHierarchy responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserDungeonHierarchy;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserDungeonHierarchy>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserDungeonHierarchy(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted both ways; the hierarchy message is default on any failure path.
        /// </summary>
        private IEnumerator processUserDungeonHierarchy(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserDungeonHierarchy responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserDungeonHierarchy responseMessage = new NetworkCommand.ResponseUserDungeonHierarchy();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserDungeonHierarchy>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted request; RequestError.Error is returned when the body is empty after
        /// encryption.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserDungeonPlay(NetworkCommand.RequestUserDungeonPlay request, NetworkHandler.ResponseUserDungeonPlay responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserDungeonPlay;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserDungeonPlay>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserDungeonPlay(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Status-only handling for the play call; no reply body is read.
        /// </summary>
        private IEnumerator processUserDungeonPlay(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserDungeonPlay responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Bodiless restaurant read behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRestaurant(NetworkHandler.ResponseUserRestaurant responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRestaurant;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserRestaurant(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Reply decrypted with the session key into ResponseUserRestaurant.
        /// </summary>
        private IEnumerator processUserRestaurant(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRestaurant responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserRestaurant responseMessage = new NetworkCommand.ResponseUserRestaurant();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserRestaurant>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Takes no request and sends an empty body after the session check.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRestaurantStart(NetworkHandler.ResponseUserRestaurantStart responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRestaurantStart;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserRestaurantStart(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// No content flags; success depends only on the HTTP status.
        /// </summary>
        private IEnumerator processUserRestaurantStart(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRestaurantStart responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// No request body, but unlike the start call its reply carries a message.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRestaurantUpdate(NetworkHandler.ResponseUserRestaurantUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRestaurantUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserRestaurantUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Accepts octet-stream with gzip and decodes the update message with GetSSKey.
        /// </summary>
        private IEnumerator processUserRestaurantUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRestaurantUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserRestaurantUpdate responseMessage = new NetworkCommand.ResponseUserRestaurantUpdate();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserRestaurantUpdate>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session-gated with no body; the reward details arrive through the handler.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRestaurantReward(NetworkHandler.ResponseUserRestaurantReward responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRestaurantReward;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserRestaurantReward(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// The reward message is decrypted and parsed, falling back to its default on failure.
        /// </summary>
        private IEnumerator processUserRestaurantReward(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRestaurantReward responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserRestaurantReward responseMessage = new NetworkCommand.ResponseUserRestaurantReward();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserRestaurantReward>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypts the request with the converted key; the session is checked first.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRestaurantFoodEat(NetworkCommand.RequestUserRestaurantFoodEat request, NetworkHandler.ResponseUserRestaurantFoodEat responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRestaurantFoodEat;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserRestaurantFoodEat>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserRestaurantFoodEat(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted both ways; the handler receives the parsed food-eat message or a default
        /// value.
        /// </summary>
        private IEnumerator processUserRestaurantFoodEat(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRestaurantFoodEat responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserRestaurantFoodEat responseMessage = new NetworkCommand.ResponseUserRestaurantFoodEat();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserRestaurantFoodEat>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Same pattern as RequestUserRestaurantFoodEat with its own request type.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRestaurantPermitfoodEat(NetworkCommand.RequestUserRestaurantPermitfoodEat request, NetworkHandler.ResponseUserRestaurantPermitfoodEat responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRestaurantPermitfoodEat;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserRestaurantPermitfoodEat>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserRestaurantPermitfoodEat(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply decoded with the key current at response time.
        /// </summary>
        private IEnumerator processUserRestaurantPermitfoodEat(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRestaurantPermitfoodEat responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserRestaurantPermitfoodEat responseMessage = new NetworkCommand.ResponseUserRestaurantPermitfoodEat();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserRestaurantPermitfoodEat>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session check, then an encrypted body that must be non-empty.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRestaurantAutoskillUpdate(NetworkCommand.RequestUserRestaurantAutoskillUpdate request, NetworkHandler.ResponseUserRestaurantAutoskillUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRestaurantAutoskillUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserRestaurantAutoskillUpdate>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserRestaurantAutoskillUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Octet-stream in both directions; a 204 with an empty body reports success with L0001.
        /// </summary>
        private IEnumerator processUserRestaurantAutoskillUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRestaurantAutoskillUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserRestaurantAutoskillUpdate responseMessage = new NetworkCommand.ResponseUserRestaurantAutoskillUpdate();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserRestaurantAutoskillUpdate>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Takes no request and sends no body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRestaurantMyshareFoodUpdate(NetworkHandler.ResponseUserRestaurantMyshareFoodUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRestaurantMyshareFoodUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserRestaurantMyshareFoodUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// All flags are false, so the outcome is status-only.
        /// </summary>
        private IEnumerator processUserRestaurantMyshareFoodUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRestaurantMyshareFoodUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Encrypted request behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserMyshareFoodList(NetworkCommand.RequestUserMyshareFoodList request, NetworkHandler.ResponseUserMyshareFoodList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserMyshareFoodList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserMyshareFoodList>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserMyshareFoodList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted both ways; the list message is parsed after decryption with GetSSKey.
        /// </summary>
        private IEnumerator processUserMyshareFoodList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserMyshareFoodList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserMyshareFoodList responseMessage = new NetworkCommand.ResponseUserMyshareFoodList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserMyshareFoodList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypts the reward request with the session-derived key.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserMyshareFoodReward(NetworkCommand.RequestUserMyshareFoodReward request, NetworkHandler.ResponseUserMyshareFoodReward responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserMyshareFoodReward;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserMyshareFoodReward>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserMyshareFoodReward(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply; the handler gets the reward message or its default.
        /// </summary>
        private IEnumerator processUserMyshareFoodReward(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserMyshareFoodReward responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserMyshareFoodReward responseMessage = new NetworkCommand.ResponseUserMyshareFoodReward();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserMyshareFoodReward>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session check then encrypted body, as for the other share-food calls.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserShareFoodEat(NetworkCommand.RequestUserShareFoodEat request, NetworkHandler.ResponseUserShareFoodEat responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserShareFoodEat;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserShareFoodEat>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserShareFoodEat(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Both flags set; L0002 is reported if decryption yields an empty string and the status is
        /// not 204.
        /// </summary>
        private IEnumerator processUserShareFoodEat(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserShareFoodEat responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserShareFoodEat responseMessage = new NetworkCommand.ResponseUserShareFoodEat();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserShareFoodEat>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Bodiless list read.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserShareFoodList(NetworkHandler.ResponseUserShareFoodList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserShareFoodList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserShareFoodList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Accepts octet-stream with gzip and parses the share food list from the decrypted reply.
        /// </summary>
        private IEnumerator processUserShareFoodList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserShareFoodList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserShareFoodList responseMessage = new NetworkCommand.ResponseUserShareFoodList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserShareFoodList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// No request object is taken; the call is gated only by the session.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserIngredientHarvestUpdate(NetworkHandler.ResponseUserIngredientHarvestUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserIngredientHarvestUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserIngredientHarvestUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Reply decrypted with the session key into the harvest update message.
        /// </summary>
        private IEnumerator processUserIngredientHarvestUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserIngredientHarvestUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserIngredientHarvestUpdate responseMessage = new NetworkCommand.ResponseUserIngredientHarvestUpdate();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserIngredientHarvestUpdate>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted request behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserIngredientHarvestReward(NetworkCommand.RequestUserIngredientHarvestReward request, NetworkHandler.ResponseUserIngredientHarvestReward responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserIngredientHarvestReward;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserIngredientHarvestReward>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserIngredientHarvestReward(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted in both directions; failures leave the reward message at its default.
        /// </summary>
        private IEnumerator processUserIngredientHarvestReward(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserIngredientHarvestReward responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserIngredientHarvestReward responseMessage = new NetworkCommand.ResponseUserIngredientHarvestReward();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserIngredientHarvestReward>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Player lookup parameters are encrypted under the session key before sending.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPlayer(NetworkCommand.RequestUserPlayer request, NetworkHandler.ResponseUserPlayer responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPlayer;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserPlayer>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserPlayer(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply parsed into ResponseUserPlayer.
        /// </summary>
        private IEnumerator processUserPlayer(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPlayer responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPlayer responseMessage = new NetworkCommand.ResponseUserPlayer();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPlayer>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Bodiless list read behind the session check.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserCharaList(NetworkHandler.ResponseUserCharaList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserCharaList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserCharaList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Octet-stream, gzip-allowed reply decrypted with GetSSKey.
        /// </summary>
        private IEnumerator processUserCharaList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserCharaList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserCharaList responseMessage = new NetworkCommand.ResponseUserCharaList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserCharaList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted request object behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserCharaListDetail(NetworkCommand.RequestUserCharaListDetail request, NetworkHandler.ResponseUserCharaListDetail responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserCharaListDetail;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserCharaListDetail>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserCharaListDetail(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted both ways; the detail message is default when the status or decoding fails.
        /// </summary>
        private IEnumerator processUserCharaListDetail(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserCharaListDetail responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserCharaListDetail responseMessage = new NetworkCommand.ResponseUserCharaListDetail();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserCharaListDetail>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypts the lock request; it returns RequestError.Error if serialization or encryption
        /// produces nothing.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserCharaLock(NetworkCommand.RequestUserCharaLock request, NetworkHandler.ResponseUserCharaLock responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserCharaLock;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserCharaLock>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserCharaLock(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Status-only result for the lock call.
        /// </summary>
        private IEnumerator processUserCharaLock(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserCharaLock responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Session check and encrypted body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserCharaSale(NetworkCommand.RequestUserCharaSale request, NetworkHandler.ResponseUserCharaSale responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserCharaSale;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserCharaSale>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserCharaSale(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply; the sale message reaches the handler after decryption.
        /// </summary>
        private IEnumerator processUserCharaSale(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserCharaSale responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserCharaSale responseMessage = new NetworkCommand.ResponseUserCharaSale();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserCharaSale>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Bodiless read gated by CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserCharaBook(NetworkHandler.ResponseUserCharaBook responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserCharaBook;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserCharaBook(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Reply decrypted and parsed into ResponseUserCharaBook.
        /// </summary>
        private IEnumerator processUserCharaBook(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserCharaBook responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserCharaBook responseMessage = new NetworkCommand.ResponseUserCharaBook();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserCharaBook>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// No request object and no body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserEquipmentList(NetworkHandler.ResponseUserEquipmentList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserEquipmentList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserEquipmentList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Accepts octet-stream with gzip; the equipment list is decoded with the current session
        /// key.
        /// </summary>
        private IEnumerator processUserEquipmentList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserEquipmentList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserEquipmentList responseMessage = new NetworkCommand.ResponseUserEquipmentList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserEquipmentList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted request behind the session check.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserEquipmentListDetail(NetworkCommand.RequestUserEquipmentListDetail request, NetworkHandler.ResponseUserEquipmentListDetail responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserEquipmentListDetail;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserEquipmentListDetail>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserEquipmentListDetail(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted both ways; L0003 if the decrypted text does not parse.
        /// </summary>
        private IEnumerator processUserEquipmentListDetail(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserEquipmentListDetail responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserEquipmentListDetail responseMessage = new NetworkCommand.ResponseUserEquipmentListDetail();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserEquipmentListDetail>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypts the lock request with the converted key.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserEquipmentLock(NetworkCommand.RequestUserEquipmentLock request, NetworkHandler.ResponseUserEquipmentLock responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserEquipmentLock;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserEquipmentLock>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserEquipmentLock(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Content-Type flag only and the untyped processResponse, so no payload is returned.
        /// </summary>
        private IEnumerator processUserEquipmentLock(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserEquipmentLock responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Bodiless list read.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserIngredientList(NetworkHandler.ResponseUserIngredientList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserIngredientList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserIngredientList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Octet-stream reply decrypted with GetSSKey into the ingredient list message.
        /// </summary>
        private IEnumerator processUserIngredientList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserIngredientList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserIngredientList responseMessage = new NetworkCommand.ResponseUserIngredientList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserIngredientList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session check, then an encrypted sale request.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserIngredientSale(NetworkCommand.RequestUserIngredientSale request, NetworkHandler.ResponseUserIngredientSale responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserIngredientSale;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserIngredientSale>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserIngredientSale(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply; the handler gets the sale message or a default.
        /// </summary>
        private IEnumerator processUserIngredientSale(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserIngredientSale responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserIngredientSale responseMessage = new NetworkCommand.ResponseUserIngredientSale();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserIngredientSale>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Bodiless read behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserCookwareList(NetworkHandler.ResponseUserCookwareList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserCookwareList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserCookwareList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Accepts an encrypted, gzip-allowed reply parsed into the cookware list.
        /// </summary>
        private IEnumerator processUserCookwareList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserCookwareList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserCookwareList responseMessage = new NetworkCommand.ResponseUserCookwareList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserCookwareList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// No request and no body; only the session gates it.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserGoodsList(NetworkHandler.ResponseUserGoodsList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserGoodsList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserGoodsList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Decrypts the goods list with the key current after the response.
        /// </summary>
        private IEnumerator processUserGoodsList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserGoodsList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserGoodsList responseMessage = new NetworkCommand.ResponseUserGoodsList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserGoodsList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypts the exchange request under the session-derived key.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserGoodsExchange(NetworkCommand.RequestUserGoodsExchange request, NetworkHandler.ResponseUserGoodsExchange responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserGoodsExchange;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserGoodsExchange>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserGoodsExchange(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted in both directions; the exchange message is default on failure.
        /// </summary>
        private IEnumerator processUserGoodsExchange(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserGoodsExchange responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserGoodsExchange responseMessage = new NetworkCommand.ResponseUserGoodsExchange();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserGoodsExchange>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Bodiless read behind the session check.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserTutorial(NetworkHandler.ResponseUserTutorial responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserTutorial;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserTutorial(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Reply decrypted and parsed into ResponseUserTutorial.
        /// </summary>
        private IEnumerator processUserTutorial(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserTutorial responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserTutorial responseMessage = new NetworkCommand.ResponseUserTutorial();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserTutorial>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted progress update behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserTutorialProgressUpdate(NetworkCommand.RequestUserTutorialProgressUpdate request, NetworkHandler.ResponseUserTutorialProgressUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserTutorialProgressUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserTutorialProgressUpdate>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserTutorialProgressUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Status-only handling with an octet-stream Content-Type.
        /// </summary>
        private IEnumerator processUserTutorialProgressUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserTutorialProgressUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Same gates as the progress update: session, then a non-empty encrypted body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserTutorialEndflagUpdate(NetworkCommand.RequestUserTutorialEndflagUpdate request, NetworkHandler.ResponseUserTutorialEndflagUpdate responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserTutorialEndflagUpdate;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserTutorialEndflagUpdate>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserTutorialEndflagUpdate(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// No reply payload; the handler sees only success and errorCode.
        /// </summary>
        private IEnumerator processUserTutorialEndflagUpdate(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserTutorialEndflagUpdate responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Bodiless list read.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserGachaList(NetworkHandler.ResponseUserGachaList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserGachaList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserGachaList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Octet-stream, gzip-allowed reply decoded into the gacha list message.
        /// </summary>
        private IEnumerator processUserGachaList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserGachaList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserGachaList responseMessage = new NetworkCommand.ResponseUserGachaList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserGachaList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypts the request with the converted key; the session is required first.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserGachaGemTry(NetworkCommand.RequestUserGachaGemTry request, NetworkHandler.ResponseUserGachaGemTry responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserGachaGemTry;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserGachaGemTry>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserGachaGemTry(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply; the handler must check result.success before trusting the
        /// message, since a 204 also counts as success.
        /// </summary>
        private IEnumerator processUserGachaGemTry(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserGachaGemTry responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserGachaGemTry responseMessage = new NetworkCommand.ResponseUserGachaGemTry();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserGachaGemTry>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Same pattern as RequestUserGachaGemTry with its own request type.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserGachaTicketTry(NetworkCommand.RequestUserGachaTicketTry request, NetworkHandler.ResponseUserGachaTicketTry responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserGachaTicketTry;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserGachaTicketTry>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserGachaTicketTry(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted both ways and decoded with the key read after the response.
        /// </summary>
        private IEnumerator processUserGachaTicketTry(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserGachaTicketTry responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserGachaTicketTry responseMessage = new NetworkCommand.ResponseUserGachaTicketTry();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserGachaTicketTry>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Bodiless present box read behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPresentBoxList(NetworkHandler.ResponseUserPresentBoxList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPresentBoxList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserPresentBoxList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Accepts octet-stream with gzip; the list is parsed after decryption.
        /// </summary>
        private IEnumerator processUserPresentBoxList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPresentBoxList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPresentBoxList responseMessage = new NetworkCommand.ResponseUserPresentBoxList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPresentBoxList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Each present box claim call encrypts its request the same way: session first, then
        /// CheckEBody with GetSSKey.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPresentBoxGold(NetworkCommand.RequestUserPresentBoxGold request, NetworkHandler.ResponseUserPresentBoxGold responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPresentBoxGold;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserPresentBoxGold>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserPresentBoxGold(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply parsed into the gold claim message.
        /// </summary>
        private IEnumerator processUserPresentBoxGold(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPresentBoxGold responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPresentBoxGold responseMessage = new NetworkCommand.ResponseUserPresentBoxGold();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPresentBoxGold>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session check and encrypted body for the gem claim.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPresentBoxGem(NetworkCommand.RequestUserPresentBoxGem request, NetworkHandler.ResponseUserPresentBoxGem responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPresentBoxGem;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserPresentBoxGem>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserPresentBoxGem(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Both octet-stream flags are set; the handler gets the gem message or its default.
        /// </summary>
        private IEnumerator processUserPresentBoxGem(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPresentBoxGem responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPresentBoxGem responseMessage = new NetworkCommand.ResponseUserPresentBoxGem();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPresentBoxGem>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted goods claim request; RequestError.Error is returned if the body is empty.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPresentBoxGoods(NetworkCommand.RequestUserPresentBoxGoods request, NetworkHandler.ResponseUserPresentBoxGoods responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPresentBoxGoods;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserPresentBoxGoods>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserPresentBoxGoods(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted both ways; decoding uses the session key current at response time.
        /// </summary>
        private IEnumerator processUserPresentBoxGoods(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPresentBoxGoods responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPresentBoxGoods responseMessage = new NetworkCommand.ResponseUserPresentBoxGoods();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPresentBoxGoods>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session-gated, encrypted chara claim request.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPresentBoxChara(NetworkCommand.RequestUserPresentBoxChara request, NetworkHandler.ResponseUserPresentBoxChara responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPresentBoxChara;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserPresentBoxChara>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserPresentBoxChara(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Reply decrypted and parsed into ResponseUserPresentBoxChara.
        /// </summary>
        private IEnumerator processUserPresentBoxChara(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPresentBoxChara responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPresentBoxChara responseMessage = new NetworkCommand.ResponseUserPresentBoxChara();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPresentBoxChara>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted equipment claim request behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPresentBoxEquipment(NetworkCommand.RequestUserPresentBoxEquipment request, NetworkHandler.ResponseUserPresentBoxEquipment responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPresentBoxEquipment;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserPresentBoxEquipment>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserPresentBoxEquipment(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply; failures leave the equipment message at its default.
        /// </summary>
        private IEnumerator processUserPresentBoxEquipment(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPresentBoxEquipment responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPresentBoxEquipment responseMessage = new NetworkCommand.ResponseUserPresentBoxEquipment();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPresentBoxEquipment>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session check, then encrypted ingredient claim body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPresentBoxIngredient(NetworkCommand.RequestUserPresentBoxIngredient request, NetworkHandler.ResponseUserPresentBoxIngredient responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPresentBoxIngredient;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserPresentBoxIngredient>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserPresentBoxIngredient(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Octet-stream both ways; L0003 on unparseable decrypted text.
        /// </summary>
        private IEnumerator processUserPresentBoxIngredient(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPresentBoxIngredient responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPresentBoxIngredient responseMessage = new NetworkCommand.ResponseUserPresentBoxIngredient();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPresentBoxIngredient>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted cookware claim request.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPresentBoxCookware(NetworkCommand.RequestUserPresentBoxCookware request, NetworkHandler.ResponseUserPresentBoxCookware responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPresentBoxCookware;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserPresentBoxCookware>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserPresentBoxCookware(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Reply decrypted with GetSSKey into the cookware claim message.
        /// </summary>
        private IEnumerator processUserPresentBoxCookware(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPresentBoxCookware responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPresentBoxCookware responseMessage = new NetworkCommand.ResponseUserPresentBoxCookware();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPresentBoxCookware>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session check, then encrypted food-eat claim body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPresentBoxFoodEat(NetworkCommand.RequestUserPresentBoxFoodEat request, NetworkHandler.ResponseUserPresentBoxFoodEat responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPresentBoxFoodEat;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserPresentBoxFoodEat>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserPresentBoxFoodEat(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted both ways; the handler gets the food-eat message or a default.
        /// </summary>
        private IEnumerator processUserPresentBoxFoodEat(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPresentBoxFoodEat responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPresentBoxFoodEat responseMessage = new NetworkCommand.ResponseUserPresentBoxFoodEat();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPresentBoxFoodEat>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Bodiless read gated by the session.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPremiumPointList(NetworkHandler.ResponseUserPremiumPointList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPremiumPointList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserPremiumPointList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Accepts octet-stream with gzip and parses the premium point list.
        /// </summary>
        private IEnumerator processUserPremiumPointList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPremiumPointList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPremiumPointList responseMessage = new NetworkCommand.ResponseUserPremiumPointList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPremiumPointList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypts the exchange request with the converted key.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserPremiumPointExchange(NetworkCommand.RequestUserPremiumPointExchange request, NetworkHandler.ResponseUserPremiumPointExchange responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserPremiumPointExchange;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserPremiumPointExchange>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserPremiumPointExchange(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply decoded into the exchange message.
        /// </summary>
        private IEnumerator processUserPremiumPointExchange(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserPremiumPointExchange responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserPremiumPointExchange responseMessage = new NetworkCommand.ResponseUserPremiumPointExchange();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserPremiumPointExchange>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Takes no request and sends no body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserBonusLogin(NetworkHandler.ResponseUserBonusLogin responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserBonusLogin;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserBonusLogin(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Reply decrypted and parsed into ResponseUserBonusLogin; a 204 gives success with no
        /// message.
        /// </summary>
        private IEnumerator processUserBonusLogin(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserBonusLogin responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserBonusLogin responseMessage = new NetworkCommand.ResponseUserBonusLogin();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserBonusLogin>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Bodiless list read behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserSolcheRequestList(NetworkHandler.ResponseUserSolcheRequestList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserSolcheRequestList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserSolcheRequestList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Octet-stream, gzip-allowed reply parsed into the request list message.
        /// </summary>
        private IEnumerator processUserSolcheRequestList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserSolcheRequestList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserSolcheRequestList responseMessage = new NetworkCommand.ResponseUserSolcheRequestList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserSolcheRequestList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted reward request behind the session check.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserSolcheRequestReward(NetworkCommand.RequestUserSolcheRequestReward request, NetworkHandler.ResponseUserSolcheRequestReward responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserSolcheRequestReward;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserSolcheRequestReward>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserSolcheRequestReward(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Status-only handling; the reply body is not read.
        /// </summary>
        private IEnumerator processUserSolcheRequestReward(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserSolcheRequestReward responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Same gates as the reward call: session, then a non-empty encrypted body.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserSolcheRequestCancel(NetworkCommand.RequestUserSolcheRequestCancel request, NetworkHandler.ResponseUserSolcheRequestCancel responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserSolcheRequestCancel;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserSolcheRequestCancel>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserSolcheRequestCancel(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Content-Type flag only and no reply payload.
        /// </summary>
        private IEnumerator processUserSolcheRequestCancel(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserSolcheRequestCancel responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }

        /// <summary>
        /// Takes a request object that is encrypted before sending.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserEventList(NetworkCommand.RequestUserEventList request, NetworkHandler.ResponseUserEventList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserEventList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserEventList>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserEventList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted both ways; the event list is decoded with the key current at response time.
        /// </summary>
        private IEnumerator processUserEventList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserEventList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserEventList responseMessage = new NetworkCommand.ResponseUserEventList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserEventList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Bodiless read behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRankingList(NetworkHandler.ResponseUserRankingList responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRankingList;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserRankingList(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Reply decrypted and parsed into the ranking list message.
        /// </summary>
        private IEnumerator processUserRankingList(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRankingList responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserRankingList responseMessage = new NetworkCommand.ResponseUserRankingList();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserRankingList>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Encrypted request under the session-derived key.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRankingNormal(NetworkCommand.RequestUserRankingNormal request, NetworkHandler.ResponseUserRankingNormal responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRankingNormal;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserRankingNormal>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserRankingNormal(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Encrypted request and reply; the ranking message is default on failure.
        /// </summary>
        private IEnumerator processUserRankingNormal(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRankingNormal responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserRankingNormal responseMessage = new NetworkCommand.ResponseUserRankingNormal();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserRankingNormal>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Same pattern as RequestUserRankingNormal with its own request type.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRankingEvent(NetworkCommand.RequestUserRankingEvent request, NetworkHandler.ResponseUserRankingEvent responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRankingEvent;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserRankingEvent>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserRankingEvent(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Both octet-stream flags are set, decoded with GetSSKey.
        /// </summary>
        private IEnumerator processUserRankingEvent(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRankingEvent responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserRankingEvent responseMessage = new NetworkCommand.ResponseUserRankingEvent();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserRankingEvent>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// No request and no body; only the session gates it.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRankingNormalResult(NetworkHandler.ResponseUserRankingNormalResult responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRankingNormalResult;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserRankingNormalResult(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Accepts octet-stream with gzip and parses the result message.
        /// </summary>
        private IEnumerator processUserRankingNormalResult(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRankingNormalResult responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserRankingNormalResult responseMessage = new NetworkCommand.ResponseUserRankingNormalResult();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserRankingNormalResult>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Bodiless read behind CheckSession.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserRankingEventResult(NetworkHandler.ResponseUserRankingEventResult responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserRankingEventResult;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            Instance.StartCoroutine(Instance.processUserRankingEventResult(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Reply decrypted and parsed; a failed status yields an errorCode from GetServerError.
        /// </summary>
        private IEnumerator processUserRankingEventResult(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserRankingEventResult responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { false, true, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseUserRankingEventResult responseMessage = new NetworkCommand.ResponseUserRankingEventResult();
            NetworkCommand.ResponseResult result = processResponse<NetworkCommand.ResponseUserRankingEventResult>(api, http, GetSSKey(), out responseMessage);

            responseHandler(result, responseMessage);
        }

        /// <summary>
        /// Session check, then an encrypted unlock request that must be non-empty.
        /// </summary>
        public static NetworkCommand.RequestResult RequestUserOncedayDungeonUnlock(NetworkCommand.RequestUserOncedayDungeonUnlock request, NetworkHandler.ResponseUserOncedayDungeonUnlock responseHandler)
        {
            NetworkAPI api = NetworkAPI.UserOncedayDungeonUnlock;
            string body = string.Empty;

            RequestLog(api);

            if (!CheckSession(api))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.ArgumentMismatch);
            }

            body = CheckEBody<NetworkCommand.RequestUserOncedayDungeonUnlock>(api, request, GetSSKey());
            if (string.IsNullOrEmpty(body))
            {
                return new NetworkCommand.RequestResult(NetworkCommand.RequestError.Error);
            }

            Instance.StartCoroutine(Instance.processUserOncedayDungeonUnlock(api,
                    body,
                    responseHandler));

            return new NetworkCommand.RequestResult(true);
        }

        /// <summary>
        /// Last of the APIs: it sends an encrypted body and reports status only, so the handler
        /// gets no message.
        /// </summary>
        private IEnumerator processUserOncedayDungeonUnlock(NetworkAPI api,
                string requestBody,
                NetworkHandler.ResponseUserOncedayDungeonUnlock responseHandler)
        {
            HttpConnection http = CreateHttpConnection(api, new bool[] { true, false, false });

            yield return StartHttpCoroutine(api, http, requestBody);

            NetworkCommand.ResponseResult result = processResponse(api, http);

            responseHandler(result);
        }
    }
}
