/*
 * Initialises the Facebook SDK on wake and activates the app; the object survives scene loads, and
 * if the SDK is already initialised Awake activates at once instead of waiting for InitCallback.
 */
using UnityEngine;
using Facebook.Unity;
/// <summary>
/// 페이스북 SDK 초기화
/// </summary>
public class FacebookManager : MonoBehaviour {
    private void Awake() {
        DontDestroyOnLoad(gameObject);
        if (!Facebook.Unity.FB.IsInitialized) {
            FB.Init(InitCallback, null);
            Debug.Log("FBInit is called with appID:" + FB.AppId);
        }else {
            Facebook.Unity.FB.ActivateApp();
        }
    }

    private void InitCallback() {
        if (Facebook.Unity.FB.IsInitialized) {
            Facebook.Unity.FB.ActivateApp();
            Debug.Log("Activited App");
        }else {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }
}
