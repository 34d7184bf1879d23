using System;
using System.Net;

namespace App
{
    public class ApiResponse<T>
    {
        internal ApiResponse()
        {
            global::App.AppContext.Services.Logger.Track(this);
        }

        ~ApiResponse()
        {
            global::App.AppContext.Services.Logger.Release(this);
        }

        internal string Body
        {
            get => body;
            set => body = value;
        }

        internal T Data
        {
            get => data;
            set => data = value;
        }

        internal HttpStatusCode StatusCode
        {
            get => statusCode;
            set => statusCode = value;
        }

        internal long ContentLength => Body == null ? 0L : Body.Length;

        internal Exception Error
        {
            get => error;
            set => error = value;
        }

        private string body;

        private T data;

        private HttpStatusCode statusCode;

        private Exception error;
    }
}
