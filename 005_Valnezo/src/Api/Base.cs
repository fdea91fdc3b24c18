/*
 * Sends a request to the configured API domain and turns the plain-text reply into a dictionary.
 * Callers pass a route such as "companies,list". Non-empty parameters go as a URL-encoded POST
 * form; otherwise a GET is made. The reply is read as lines of key=value pairs.
 */
namespace Valnezo.Api {
	using System.Collections.Generic;
	using System.Net.Http;
	using System.Threading.Tasks;
	using System.Windows.Forms;

	public abstract class Base {
		protected static async Task<Dictionary<string, string>> CallApiAsync(string query, Dictionary<string, string> parameters) {
			using (HttpClient client = new HttpClient()) {
				Dictionary<string, string> returnValue = new Dictionary<string, string>();
				string responseString;
				if (parameters.Count > 0) {
					FormUrlEncodedContent content = new FormUrlEncodedContent(parameters);
					var response = await client.PostAsync("https://" + Configuration.Core.apiDomain + "/" + query, content);
					responseString = await response.Content.ReadAsStringAsync();
				} else {
					responseString = await client.GetStringAsync("https://" + Configuration.Core.apiDomain + "/" + query);
				}
				string[] response_lines = responseString.Split('\n');
				for (int i = 0; i < response_lines.Length; i++) {
					string line = response_lines[i];
					// Splitting at the first '=' only keeps any further '=' inside the value.
					// Lines with no '=' are dropped.
					string[] values = line.Split(new char[] { '=' }, 2);
					if (values.Length > 1) {
						// Repeated keys get numbered suffixes: a reply of a=1, a=2, a=3 yields
						// keys a, a-1 and a-2.
						if (returnValue.ContainsKey(values[0])) {
							int ii = 1;
							while (returnValue.ContainsKey(values[0] + "-" + ii.ToString()))
								ii++;
							returnValue.Add(values[0] + "-" + ii.ToString(), values[1]);
						} else {
							returnValue.Add(values[0], values[1]);
						}
					}
				}
				return returnValue;
			}
		}

		protected static async Task<Dictionary<string, string>> CallApiAsync(string query) {
			return await CallApiAsync(query, new Dictionary<string, string>());
		}
	}
}
