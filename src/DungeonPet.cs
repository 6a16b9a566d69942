/*
 * Drives a dungeon pet that pops in with a scale tween and smoke, bobs on an endless yoyo tween,
 * and drifts left and right between random bounds around myXOffset. While FightManager reports a
 * fight, Update counts the cooldown down and, at zero, fires the SkillManager pet skill for its
 * type and shakes its body. InitStats takes the damage and cooldown from DungeonManager; until it
 * runs MaxCoolTime is zero, so the skill would fire on every fight frame.
 */
using UnityEngine;
using DG.Tweening;

public class DungeonPet : MonoBehaviour
{
    public PetType myType;
    Transform myTransform;
    Transform myBody;
    public float myXOffset;
    public float currentCoolTime;
    float MaxCoolTime;
    float DamageOrTime;
    int myLevel;

    public float targetXLeft;
    public float targetXRight;
    float moveSpeed;
    bool MovingRight;

    float minOffsetY = 5.5f;
    float MaxOffsetY = 5.75f;
    float DefaultMaxOffsetY = 5.75f;

    string bodyName = "Body";

    private void Awake()
    {
        myTransform = transform;
        myBody = myTransform.Find(bodyName);
    }

    private void OnEnable()
    {
        myTransform.localScale = Vector3.zero;
        myTransform.DOScale(Vector3.one, 1.5f).SetEase(Ease.OutSine);
        ParticleManager.Instance.SpawnSmokeParticle(myTransform.position);
        myTransform.localPosition = new Vector2(myXOffset, minOffsetY);
        MovingRight = Random.Range(0, 2).Equals(0);
        // Each enable rolls the bob height anew, up to 0.3 above the default.
        MaxOffsetY = DefaultMaxOffsetY + Random.Range(0, 0.3f);
        myBody.rotation = Quaternion.Euler(0, 0, 0);
        ResetMovePoss();
        DoMoveUp();
    }

    public void InitStats(int lev)
    {
        int index = (int)myType;
        DamageOrTime = DungeonManager.Instance.GetDamage(index);
        MaxCoolTime = DungeonManager.Instance.GetTime(index);
        SetCurrenTimeMax();
    }

    void OnDisable()
    {
        // Kills the position and scale tweens on the transform without completing them, so the
        // next OnEnable starts its own tweens.
        myTransform.DOKill(false);
    }

    private void Update()
    {
        DoRandomMove();
        RealeaseBodyYPos();
        if (!FightManager.Instance.StartFight)
            return;
        // Reaching zero or below fires once and resets to the full MaxCoolTime, dropping that
        // frame's overshoot.
        if (currentCoolTime > 0)
            currentCoolTime -= Time.deltaTime * 1;
        else
        {
            DoSkill();
            SetCurrenTimeMax();
        }
    }

    void SetCurrenTimeMax() { currentCoolTime = MaxCoolTime; }

    void DoSkill()
    {
        switch (myType)
        {
            case PetType.TYPE_1:
                SkillManager.Instance.PetSkill_1(DamageOrTime);
                break;
            case PetType.TYPE_2:
                SkillManager.Instance.PetSkill_2(DamageOrTime);
                break;
            case PetType.TYPE_3:
                SkillManager.Instance.PetSkill_3(DamageOrTime);
                break;
        }
        DoSkillAnimation();
    }

    void DoSkillAnimation()
    {
        myBody.DOShakeRotation(1, 90, 10, 5, true);
    }

    void DoMoveUp()
    {
        myTransform.DOLocalMoveY(MaxOffsetY, Random.Range(0.5f, 1f), false)
            .SetEase(Ease.OutSine)
            .SetLoops(-1, LoopType.Yoyo);
    }

    void DoRandomMove()
    {
        // Only x is targeted; y is taken from the current position so the drift does not fight the
        // vertical yoyo tween.
        Vector2 targetPos = new Vector2(MovingRight ? targetXRight : targetXLeft, myTransform.localPosition.y);
        if (Vector2.Distance(myTransform.localPosition, targetPos) >= 0.02f)
            myTransform.localPosition = Vector2.MoveTowards(myTransform.localPosition, targetPos, Time.deltaTime * moveSpeed);
        else
        {
            MovingRight = !MovingRight;
            ResetMovePoss();
        }
    }

    void RealeaseBodyYPos()
    {
        if (Vector2.Distance(myBody.localPosition, Vector2.zero) >= 0.02f)
            myBody.localPosition = Vector2.MoveTowards(myBody.localPosition, Vector2.zero, Time.deltaTime * 17);
    }

    /// <summary>
    /// Rerolls the patrol: with myXOffset 1, the left bound lands in 0.6 to 0.8, the right in 1.2
    /// to 1.4, and speed is 0.06 to 0.10 units per second.
    /// </summary>
    void ResetMovePoss()
    {
        float poss = myXOffset;
        targetXLeft = poss - Random.Range(0.2f, 0.4f);
        targetXRight = poss + Random.Range(0.2f, 0.4f);
        moveSpeed = Random.Range(0.06f, 0.10f);
    }
}
