using System.IO;
using Ionic.Zip;

namespace OpenGameEngine.Helper
{
    public class Zip : System.IDisposable
    {
        private ZipFile content;
        public Zip(string path)
        {
            content = new ZipFile(path);
        }

        public MemoryStream Extract(string path)
        {
            MemoryStream ms = new MemoryStream();
            // The whole entry is buffered in memory; a path absent from the archive makes the
            // indexer return null, so this call throws.
            content[path].Extract(ms);
            // Rewinds so callers read from the start; without it reads begin at the end and return
            // nothing.
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Closes the archive file, which stays open for Extract until then.
        /// </summary>
        public void Dispose()
        {
            content.Dispose();
        }
    }
}
