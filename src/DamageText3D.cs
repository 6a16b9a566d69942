/*
 * Pooled floating text. On spawn it registers with DamageTextManager and reads the position and
 * damage staged there just before spawning. It then rises while shrinking and despawns itself, and
 * despawn unregisters it.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class DamageText3D : MonoBehaviour
{
    private TextMeshPro myText;

    private Transform myTransform;

    Color DefaultColor;

    private float fadeTime = 1f;

    public bool isNoLimitText = false;

    private void Awake()
    {
        myTransform = transform;

        if (myText == null)
        {
            myText = myTransform.Find("Body").GetComponent<TextMeshPro>();
        }
        DefaultColor = myText.color;
    }

    public void OnSpawned()
    {
        DamageTextManager.Instance.AddOnList(this);

        myTransform.localScale = Vector3.one * 1.5f;

        // Only x and y come from the staged position; z is forced to 1.
        myTransform.position = new Vector3(DamageTextManager.Instance.tempPos.x, DamageTextManager.Instance.tempPos.y, 1);

        SpawnMobDamageText(DamageTextManager.Instance.Damage, isNoLimitText);
    }

    public void OnDespawned()
    {
        DamageTextManager.Instance.RemoveOnList(this);
    }

    public void SpawnMobDamageText(float damage,bool isNoLimit)
    {
        // Pooled objects are reused, so a tween left from an earlier life could otherwise move
        // this text or despawn it early through its OnComplete.
        myTransform.DOKill();

        myText.color = DefaultColor;
        // isNoLimit shows "MISS" instead of the number; a damage of 12 shows "-12".
        myText.text = isNoLimit ? "MISS" : string.Format("-{0}", damage);
        myTransform.DOMoveY(myTransform.position.y + 1, fadeTime);
        myTransform.DOScale(Vector3.one * 0.75f, fadeTime).SetEase(Ease.InBack).OnComplete(() => 
        {
            GameManager.SetDespawn(myTransform);
        });

    }
}
