using System;
using System.IO;
using System.Linq;
using System.Text;
using Valnezo.Forms;
using Valnezo.LocalDatabase.Tables;
using Xunit;

namespace Valnezo.Tests
{
    /// <summary>
    /// Valnezo.Api against the running API stand-in (scripts/api-server.sh, started by scripts/test.sh),
    /// which Core.apiDomain points at. Mails land in run/mail/.
    /// </summary>
    public class ApiTests
    {
        private class NoProgress : ProgressHandlingFormInterface
        {
            public void ProgressCallback(string name, uint total, uint progress, bool finished = false) { }
        }

        private static readonly string MailFolder = Path.Combine(
            System.Environment.GetEnvironmentVariable("RUN_DIR") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "run"), "mail");

        [Fact]
        public void CompaniesAreListed()
        {
            Assert.Equal("Betonstation Nord GmbH", Api.Companies.List["1"]);
        }

        [Fact]
        public void CompanyLoginIsRefused()
        {
            Assert.Throws<Api.Companies.WrongPasswordException>(() => Api.Companies.Get("1", "Betonstation"));
        }

        [Fact]
        public void DeliveryNoteIsMailed()
        {
            var (customer, cart, _) = Sale("lieferschein");
            Dokument note = Dokument.Create(customer.Id, "Lieferschein-" + cart.NumberFormatted + ".pdf", Encoding.ASCII.GetBytes("%PDF Lieferschein " + cart.NumberFormatted));
            cart.LieferscheinA4PdfGuid = note.Id.Value;
            cart.Save();
            Dokument.Sync();
            Warenkorb.Sync();

            Assert.True(AsCompany(1, () => Api.Orders.SendMail(cart, true)));
            AssertMailed(customer, "Ihr Lieferschein " + cart.NumberFormatted, note);
        }

        [Fact]
        public void InvoiceIsMailed()
        {
            var (customer, _, _) = Sale("rechnung");
            Rechnung invoice = Rechnung.Create(customer, 119m, "<html>Rechnung</html>", "Rechnung", "");
            Dokument pdf = Dokument.Create(customer.Id, "Rechnung-" + invoice.NumberFormatted + ".pdf", Encoding.ASCII.GetBytes("%PDF Rechnung " + invoice.NumberFormatted));
            invoice.RechnungA4PdfGuid = pdf.Id.Value;
            invoice.Save();
            Dokument.Sync();
            Rechnung.Sync();

            Assert.True(AsCompany(1, () => Api.Bills.SendMail(invoice, true)));
            AssertMailed(customer, "Ihre Rechnung " + invoice.NumberFormatted, pdf);
        }

        [Fact]
        public void PickUpSlipIsMailed()
        {
            var (customer, cart, item) = Sale("abholbeleg");
            Dokument slip = Dokument.Create(customer.Id, "Abholbeleg-" + cart.NumberFormatted + ".html", Encoding.UTF8.GetBytes("<html>Abholbeleg</html>"));
            item.AbholbelegBonHtmlGuid = slip.Id.Value;
            item.Save();
            Dokument.Sync();
            Warenkorb.Sync();
            WarenkorbPosten.Sync();

            Assert.True(AsCompany(1, () => Api.OrderItems.SendMail(item, false)));
            AssertMailed(customer, "Ihr Abholbeleg " + cart.NumberFormatted, slip);
        }

        [Fact]
        public void CompanyWithoutMailSettingsRaisesMissingSmtp()
        {
            var (_, cart, _) = Sale("ohne-smtp");
            Assert.Throws<Api.Orders.MissingSmtpException>(() => AsCompany(2, () => Api.Orders.SendMail(cart, true)));
        }

        /// <summary>
        /// A cashier, a customer with a mail address of its own (synced to the remote side, where the
        /// stand-in looks), and a cart with one concrete line.
        /// </summary>
        private static (Kunde, Warenkorb, WarenkorbPosten) Sale(string tag)
        {
            Global.ProgressForm = Global.ProgressForm ?? new NoProgress();
            string number = "api-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Benutzer.Create(number, "", "API-Test", Guid.Empty, true); // no PIN and disabled: nobody can log in as it
            Global.CurrentUser = Benutzer.NachNummer(number);
            Kunde customer = Kunde.Create("", "Erika", "Muster", "", "Am Werk 1", "", "DE", "12345", "Musterstadt", "",
                tag + "." + number + "@example.org", false, false, Guid.Empty, 0m, 0, 0, "", false, false, "", "", "", false, false);
            Kunde.Sync();
            Warenkorb cart = Warenkorb.Create(customer.Id, "Bar", "", 119m);
            WarenkorbPosten item = WarenkorbPosten.Create(cart.Id, "Beton C25/30", 1m, 119m);
            return (customer, cart, item);
        }

        private static T AsCompany<T>(int company, Func<T> send)
        {
            int before = Configuration.Terminal.companyId;
            Configuration.Terminal.companyId = company;
            try { return send(); }
            finally { Configuration.Terminal.companyId = before; }
        }

        private static void AssertMailed(Kunde customer, string subject, Dokument attachment)
        {
            string mail = Directory.GetFiles(MailFolder, "*.eml").Select(File.ReadAllText).Single(m => m.Contains("To: " + customer.EMail));
            Assert.Contains("Subject: " + subject, mail);
            Assert.Contains("filename=" + attachment.Name, mail);
            Assert.Contains(Convert.ToBase64String(attachment.Daten), mail);
        }
    }
}
