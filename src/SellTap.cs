using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The info panel's sell button and the gold it gives.
/// </summary>
public class SellTap : MonoBehaviour
{
    public Button SellButton;
    public Text CostText;

    public void SetSelltap(bool canSell, int cost)
    {
        SellButton.interactable = canSell;
        CostText.text = string.Format("+{0}", cost);
    }
}
