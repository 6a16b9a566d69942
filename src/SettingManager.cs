/*
 * Keeps the BGM toggle and SoundManager's mute flag in step, with the toggle on meaning not muted.
 * Init copies the flag into the toggle without firing the listener. Each change the user makes
 * writes the inverse back to the flag and to the music source's mute.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings tab: the BGM toggle (on = music plays).
/// </summary>
public class SettingManager : MonoBehaviour
{
    public static SettingManager Instance;

    public Toggle BGMToggle;

    private void Awake()
    {
        Instance = this;
        BGMToggle.onValueChanged.AddListener(OnChangeBGM);
    }

    public void Init()
    {
        BGMToggle.SetIsOnWithoutNotify(!SoundManager.Instacne.BGMmuted);
    }

    private void OnChangeBGM(bool isOn)
    {
        SoundManager.Instacne.BGMmuted = !isOn;
        SoundManager.Instacne.BGMSource.mute = SoundManager.Instacne.BGMmuted;
    }
}
