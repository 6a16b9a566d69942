// Stand-in for the Facebook SDK (Facebook.Unity.FB), written for this project: initialises at once,
// sends nothing.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static string AppId { get { return "0"; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Debug.Log("Facebook stand-in: app activated"); }
    }
}
