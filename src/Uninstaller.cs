/*
 * Deletes the per-user application data folder on a thread-pool thread. It reports each file's
 * name before deleting that file, then removes the directory tree that remains.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace PelroTia
{
    public static class Uninstaller
    {
        public static Task UninstallAsync(IProgress<string> progress)
        {
            return Task.Run(() =>
            {
                string folder = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PelroTia");
                // Throws DirectoryNotFoundException when the folder is absent, which faults the
                // returned task.
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    progress.Report("Removing " + Path.GetFileName(file) + "...");
                    File.Delete(file);
                }
                // A recursive delete is needed to remove the subfolders that the loop left empty.
                Directory.Delete(folder, true);
            });
        }
    }
}
