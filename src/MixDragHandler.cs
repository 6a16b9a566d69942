/*
 * Keeps one active grid box under GridHead for each monster on the field, instantiating boxes only
 * when there are too few and hiding the extras instead of destroying them.
 */
using UnityEngine;

/// <summary>
/// The grid of boxes on tab 0, one per monster on the field.
/// </summary>
public class MixDragHandler : MonoBehaviour
{
    public static MixDragHandler Instance;

    public RectTransform GridHead;
    public RectTransform GridBoxPrefab;
    public RectTransform TopBox;

    private void Awake()
    {
        Instance = this;
    }

    public void SpawnGridBoxes()
    {
        GridHead.gameObject.SetActive(true);
        int count = MixManager.Instance.CurrentSpawnedMonster.Count;
        // Boxes are never destroyed, so the child count only grows; with 5 boxes and 3 monsters,
        // boxes 3 and 4 stay inactive.
        while (GridHead.childCount < count)
        {
            Instantiate(GridBoxPrefab.gameObject, GridHead);
        }
        for (int i = 0; i < GridHead.childCount; i++)
        {
            GridHead.GetChild(i).gameObject.SetActive(i < count);
        }
    }

    public void OnChangeToggle()
    {
        // Only the head is hidden; the next SpawnGridBoxes turns it back on.
        GridHead.gameObject.SetActive(false);
    }

    public void DoTopBoxDisable()
    {
        TopBox.gameObject.SetActive(false);
    }
}
