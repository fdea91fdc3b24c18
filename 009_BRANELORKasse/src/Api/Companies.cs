/*
 * Reads the company list and one company's data from the API, blocking on each call and turning
 * failures into the exception types nested here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRANELOR.Kasse.Api {
	public class Companies : Base {
		public static Dictionary<string, string> List {
			get {
				try {
					// Each read of this property sends a new request; nothing is cached.
					Task<Dictionary<string, string>> result = Task.Run(async () => await CallApiAsync("companies,list"));
					Dictionary<string, string> vars = result.Result;
					return vars;
				} catch (Exception ex) {
					throw new UnknownApiException(ex);
				}
			}
		}

		public static Dictionary<string, string> Get(string Company, string Password) {
			try {
				Dictionary<string, string> param = new Dictionary<string, string> {
					{ "companyId", Company },
					{ "password", Password }
				};

				// With both fields present this is always a form POST.
				Task<Dictionary<string, string>> result = Task.Run(async () => await CallApiAsync("companies,get", param));
				Dictionary<string, string> vars = result.Result;
				// Only an Error mentioning "password" throws; any other Error reply is returned as
				// a normal dictionary for the caller to check.
				if (vars.ContainsKey("Error") && vars["Error"].ToLower().Contains("password"))
					throw new WrongPasswordException();
				return vars;
			} catch (Exception ex) {
				// WrongPasswordException is rethrown as is; anything else, including an
				// AggregateException from Result, is wrapped.
				if (ex.GetType() == typeof(WrongPasswordException))
					throw ex;
				throw new UnknownApiException(ex);
			}
		}

		public class WrongPasswordException : Exception {
			public WrongPasswordException() { }
		}

		/// <summary>
		/// A separate type from the one in Bills, so catching one does not catch the other.
		/// </summary>
		public class UnknownApiException : Exception {
			public readonly Exception InnerException;

			public UnknownApiException(Exception BaseException) {
				InnerException = BaseException;
			}
		}
	}
}
