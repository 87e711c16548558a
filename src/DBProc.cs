/*
 * Keeps a single scene object for the Firebase Realtime Database that writes a user's score under
 * fb_users and listens for that user's record. Init must run first: UpdateScore and LoadScore
 * return without acting until it sets isInit. LoadScore only subscribes; results arrive later in
 * HandleValueChanged, which passes the score to SocialManager.
 */
using Firebase.Database;
using System.Collections.Generic;
using Firebase.Unity.Editor;
using UnityEngine;

public class DBProc : MonoBehaviour
{

    public bool isInit {
        get; private set;
    }

    private static DBProc _instance = null;
    public static DBProc Instance {
        get { return _instance; }
    }

    void Awake()
    {
        // The first object to wake keeps the static slot; later copies leave it unchanged.
        if (_instance != null) return;
        _instance = this;
    }

    public void Init()
    {
        // The guard makes Init run once; repeat calls return early.
        if (isInit) return;
        isInit = true;
        Firebase.FirebaseApp app = Firebase.FirebaseApp.DefaultInstance;

        FirebaseEditorExtensions.SetEditorDatabaseUrl(app, "https://game-database.example");
    }

    public void UpdateScore(string usr_id, int score)
    {
        if (!isInit) return;
        DatabaseReference root = FirebaseDatabase.DefaultInstance.RootReference;
        // update score
        Dictionary<string, object> updates = new Dictionary<string, object>();
        // The key is a path, so the update sets the whole fb_users/<usr_id> node to a map holding
        // only score; for example, usr_id "42" and score 7 write {"score": 7} there.
        updates["/fb_users/" + usr_id] = new Dictionary<string, object>()
        {
            { "score", score }
        };
        // The returned task is not awaited, so the method returns before the write finishes.
        root.UpdateChildrenAsync(updates);
    }

    public void LoadScore(string usr_id)
    {
        if (!isInit) return;
        DatabaseReference root = FirebaseDatabase.DefaultInstance.RootReference;
        // The query matches fb_users children whose key equals usr_id, and ValueChanged fires with
        // the current value and again on each later change.
        root.Child("fb_users").OrderByKey().EqualTo(usr_id).ValueChanged += HandleValueChanged;
    }

    void HandleValueChanged(object sender, ValueChangedEventArgs args)
    {
        if(args.DatabaseError != null)
        {
            Debug.LogError(args.DatabaseError.Message);
            return;
        }
        // The result maps each matching user key to its record, so the loop takes the first entry
        // as the match.
        Dictionary<string, object> snap = args.Snapshot.Value as Dictionary<string, object>;
        Dictionary<string, object> dbValues = null;
        if (snap == null) return;
        string first_key = string.Empty;
        foreach (KeyValuePair<string, object> pair in snap)
        {
            first_key = pair.Key;
            dbValues = pair.Value as Dictionary<string, object>;
            break;
        }
        foreach (KeyValuePair<string, object> pair in dbValues)
        {
            Debug.Log("Usr: " + first_key + " K: " + pair.Key + "  V: " + pair.Value.ToString());
            if (pair.Key == "score")
            {
                if (SocialManager.inst)
                {
                    // Parsing the value's string form accepts whatever boxed numeric type the
                    // database returns.
                    SocialManager.inst.SetFriendLevel(first_key, int.Parse(pair.Value.ToString()));
                }
                break;
            }
        }
    }
}
