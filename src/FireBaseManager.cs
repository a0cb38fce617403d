/*
 * Loads Firebase Remote Config at startup and uses it to decide where the game data comes from.
 * After activation, and only in the Firebase load mode, it stops for maintenance or a required
 * update, downloads fresh data, or reads the copy stored in ObscuredPrefs. Every branch that loads
 * data sets Config.data, then isCanRead, then calls Config.ReadDatabase. SaveData writes a
 * downloaded copy back with its database and branch markers.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CodeStage.AntiCheat.ObscuredTypes;
using Firebase;
using Firebase.Analytics;
using Firebase.Database;
using Firebase.RemoteConfig;
using Firebase.Unity.Editor;
using UnityEngine;

/// <summary>
/// Read Google Firebase Remote Config
/// </summary>
public class FireBaseManager : Singleton<FireBaseManager>
{
    public bool isSaveNewData;
    public bool isCanRead;
    public bool isDataFetched;
    public bool isNewVersion;
    [HideInInspector] public int StatusFirebase;

    protected override void Awake()
    {
        base.Awake();
        StartFirebase();
    }

    public void StartFirebase()
    {
        Config.SetRemoteDefaultValue();
       
        // Defaults are set before the fetch so GetValue returns usable values even if the fetch
        // fails. The shop order is parsed from these defaults at once.
        FirebaseRemoteConfig.SetDefaults(Config.remoteValues);
        Config.ParseShopOrder();
        // A zero cache expiration requests fresh values on every launch. The continuation runs on
        // the captured synchronization context.
        FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero)
            .ContinueWith(RemoteDataFetched, TaskScheduler.FromCurrentSynchronizationContext());
    }

    public void RemoteDataFetched(Task task)
    {
        bool isActive = FirebaseRemoteConfig.ActivateFetched();
        // The shop order is parsed again so it reflects any newly activated values.
        Config.ParseShopOrder();
        PlayerPrefs.SetString("AB_TUTORIAL_END_NPC_TALK", FirebaseRemoteConfig.GetValue("AB_TUTORIAL_END_NPC_TALK").StringValue);
        // Outside the Firebase load mode, only the shop order and the tutorial value above are
        // updated.
        if (Gamemanager.Instance.LoadDataFrom == DOWNLOAD_DATA.FireBase)
        {
            if (isActive)
            {
                isDataFetched = true;
                string currentDatabase = FirebaseRemoteConfig.GetValue("CURRENT_DATABASE").StringValue;
                var versionActive = FirebaseRemoteConfig.GetValue("VERSION_ACTIVE").StringValue.Split('#');
                // VERSION_ACTIVE is a '#'-separated list. The app version joined with
                // VersionEncrypt must match one entry exactly, otherwise the build is treated as
                // outdated.
                if (!UltiGenerics.ExistInList(Application.version + Gamemanager.Instance.VersionEncrypt, versionActive.ToList()))
                {
                    isNewVersion = true;
                }
                else
                {
                    isNewVersion = false;
                }

                string currentBranch = FirebaseRemoteConfig.GetValue(Config.GetVersionBranch()).StringValue;
                bool isMaintain = FirebaseRemoteConfig.GetValue(Config.GetMaintainBranch()).BooleanValue;
                string maintainTime = FirebaseRemoteConfig.GetValue(Config.GetMaintainTimeBranch()).StringValue;

                // Under maintenance, and below for an outdated build, no data is loaded and
                // isCanRead is not set.
                if (isMaintain)
                {
                    return;
                }
                if (isNewVersion)
                {
                    PopupImagniationController.Instance.AvailableVersionUpdate();
                }
                else
                {
                    // Downloads only when the remote database or branch differs from the markers
                    // SaveData stored, otherwise the stored copy is reused.
                    if (!currentDatabase.Equals(Config.GetOPCurrentDatabase()) || !currentBranch.Equals(Config.GetOPCurrentBranch()))
                    {
                        SetUpAndDownloadFireBaseDatabase();
                    }
                    else
                    {
                        // This read is scheduled on the calling thread's synchronization context.
                        Task.Factory.StartNew(() =>
                        {
                            Config.data = Config.GetObscuredPlayerPrefsDatabase();
                            isCanRead = true;
                            Config.ReadDatabase();
                        }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                }
            }
            else
            {
                // When no fetched values were activated, the stored copy is read instead.
                Task.Factory.StartNew(() =>
                {
                    Config.data = Config.GetObscuredPlayerPrefsDatabase();
                    isCanRead = true;
                    Config.ReadDatabase();
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }
    }

    public void SetUpAndDownloadFireBaseDatabase()
    {
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance,
            FirebaseRemoteConfig.GetValue("FIREBASE_DATABASE_URL").StringValue);
        var reference = FirebaseDatabase.DefaultInstance.RootReference;
        string url = Gamemanager.Instance.BuildBranch.ToString() + "/" +
                     FirebaseRemoteConfig.GetValue(Config.GetVersionBranch()).StringValue +
                     "/game-data";
        FirebaseDatabase.DefaultInstance.GetReference(url)
            .GetValueAsync().ContinueWith(DataReceive, TaskScheduler.FromCurrentSynchronizationContext());

        // Besides the one-time read, this listener keeps replacing Config.data with later values
        // at the same path.
        FirebaseDatabase.DefaultInstance.GetReference(url).ValueChanged +=
            HandleValueChanged;
    }

    private void DataReceive(Task<DataSnapshot> task)
    {
        // On a fault the stored copy is read, as when the remote values are not active.
        if (!task.IsFaulted && task.IsCompleted)
        {
            Config.data = task.Result.GetRawJsonValue();
            // isSaveNewData marks this copy as not yet persisted, and SaveData clears it.
            // StatusFirebase 1 marks a successful download.
            isSaveNewData = true;
            isCanRead = true;
            StatusFirebase = 1;
            Config.ReadDatabase();
        }
        else
        {
            Config.data = Config.GetObscuredPlayerPrefsDatabase();
            isCanRead = true;
            Config.ReadDatabase();
        }
    }

    public void SaveData()
    {
        isSaveNewData = false;
        Config.SetObscuredPlayerPrefsDatabase(Config.data);
        // These stored markers make the next launch's comparison in RemoteDataFetched match, so
        // the download is skipped.
        Config.SetOPCurrentDatabase(FirebaseRemoteConfig.GetValue("CURRENT_DATABASE").StringValue);
        Config.SetOPCurrentBranch(FirebaseRemoteConfig.GetValue(Config.GetVersionBranch()).StringValue);
        ObscuredPrefs.Save();
    }

    public void HandleValueChanged(object sender, ValueChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            return;
        }

        // Only Config.data is replaced and ReadDatabase is not called, so the new values take
        // effect when Config.data is next read.
        Config.data = args.Snapshot.GetRawJsonValue();
    }
}
