/*
 * Wraps HTTP calls to a JSON service. The constructor logs in by posting the credentials to "auth"
 * and keeps the returned token, which later requests send as a Bearer authorization header.
 * Request builds the URL from the base address and a relative path, sends an optional body, and
 * returns the response text; the generic overload deserializes that text.
 */
using Newtonsoft.Json;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace BrireTo.Users
{
	internal class ServiceAPI
	{
		private string serviceURL;
		private string token;

		public ServiceAPI(string serviceURL, string username, string password)
		{
			this.serviceURL = serviceURL;
			Login(username, password);
		}

		private void Login(string username, string password)
		{
			// The token is still null here, so the login request goes out without an authorization
			// header.
			var response = Request<AuthResponse>(HttpMethod.Post, "auth", new {  username, password });
			this.token = response.Token;
		}

		public string Request(HttpMethod method, string urn, object parameters = null)
		{
			var request = WebRequest.CreateHttp(serviceURL + "/" + urn);
			request.Method = string.Format("{0}", method);
			request.Accept = "application/json";

			if (this.token != null)
				request.Headers.Add(HttpRequestHeader.Authorization, "Bearer " + this.token);

			if (parameters != null)
			{
				// Strings are sent unchanged, such as configuration XML, and any other object is
				// serialized to JSON.
				var requestString = (parameters as string) ?? JsonConvert.SerializeObject(parameters);
				var buffer = Encoding.UTF8.GetBytes(requestString);
				request.ContentType = "application/json";
				request.ContentLength = buffer.Length;
				using (var stream = request.GetRequestStream())
				{
					stream.Write(buffer, 0, buffer.Length);
				}
			}

			// GetResponse throws a WebException for error status codes, so failures surface as
			// exceptions and not as returned text.
			using (var reader = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}

		private T Request<T>(HttpMethod method, string urn, object parameters = null)
		{
			return JsonConvert.DeserializeObject<T>(Request(method, urn, parameters));
		}
	}
}
