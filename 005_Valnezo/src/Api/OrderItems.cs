/*
 * Asks the API to mail a single cart item, by its id, in A4 or receipt ("Bon") format for the
 * terminal's company. It returns true only when the reply's State contains "true". An Error
 * mentioning missing_smtp becomes MissingSmtpException, and any other failure is wrapped in
 * UnknownApiException without a log entry.
 */
namespace Valnezo.Api {
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	public class OrderItems : Base {
		public static bool SendMail(LocalDatabase.Tables.WarenkorbPosten Bill, bool A4 = true) {
			Task<Dictionary<string, string>> responsetask;
			Dictionary<string, string> response;
			try {
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("cartItemId", Bill.Id.ToString());
				param.Add("format", A4 ? "A4" : "Bon");
				param.Add("companyId", Valnezo.Configuration.Terminal.companyId.ToString());
				responsetask = Task.Run(async () => await CallApiAsync("cartItem,sendmail", param));
				// Blocks until the POST finishes. A failed task throws an AggregateException,
				// which is wrapped below.
				response = responsetask.Result;
				if (response.ContainsKey("Error") && response["Error"].ToLower().Contains("missing_smtp")) throw new MissingSmtpException();
				return response.ContainsKey("State") && response["State"].ToLower().Contains("true");
			} catch (Exception e) {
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
