/*
 * Activates the background and paints every sprite in its four layer groups with one color, chosen
 * by index from a serialized palette.
 */
using UnityEngine;

public class DungeonBackGround : MonoBehaviour
{

    public Transform myTransform;
    public Color[] colors;

    public SpriteRenderer[] BG_First;
    public SpriteRenderer[] BG_Second;
    public SpriteRenderer[] BG_Third;
    public SpriteRenderer[] BG_Fourth;


    private void Awake()
    {
        myTransform = transform;
    }

    public void SetEnable(int index)
    {
        gameObject.SetActive(true);

        // The index must fall within colors; otherwise indexing throws after the object has
        // already been activated.
        var col = colors[index];

        SetColorArray(BG_First, col);
        SetColorArray(BG_Second, col);
        SetColorArray(BG_Third, col);
        SetColorArray(BG_Fourth, col);

    }

    void SetColorArray(SpriteRenderer[] box, Color col)
    {
        for (int i = 0; i < box.Length; i++)
        {
            box[i].color = col;
        }
    }

}
