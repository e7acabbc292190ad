// Stand-in for the WJ platform SDK's WJUtils: the game's bridge to the device's native code.
// Calls that would open something on the device (a URL, a dialog, a mail, a rating prompt, a
// report, a video, a purchase ...) are logged with Debug.Log and recorded in WJUtils.Calls as one
// string each: the method name, then its arguments, joined by '|' (null as empty, bools as
// True/False, ints as numbers), e.g. "OpenURL|https://x.example/|True". Device facts and remote
// config answers come from WJUtils.Settings. Md5, the Ansi helpers and the GameObject helpers do
// the real work. Calls, the video/purchase queue, unlocked keys, the kept callback, live Ansi
// buffers and the OnGetFreeRewardVideoClose subscribers are dropped on Player.Resetting;
// Settings are kept (Settings.Restore() clears them).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class WJUtils
{
    public delegate void RewardVideoCallbackDelegate(string getFreeLockKey, int rewarded);
    public delegate void OnActionCallbackDelegate(int action, string result);

    public static event RewardVideoCallbackDelegate OnGetFreeRewardVideoClose;

    // Stand-in only: the recorded device calls, oldest first.
    public static readonly List<string> Calls = new List<string>();

    // Stand-in only: what the device would answer. Each value is the override when set (set null to
    // go back), else the environment variable (where one is named), else the default.
    public static class Settings
    {
        static string s_channel, s_device, s_lang;
        static bool? s_network, s_videoReady, s_videoRewards, s_forceFreeItem;

        public static readonly Dictionary<int, string> RemoteConfig = new Dictionary<int, string>();

        public static string Channel { get { return s_channel ?? Env("UNITY_STUB_CHANNEL", "GOOGLE"); } set { s_channel = value; } }
        public static string DeviceId { get { return s_device ?? Env("UNITY_STUB_DEVICE", "stub-device-0001"); } set { s_device = value; } }
        // A SystemLanguage name (WJChannelUtils.GetLanguageByChannel parses it).
        public static string Language { get { return s_lang ?? Env("UNITY_STUB_LANG", "English"); } set { s_lang = value; } }
        public static bool NetworkAvailable { get { return s_network ?? true; } set { s_network = value; } }
        public static bool RewardVideoReady { get { return s_videoReady ?? Flag("UNITY_STUB_VIDEO_READY", false); } set { s_videoReady = value; } }
        // Whether a played video is watched to the end (rewarded=1, key unlocked) or closed early (0).
        public static bool RewardVideoRewards { get { return s_videoRewards ?? true; } set { s_videoRewards = value; } }
        public static bool ForceGetFreeItem { get { return s_forceFreeItem ?? Flag("UNITY_STUB_FORCE_FREE_ITEM", false); } set { s_forceFreeItem = value; } }

        public static void Restore()
        {
            s_channel = s_device = s_lang = null;
            s_network = s_videoReady = s_videoRewards = s_forceFreeItem = null;
            RemoteConfig.Clear();
        }

        internal static string Env(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? def : v;
        }

        static bool Flag(string name, bool def)
        {
            string v = Env(name, null);
            if (v == null) return def;
            v = v.Trim().ToLowerInvariant();
            return v == "1" || v == "true" || v == "yes";
        }
    }

    static readonly HashSet<string> s_unlocked = new HashSet<string>();
    static readonly HashSet<IntPtr> s_ansi = new HashSet<IntPtr>();
    static readonly List<KeyValuePair<int, Action>> s_due = new List<KeyValuePair<int, Action>>();
    static bool s_hooked;
    static int s_lastAction;
    static OnActionCallbackDelegate s_lastCallback;

    static WJUtils()
    {
        Player.Resetting += ResetState;
    }

    static void ResetState()
    {
        Calls.Clear();
        OnGetFreeRewardVideoClose = null;
        s_unlocked.Clear();
        s_due.Clear();
        if (s_hooked)
        {
            Player.FrameUpdate -= OnFrame;
            s_hooked = false;
        }
        s_lastAction = 0;
        s_lastCallback = null;
        foreach (IntPtr p in s_ansi) Marshal.FreeHGlobal(p);
        s_ansi.Clear();
    }

    static void Record(string name, params object[] args)
    {
        var sb = new StringBuilder(name);
        foreach (object a in args) sb.Append('|').Append(a == null ? "" : a.ToString());
        string entry = sb.ToString();
        Calls.Add(entry);
        Debug.Log("[WJUtils] " + entry);
    }

    // Runs the action on a later frame: it waits out the frame it was queued in.
    static void Later(Action action)
    {
        s_due.Add(new KeyValuePair<int, Action>(1, action));
        if (!s_hooked)
        {
            Player.FrameUpdate += OnFrame;
            s_hooked = true;
        }
    }

    static void OnFrame(float dt)
    {
        var now = new List<Action>();
        for (int i = 0; i < s_due.Count; i++)
        {
            if (s_due[i].Key > 0) s_due[i] = new KeyValuePair<int, Action>(s_due[i].Key - 1, s_due[i].Value);
            else { now.Add(s_due[i].Value); s_due.RemoveAt(i--); }
        }
        foreach (Action a in now) a();
    }

    // ---- device facts ----
    public static string GetChannelName() { return Settings.Channel; }
    public static string GetAppBundleID() { return Settings.Env("UNITY_STUB_BUNDLE", "com.example.game"); }
    public static string GetDeviceUID() { return Settings.DeviceId; }
    public static string GetThisAppVerName() { return Settings.Env("UNITY_STUB_VERSION", "1.0.0"); }
    public static string GetDeviceOSFullname() { return "Android 10"; }
    public static bool IsNetworkAvailable() { return Settings.NetworkAvailable; }

    // Remote config answer for the action id: Settings.RemoteConfig, else env UNITY_STUB_REMOTE_<id>, else "".
    public static string CallAction_Retstr(int action, string param = "")
    {
        string v;
        if (Settings.RemoteConfig.TryGetValue(action, out v)) return v ?? "";
        return Settings.Env("UNITY_STUB_REMOTE_" + action, "");
    }

    // ---- recorded device calls ----
    public static void OpenURL(string url, bool inApp = false) { Record("OpenURL", url, inApp); }
    public static void ShowMessageBox(string titleAndMessage) { Record("ShowMessageBox", titleAndMessage); }
    public static void PromptForRating(string title, string msg, string rateUrl) { Record("PromptForRating", title, msg, rateUrl); }
    public static void ShowAwardDialog(string appId, string url) { Record("ShowAwardDialog", appId, url); }
    public static void ShowMoreGameDialog(string title, string url) { Record("ShowMoreGameDialog", title, url); }
    public static void ReportMoreGameShow(string moreGameType) { Record("ReportMoreGameShow", moreGameType); }
    public static void ReportMoreGameClick(string moreGameType) { Record("ReportMoreGameClick", moreGameType); }
    public static void Broadcast(string funcName) { Record("Broadcast", funcName); }
    public static void Broadcast(string funcName, object param) { Record("Broadcast", funcName, param); }
    public static void CallAction_Void(int action, string param = "") { Record("CallAction_Void", action, param); }

    // Recorded; the callback is kept for Native_Callback (the device would answer through it later).
    public static void CallAction_Void_Callback(int action, int value, string param = "", OnActionCallbackDelegate callback = null)
    {
        Record("CallAction_Void_Callback", action, value, param);
        s_lastAction = action;
        s_lastCallback = callback;
    }

    // What the native side sends back: "action|result" calls the kept callback with (action, result);
    // anything else calls it with (the last CallAction_Void_Callback action, param).
    public static void Native_Callback(string param)
    {
        if (s_lastCallback == null) return;
        int action = s_lastAction;
        string result = param;
        int bar = param == null ? -1 : param.IndexOf('|');
        int parsed;
        if (bar > 0 && int.TryParse(param.Substring(0, bar), out parsed))
        {
            action = parsed;
            result = param.Substring(bar + 1);
        }
        s_lastCallback(action, result);
    }

    // Subscriptions are never active here: recorded, nothing else happens.
    public static void CheckSubscriptionActive() { Record("CheckSubscriptionActive"); }

    // Never paid: the callback gets (action, "0") on a later frame.
    public static void InAppPurchase(int action, string productId, OnActionCallbackDelegate callback)
    {
        Record("InAppPurchase", action, productId);
        if (callback != null) Later(() => callback(action, "0"));
    }

    // ---- reward video ----
    public static bool IsGetFreeRewardVideoReady(bool showLoading = false, string getFreeLockKey = "")
    {
        return Settings.RewardVideoReady;
    }

    public static bool IsGetFreeUnlocked(string getFreeLockKey)
    {
        return getFreeLockKey != null && s_unlocked.Contains(getFreeLockKey);
    }

    // Recorded. When ready, the video "plays" and OnGetFreeRewardVideoClose(key, 1) is raised on a later
    // frame with the key unlocked (or (key, 0) when Settings.RewardVideoRewards is false). When not
    // ready nothing plays and no event comes, as on a device.
    public static void PlayGetFreeRewardVideo(string lockKey, bool showLoading)
    {
        Record("PlayGetFreeRewardVideo", lockKey, showLoading);
        if (!Settings.RewardVideoReady)
        {
            Debug.Log("[WJUtils] reward video not ready");
            return;
        }
        int rewarded = Settings.RewardVideoRewards ? 1 : 0;
        Later(() =>
        {
            if (rewarded == 1 && lockKey != null) s_unlocked.Add(lockKey);
            OnGetFreeRewardVideoClose?.Invoke(lockKey, rewarded);
        });
    }

    // ---- helpers doing real work ----
    public static string Md5(string input)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input ?? ""));
        return Convert.ToHexString(hash); // upper case; callers lower-case it
    }

    public static IntPtr CreateAnsi(string str)
    {
        IntPtr p = Marshal.StringToHGlobalAnsi(str ?? "");
        s_ansi.Add(p);
        return p;
    }

    public static string AnsiToStr(IntPtr ptr)
    {
        return ptr == IntPtr.Zero ? null : Marshal.PtrToStringAnsi(ptr);
    }

    // Frees a buffer from CreateAnsi; a pointer not handed out (or already released) is ignored.
    public static void ReleaseAnsi(IntPtr ptr)
    {
        if (s_ansi.Remove(ptr)) Marshal.FreeHGlobal(ptr);
        else if (ptr != IntPtr.Zero) Debug.LogWarning("[WJUtils] ReleaseAnsi: unknown pointer");
    }

    // Hit tests. The screen point goes to world through the camera (Camera.main when none is given; as
    // is when there is no camera at all). A GameObject is hit when the point is inside its Collider2D
    // or, for a RectTransform, inside its rect in world space. checkChildren also tests every active
    // descendant. The out forms fill hit.point (the world point), hit.transform and hit.distance.
    public static bool IsScreenPointHitGameObject(Vector3 screenPoint, GameObject go, bool checkChildren = false)
    {
        RaycastHit hit;
        return HitTest(ToWorld(screenPoint, null), go, checkChildren, out hit);
    }

    public static bool IsScreenPointHitGameObject(Vector3 screenPoint, GameObject go, out RaycastHit hit, bool checkChildren = false)
    {
        return HitTest(ToWorld(screenPoint, null), go, checkChildren, out hit);
    }

    public static bool IsScreenPointHitGameObject(Vector3 screenPoint, GameObject go, Camera camera, bool checkChildren = false)
    {
        RaycastHit hit;
        return HitTest(ToWorld(screenPoint, camera), go, checkChildren, out hit);
    }

    public static bool IsScreenPointHitGameObject(Vector3 screenPoint, GameObject go, Camera camera, out RaycastHit hit, bool checkChildren = false)
    {
        return HitTest(ToWorld(screenPoint, camera), go, checkChildren, out hit);
    }

    // World-point forms: the camera is not needed for the test and is accepted for the same call shapes.
    public static bool IsWorldPointHitGameObject(Vector3 worldPoint, GameObject go, bool checkChildren = false)
    {
        RaycastHit hit;
        return HitTest(worldPoint, go, checkChildren, out hit);
    }

    public static bool IsWorldPointHitGameObject(Vector3 worldPoint, GameObject go, out RaycastHit hit, bool checkChildren = false)
    {
        return HitTest(worldPoint, go, checkChildren, out hit);
    }

    public static bool IsWorldPointHitGameObject(Vector3 worldPoint, GameObject go, Camera camera, bool checkChildren = false)
    {
        RaycastHit hit;
        return HitTest(worldPoint, go, checkChildren, out hit);
    }

    public static bool IsWorldPointHitGameObject(Vector3 worldPoint, GameObject go, Camera camera, out RaycastHit hit, bool checkChildren = false)
    {
        return HitTest(worldPoint, go, checkChildren, out hit);
    }

    static Vector3 ToWorld(Vector3 screenPoint, Camera camera)
    {
        Camera cam = camera ? camera : Camera.main;
        return cam ? cam.ScreenToWorldPoint(screenPoint) : screenPoint;
    }

    static bool HitTest(Vector3 world, GameObject go, bool checkChildren, out RaycastHit hit)
    {
        hit = default(RaycastHit);
        if (!go || !go.activeInHierarchy) return false;
        Transform t = Contains(go.transform, world, checkChildren);
        if (t == null) return false;
        hit.point = world;
        hit.transform = t;
        hit.distance = Mathf.Abs(t.position.z - world.z);
        return true;
    }

    static Transform Contains(Transform t, Vector3 world, bool checkChildren)
    {
        if (!t.gameObject.activeInHierarchy) return null;
        Collider2D col = t.GetComponent<Collider2D>();
        if (col != null && col.OverlapPoint(world)) return t;
        RectTransform rt = t as RectTransform;
        if (rt != null && rt.rect.Contains((Vector2)rt.InverseTransformPoint(world))) return t;
        if (!checkChildren) return null;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform found = Contains(t.GetChild(i), world, true);
            if (found != null) return found;
        }
        return null;
    }

    // Direct children only.
    public static GameObject FindGameObjectByName(GameObject parent, string name)
    {
        if (!parent) return null;
        Transform t = parent.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject child = t.GetChild(i).gameObject;
            if (child.name == name) return child;
        }
        return null;
    }

    // All descendants, depth first (the parent itself is not tested).
    public static GameObject FindGameObjectByNameInAllChildren(GameObject parent, string name)
    {
        if (!parent) return null;
        Transform t = parent.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject child = t.GetChild(i).gameObject;
            if (child.name == name) return child;
            GameObject found = FindGameObjectByNameInAllChildren(child, name);
            if (found != null) return found;
        }
        return null;
    }

    // Resources.Load<GameObject>(path) instantiated; null (with an error logged) when there is no such prefab.
    public static GameObject InstantiatePrefab(string path)
    {
        GameObject prefab = LoadPrefab(path);
        return prefab ? Object.Instantiate(prefab) : null;
    }

    public static GameObject InstantiatePrefab(string path, GameObject parent)
    {
        GameObject prefab = LoadPrefab(path);
        if (!prefab) return null;
        return parent ? Object.Instantiate(prefab, parent.transform, false) : Object.Instantiate(prefab);
    }

    public static GameObject InstantiatePrefab(string path, Vector3 position, Quaternion rotation, GameObject parent)
    {
        GameObject prefab = LoadPrefab(path);
        if (!prefab) return null;
        return parent ? Object.Instantiate(prefab, position, rotation, parent.transform) : Object.Instantiate(prefab, position, rotation);
    }

    static GameObject LoadPrefab(string path)
    {
        GameObject prefab = string.IsNullOrEmpty(path) ? null : Resources.Load<GameObject>(path);
        if (!prefab) Debug.LogError("[WJUtils] no prefab at Resources/" + path);
        return prefab;
    }

    // Parents child under parent keeping its local values; resetTransform then zeroes its local
    // position and rotation and sets its scale to one. Returns the child.
    public static GameObject AddChild(GameObject parent, GameObject child, bool resetTransform = true)
    {
        if (!child) return child;
        child.transform.SetParent(parent ? parent.transform : null, false);
        if (resetTransform)
        {
            child.transform.localPosition = Vector3.zero;
            child.transform.localRotation = Quaternion.identity;
            child.transform.localScale = Vector3.one;
        }
        return child;
    }
}
