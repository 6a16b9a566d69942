using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dictionary tab's supply text: monsters on the field out of the maximum.
/// </summary>
public class DictionaryManager : MonoBehaviour
{
    public static DictionaryManager Instance;

    public Text SupplyText;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        SetSupplyText();
    }

    public void SetSupplyText()
    {
        SupplyText.text = string.Format("{0}/{1}", DataManager.CurrentSupplyCount, DataManager.MaxSupplyCount);
    }
}
