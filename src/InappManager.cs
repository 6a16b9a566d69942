using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop tab: its free video waits for a countdown after each use.
/// </summary>
public class InappManager : MonoBehaviour
{
    public static InappManager Instance;

    public Button VideoButton;
    public Text VideoTimerText;

    private float VideoCoolTime = 300f;
    // Unscaled time when the video is free again; the countdown also runs while the shop is closed.
    private float freeAt;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        SetVideoButton();
    }

    public void SetEnable()
    {
        SetVideoButton();
    }

    public void DoCountTimer()
    {
        freeAt = Time.unscaledTime + VideoCoolTime;
        SetVideoButton();
    }

    private void SetVideoButton()
    {
        float left = freeAt - Time.unscaledTime;
        bool isFree = left <= 0;
        int sec = Mathf.CeilToInt(left);
        VideoButton.interactable = isFree;
        VideoTimerText.text = isFree ? "FREE" : string.Format("{0:00}:{1:00}", sec / 60, sec % 60);
    }
}
