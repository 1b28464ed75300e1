namespace Jalronor.PeerReview.Assignment.Controllers
{
    public static class SafePath
    {
        /// <summary>
        /// Whether the path, once resolved, lies inside the folder: a manuscript id or file name from a request must not lead out of it.
        /// </summary>
        public static bool IsInside(string folder, string path)
        {
            return Path.GetFullPath(path).StartsWith(Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
        }
    }
}
