// A small working replacement for the StandaloneFileBrowser library (namespace SFB). A native file
// dialog cannot open here, so the panel asks on the console for one path.
using System;

namespace SFB
{
    public static class StandaloneFileBrowser
    {
        /// <summary>
        /// Prints the title and reads one path; an empty line or the end of input is a cancelled
        /// dialog and gives an empty array.
        /// </summary>
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
        {
            Console.WriteLine(title);
            string path = Console.ReadLine();
            return string.IsNullOrWhiteSpace(path) ? new string[0] : new[] { path.Trim() };
        }
    }
}
