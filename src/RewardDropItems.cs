using UnityEngine;

/// <summary>
/// One falling loot item of a reward.
/// </summary>
public class RewardDropItems : MonoBehaviour
{
    [HideInInspector]
    public RectTransform myRect;
    [HideInInspector]
    public Rigidbody2D myRig;

    private void Awake()
    {
        myRect = GetComponent<RectTransform>();
        myRig = GetComponent<Rigidbody2D>();
    }
}
