// Stand-in for the vendor web API that Valnezo.Api calls at https://{Core.apiDomain}/{query}
// (form fields in, "key=value" lines out). It answers only the queries the code sends:
//   companies,list      the companies in the data file, one "id=name" line each;
//   companies,get       the licence answer: always refused with the wrong-password reply;
//   invoices,sendmail, carts,sendmail, cartItem,sendmail
//                       reads the record, its customer and its document from the company's
//                       database and writes the mail it would send (.eml) into the mail folder.
// Given an updates folder, it is also the update server that Valnezo.Updates asks:
//   <channel>/version.php the newest release of the channel, a folder <channel>/data/<version>/
//                       of the updates folder; empty when the channel has none.
// Usage: Valnezo.Stubs.ApiServer.exe <port> <certificate.pfx> <pfx password> <companies.ini> <mail folder> [<updates folder>]
namespace Valnezo.Stubs.ApiServer {
	using System;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Net.Mail;
	using System.Net.Security;
	using System.Net.Sockets;
	using System.Security.Authentication;
	using System.Security.Cryptography.X509Certificates;
	using System.Text;
	using System.Threading;
	using System.Web;
	using MySqlConnector;

	public static class Program {
		static X509Certificate2 Certificate;
		static string DataFile, MailFolder, UpdatesFolder;

		public static void Main(string[] args) {
			if (args.Length != 5 && args.Length != 6) {
				Console.Error.WriteLine("Usage: Valnezo.Stubs.ApiServer.exe <port> <certificate.pfx> <pfx password> <companies.ini> <mail folder> [<updates folder>]");
				System.Environment.Exit(2);
			}
			Certificate = new X509Certificate2(args[1], args[2]);
			DataFile = args[3];
			MailFolder = args[4];
			UpdatesFolder = args.Length > 5 ? args[5] : null;
			Directory.CreateDirectory(MailFolder);
			TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
			listener.Start();
			Console.WriteLine("API stand-in listening on https://127.0.0.1:" + args[0] + "/, mails to " + MailFolder);
			while (true) {
				TcpClient client = listener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(_ => Serve(client));
			}
		}

