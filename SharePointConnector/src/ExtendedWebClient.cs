namespace SharePointConnector
{
    #region Using Directives...
    using System;
    using System.Net;
    using Utility;
    #endregion Using Directives...

    /// <summary>
    /// A WebClient that sends the given cookies (a browser sign-in), goes through the saved proxy
    /// and applies its own time-out to each request.
    /// </summary>
    public class ExtendedWebClient : WebClient
    {
        /// <summary>
        /// The cookies sent with each request, or null for none.
        /// </summary>
        public CookieContainer _container;

        /// <summary>
        /// The time-out of each request, in milliseconds.
        /// </summary>
        public int Timeout { get; set; }

        public ExtendedWebClient()
        {
            this.Timeout = Constants.TIME_OUT;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest lobjRequest = base.GetWebRequest(address);
            lobjRequest.Timeout = this.Timeout;
            IWebProxy lobjProxy = SavedProxy.Get();
            if (lobjProxy != null)
            {
                lobjRequest.Proxy = lobjProxy;
            }
            HttpWebRequest lobjHttpRequest = lobjRequest as HttpWebRequest;
            if (lobjHttpRequest != null && this._container != null)
            {
                lobjHttpRequest.CookieContainer = this._container;
            }
            return lobjRequest;
        }
    }
}
