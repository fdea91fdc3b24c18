/*
 * Sends one request to the configured API domain and parses the plain-text reply into key/value
 * pairs, which the subclasses then inspect for keys such as Error and State.
 */
using Valnezo.Properties;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace BRANELOR.Kasse.Api {
	public abstract class Base {
		protected static async Task<Dictionary<string, string>> CallApiAsync(string query, Dictionary<string, string> parameters) {
			using (HttpClient client = new HttpClient()) {
				Dictionary<string, string> returnValue = new Dictionary<string, string>();

				string result;
				// Any parameters are sent as a form-encoded POST; an empty dictionary, as passed
				// by the one-argument overload, makes it a plain GET.
				if (parameters.Count > 0) {
					FormUrlEncodedContent content = new FormUrlEncodedContent(parameters);
					HttpResponseMessage response = await client.PostAsync($"https://{Settings.Default.apiDomain}/{query}", content);
					result = await response.Content.ReadAsStringAsync();
				} else result = await client.GetStringAsync($"https://{Settings.Default.apiDomain}/{query}");
				foreach (string line in result.Split('\n')) {
					// Splitting at the first '=' only keeps "a=b=c" as key "a" and value "b=c";
					// lines without '=' are skipped, and a repeated key makes Add throw.
					string[] values = line.Split(new[] { '=' }, 2);
					if (values.Length > 1)
						returnValue.Add(values[0], values[1]);
				}

				return returnValue;
			}
		}

		protected static async Task<Dictionary<string, string>> CallApiAsync(string query) => await CallApiAsync(query, new Dictionary<string, string>());
	}
}