		/// <summary>One request per connection: TLS, request line and headers, form body, reply.</summary>
		static void Serve(TcpClient client) {
			try {
				using (client)
				using (SslStream tls = new SslStream(client.GetStream())) {
					tls.AuthenticateAsServer(Certificate, false, SslProtocols.Tls12, false);
					string[] head = ReadHead(tls).Split(new[] { "\r\n" }, StringSplitOptions.None);
					string query = Uri.UnescapeDataString(head[0].Split(' ')[1].TrimStart('/'));
					Dictionary<string, string> headers = head.Skip(1).Where(h => h.Contains(":"))
						.ToDictionary(h => h.Substring(0, h.IndexOf(':')).Trim().ToLowerInvariant(), h => h.Substring(h.IndexOf(':') + 1).Trim());
					if (headers.TryGetValue("expect", out string expect) && expect.ToLowerInvariant() == "100-continue")
						Write(tls, "HTTP/1.1 100 Continue\r\n\r\n");
					byte[] body = new byte[headers.TryGetValue("content-length", out string length) ? int.Parse(length) : 0];
					for (int read = 0; read < body.Length;) {
						int n = tls.Read(body, read, body.Length - read);
						if (n <= 0) throw new EndOfStreamException();
						read += n;
					}
					NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body));
					string status = "200 OK", answer;
					try {
						answer = Answer(query, form);
						if (answer == null) { status = "404 Not Found"; answer = "Error=unknown_query"; }
					} catch (Exception e) {
						status = "500 Internal Server Error";
						answer = "State=false\nError=" + e.GetType().Name + ": " + e.Message.Replace('\n', ' ');
					}
					Console.WriteLine(DateTime.Now.ToString("s") + " " + query + " -> " + answer.Replace('\n', ' '));
					byte[] reply = Encoding.UTF8.GetBytes(answer + "\n");
					Write(tls, "HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n");
					tls.Write(reply, 0, reply.Length);
					tls.Flush();
				}
			} catch (Exception e) {
				Console.WriteLine(DateTime.Now.ToString("s") + " connection ended: " + e.Message);
			}
		}

		static string ReadHead(Stream stream) {
			StringBuilder head = new StringBuilder();
			while (!head.ToString().EndsWith("\r\n\r\n")) {
				int b = stream.ReadByte();
				if (b < 0) throw new EndOfStreamException();
				head.Append((char)b);
			}
			return head.ToString();
		}

		static void Write(Stream stream, string text) {
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		static string Answer(string query, NameValueCollection form) {
			switch (query) {
				case "companies,list":
					return string.Join("\n", Companies().Select(c => c.Key + "=" + c.Value["name"]));
				case "companies,get":
					// Company id and password would hand out database access and licence features:
					// this stand-in never accepts a password.
					return "Error=wrong_password";
				case "invoices,sendmail":
					return SendMail(form, form["billId"], "smtp_sammelrechnung",
						"SELECT customer_guid, number_formatted, rechnung_{0} FROM invoices WHERE guid = @id");
				case "carts,sendmail":
					return SendMail(form, form["cartId"], "smtp_lieferschein",
						"SELECT customer_guid, number_formatted, lieferschein_{0} FROM carts WHERE guid = @id");
				case "cartItem,sendmail":
					return SendMail(form, form["cartItemId"], "smtp_abholbeleg",
						"SELECT carts.customer_guid, carts.number_formatted, cart_items.abholbeleg_{0} FROM cart_items JOIN carts ON carts.guid = cart_items.cart_guid WHERE cart_items.guid = @id");
				default:
					if (UpdatesFolder != null && query.EndsWith("version.php")) {
						string releases = Path.Combine(UpdatesFolder, query.Substring(0, query.Length - "version.php".Length), "data");
						return !Directory.Exists(releases) ? "" : Directory.GetDirectories(releases).Select(Path.GetFileName)
							.Where(name => Version.TryParse(name, out _)).OrderBy(Version.Parse).LastOrDefault() ?? "";
					}
					return null;
			}
		}

		/// <summary>
		/// The data file: one "[id]" section per company with "key=value" lines (name, the
		/// company's database db_server/db_name[/db_user/db_pass], and its mail settings smtp_*).
		/// Read on every request, so edits apply at once.
		/// </summary>
		static SortedDictionary<int, Dictionary<string, string>> Companies() {
			SortedDictionary<int, Dictionary<string, string>> companies = new SortedDictionary<int, Dictionary<string, string>>();
			Dictionary<string, string> company = null;
			foreach (string raw in File.ReadAllLines(DataFile, Encoding.UTF8)) {
				string line = raw.Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
					companies.Add(int.Parse(line.Trim('[', ']')), company = new Dictionary<string, string>());
				else if (company != null && line.Contains("=") && !line.StartsWith("#"))
					company[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
			}
			return companies;
		}

		/// <summary>
		/// Mails the record's document (A4 PDF or receipt HTML, after "format") to the record's
		/// customer with the company's mail settings for this kind of document.
		/// </summary>
		static string SendMail(NameValueCollection form, string id, string kind, string select) {
			if (!int.TryParse(form["companyId"], out int companyId) || !Companies().TryGetValue(companyId, out Dictionary<string, string> company))
				return "State=false\nError=unknown_company";
			if (!company.TryGetValue("smtp_host", out string host) || host == "" || !company.ContainsKey("smtp_from"))
				return "State=false\nError=missing_smtp";

			// A db_server starting with "/" is MariaDB's socket, reached as the user running this server.
			MySqlConnectionStringBuilder database = new MySqlConnectionStringBuilder {
				Server = company["db_server"], Database = company["db_name"], CharacterSet = "utf8",
				UserID = company.TryGetValue("db_user", out string user) ? user : System.Environment.UserName,
				Password = company.TryGetValue("db_pass", out string password) ? password : "",
				ConnectionProtocol = company["db_server"].StartsWith("/") ? MySqlConnectionProtocol.UnixSocket : MySqlConnectionProtocol.Sockets
			};
			string recipient = null, number, name;
			byte[] document;
			using (MySqlConnection connection = new MySqlConnection(database.ConnectionString)) {
				connection.Open();
				object customer, documentId;
				using (MySqlCommand command = new MySqlCommand(string.Format(select, form["format"] == "A4" ? "a4_pdf" : "bon_html"), connection)) {
					command.Parameters.AddWithValue("@id", Guid.Parse(id).ToByteArray());
					using (MySqlDataReader reader = command.ExecuteReader()) {
						if (!reader.Read()) return "State=false\nError=unknown_record";
						customer = reader.GetValue(0);
						number = reader.IsDBNull(1) ? "" : reader.GetString(1);
						documentId = reader.GetValue(2);
					}
				}
				using (MySqlCommand command = new MySqlCommand("SELECT email FROM customer WHERE guid = @customer", connection)) {
					command.Parameters.AddWithValue("@customer", customer);
					recipient = command.ExecuteScalar() as string;
				}
				if (string.IsNullOrWhiteSpace(recipient)) return "State=false\nError=missing_recipient";
				using (MySqlCommand command = new MySqlCommand("SELECT description, document FROM documents WHERE id = @document", connection)) {
					command.Parameters.AddWithValue("@document", documentId);
					using (MySqlDataReader reader = command.ExecuteReader()) {
						if (!reader.Read() || reader.IsDBNull(1)) return "State=false\nError=missing_document";
						name = reader.IsDBNull(0) ? "" : reader.GetString(0);
						name = name.Substring(name.LastIndexOfAny(new[] { '\\', '/' }) + 1);
						document = (byte[])reader.GetValue(1);
					}
				}
			}

			using (MailMessage mail = new MailMessage(company["smtp_from"], recipient)) {
				if (company.TryGetValue("smtp_cc", out string cc) && cc != "") mail.CC.Add(cc);
				if (company.TryGetValue("smtp_bcc", out string bcc) && bcc != "") mail.Bcc.Add(bcc);
				if (company.TryGetValue("smtp_reply", out string reply) && reply != "") mail.ReplyToList.Add(reply);
				mail.Subject = string.Format(company.TryGetValue(kind + "_subject", out string subject) ? subject : "{0}", number);
				mail.Body = company.TryGetValue(kind + "_text", out string text) ? text.Replace("\\n", "\n") : "";
				mail.SubjectEncoding = mail.BodyEncoding = new UTF8Encoding(false);
				if (name == "") name = number + (form["format"] == "A4" ? ".pdf" : ".html");
				mail.Attachments.Add(new Attachment(new MemoryStream(document), name, name.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) ? "application/pdf" : "text/html"));
				// Instead of the company's SMTP server (smtp_host) the mail goes to the pick-up folder.
				using (SmtpClient smtp = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = Path.GetFullPath(MailFolder) })
					smtp.Send(mail);
			}
			return "State=true";
		}
	}
}
