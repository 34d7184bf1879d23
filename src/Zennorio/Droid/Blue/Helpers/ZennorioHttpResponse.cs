using System;
using System.Net;
using Newtonsoft.Json;

namespace Zennorio.Droid.Blue.Helpers
{
	/// <summary>
	/// This is the response structure from a Zennorio HTTP request.
	/// It contains the HTTP Response code, the response body, and the exception to indicate what
	/// occured if any.
	/// </summary>
	public class ZennorioHttpResponse
	{
		/// <summary>
		/// The string value of the response body from the requested resource.
		/// </summary>
		internal string ResponseBody { get; set; }
		
		/// <summary>
		/// The HTTP Status Code of the transaction.
		/// </summary>
		internal HttpStatusCode ResponseCode { get; set; }

		/// <summary>
		/// If an exception occured that would've prevented a successfull response, this is the exception
		/// that occured.
		/// </summary>
		internal Exception ClientException { get; set; }

		/// <summary>
		/// The single sign on token used to uniquely identify a user session.
		/// </summary>
		internal string SingleSignOnToken { get; set; }
	}
}
