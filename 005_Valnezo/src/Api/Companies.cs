/*
 * Wraps the API's company routes: listing companies, fetching a company's data, protocols and
 * tickets, saving its mail settings and sending a test mail. Each call blocks on the shared
 * request helper and returns the parsed key/value reply as is. Methods taking a company and
 * password send them as a POST form. An Error value mentioning "password" becomes
 * WrongPasswordException, and every other failure, network errors included, is wrapped in
 * UnknownApiException. List sends no parameters and so is a GET.
 */
namespace Valnezo.Api {
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	public class Companies : Base {
		/// <summary>
		/// Each read of this property makes a new request; nothing is cached.
		/// </summary>
		public static Dictionary<string, string> List {
			get {
				Task<Dictionary<string, string>> responsetask; Dictionary<string, string> response;
				try {
					responsetask = Task.Run(async () => await CallApiAsync("companies,list"));
					// Result blocks the caller. A failed request throws an AggregateException
					// here, which the catch wraps.
					response = responsetask.Result;
					return response;
				} catch (Exception e) {
					throw new UnknownApiException(e);
				}
			}
		}

		public static Dictionary<string, string> Get(string Company, string Password) {
			Task<Dictionary<string, string>> responsetask; Dictionary<string, string> response;
			try {
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("companyId", Company);
				param.Add("password", Password);
				responsetask = Task.Run(async () => await CallApiAsync("companies,get", param));
				response = responsetask.Result;
				// The match is case-insensitive and on substring, so any error text containing
				// "password" counts as a wrong password. Other Error values are returned to the
				// caller inside the dictionary.
				if (response.ContainsKey("Error") && response["Error"].ToLower().Contains("password")) throw new WrongPasswordException();
				return response;
			} catch (Exception e) {
				// Only the exact WrongPasswordException type escapes unwrapped. Everything else,
				// including the AggregateException from Result, becomes UnknownApiException.
				if (e.GetType() == typeof(WrongPasswordException)) throw e;
				throw new UnknownApiException(e);
			}
		}

		/// <summary>
		/// Same request pattern as Get, against the protocols route.
		/// </summary>
		public static Dictionary<string, string> Protocols(string Company, string Password) {
			Task<Dictionary<string, string>> responsetask; Dictionary<string, string> response;
			try {
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("companyId", Company);
				param.Add("password", Password);
				responsetask = Task.Run(async () => await CallApiAsync("companies,protocols", param));
				response = responsetask.Result;
				if (response.ContainsKey("Error") && response["Error"].ToLower().Contains("password")) throw new WrongPasswordException();
				return response;
			} catch (Exception e) {
				if (e.GetType() == typeof(WrongPasswordException)) throw e;
				throw new UnknownApiException(e);
			}
		}

		/// <summary>
		/// Same request pattern as Get, against the tickets route.
		/// </summary>
		public static Dictionary<string, string> Tickets(string Company, string Password) {
			Task<Dictionary<string, string>> responsetask; Dictionary<string, string> response;
			try {
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("companyId", Company);
				param.Add("password", Password);
				responsetask = Task.Run(async () => await CallApiAsync("companies,tickets", param));
				response = responsetask.Result;
				if (response.ContainsKey("Error") && response["Error"].ToLower().Contains("password")) throw new WrongPasswordException();
				return response;
			} catch (Exception e) {
				if (e.GetType() == typeof(WrongPasswordException)) throw e;
				throw new UnknownApiException(e);
			}
		}

		/// <summary>
		/// Sends the SMTP account together with the text, subject and type of the
		/// smtp_lieferschein, smtp_abholbeleg and smtp_sammelrechnung groups in one POST. The
		/// server's reply is returned unchanged.
		/// </summary>
		public static Dictionary<string, string> SetSmtp(string Company, string Password, 
					string SmtpFrom, string SmtpBcc, string SmtpCc, string SmtpReply, string SmtpServer, string SmtpUser, string SmtpPass, decimal SmtpPort, bool SmtpAuth,
					string smtp_lieferschein_text, string smtp_lieferschein_subject, string smtp_lieferschein_type, string smtp_abholbeleg_text, string smtp_abholbeleg_subject,
					string smtp_abholbeleg_type, string smtp_sammelrechnung_text, string smtp_sammelrechnung_subject, string smtp_sammelrechnung_type) {
			Task<Dictionary<string, string>> responsetask; Dictionary<string, string> response;
			try {
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("smtp_from", SmtpFrom);
				param.Add("smtp_bcc", SmtpBcc);
				param.Add("smtp_cc", SmtpCc);
				param.Add("smtp_reply", SmtpReply);
				param.Add("smtp_host", SmtpServer);
				param.Add("smtp_user", SmtpUser);
				param.Add("smtp_pass", SmtpPass);
				// The port is sent as its decimal string and the auth flag as "1" or "0". For
				// example, 587 and true give smtp_port=587 and smtp_auth=1.
				param.Add("smtp_port", SmtpPort.ToString());
				param.Add("smtp_auth", SmtpAuth ? "1" : "0");
				param.Add("companyId", Company);
				param.Add("password", Password);
				param.Add("smtp_lieferschein_text", smtp_lieferschein_text);
				param.Add("smtp_lieferschein_subject", smtp_lieferschein_subject);
				param.Add("smtp_lieferschein_type", smtp_lieferschein_type);
				param.Add("smtp_abholbeleg_text", smtp_abholbeleg_text);
				param.Add("smtp_abholbeleg_subject", smtp_abholbeleg_subject);
				param.Add("smtp_abholbeleg_type", smtp_abholbeleg_type);
				param.Add("smtp_sammelrechnung_text", smtp_sammelrechnung_text);
				param.Add("smtp_sammelrechnung_subject", smtp_sammelrechnung_subject);
				param.Add("smtp_sammelrechnung_type", smtp_sammelrechnung_type);
				responsetask = Task.Run(async () => await CallApiAsync("companies,setsmtp", param));
				response = responsetask.Result;
				if (response.ContainsKey("Error") && response["Error"].ToLower().Contains("password")) throw new WrongPasswordException();
				return response;
			} catch (Exception e) {
				if (e.GetType() == typeof(WrongPasswordException)) throw e;
				throw new UnknownApiException(e);
			}
		}
		/// <summary>
		/// Posts Recipient with the company credentials to the testsmtp route. Apart from password
		/// errors, the outcome is left in the returned dictionary.
		/// </summary>
		public static Dictionary<string, string> TestSmtp(string Company, string Password, string Recipient) {
			Task<Dictionary<string, string>> responsetask; Dictionary<string, string> response;
			try {
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("recipient", Recipient);
				param.Add("companyId", Company);
				param.Add("password", Password);
				responsetask = Task.Run(async () => await CallApiAsync("companies,testsmtp", param));
				response = responsetask.Result;
				if (response.ContainsKey("Error") && response["Error"].ToLower().Contains("password")) throw new WrongPasswordException();
				return response;
			} catch (Exception e) {
				if (e.GetType() == typeof(WrongPasswordException)) throw e;
				throw new UnknownApiException(e);
			}
		}

		/// <summary>
		/// Thrown when the API's Error value mentions a password.
		/// </summary>
		public class WrongPasswordException : Exception {
			public WrongPasswordException() : base() { }
		}

		/// <summary>
		/// The cause is held in this class's own InnerException field rather than passed to the
		/// base Exception.
		/// </summary>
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
