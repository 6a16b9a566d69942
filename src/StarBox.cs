/*
 * Shows the first count star objects and hides the rest; a count of 0 hides all of them, and a
 * count above Stars.Length shows all of them.
 */
using UnityEngine;

public class StarBox : MonoBehaviour
{
    public Transform[] Stars;

    public void SetStars(int count)
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].gameObject.SetActive((i < count) ? true : false);
        }
    }
}
