// Part of the xsp4 build step (../Program.cs): the web server finds a page, script or style whatever
// the case of its address, as IIS does on Windows. The patched xsp4 hands each request's path mapping
// to Map first: where the path as spelled names nothing on disk, each folder and file name is looked
// up again ignoring case; where that finds one, the request is served from it.
using System;
using System.IO;
using Mono.WebServer;

namespace Mono.WebServer
{
    public static class XspPathCase
    {
        public static void Attach(MonoWorkerRequest request)
        {
            request.MapPathEvent += Map;
        }

        static void Map(object sender, MapPathEventArgs args)
        {
            var request = (MonoWorkerRequest)sender;
            string path = args.Path, vroot = request.GetAppPath() ?? "/", root = request.GetAppPathTranslated();
            if (string.IsNullOrEmpty(path) || !path.StartsWith(vroot, StringComparison.OrdinalIgnoreCase)) return;
            string found = root;
            foreach (string part in path.Substring(vroot.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string exact = Path.Combine(found, part);
                if (File.Exists(exact) || Directory.Exists(exact)) { found = exact; continue; }
                if (!Directory.Exists(found)) return;
                string match = null;
                foreach (string entry in Directory.GetFileSystemEntries(found))
                    if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase)) { match = entry; break; }
                if (match == null) return;
                found = match;
            }
            string spelled = Path.Combine(root, path.Substring(vroot.Length).TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
            if (found != spelled.TrimEnd(Path.DirectorySeparatorChar)) args.MappedPath = found;
        }
    }
}
