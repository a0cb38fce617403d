// Stand-in for Firebase (namespace Firebase.Unity.Editor): SetEditorDatabaseUrl only records the
// URL on the app; the database stand-in reads the answers folder whatever the URL is.
using System;

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url)
        {
            app.DatabaseUrl = url;
            Console.WriteLine("[Firebase] database url " + url);
        }
    }
}
