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
    private float currentTime;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (currentTime > 0)
        {
            currentTime -= Time.unscaledDeltaTime;
            if (currentTime < 0) currentTime = 0;
        }
        SetVideoButton();
    }

    public void SetEnable()
    {
        SetVideoButton();
    }

    public void DoCountTimer()
    {
        currentTime = VideoCoolTime;
        SetVideoButton();
    }

    private void SetVideoButton()
    {
        bool isFree = currentTime <= 0;
        int sec = Mathf.CeilToInt(currentTime);
        VideoButton.interactable = isFree;
        VideoTimerText.text = isFree ? "FREE" : string.Format("{0:00}:{1:00}", sec / 60, sec % 60);
    }
}
