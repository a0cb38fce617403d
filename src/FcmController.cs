using System.Threading.Tasks;
using Firebase.Messaging;
using UnityEngine;

public class FCMController : MonoBehaviour
{
    public Firebase.DependencyStatus DependencyStatus { get; private set; } =
    Firebase.DependencyStatus.UnavailableOther;
    protected bool isFirebaseInitialized = false;
    private string topic = "Topic";

    protected bool LogTaskCompletion(Task task, string operation)
    {
        var complete = false;
        // Only a task that ran to completion counts as success; a cancelled or faulted task gives
        // false.
        if (!task.IsCanceled && !task.IsFaulted && task.IsCompleted) complete = true;
        return complete;
    }

    // Start is called before the first frame update
    protected virtual void Start()
    {

        // Messaging is set up only when dependencies report Available; any other status leaves
        // isFirebaseInitialized false.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
          {
              DependencyStatus = task.Result;
              if (DependencyStatus == Firebase.DependencyStatus.Available)
              {
                  InitializeFirebase();
              }
          });
    }

    // Handle initialization of the necessary firebase modules:
    void InitializeFirebase()
    {
        // NOTE: You'll need to configure Firebase Cloud Messaging in the Firebase console in order
        // to receive remote messages.
        // For help, see: https://firebase.google.com/docs/cloud-messaging/unity/client
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.RequestPermissionAsync().ContinueWith(task2 =>
        {
            LogTaskCompletion(task2, "RequestPermissionAsync");
        });

        // Set as soon as the handlers are attached, without waiting for the permission request to
        // finish.
        isFirebaseInitialized = true;
    }

    public virtual void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
    }

    public virtual void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
    }

    // Exercises Token registration Enable/Disable
    public void ToggleTokenOnInit()
    {
        // Each call reverses the previous setting for automatic token generation at startup.
        FirebaseMessaging.TokenRegistrationOnInitEnabled = !FirebaseMessaging.TokenRegistrationOnInitEnabled;
    }

    public void OnDestroy()
    {
        // Detaches from the static events so a destroyed controller stops receiving messages and
        // tokens.
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
    }
}
