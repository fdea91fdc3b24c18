using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Valnezo.Logging;
using Valnezo.Service.Log;
using Xunit;

namespace Valnezo.Tests
{
    // The log service (002) hosted in-test through its Worker on the broker's port, the logging client (011) and
    // the sync service (012) as its own process. Needs the port free: no log service of this machine may run.
    public class LogServiceTests
    {
        static LogServiceTests()
        {
            // The store's folder, which the start script (the installer on Windows) makes.
            Directory.CreateDirectory(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Valnezo GmbH", "Quasimix"));
        }

        private static string Unique(string text) => $"LogServiceTests {text} {Guid.NewGuid():N}";

        private static List<LogMessage> Queue() => new BrokerTarget().GetMessagesAfter(0).Values.ToList();

        private static int Stored(string message)
        {
            using (var database = new SqlCeConnection(BrokerTarget.DatabaseConnectionString))
            using (var cmd = new SqlCeCommand("SELECT COUNT(*) FROM [Log] WHERE [Message] = @Message", database))
            {
                database.Open();
                cmd.Parameters.Add("@Message", message);
                return (int)cmd.ExecuteScalar();
            }
        }

        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > until) return false;
                Thread.Sleep(100);
            }
            return true;
        }

        // Mono's ServiceHost.Open leaves a stray TransactionScope on its thread, after which every database Open
        // on that thread fails: the log service's Worker starts and stops on a thread of its own.
        private static void OnOwnThread(Action action)
        {
            Exception error = null;
            var thread = new Thread(() => { try { action(); } catch (Exception ex) { error = ex; } });
            thread.Start();
            thread.Join();
            if (error != null) throw error;
        }

        private static Worker StartWorker()
        {
            var worker = new Worker();
            OnOwnThread(worker.Start);
            return worker;
        }

        private static void Stop(Worker worker) => OnOwnThread(worker.Stop);

        [Fact]
        public void LogServiceStartsHostsTheBrokerAndLogsItsStart()
        {
            ulong before = new BrokerTarget().GetLastMessageId();
            int startedBefore = Stored("Log Service started");
            var worker = StartWorker();
            try
            {
                var started = new BrokerTarget().GetMessagesAfter(before).Values.Single(m => m.Message == "Log Service started");
                Assert.Equal(LogMessage.Types.Info, started.Type);
                Assert.Equal(startedBefore + 1, Stored("Log Service started"));

                var text = Unique("dropped");
                Broker.Drop(new LogMessage(text, LogMessage.Types.Warning));
                Assert.Contains(Queue(), m => m.Message == text && m.Type == LogMessage.Types.Warning);
                Assert.Equal(1, Stored(text));
            }
            finally { Stop(worker); }
        }

        [Fact]
        public void StoppingTheLogServiceLogsItsStopAndTheBrokerReachesItAgainAfterARestart()
        {
            int stoppedBefore = Stored("Log Service stopped");
            Stop(StartWorker());
            Assert.Equal(stoppedBefore + 1, Stored("Log Service stopped"));

            var whileDown = Unique("while down");
            Broker.Drop(new LogMessage(whileDown, LogMessage.Types.Info));
            var afterRestart = Unique("after restart");
            var worker = StartWorker();
            try
            {
                Broker.Drop(new LogMessage(afterRestart, LogMessage.Types.Info));
                Assert.DoesNotContain(Queue(), m => m.Message == whileDown);
                Assert.Contains(Queue(), m => m.Message == afterRestart);
            }
            finally { Stop(worker); }
        }

        [Fact]
        public void DebugMessagesStayInMemoryAndAllOthersAreStored()
        {
            var target = new BrokerTarget();
            var texts = new Dictionary<LogMessage.Types, string>();
            foreach (var type in new[] { LogMessage.Types.Debug, LogMessage.Types.Info, LogMessage.Types.Warning, LogMessage.Types.Error, LogMessage.Types.Critical })
            {
                texts[type] = Unique(type.ToString());
                target.DropMessage(new LogMessage(texts[type], type));
            }

            Assert.All(texts.Values, text => Assert.Contains(Queue(), m => m.Message == text));
            Assert.Equal(0, Stored(texts[LogMessage.Types.Debug]));
            Assert.All(texts.Where(t => t.Key != LogMessage.Types.Debug), t => Assert.Equal(1, Stored(t.Value)));
        }

        [Fact]
        public void LastMessageIdAndMessagesAfterAnswerFromTheQueue()
        {
            var target = new BrokerTarget();
            var first = Unique("first");
            var second = Unique("second");
            target.DropMessage(new LogMessage(first, LogMessage.Types.Debug));
            ulong firstId = target.GetLastMessageId();
            target.DropMessage(new LogMessage(second, LogMessage.Types.Debug));

            Assert.Equal(firstId + 1, target.GetLastMessageId());
            Assert.Equal(first, target.GetMessagesAfter(firstId - 1)[firstId].Message);
            var after = target.GetMessagesAfter(firstId);
            Assert.Equal(new[] { firstId + 1 }, after.Keys.ToArray());
            Assert.Equal(second, after[firstId + 1].Message);
            Assert.Empty(target.GetMessagesAfter(firstId + 1));
        }

        [Fact]
        public void CleanupKeepsTheNewest100Messages()
        {
            var target = new BrokerTarget();
            for (int i = 0; i < 130; i++)
                target.DropMessage(new LogMessage(Unique("fill"), LogMessage.Types.Debug));
            ulong last = target.GetLastMessageId();

            BrokerTarget.Cleanup();

            var queue = target.GetMessagesAfter(0);
            Assert.Equal(100, queue.Count);
            Assert.Equal(last - 99, queue.Keys.Min());
            Assert.Equal(last, queue.Keys.Max());
        }

        [Fact]
        public void IdsKeepRisingAfterTrimming()
        {
            var target = new BrokerTarget();
            for (int i = 0; i < 110; i++)
                target.DropMessage(new LogMessage(Unique("fill"), LogMessage.Types.Debug));
            ulong last = target.GetLastMessageId();
            BrokerTarget.Cleanup();

            var text = Unique("after trimming");
            target.DropMessage(new LogMessage(text, LogMessage.Types.Debug));

            Assert.Equal(last + 1, target.GetLastMessageId());
            Assert.Equal(text, target.GetMessagesAfter(last).Single().Value.Message);
        }

        [Fact]
        public void EveryFiveSecondsTheLogServiceDeletesEntriesOlderThanTodayAndSendsItsHeartbeat()
        {
            var yesterday = Unique("yesterday");
            using (var database = new SqlCeConnection(BrokerTarget.DatabaseConnectionString))
            using (var cmd = new SqlCeCommand("INSERT INTO [Log] ([Time], [Message], [Type]) VALUES (@Time, @Message, @Type)", database))
            {
                database.Open();
                cmd.Parameters.Add("@Time", DateTime.Today.AddMinutes(-1));
                cmd.Parameters.Add("@Message", yesterday);
                cmd.Parameters.Add("@Type", (int)LogMessage.Types.Info);
                cmd.ExecuteNonQuery();
            }
            var today = Unique("today");
            new BrokerTarget().DropMessage(new LogMessage(today, LogMessage.Types.Info));
            Assert.Equal(1, Stored(yesterday));

            ulong before = new BrokerTarget().GetLastMessageId();
            var worker = StartWorker();
            try
            {
                Assert.True(WaitFor(() => new BrokerTarget().GetMessagesAfter(before).Values.Any(m => m.Message == "Log Service Heartbeat" && m.Type == LogMessage.Types.Debug), 10));
                Assert.Equal(0, Stored(yesterday));
                Assert.Equal(1, Stored(today));
            }
            finally { Stop(worker); }
        }

        [Fact]
        public void SubscribeDeliversNewMessages()
        {
            var deliveries = new List<Dictionary<ulong, LogMessage>>();
            var gate = Unique("gate");
            var open = new ManualResetEvent(false);
            var worker = StartWorker();
            try
            {
                var before = Unique("before subscribing");
                Broker.Drop(new LogMessage(before, LogMessage.Types.Info));
                Broker.Subscribe(messages =>
                {
                    lock (deliveries) deliveries.Add(messages);
                    if (messages.Values.Any(m => m.Message == gate)) open.WaitOne(10000);
                });
                Func<string, bool> delivered = text => { lock (deliveries) return deliveries.Any(d => d.Values.Any(m => m.Message == text)); };
                // Mono's service host answers one call at a time, so on a busy machine a slow call before a poll (a
                // database write) holds the poll up: each delivery may take up to a minute.

                var text = Unique("subscribed");
                Broker.Drop(new LogMessage(text, LogMessage.Types.Info));
                Assert.True(WaitFor(() => delivered(text), 60));

                // A full queue in one answer: 100 messages, each with its stack trace, gathered while the
                // subscriber is busy with the gate message.
                var target = new BrokerTarget();
                target.DropMessage(new LogMessage(gate, LogMessage.Types.Debug));
                Assert.True(WaitFor(() => delivered(gate), 60));
                var batch = Enumerable.Range(0, 100).Select(i => Unique("batch")).ToList();
                batch.ForEach(b => target.DropMessage(new LogMessage(b, LogMessage.Types.Debug)));
                open.Set();
                Assert.True(WaitFor(() => delivered(batch.Last()), 60));

                lock (deliveries)
                {
                    Assert.Contains(deliveries, d => batch.All(b => d.Values.Any(m => m.Message == b)));
                    Assert.False(delivered(before));
                    var keys = deliveries.SelectMany(d => d.Keys).ToList();
                    Assert.Equal(keys.Distinct().Count(), keys.Count);
                }

                // Polls that fail while the service is down do not end the polling.
                Stop(worker);
                Thread.Sleep(500);
                worker = StartWorker();
                var afterRestart = Unique("after restart");
                Broker.Drop(new LogMessage(afterRestart, LogMessage.Types.Info));
                Assert.True(WaitFor(() => delivered(afterRestart), 60));
            }
            finally { open.Set(); Stop(worker); }
        }

        [Fact]
        public void SyncServiceReportsItsStartHeartbeatAndStopIntoTheLogService()
        {
            var worker = StartWorker();
            try
            {
                ulong before = new BrokerTarget().GetLastMessageId();
                int startedBefore = Stored("Sync Service started"), stoppedBefore = Stored("Sync Service stopped");
                var sync = Process.Start(new ProcessStartInfo("mono", $"\"{new Uri(typeof(Valnezo.Service.Sync.Worker).Assembly.CodeBase).LocalPath}\"")
                {
                    UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
                });
                var output = new System.Text.StringBuilder();
                sync.OutputDataReceived += (o, e) => { lock (output) output.AppendLine(e.Data); };
                sync.BeginOutputReadLine();
                try
                {
                    Assert.True(WaitFor(() => new BrokerTarget().GetMessagesAfter(before).Values.Count(m => m.Message == "Sync Service Heartbeat") >= 2, 15));
                    sync.StandardInput.Close();
                    // The host's own report that the service has stopped: Mono's runtime may take a while more to end the process.
                    Assert.True(WaitFor(() => { lock (output) return output.ToString().Contains("has stopped."); }, 30), "The sync service still runs; it wrote: " + output);
                }
                finally { if (!sync.HasExited) sync.Kill(); }

                var messages = new BrokerTarget().GetMessagesAfter(before).OrderBy(m => m.Key).Select(m => m.Value).Where(m => m.Message.StartsWith("Sync Service")).ToList();
                Assert.Equal("Sync Service started", messages.First().Message);
                Assert.Equal("Sync Service stopped", messages.Last().Message);
                Assert.All(messages.Where(m => m.Message == "Sync Service Heartbeat"), m => Assert.Equal(LogMessage.Types.Debug, m.Type));
                Assert.Equal(LogMessage.Types.Info, messages.Last().Type);
                Assert.Equal(startedBefore + 1, Stored("Sync Service started"));
                Assert.Equal(stoppedBefore + 1, Stored("Sync Service stopped"));
                Assert.Equal(0, Stored("Sync Service Heartbeat"));
            }
            finally { Stop(worker); }
        }
    }
}
