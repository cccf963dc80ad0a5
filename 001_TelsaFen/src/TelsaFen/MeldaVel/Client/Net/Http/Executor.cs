/*
 * Sends a BaseHttpRequest through UnityWebRequest and exposes the outcome as a UniRx observable.
 * The stored token, the current locale and the active API root are gathered first. With isForceUrl
 * true, the default, that root replaces the request class's Root attribute. A transport error or
 * any status other than 200 is thrown as an HttpException carrying the code and body, and the
 * observable delivers it as an error. Otherwise the body bytes are wrapped, and Execute parses
 * them into Thrift type T.
 */
using System;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Client.Settings;
using Thrift.Protocol;
using UniRx;
using UnityEngine.Networking;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Net.Http
{
    public static class Executor
    {
        public static IObservable<ResultWrapper> ExecuteRaw(BaseHttpRequest request, bool isForceUrl = true)
        {
            return ExecuteRawUnityWebRequestImpl(request, isForceUrl);
        }

        public static IObservable<T> Execute<T>(BaseHttpRequest request, bool isForceUrl = true) where T: TBase, new()
        {
            return ExecuteRaw(request, isForceUrl).Select(r => RichThrift.parseBytes<T>(r.Bytes));
        }

        private static IObservable<ResultWrapper> ExecuteRawUnityWebRequestImpl(BaseHttpRequest request, bool isForceUrl = true)
        {
            StorageImpl storage = StorageImpl.Instance;
            string token = storage.Token;
            string locale = Locale.CurrentLocale();
            string rootUrl = Urls.ActiveHttpApi(storage);

            UnityWebRequest req = request.ToUnityWebRequest(token, locale, isForceUrl ? rootUrl : null);
            // Send starts the request here, before anyone subscribes; the observable only reports
            // completion.
            var reqHandle = req.Send();

            return reqHandle.AsObservable().Select(r => {
                // Any status other than 200, including 201 or 204, counts as a failure.
                if (req.isError || req.responseCode != 200) {
                    var ex = new HttpException(req.error);
                    ex.Bytes = req.downloadHandler.data;
                    ex.Code = (int) req.responseCode;
                    Debug.LogWarning(request.GetType().Name + " err: " + req.responseCode + " " + req.url);
                    throw ex;
                }
                
                return new ResultWrapper(req.downloadHandler.data, null, req);
            });
        }
    }
}
