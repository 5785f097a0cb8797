/*
 * Tests the uninstaller against a throwaway data folder. For each test, XDG_DATA_HOME, which .NET
 * on Unix uses for LocalApplicationData, is pointed at a fresh temp directory and restored
 * afterwards. One test checks that the folder is removed and every file is reported. The other
 * checks that a missing folder surfaces as an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace PelroTia.Tests
{
    public class UninstallerTests : IDisposable
    {
        private readonly string _dataHome = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// This value may be null, and restoring null removes the variable again.
        /// </summary>
        private readonly string _oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public UninstallerTests()
        {
            Directory.CreateDirectory(_dataHome);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldDataHome);
            Directory.Delete(_dataHome, true);
        }

        [Fact]
        public async Task UninstallAsync_RemovesTheFolderAndReportsEachFile()
        {
            string folder = Path.Combine(_dataHome, "PelroTia");
            Directory.CreateDirectory(Path.Combine(folder, "logs"));
            File.WriteAllText(Path.Combine(folder, "settings.json"), "{}");
            File.WriteAllText(Path.Combine(folder, "logs", "app.log"), "log");
            ListProgress messages = new ListProgress();

            await Uninstaller.UninstallAsync(messages);

            Assert.False(Directory.Exists(folder));
            Assert.Contains("Removing settings.json...", messages.Items);
            Assert.Contains("Removing app.log...", messages.Items);
        }

        [Fact]
        public async Task UninstallAsync_ThrowsWhenTheFolderIsMissing()
        {
            // No PelroTia folder is created here, so enumerating its files fails before anything
            // is reported.
            await Assert.ThrowsAsync<DirectoryNotFoundException>(() => Uninstaller.UninstallAsync(new ListProgress()));
        }

        /// <summary>
        /// Records reports synchronously in call order, so every message is present once the await
        /// completes.
        /// </summary>
        private class ListProgress : IProgress<string>
        {
            public List<string> Items { get; } = new List<string>();

            public void Report(string value)
            {
                Items.Add(value);
            }
        }
    }
}
