using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Xunit;
using ZVT;

namespace Valnezo.Tests
{
    /// <summary>
    /// ZVT.Client against the stand-in terminal (stubs/cardterm32, libcardterm32.so beside ZVT.dll).
    /// The client and the terminal are process-wide, so these tests run one after another in one collection.
    /// </summary>
    [Collection("Zvt")]
    public class ZvtTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "zvt-tests-" + Guid.NewGuid().ToString("N"));
        private readonly List<string> outputs = new List<string>();
        private readonly List<string> reciepts = new List<string>();
        private readonly string printFile = Configuration.Zvt.PrintFile;
        private readonly DateTime lastZvtSync = Configuration.Core.LastZvtSync;
        private int completed, failed, endOfDay;

        public ZvtTests()
        {
            Directory.CreateDirectory(dir);
            SetPrintFile(Path.Combine(dir, "cardterm.prn"));
            Client.OnAddOutput += Output;
            Client.OnReciept += Reciept;
            Client.OnPaymentCompleted += PaymentCompleted;
            Client.OnPaymentFailed += PaymentFailed;
            Client.OnEndOfDayCompleted += EndOfDayCompleted;
        }

        public void Dispose()
        {
            Client.OnAddOutput -= Output;
            Client.OnReciept -= Reciept;
            Client.OnPaymentCompleted -= PaymentCompleted;
            Client.OnPaymentFailed -= PaymentFailed;
            Client.OnEndOfDayCompleted -= EndOfDayCompleted;
            SetPrintFile(printFile);
            Configuration.Core.LastZvtSync = lastZvtSync;
            Directory.Delete(dir, true);
        }

        private void Output(string title, string state, short retCode, short retCodeZvt, string message) { lock (outputs) outputs.Add(state + " " + message); }
        private void Reciept(string reciept) { lock (reciepts) reciepts.Add(reciept); }
        private void PaymentCompleted() { Interlocked.Increment(ref completed); }
        private void PaymentFailed() { Interlocked.Increment(ref failed); }
        private void EndOfDayCompleted() { Interlocked.Increment(ref endOfDay); }

        /// <summary>
        /// Zvt.PrintFile, flushed at once: the terminal reads it from the registry file, which Mono writes a few seconds late.
        /// </summary>
        private static void SetPrintFile(string path)
        {
            Configuration.Zvt.PrintFile = path;
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Valnezo\Quasimix\Zvt", true)) key.Flush();
        }

        private static bool WaitFor(Func<bool> condition, int seconds = 10)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end) Thread.Sleep(20);
            return condition();
        }

        [Fact]
        public void RegistrationCompletes()
        {
            Client.ZvtRegistration();
            Assert.True(WaitFor(() => !Client.Busy));
            Assert.True(Client.Success);
            lock (outputs) Assert.Contains(outputs, o => o.StartsWith("COMPLETION"));
        }

        [Fact]
        public void ApprovedPaymentReadsTheReciept()
        {
            Client.Bezahlung(12.34m);
            Assert.True(WaitFor(() => completed == 1));
            Assert.False(Client.Busy);
            Assert.True(Client.Success);
            var reciept = Assert.Single(reciepts);
            Assert.Contains("Kundenbeleg", reciept);
            Assert.Contains("Betrag: 12,34 EUR", reciept);

            // A print file that stays locked leaves out the receipt, not the completion.
            using (File.Open(Configuration.Zvt.PrintFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Client.Bezahlung(5m);
                Assert.True(WaitFor(() => completed == 2, 15));
            }
            Assert.Single(reciepts);
        }

        [Fact]
        public void DeclinedPaymentAbortsAndTheNextOneRuns()
        {
            Client.Bezahlung(9999.99m);
            Assert.True(WaitFor(() => failed == 1));
            Assert.False(Client.Success);
            Assert.Empty(reciepts);
            Client.Bezahlung(20m);
            Assert.True(WaitFor(() => completed == 1));
        }

        [Fact]
        public void RefusedPaymentFailsAndFreesTheClient()
        {
            SetPrintFile(Path.Combine(dir, "missing", "cardterm.prn"));
            Client.Bezahlung(5m);
            Assert.True(WaitFor(() => failed == 1, 5));
            Assert.False(Client.Busy);
            lock (outputs) Assert.Contains(outputs, o => o.Contains("OPEN_PRINTFILE_ERROR"));
        }

        [Fact]
        public void EndOfDayReadsTheReciept()
        {
            var start = DateTime.Now.AddSeconds(-1);
            Client.Tagesabschluss();
            Assert.True(WaitFor(() => endOfDay == 1));
            Assert.False(Client.Busy);
            Assert.Contains("Tagesabschluss", Assert.Single(reciepts));
            Assert.True(Configuration.Core.LastZvtSync >= start);
        }
    }
}
