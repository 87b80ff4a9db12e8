/*
 * Wraps Unity's WWW so a coroutine can send a GET or POST and then read the result. A caller
 * builds it with a MonoBehaviour that hosts coroutines, sets URL and headers, then yields on
 * GetRequest or PostRequest, each of which creates the WWW and waits until it finishes or times
 * out. Afterwards IsSuccess, the status, body, bytes and header getters all read from the same www
 * field. A timeout sets a flag and drops www, so later reads find no response and the status comes
 * back as 408.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using UnityEngine;

namespace Network
{
	public class HttpConnection
	{
		/// <summary>
		/// Used only when WaitResponseAndCheckTimeout is called without an argument; every request
		/// method here passes its own timeout.
		/// </summary>
		private const float DEFAULT_TIMEOUT = 10f;

		/// <summary>
		/// The current request; it is null before the first request and after Dispose, and each
		/// getter checks for that.
		/// </summary>
		public WWW www { get; protected set; }

		public string URL { get; set; }
		MonoBehaviour monoBehaviour;
		/// <summary>
		/// Request headers persist across requests until ClearHeader empties them.
		/// </summary>
		Dictionary<string, string> headers;
		/// <summary>
		/// Set when the last wait ran past its timeout, and reset at the start of each wait.
		/// </summary>
		bool timeoutError = false;
		
		public HttpConnection(MonoBehaviour monoBehaviour)
			: this(monoBehaviour, string.Empty)
		{
		}

		public HttpConnection(MonoBehaviour monoBehaviour, string URL)
		{
			this.monoBehaviour = monoBehaviour;
			this.headers = new Dictionary<string, string>();
			this.timeoutError = false;
			this.www = null;
			this.URL = URL;
		}

		/// <summary>
		/// Clears the field at once while disposal runs on another thread, so the getters stop
		/// reading the old WWW before it is actually disposed.
		/// </summary>
		public void Dispose()
		{
			if(this.www != null) {
				BackgroundDispose(this.www);
				this.www = null;
			}
		}

		void BackgroundDispose(WWW _www)
		{
			// メインスレッドでWWW破棄を呼び出すと、破棄の処理が終了するまでリクエスト時間として計測されてしまうので、破棄用に別途スレッドを実行しています
			new Thread(() =>
			{
				_www.Dispose();
			}).Start();
		}

		/// <summary>
		/// Empty keys or values are skipped; Dictionary.Add throws if the same key is added twice
		/// without a ClearHeader in between.
		/// </summary>
		public void AddHeader(string key, string value)
		{
			if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
			{
				this.headers.Add(key, value);
			}
		}

		public void ClearHeader()
		{
			this.headers.Clear();
		}

		public IEnumerator GetRequest(float timeOut)
		{
			// Null post data makes WWW issue a GET with the stored headers.
			this.www = new WWW(this.URL, null, this.headers);

			yield return monoBehaviour.StartCoroutine(WaitResponseAndCheckTimeout(timeOut));
		}

		public IEnumerator PostRequest(byte[] data, float timeOut)
		{
			this.www = new WWW(this.URL, data, this.headers);
			yield return monoBehaviour.StartCoroutine(WaitResponseAndCheckTimeout(timeOut));
		}

		public IEnumerator PostRequest(float timeOut)
		{
			// WWW sends a POST only when the data is not null, so a single zero byte turns this
			// into a POST without a caller-supplied body.
			byte[] data = new byte[1];
			this.www = new WWW(this.URL, data, this.headers);
			yield return monoBehaviour.StartCoroutine(WaitResponseAndCheckTimeout(timeOut));
		}

		IEnumerator WaitResponse()
		{
			this.timeoutError = false;

			yield return this.www;
		}

		IEnumerator WaitResponseAndCheckTimeout(float timeout = DEFAULT_TIMEOUT)
		{
			this.timeoutError = false;

			// 開始時
			float beginTime = Time.time;
			// Polls once per frame against Time.time, which follows timeScale; for example, a
			// request begun at 5.0 with timeout 10 is cancelled on the first frame at or after
			// 15.0.
			while (!this.www.isDone)
			{
				if (Time.time - beginTime < timeout)
				{
					yield return null;
				}
				else
				{
					this.timeoutError = true;
					// 長い間通信状態のままなら、リクエストをキャンセルして終了する
					this.Dispose();
					break;
				}
			}

			yield return null;
		}

		/// <summary>
		/// True only when the WWW exists, has finished, has no error text and did not time out;
		/// after a timeout www is null, so the first check already fails.
		/// </summary>
		public bool IsSuccess()
		{
			if (this.www == null)
			{
				return false;
			}

			if (!this.www.isDone || !string.IsNullOrEmpty(this.www.error))
			{
				return false;
			}

			if (this.timeoutError)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// レスポンスのステータスコードを取る
		/// </summary>
		/// <returns></returns>
		public string GetStatusCode()
		{
			string statusCode = string.Empty;
			// A STATUS value such as "HTTP/1.1 404 Not Found" splits on spaces into parts with
			// "404" at index 1.
			if (this.www != null && this.www.responseHeaders.ContainsKey("STATUS"))
			{
				// エラー時にはwithエラーが入るため、スペースで分割を行う
				string[] header_status = this.www.responseHeaders["STATUS"].Split(' ');
				// 必ず200 OKなどのフォーマットには成るはずので、インデックス1のデータを取得する
				statusCode = header_status[1];
			}

			// リクエストがタイムアウトした場合にはステータスコードの取得に失敗するので
			// #408 RequestTimeoutを代入しておく
			if (this.timeoutError)
			{
				statusCode = "408";
			}

			return statusCode;
		}

		/// <summary>
		/// レスポンスのメッセージボディを取る
		/// </summary>
		/// <returns></returns>
		public string GetMessageBody()
		{
			if (this.www == null)
			{
				return string.Empty;
			}
			return this.www.text;
		}

		public string GetError()
		{
			if (this.www == null)
			{
				return string.Empty;
			}
			return this.www.error;
		}

		public byte[] GetBytes()
		{
			if (this.www == null)
			{
				return null;
			}
			return this.www.bytes;
		}

		/// <summary>
		/// レスポンスヘッダーに入っているCookieを取る
		/// </summary>
		/// <returns></returns>
		public string GetHeaderCookie()
		{
			// Returns an empty string when there is no request or no SET-COOKIE header.
			string responseCookie = string.Empty;
			if (this.www != null && this.www.responseHeaders.ContainsKey("SET-COOKIE"))
			{
				responseCookie = this.www.responseHeaders["SET-COOKIE"];
			}
			else
			{
				responseCookie = string.Empty;
			}
			return responseCookie;
		}

		/// <summary>
		/// レスポンスヘッダーに入っているContent-Typeを取る
		/// </summary>
		/// <returns></returns>
		public string GetHeaderContentType()
		{
			string contentType = string.Empty;
			if (this.www != null && this.www.responseHeaders.ContainsKey("CONTENT-TYPE"))
			{
				contentType = this.www.responseHeaders["CONTENT-TYPE"];
			}
			else
			{
				contentType = string.Empty;
			}
			return contentType;
		}

		/// <summary>
		/// レスポンスヘッダーに入っているContent-Encodingを取る
		/// </summary>
		/// <returns></returns>
		public string GetHeaderContentEncoding()
		{
			string contentType = string.Empty;
			if (this.www != null && this.www.responseHeaders.ContainsKey("CONTENT-ENCODING"))
			{
				contentType = this.www.responseHeaders["CONTENT-ENCODING"];
			}
			else
			{
				contentType = string.Empty;
			}
			return contentType;
		}

		/// <summary>
		/// レスポンスヘッダーからサーバー時間を取得する
		/// </summary>
		/// <returns></returns>
		public DateTime GetHeaderDateTime()
		{
			DateTime date_result;
			if (this.www != null && this.www.responseHeaders != null && this.www.responseHeaders.ContainsKey("DATETIME"))
			{
				string date = this.www.responseHeaders["DATETIME"];
				// DateTime.Parse throws FormatException if the DATETIME header cannot be read as a
				// date.
				date_result = DateTime.Parse(date);
			}
			else
			{
				// Without a request or header the result is the default DateTime, equal to
				// DateTime.MinValue.
				date_result = new DateTime();
			}
			return date_result;
		}


		public bool IsContentOctetStream()
		{
			bool result = false;
			string contentType = this.GetHeaderContentType();
			if (!string.IsNullOrEmpty(contentType) && contentType.IndexOf("application/octet-stream") >= 0)
			{
				result = true;
			}
			return result;
		}

		public bool IsContentJson()
		{
			bool result = false;
			string contentType = this.GetHeaderContentType();
			// This is a substring match, so "application/json; charset=utf-8" also counts as JSON.
			if (!string.IsNullOrEmpty(contentType) && contentType.IndexOf("application/json") >= 0)
			{
				result = true;
			}
			return result;
		}

		public bool IsContentEncodingGzip()
		{
			bool result = false;


			string contentEncoding = this.GetHeaderContentEncoding();
			// Any CONTENT-ENCODING value containing gzip counts, including a list of several
			// encodings.
			if (!string.IsNullOrEmpty(contentEncoding) && contentEncoding.IndexOf("gzip") >= 0)
			{
				result = true;
			}
			return result;

		}


	}
}
