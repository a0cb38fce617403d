// Stand-in for Firebase core (namespace Firebase): FirebaseApp and DependencyStatus.
// Dependencies are always reported as Available, at once.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class FirebaseApp
    {
        private static readonly FirebaseApp defaultInstance = new FirebaseApp();

        public static FirebaseApp DefaultInstance => defaultInstance;

        /// <summary>Database URL set through FirebaseEditorExtensions.SetEditorDatabaseUrl.</summary>
        internal string DatabaseUrl { get; set; }

        private FirebaseApp()
        {
        }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
