using UnityEngine;

/// <summary>
/// The overlay shown while a video plays.
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public static LoadingPanel Instance;

    public GameObject Panel;

    private void Awake()
    {
        Instance = this;
    }

    public void SetEnable()
    {
        Panel.SetActive(true);
    }

    public void SetDisable()
    {
        Panel.SetActive(false);
    }
}
