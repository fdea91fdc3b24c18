/*
 * Asks the API to mail a stored bill for the terminal's company, in A4 or receipt ("Bon") format,
 * and reports success from the reply. Every failure is logged. A missing SMTP setup is rethrown as
 * MissingSmtpException, and any other failure is wrapped in UnknownApiException.
 */
namespace Valnezo.Api {
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	public class Bills : Base {
		public static bool SendMail(LocalDatabase.Tables.Rechnung Bill, bool A4 = true) {
			Task<Dictionary<string, string>> responsetask;
			Dictionary<string, string> response;
			try {
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("billId", Bill.Id.ToString());
				param.Add("format", A4 ? "A4" : "Bon");
				param.Add("companyId", Valnezo.Configuration.Terminal.companyId.ToString());
				responsetask = Task.Run(async () => await CallApiAsync("invoices,sendmail", param));
				// Blocks the caller until the request finishes. A failure inside the task arrives
				// as an AggregateException, so it ends up wrapped below.
				response = responsetask.Result;
				if (response.ContainsKey("Error") && response["Error"].ToLower().Contains("missing_smtp")) throw new MissingSmtpException();
				// A missing State, or any value without "true", gives false.
				return response.ContainsKey("State") && response["State"].ToLower().Contains("true");
			} catch (Exception e) {
				Log.Manager.Add("Rechnungsversand", "Beim Versand ist ein unbekannter Fehler aufgetreten: " + e.Message, e, Log.Type.Error);
				if (e.GetType() == typeof(MissingSmtpException)) throw e;
				throw new UnknownApiException(e);
			}
		}

		public class MissingSmtpException : Exception {
			public MissingSmtpException() : base() { }
		}

		public class UnknownApiException : Exception {
			/// <summary>
			/// An exception thrown under different circumstances.
			/// </summary>
			public readonly Exception InnerException;
			public UnknownApiException(Exception BaseException) : base() {
				this.InnerException = BaseException;
			}
		}
	}
}
