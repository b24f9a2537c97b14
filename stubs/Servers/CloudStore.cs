// Stand-in for the cloud saved-games store behind the billing SDK's Save/Download: keeps the last saved text in a local file.
using System.IO;

namespace StandInServers
{
    public class CloudStore
    {
        readonly string file;

        public CloudStore(string file) { this.file = file; }

        public void Save(string data) { File.WriteAllText(file, data); }

        public string Load() { return File.Exists(file) ? File.ReadAllText(file) : null; }
    }
}
