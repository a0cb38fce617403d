// Stand-in for UniRx's ObservableWWW: there is no network here. Get fails (on a later frame) with an error that
// says so, except for a file:// URL or a local path, whose text is read and delivered on a later frame.
using System;
using System.IO;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class ObservableWWW
    {
        public static IObservable<string> Get(string url) =>
            Rx.Defer(() =>
            {
                string path = LocalPath(url);
                if (path != null && File.Exists(path))
                    return Rx.Return(File.ReadAllText(path), MainThreadScheduler.Instance);
                return Rx.Throw<string>(new Exception("ObservableWWW: no network in this build (" + url + ")"), MainThreadScheduler.Instance);
            });

        static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri)) return uri.IsFile ? uri.LocalPath : null;
            return Path.IsPathRooted(url) ? url : null;
        }
    }
}
