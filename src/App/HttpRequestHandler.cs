/*
 * Sends one HttpWebRequest and turns its outcome into an ApiResponse<T> holding the parsed data,
 * the raw body text, the HTTP status and any caught exception. Handle<T>() does the work: it sets
 * headers, writes the payload for one method only, awaits the response and picks a decoder by the
 * response content type. Failures while writing the body, decoding it or reading an error response
 * are stored in the result's Error field rather than thrown. The callback overload runs that same
 * method on a fire-and-forget task, and Reset changes the method of the request this handler
 * holds.
 */
using Zennorio.Client.Enums;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace App {


    /// <summary>
    /// Private Helper class for handling the response from a ZennorioHttpRequest
    /// </summary>
    internal class HttpRequestHandler : IResponseHandler
    {
        /// <summary>
        /// The request is supplied by the caller and mutated in place by Handle&lt;T&gt;() and
        /// Reset, so one handler works on a single request object.
        /// </summary>
        private HttpWebRequest _request;

        /// <summary>
        /// Object serialized into the request body, used only when the method check in
        /// Handle&lt;T&gt;() matches and the value is non-null.
        /// </summary>
        private object _payload;
        public HttpRequestHandler(HttpWebRequest request, object payload)
        {
            _request = request;
            _payload = payload;
        }


        /// <summary>
        /// Sends the request in the background and passes the
        /// response to the callback after the transaction is complete
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="callback"></param>
        public void Handle<T>( ResultCallback<ApiResponse<T>> callback ) {

            // The async delegate is handed to SafeTaskRunner with a string-table message and Error
            // severity, so this method returns before the request finishes.
            SafeTaskRunner.FireAndForget( async delegate () {

                await InvokeCallbackAsync<T>( callback );

            }, StringTable.GetString( 1167638 ), LogSeverityEnum.Error );
        }

        /// <summary>
        /// Awaits the response and passes it to the callback
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="callback"></param>
        /// <returns></returns>
        private async Task InvokeCallbackAsync<T>( ResultCallback<ApiResponse<T>> callback ) {

            // The callback runs once, after the whole exchange has completed and whatever result
            // Handle<T>() returns has been built.
            ApiResponse<T> response = await Handle<T>();
            callback( response );
        }
        
        /// <summary>
        /// Sends the request and returns the response
        /// when the transaction is complete. 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public async Task<ApiResponse<T>> Handle<T>() {
            ApiResponse<T> result = null;

            // The same string-table value is used both as the Accept header and, when a payload is
            // written, as the request ContentType.
            string contentType = StringTable.GetString(1167653);

            _request.Accept = contentType;
            _request.KeepAlive = true;
            // ServicePoint is shared by requests to the same host, so this limit of 10 connections
            // affects more than this single request.
            _request.ServicePoint.ConnectionLimit = 10;

            // The body is written only when the method equals the string-table value, compared
            // without regard to case. For any other method, or a null payload, nothing is written.
            if ( StringTable.GetString(1089121).Equals( _request.Method, StringComparison.OrdinalIgnoreCase ) ) {
                if ( _payload != null ) {                  
                    _request.ContentType = contentType;
                    try {
                        // Write object data to the request stream
                        using ( var requestStream = _request.GetRequestStream() ) {
                            JsonHelper.WriteJson( requestStream, _payload );
                        }
                    }
                    catch ( WebException requestException ) {
                        // Only a DNS lookup failure while opening the request stream maps to
                        // NotFound; any other WebException here maps to BadRequest.
                        if ( requestException.Status == WebExceptionStatus.NameResolutionFailure ) {
                            return new ApiResponse<T>() {
                                StatusCode = HttpStatusCode.NotFound,
                                Error = requestException
                            };
                        }
                        return new ApiResponse<T>() {
                            StatusCode = HttpStatusCode.BadRequest,
                            Error = requestException
                        };
                    }
                    catch ( Exception requestException ) {
                        // Non-web failures, such as an exception from JsonHelper.WriteJson, also
                        // return BadRequest and skip sending the request entirely.
                        return new ApiResponse<T>() {
                            StatusCode = HttpStatusCode.BadRequest,
                            Error = requestException
                        };
                    }
                }
            }                                    

            // Wait for the request to complete...
            try {

                using ( var webResponse = await _request.GetResponseAsync() ) {
                    var httpResponse = webResponse as HttpWebResponse;
                    // Both the response and its stream sit in using blocks, so they are disposed
                    // before the method returns, including on the parse-failure paths.
                    using ( Stream responseStream = httpResponse.GetResponseStream() ) {

                        // Copy byte array to stream and attempt to serialize to the Type specified
                        if ( httpResponse.ContentType != null &&
                            httpResponse.ContentType.ToLower().IndexOf( StringTable.GetString(1167691) ) > -1 ) {

                            // Declared outside the try block so the catch can still show whatever
                            // bytes were read before decoding failed.
                            byte[] rawBytes = null;
                            try {

                                T bsonData;
                                // The stream is copied in 16384-byte chunks. Example: a 40000-byte
                                // body takes reads of 16384, 16384 and 7232 bytes, then a read of
                                // 0 ends the loop.
                                var buffer = new byte[16384];
                                using ( var bufferStream = new MemoryStream() ) {
                                    int read;
                                    while ( ( read = responseStream.Read( buffer, 0, buffer.Length ) ) > 0 ) {
                                        bufferStream.Write( buffer, 0, read );
                                    }
                                    rawBytes = bufferStream.ToArray();
                                    // Writing leaves Position at the end of the stream. Without
                                    // rewinding, ReadBson would start at the end and see no data.
                                    bufferStream.Position = 0;
                                    bsonData = JsonHelper.ReadBson<T>( bufferStream );
                                }                                                        

                                result = new ApiResponse<T>() {
                                    Data = bsonData,
                                    Body = StringTable.GetString( 1167709 ),
                                    StatusCode = httpResponse.StatusCode
                                };

                            }
                            catch ( Exception bsonException ) {
                                string text = string.Empty;

                                // If the failure happened before ToArray ran, rawBytes is still
                                // null and Body stays empty. Otherwise the text is built one byte
                                // at a time.
                                if ( rawBytes != null && rawBytes.Length > 0 ) {
                                    foreach ( var singleByte in rawBytes ) {

                                        // Zero bytes are replaced by a string-table value. Every
                                        // other byte becomes a single char, which is then passed
                                        // through a string-table regex replacement.
                                        if ( singleByte == 0 ) {
                                            text += StringTable.GetString(1167700);
                                        }
                                        else {
                                            text += Regex.Replace( Convert.ToChar( singleByte ).ToString(), StringTable.GetString(1167702), StringTable.GetString(1167700) );
                                        }
                                    }
                                }
                                result = new ApiResponse<T>() {
                                  
                                    Body = text,
                                    StatusCode = httpResponse.StatusCode,
                                    Error = bsonException
                                };
                            }
                        }
                        else {

                            string body = null;
                            // A null or unreadable stream leaves body null, which produces
                            // default(T) as Data. For example, with T = int, Data is 0.
                            if ( responseStream != null && responseStream.CanRead ) {
                                using ( StreamReader data = new StreamReader( responseStream ) ) {
                                    body = data.ReadToEnd();
                                }
                            }

                            // Try and cast the response to the type requested
                            try {

                                T parsed = body != null ? JsonHelper.FromJson<T>( body ) : default(T);

                                result = new ApiResponse<T>() {
                                
                                    Data = parsed,
                                    Body = body,
                                    StatusCode = httpResponse.StatusCode
                                };
                            }
                            catch ( Exception parseException ) {
                                // A parse failure still keeps the raw body and the real status
                                // code, so callers can inspect the text that failed to parse.
                                TraceWriter.WriteTrace( ProgramTraceType.ServiceError, StringTable.GetString(1167737) + parseException.Message );
                                result = new ApiResponse<T>() {                            
                                    Body = body,
                                    StatusCode = httpResponse.StatusCode,
                                    Error = parseException
                                };
                            }
                        }
                    }
                }                      
            }
            catch ( WebException webException ) {             
                // BadRequest is the fallback when the exception carries no response or reading the
                // response fails.
                HttpStatusCode statusCode = HttpStatusCode.BadRequest;
                string statusDescription = string.Empty;

                try {
                   
                    using ( var webResponse = webException.Response ) {                                   
                    
                        if ( webException.Response == null ) {
                            // With no response, a DNS failure or a connection failure maps to
                            // NotFound. Any other status, such as a timeout, stays BadRequest.
                            if ( webException.Status == WebExceptionStatus.NameResolutionFailure || webException.Status == WebExceptionStatus.ConnectFailure ) {
                                statusCode = HttpStatusCode.NotFound;
                            }
                            else {
                                statusCode = HttpStatusCode.BadRequest;
                            }
                        }
                        else {                           
                            var httpResponse = (HttpWebResponse)webResponse;
                            // Server error codes pass through unchanged. For example, a 500 reply
                            // yields StatusCode 500 with the body text below.
                            statusCode = httpResponse.StatusCode;

                            TraceWriter.WriteTrace( ProgramTraceType.ServiceError, string.Format( StringTable.GetString(1167757), statusCode ) );

                            //get the error description (if any)
                            byte[] data = null;
                            try {
                                using ( Stream reader = webResponse.GetResponseStream() ) {
                                    using ( var memstream = new MemoryStream() ) {
                                        reader.CopyTo( memstream );
                                        data = memstream.ToArray();
                                    }
                                    // The error body is decoded as UTF-8 and traced before it is
                                    // parsed as T.
                                    statusDescription = Encoding.UTF8.GetString( data, 0, data.Length );
                                   
                                    TraceWriter.WriteTrace( ProgramTraceType.ServiceError, statusDescription );
                                }

                            }
                            catch ( Exception ) {
                                // A failure while reading the error body is swallowed, leaving
                                // statusDescription empty. The only side effect is a break when a
                                // debugger is attached.
                                if ( System.Diagnostics.Debugger.IsAttached ) {
                                    System.Diagnostics.Debugger.Break();
                                }
                            }
                        }

                        // If this parse throws, the outer catch still returns the status code and
                        // description gathered so far, with the parse exception as Error instead
                        // of the WebException.
                        T errorData = statusDescription != null ? JsonHelper.FromJson<T>( statusDescription ) : default(T);
                        result = new ApiResponse<T>() {
                           
                            Data = errorData,
                            Body = statusDescription,
                            StatusCode = statusCode,
                            Error = webException
                        };
                    }
                }
                catch ( Exception errorException ) {
                    TraceWriter.WriteTrace( ProgramTraceType.ServiceError, StringTable.GetString(1167737) + errorException.Message );
                    //if there is nothing in the response stream or invalid json,
                    //this will cast null to the type requested
                    result = new ApiResponse<T>() {                      
                        Body = statusDescription,
                        StatusCode = statusCode,
                        Error = errorException
                    };
                }                
            }

            return result;
        }

        /// <summary>
        /// Resets the method of the request
        /// </summary>
        public void Reset() {
            // Overwrites the held request's Method with a string-table value. Headers and any
            // written body are left as they are.
            _request.Method = StringTable.GetString( 1167660 );
        }
        
    }
}
