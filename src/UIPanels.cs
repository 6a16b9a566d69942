/*
 * Turns its own game object on and off. For a popup that is not shown immediately, it first stops
 * any pop still running. It then grows the panel from 0.8 to full scale over 0.2 s on unscaled
 * time, so the pop also plays while the game is paused.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shows and hides the panel it sits on; popups pop in.
/// </summary>
public class UIPanels : MonoBehaviour
{
    private Transform myTransform;

    private float PopStartScale = 0.8f;
    private float PopDuration = 0.2f;

    private void Awake()
    {
        myTransform = transform;
    }

    public void DoActive(bool isPopup, bool isImmediately)
    {
        gameObject.SetActive(true);
        if (isPopup && !isImmediately)
        {
            myTransform.DOKill();
            myTransform.localScale = Vector3.one * PopStartScale;
            myTransform.DOScale(Vector3.one, PopDuration).SetUpdate(true);
        }
    }

    public void DoDeactive()
    {
        gameObject.SetActive(false);
    }
}
