/*
 * Runs one web request through a WWW object under an optional time limit and keeps its result.
 * Callers set url and timeout, call OnRequest to start the clock and the download, and poll
 * isDone. They then call OnResponse, which records the text or the failure, frees the WWW and
 * raises Responsed. OnDestroy clears the state so the object can be used again.
 */
using System;


using UnityEngine;

namespace ME.Net
{
    /// <summary>  
    /// experience HttpRequest
    /// </summary>
    public class HttpRequest
    {
        string _url;
        WWW _www;
        bool _fail;
        string _text;
        float _timeout;
        float _time_start;

        #region Constructors
        public HttpRequest() { }
        
        public event EventHandler Responsed;

        #endregion

        #region Properties
        public string url
        {
            get { return _url; }
            set { this._url = value; }
        }
        public float timeout
        {
            get { return this._timeout; }
            set { this._timeout = value; }
        }

        public bool isDone
        {
            // Also true before OnRequest, because no WWW exists yet.
            get { return IsTimeout() || this._www == null || this._www.isDone; }
        }
        public bool isError {
            get { return this._fail; }
        }

        /// <summary>
        /// http response
        /// </summary>
        public string text
        {
            get { return this._text; }
           
        }
        #endregion

        #region Methods
        bool IsTimeout() {
            // A timeout of zero or less never expires. With timeout 5 and a start at 10.0 seconds,
            // it expires at 15.0.
            return this._timeout > 0 && (Time.realtimeSinceStartup - this._time_start) >= this._timeout;
        }
        public void OnRequest()
        {
            // A second call restarts the clock but keeps any WWW already created.
            _time_start = Time.realtimeSinceStartup;

            if (_www == null)
                _www = new WWW(this._url);
        }

        public void OnDestroy()
        {
            if (_www != null)
            {
                _www.Dispose();
                _www = null;
            }
            // The timeout and start time are kept, and all listeners are dropped.
            _fail = false;
            _text = null;
            _url = null;
            Responsed = null;
        }

        public void OnResponse()
        {
            if (IsTimeout()) 
                this._fail = true;

            if (_www != null)
            {
                if (this._fail)
                {
                    this._text = "timeout";
                }
                else if (_www.error != null)
                {
                    // text is not set on this branch, so isError is the only sign of the failure.
                    if (Debug.isDebugBuild) Debug.LogError(string.Format("{0}: {1}", _www.error, _www.url));
                    this._fail = true;
                }
                else
                {
                    this._text = _www.text;                    
                }

                _www.Dispose();
                _www = null;
            }

            // Raised even when no WWW existed, in which case text and isError keep their earlier
            // values.
            if (Responsed != null)
            {
                Responsed(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
