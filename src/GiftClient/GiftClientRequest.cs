/*
 * Builds a UnityWebRequest from API's operation and input and sends it. Its completion handler
 * turns the reply into either a TOutput or a NetworkError, logs any failure, disposes the request,
 * then calls exactly one of the two callbacks.
 */
using System;
using System.Text;
using GiftUnityNetwork;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace GiftClient
{
    /// <summary>
    /// One call to the game server: the operation's method and route under the setting's base
    /// address, the input as JSON. The server answers {meta: {code, error_message}, data}; code 0
    /// gives the data as TOut, anything else (or no answer at all) a NetworkError. Both callbacks
    /// run on the main loop.
    /// </summary>
    public class GiftClientRequest<TOperation, TInput, TOutput>
        where TOperation : GiftAPIOperation, new() where TInput : GiftAPIInput, new()
    {
        /// <summary>
        /// Negative codes mark failures found on the client: no answer over the network, or a body
        /// that couldn't be read as the expected JSON.
        /// </summary>
        public const int NO_ANSWER = -1;
        public const int BAD_ANSWER = -2;

        /// <summary>
        /// The operation's constructor sets method and route; callers fill API.input before calling
        /// Request.
        /// </summary>
        public GiftAPI<TOperation, TInput> API = new GiftAPI<TOperation, TInput>();

        public void Request(RequestSuccess<TOutput> onSuccess, RequestFail onFail)
        {
            string route = API.operation.route;
            // Routes begin with "/", so trimming the base's trailing slash keeps exactly one slash
            // between them.
            UnityWebRequest request = new UnityWebRequest(GiftClientSetting.BaseUrl.TrimEnd('/') + route, API.operation.method);
            request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(JsonMapper.ToJson(API.input)));
            request.uploadHandler.contentType = "application/json";
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SendWebRequest().completed += operation =>
            {
                NetworkError error = null;
                TOutput output = default(TOutput);
                string body = request.downloadHandler.text;
                // An HTTP error status with a body still goes on to parsing; an empty body takes
                // the status as its code, e.g. 502, while a network failure gives NO_ANSWER.
                if (request.isNetworkError || string.IsNullOrEmpty(body))
                {
                    error = new NetworkError { code = request.isNetworkError ? NO_ANSWER : (int)request.responseCode, message = request.error };
                }
                else
                {
                    try
                    {
                        JsonData answer = JsonMapper.ToObject(body);
                        // A missing meta or a non-integer code throws and ends up as BAD_ANSWER.
                        int code = (int)answer["meta"]["code"];
                        if (code != 0)
                        {
                            error = new NetworkError { code = code, message = (string)answer["meta"]["error_message"] };
                        }
                        else
                        {
                            output = JsonMapper.ToObject<TOutput>(answer["data"].ToJson());
                        }
                    }
                    catch (Exception e)
                    {
                        error = new NetworkError { code = BAD_ANSWER, message = e.Message };
                    }
                }
                // The body is already held in a local, so the request can be disposed before
                // either callback runs.
                request.Dispose();
                if (error != null)
                {
                    Debug.Log("GiftClient: " + route + " failed " + error.code + " " + error.message);
                    LogNetworkEvent logger = Singleton<GiftNetworkEventHelper>.Instance.EventLogger;
                    if (logger != null)
                    {
                        logger("network_error", route, error.code + ":" + error.message);
                    }
                    onFail(error);
                }
                else
                {
                    onSuccess(output);
                }
            };
        }
    }
}
