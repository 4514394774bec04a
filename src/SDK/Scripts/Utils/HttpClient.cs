/*
 * Sends asynchronous HttpWebRequest calls with an optional timeout and reports each outcome as a
 * WebData. Response handling is queued through Common.ChildThreadCall, so success and failure
 * callbacks run when SendMessageByMainThread is pumped. A timeout instead fires TimeoutCallback on
 * a thread-pool thread. It reports the failure directly, marks the shared RequestState and aborts
 * the request, and the queued handler then sees isTimeOut and discards the late response.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using UnityEngine;

namespace SDK.Scripts.Utils
{
	public class HttpClient
	{

		/// <summary>
		/// One instance per request, shared by the response handler and TimeoutCallback.
		/// </summary>
		public class RequestState
		{ // This class stores the State of the request.
			public string url;
			public string param;
			public HttpWebRequest request;
			public WebCallBack webCallBack; //回掉函数
			/// <summary>
			/// The timeout registration waits on this event; nothing in this file sets it, so the
			/// wait ends either by expiring or through Unregister.
			/// </summary>
			public ManualResetEvent doDone;
			public RegisteredWaitHandle waitHandle;
			/// <summary>
			/// Set by TimeoutCallback and read by the response handler, which drops the response
			/// when it is true.
			/// </summary>
			public bool isTimeOut;

			public RequestState ()
			{
				request = null;
				webCallBack = null;
				url = string.Empty;
				doDone = new ManualResetEvent (false);
				waitHandle = null;
				param = string.Empty;
				isTimeOut = false;
			}
		}

		public delegate void WebCallBack (WebData data);

		/// <summary>
		/// msg holds the body only on success, statedesc holds the status description or exception
		/// text, and param echoes the caller's value back.
		/// </summary>
		public struct WebData
		{
			public bool isSuccess;
			public string msg;
			public string statedesc;
			public string param;
		}

		public HttpClient ()
		{ 

		}

		/**
		 * httpClient
		 * 
		 * param url 请求地址
		 * param webCallBack 回调函数
		 * param param 请求参数
		 * param isTimeOut 是否验证超时
		 * param timeOut >超时时间 （秒）
		 * 
		 * */
		public static void Request (string url, string param,
		                            WebCallBack webCallBack, string type = "GET", bool isTimeOut = true, int timeOut = 10)
		{
			// Changes process-wide ServicePointManager settings, so they apply to every later
			// request, not only this one. Certificates pass only when there are no SSL policy
			// errors, and TLS 1.0 to 1.2 are allowed.
			if (url.StartsWith ("https", StringComparison.OrdinalIgnoreCase)) {
				ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback ((sender, certificate, chain, errors) => {
					return errors == SslPolicyErrors.None;
				});
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 |
				SecurityProtocolType.Tls11 |
				SecurityProtocolType.Tls;
			}
			Common.SafeCall (() => {
				// A null, empty or '?'-leading URL is reported to the callback as a failure with
				// an empty msg.
				if (string.IsNullOrEmpty (url) || url.IndexOf ("?") == 0) {
					if (webCallBack != null) {
						WebData data = new WebData ();
						data.isSuccess = false;
						data.msg = string.Empty;
						data.param = param;
						data.statedesc = string.Empty;
						webCallBack (data);
					}
				}
				HttpWebRequest httpRequest = WebRequest.Create (url) as HttpWebRequest;
				RequestState requestState = new RequestState ();
				requestState.request = httpRequest;
				requestState.webCallBack = webCallBack;
				requestState.url = url;
				requestState.param = param;
				requestState.isTimeOut = false;
				if (isTimeOut) {
					// timeOut is in seconds, e.g. 10 becomes 10000 ms; executeOnlyOnce set to true
					// means the timeout fires at most once.
					requestState.waitHandle = ThreadPool.RegisterWaitForSingleObject (requestState.doDone, new WaitOrTimerCallback (TimeoutCallback), requestState, timeOut * 1000, true);
				}
				httpRequest.BeginGetResponse (rts => {
					Common.SafeCall (() => {
						Debuger.LogDebug ("request response");
						// Queued rather than run here, so the callback runs on the thread that
						// pumps SendMessageByMainThread.
						Common.ChildThreadCall (()=>{
							RequestState state = rts.AsyncState as RequestState;

							if (state.waitHandle != null) {
								// Cancels the pending timeout so that TimeoutCallback does not run
								// after a response has arrived.
								state.waitHandle.Unregister (state.doDone);
							}

							HttpWebRequest httpTemp = state.request;

							if (httpTemp == null) {
								Debuger.LogError ("request is null");
								return;
							}

							try {
								if (state.isTimeOut) {
									Debuger.LogDebug ("已经超时 丢弃本次响应 " + url);
								} else {
									// EndGetResponse throws WebException for HTTP error statuses
									// and aborted requests, and the catch below handles it.
									HttpWebResponse httpPostResponse = httpTemp.EndGetResponse (rts) as HttpWebResponse;
									if (httpPostResponse.StatusCode == HttpStatusCode.OK) {
										var body = string.Empty;
										using (StreamReader reader = new StreamReader(httpPostResponse.GetResponseStream()))
										{
											// The whole body is read as text before the callback
											// runs.
											body = reader.ReadToEnd();
										}


										if (webCallBack != null) {
											WebData data = new WebData ();
											data.isSuccess = true;
											data.msg = body;
											data.param = state.param;
											data.statedesc = httpPostResponse.StatusDescription;
											webCallBack (data);
										}
									} else {
										if (webCallBack != null) {
											WebData data = new WebData ();
											data.isSuccess = false;
											data.msg = string.Empty;
											data.param = state.param;
											data.statedesc = httpPostResponse.StatusDescription;
											webCallBack (data);
										}

										Debuger.LogError ("HttpStatusCode = " + httpPostResponse.StatusCode);
									}
									httpPostResponse.Close ();
								}
							} catch (WebException er) {
								if (webCallBack != null) {
									WebData data = new WebData ();
									data.isSuccess = false;
									data.msg = string.Empty;
									data.param = state.param;
									data.statedesc = "WebException " + er.Message;
									webCallBack (data);
								}
								Debuger.LogError ("request maybe has abort " + url + "," + er.Message);
							} catch (ThreadAbortException ex) {
								Debuger.LogError ("ThreadAbortException " + url + "," + ex.Message);
							}
						});
					});
				}, requestState);
			});
		}

		private static void TimeoutCallback (object state, bool timedOut)
		{
			Common.SafeCall (() => {
				// timedOut is false when the wait handle was signaled, so only an expired wait
				// reports a failure.
				if (timedOut) {
					RequestState requestState = state as RequestState;
					HttpWebRequest httpTemp = requestState.request;

					if (httpTemp != null) {
						Debuger.LogDebug ("req web timeout ,url " + requestState.url);
						requestState.waitHandle.Unregister (requestState.doDone);

						WebData data;
						WebCallBack webCallBack = requestState.webCallBack;
						if (webCallBack != null) {
							data.isSuccess = false;
							data.msg = string.Empty;
							data.param = requestState.param;
							data.statedesc = string.Empty;
							// Called on the thread-pool thread, not through the ChildThreadCall
							// queue.
							webCallBack (data);
						}

						requestState.isTimeOut = true;
						// Aborting completes the pending BeginGetResponse; its handler then sees
						// isTimeOut and logs the discard.
						httpTemp.Abort ();
					} else {
						Debuger.LogError ("TimeoutCallback request is null");
					}
				}
			});
		}


	}
}
