/*
 * Represents an HTTP failure as a status code plus a raw body, and offers static helpers that
 * accept any Exception. CastUnsafe is the shared entry point: it returns an HttpException as is,
 * converts a WebException that carries an HTTP response, and returns null for anything else.
 * GetCode, the status predicates and GetErrorEntity all build on it. DefaultMessage turns any
 * failure into localized user text through the supplied catalog.
 */
using System;
using System.Net;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol;
using NGettext;

namespace TelsaFen.MeldaVel.Client.Net.Http {
    public class HttpException : Exception {
        /// <summary>
        /// GetCode reports this for anything CastUnsafe cannot convert, such as a plain exception
        /// or a WebException without a response.
        /// </summary>
        public const int UnknownCode = -1;

        public HttpException(string message) : base(message) {
        }

        public byte[] Bytes { get; set; }
        public int Code { get; set; }

        public static bool IsHttpException(Exception ex) {
            return ex is HttpException;
        }

        /// <summary>
        /// Returns the exception itself if already an HttpException, otherwise builds one from a
        /// WebException's HTTP response; returns null for anything else.
        /// </summary>
        public static HttpException CastUnsafe(Exception ex) {
            var he = ex as HttpException;
            if (he != null) return he;

            var we = ex as WebException;
            if (we != null) {
                var response = we.Response as HttpWebResponse;
                // Connection-level failures arrive without an HttpWebResponse, so they convert to
                // null and carry no code.
                if (response == null) return null;
                var bytes = response.GetResponseStream().ToArray();
                // The status enum is cast to its number; for example, HttpStatusCode.NotFound
                // becomes 404.
                return new HttpException(we.Message) {Bytes = bytes, Code = (int) response.StatusCode};
            }

            return null;
        }

        public static int GetCode(Exception ex) {
            var httpException = CastUnsafe(ex);
            return httpException != null ? httpException.Code : UnknownCode;
        }

        public static ErrorEntity GetErrorEntity(Exception ex) {
            var httpException = CastUnsafe(ex);
            // An HttpException built from only a message has no Bytes, so that case returns null
            // without attempting a parse.
            if (httpException != null && !httpException.Bytes.IsNullOrEmpty()) {
                return httpException.Bytes.parseBytesOrNull<ErrorEntity>();
            }
            return null;
        }

        public static bool IsOk(Exception ex) {
            return GetCode(ex) == 200;
        }

        public static bool IsUnknown(Exception ex) {
            return GetCode(ex) == UnknownCode;
        }

        public static bool IsUnauthorized(Exception ex) {
            return GetCode(ex) == 401;
        }

        public static bool IsForbidden(Exception ex) {
            return GetCode(ex) == 403;
        }

        public static string DefaultMessage(Exception ex, ICatalog catalog) {
            {
                var we = ex as WebException;
                // This is tested before the code because a socket failure has no HTTP response.
                // Otherwise it would fall through to the raw exception message.
                if (we != null && we.InnerException is System.Net.Sockets.SocketException) {
                    return catalog.GetString("Can't connect. Check your network.");
                }
            }

            var code = GetCode(ex);
            if (code == 400) {
                return catalog.GetString("Bad request. Uptade your game or contact our support.");
            }
            if (code == 401) {
                return catalog.GetString("Not authorized.");
            }
            if (code == 403) {
                return catalog.GetString("Forbidden. Uptade your game or contact our support.");
            }
            if (code == 404) {
                return catalog.GetString("Not found. Uptade your game or contact our support.");
            }
            if (code == 406) {
                return catalog.GetString("Your game client is out of date. Update your game.");
            }
            if (code == 500 || code == 412) {
                return catalog.GetString("Oops! Some unexpected error here!");
            }
            if (code == 408) {
                return catalog.GetString("Oops! Request time out, please retry.");
            }
            if (code == 408 || code == 504 || code == 503 || code == 502) {
                return catalog.GetString("Oops! Something terrible happend with our servers. We're on it!");
            }

            // Unlisted codes and UnknownCode end up here; for example, a 429 returns ex.Message
            // unchanged.
            var message = ex.Message;
            return string.IsNullOrEmpty(message)
                ? catalog.GetString("Oops! Unknown error.")
                : message;
        }
    }
}
