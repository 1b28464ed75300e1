/*
 * Appends lines stamped with local time to a log file, creating its folder first. One static lock
 * serialises writers in the process, so lines from concurrent calls don't interleave.
 */
namespace Jalronor.Peerreview.MyAssignment.Utilities.Utilities
{
    public class Logs
    {
        private static readonly object FileLock = new object();

        public void LogToFile(string message, string path)
        {
            lock (FileLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.AppendAllText(path, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {message}{Environment.NewLine}");
            }
        }
    }
}
