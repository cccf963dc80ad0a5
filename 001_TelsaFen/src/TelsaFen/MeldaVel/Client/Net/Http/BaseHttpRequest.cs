/*
 * Base for request descriptions that build themselves into a web request ready to send. A subclass
 * supplies the HTTP method and may override PathVariables, QueryVariables and Headers. The base
 * reads the Root and Path attributes from the subclass by reflection, fills {name} placeholders in
 * the path and appends a query string. It also adds bearer-token and locale headers. The token and
 * locale given to a conversion method are stored on the instance before Headers is read, so
 * Headers reflects the most recent call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Thrift.Protocol;
using System.Net;
using System.Net.Security;

using UnityEngine.Networking;

namespace TelsaFen.MeldaVel.Client.Net.Http
{
    /// <summary>
    /// ExtractUrl looks attributes up with inherit set, so a subclass without its own Root uses
    /// this one.
    /// </summary>
    [Root("https://api.example")]
    public abstract class BaseHttpRequest
    {
        public static class Methods
        {
            public const string Get = "GET";
            public const string Post = "POST";
            public const string Put = "PUT";
            public const string Delete = "DELETE";
        }

        protected BaseHttpRequest() { }

        /// <summary>
        /// Each subclass returns one of the Methods constants, which becomes the HTTP verb for both
        /// conversion methods.
        /// </summary>
        protected abstract string Method { get; }

        private bool authorized = false;

        /// <summary>
        /// Subclasses set this to send the token. Headers adds Authorization only when this is true
        /// and a non-empty token was passed.
        /// </summary>
        public virtual bool Authorized
        {
            get
            {
                return authorized;
            }

            protected set
            {
                authorized = value;
            }
        }

        private bool secured = false;

        public virtual bool Secured
        {
            get
            {
                return secured;
            }

            protected set
            {
                secured = value;
            }
        }

        [Obsolete]
        public virtual HttpWebRequest ToWebRequest(string token = null, string locale = null, string forceRoot = null)
        {
            this.token = token;
            this.locale = locale;

            string root = string.IsNullOrEmpty(forceRoot) ? ExtractUrl() : forceRoot;
            string path = ExtractPath();
            string query = ExtractQuery();

            // Leading slashes are trimmed from the path so a single slash joins root and path. For
            // example, root "R" and path "/users/7" give "R/users/7", and an empty path gives
            // "R/". A trailing slash on root is kept.
            string url = root + "/" + path.TrimStart('/');

            if (!string.IsNullOrEmpty(query))
                url = url + "?" + query;

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Method = Method;
            // Both timeouts are in milliseconds, so each is 8 seconds.
            webRequest.Timeout = 8000;
            webRequest.ReadWriteTimeout = 8000;

            Dictionary<string, string> headers = Headers;
            if (headers != null && headers.Count > 0)
                foreach (var kv in headers)
                    webRequest.Headers[kv.Key] = kv.Value;

            // This assigns a process-wide static callback used for every connection. It accepts a
            // server certificate only when validation reported no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback = ((sender, certificate, chain, sslPolicyErrors) =>
            {
                return sslPolicyErrors == SslPolicyErrors.None;
            });

            return webRequest;
        }

        /// <summary>
        /// Set by the conversion methods and read by Headers; they stay on the instance after the
        /// call returns.
        /// </summary>
        private string token;
        private string locale;

        public virtual UnityWebRequest ToUnityWebRequest(string token = null, string locale = null, string forceRoot = null)
        {
            this.token = token;
            this.locale = locale;

            // A non-empty forceRoot replaces the Root attribute's URL. Otherwise ExtractUrl throws
            // ArgumentException for a class with no Root.
            string root = string.IsNullOrEmpty(forceRoot) ? ExtractUrl() : forceRoot;
            string path = ExtractPath();
            string query = ExtractQuery();

            string url = root + "/" + path.TrimStart('/');

            if (!string.IsNullOrEmpty(query))
                url = url + "?" + query;

            // presenter must control uwr ownership
            var webRequest = new UnityWebRequest(url, Method);
            // The response body is buffered in memory so Executor can read downloadHandler.data
            // once the request completes.
            webRequest.downloadHandler = new DownloadHandlerBuffer();

            Dictionary<string, string> headers = Headers;
            // No upload handler is attached, so the request carries no body as built here.
            if (headers != null && headers.Count > 0)
                foreach (var kv in headers)
                    webRequest.SetRequestHeader(kv.Key, kv.Value);
            return webRequest;
        }

        /// <summary>
        /// Built fresh on each read. For example, with Authorized true, token "t" and locale "en",
        /// it holds Authorization "Bearer t" and Accept-Language "en". With Authorized false the
        /// token is left out.
        /// </summary>
        protected virtual Dictionary<string, string> Headers
        {
            get
            {
                var headers = new Dictionary<string, string>();

                if (Authorized && !string.IsNullOrEmpty(token))
                {
                    headers.Add("Authorization", "Bearer " + token);
                }

                if (!string.IsNullOrEmpty(locale))
                {
                    headers.Add("Accept-Language", locale);
                }

                return headers;
            }
        }

        /// <summary>
        /// Maps placeholder names to values; each {key} in the Path pattern is replaced by its
        /// value. The default null leaves the pattern unchanged.
        /// </summary>
        protected virtual Dictionary<string, string> PathVariables
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Supplies query parameters; the default null means no query string.
        /// </summary>
        protected virtual Dictionary<string, string> QueryVariables
        {
            get
            {
                return null;
            }
        }

        private string ExtractUrl()
        {
            var type = this.GetType();
            object[] attrs = type.GetCustomAttributes(typeof(RootAttribute), true);
            if (attrs.Length > 0)
            {
                // Only the first Root found is used.
                RootAttribute attr = attrs[0] as RootAttribute;
                return attr.Url;
            }
            throw new ArgumentException("class must contain " + typeof(RootAttribute).Name + " attribute");
        }

        private string ExtractPath()
        {
            var type = GetType();
            object[] attrs = type.GetCustomAttributes(typeof(PathAttribute), true);
            if (attrs.Length > 0)
            {
                PathAttribute attr = attrs[0] as PathAttribute;
                var pathVariables = PathVariables;
                var curPath = attr.Pattern;
                if (pathVariables != null && pathVariables.Count > 0)
                {
                    foreach (KeyValuePair<string, string> kv in pathVariables)
                    {
                        // Plain text replacement with no URL escaping: every occurrence of {key}
                        // is replaced, and placeholders with no matching key stay in the path. For
                        // example, pattern "/users/{id}" with id mapped to "7" gives "/users/7".
                        curPath = curPath.Replace("{" + kv.Key + "}", kv.Value);
                    }
                }
                return curPath;
            }
            else
            {
                // A class without Path yields an empty path, so the URL is the root followed by a
                // slash.
                return string.Empty;
            }
        }

        private string ExtractQuery()
        {
            var variables = QueryVariables;
            var builder = new StringBuilder();
            if (variables != null && variables.Count > 0)
            {
                foreach (KeyValuePair<string, string> kv in variables)
                {
                    // Pairs are joined as key=value& without URL escaping, in the dictionary's
                    // enumeration order, and the trailing & is trimmed. For example, a→1 and b→2
                    // give "a=1&b=2".
                    builder.Append(kv.Key + "=" + kv.Value + "&");
                }
                return builder.ToString().TrimEnd(new char[] { '&' });
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
