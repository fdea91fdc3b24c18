/*
 * Asks the API to mail one bill for the configured company and turns the reply into a success
 * flag, a missing-SMTP exception or a wrapped unknown error.
 */
using Valnezo.Properties;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Valnezo.LocalDatabase.Tables;

namespace BRANELOR.Kasse.Api {
	public class Bills: Base {
		public static bool SendMail(Rechnung Bill) {
			try {
				Dictionary<string, string> param = new Dictionary<string, string> {
					{ "billId", Bill.Id.ToString() },
					{ nameof(Settings.Default.companyId), Settings.Default.companyId.ToString() }
				};

				// Reading Result blocks the caller until the request ends, and any failure arrives
				// as an AggregateException, which the catch below wraps.
				Task<Dictionary<string, string>> result = Task.Run(async () => await CallApiAsync("bills,sendmail", param));
				Dictionary<string, string> vars = result.Result;
				// An Error value containing "missing_smtp", in any letter case, is reported as its
				// own exception type.
				if (vars.ContainsKey("Error") && vars["Error"].ToLower().Contains("missing_smtp"))
					throw new MissingSmtpException();
				// Success needs a State key whose value contains "true" in any case; a missing key
				// gives false.
				return vars.ContainsKey("State") && vars["State"].ToLower().Contains("true");
			} catch (Exception ex) {
				// The exact type check lets MissingSmtpException pass through unwrapped.
				if (ex.GetType() == typeof(MissingSmtpException))
					throw ex;
				throw new UnknownApiException(ex);
			}
		}

		public class MissingSmtpException: Exception {
			public MissingSmtpException() { }
		}

		public class UnknownApiException: Exception {
			public readonly Exception InnerException;

			public UnknownApiException(Exception BaseException) {
				InnerException = BaseException;
			}
		}
	}
}
