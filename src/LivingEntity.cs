using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the field's monsters and the stage/dungeon enemies: fights on its own while
/// FightManager.StartFight is set (attacks, casts its skill), takes damage, poison, stun and heal.
/// The base class is the enemy side; Monster overrides the player side.
/// </summary>
public class LivingEntity : MonoBehaviour, IDamageable
{
    [HideInInspector]
    public Transform myTransform;
    public Transform HitStandard, ShootPos;

    [HideInInspector]
    public LivingEntity targetMob;
    [HideInInspector]
    public bool isAlive;

    public float startDamage, startHealth, AttackSpeed = 1, SkillCoolTime, SkillContinuesTime;
    public AttackType myAttackType;

    [HideInInspector]
    public float CurrentDamage, CurrentHealth, MaxHealth;

    // Enemy-only data, set by whoever spawns the enemy.
    public bool isBoss;
    public BossType myBossType;
    public BossSkillType myBossSkillType;

    float attackTimer;
    float skillTimer;
    float sturnTimer;

    protected virtual void Awake()
    {
        myTransform = transform;
    }

    /// <summary>
    /// The skill goes before the attack, so an attack that ends the fight this frame never leaves a
    /// skill cast without a target.
    /// </summary>
    protected virtual void Update()
    {
        if (!FightManager.Instance.StartFight || !isAlive) return;

        if (sturnTimer > 0)
        {
            sturnTimer -= Time.deltaTime;
            return;
        }

        if (SkillCoolTime > 0)
        {
            skillTimer += Time.deltaTime;
            if (skillTimer >= SkillCoolTime)
            {
                skillTimer = 0;
                DoSkill();
            }
        }

        attackTimer += Time.deltaTime;
        if (attackTimer >= 1f / AttackSpeed)
        {
            attackTimer = 0;
            targetMob = FindTarget();
            if (targetMob != null) DoAttack();
        }
    }

    protected virtual LivingEntity FindTarget()
    {
        return FightManager.Instance.GetRandomMonster();
    }

    protected virtual void DoAttack()
    {
        if (myAttackType.Equals(AttackType.Missile))
            MissileManager.Instance.SpawnBossMissile(this, myBossType, CurrentDamage);
        else
            targetMob.TakeDamage(this, CurrentDamage, 1);
    }

    protected virtual void DoSkill()
    {
        SkillManager.Instance.DoBossSkill(this, myBossSkillType);
    }

    public virtual void SetStats()
    {
        CurrentDamage = startDamage;
        MaxHealth = startHealth;
    }

    /// <summary>
    /// Same full reset for a first spawn and a revive: stats, full health, timers, stun and poison.
    /// </summary>
    public void Init(bool isReinit)
    {
        StopAllCoroutines();
        SetStats();
        CurrentHealth = MaxHealth;
        isAlive = true;
        attackTimer = 0;
        skillTimer = 0;
        sturnTimer = 0;
        FightManager.Instance.CheckAndSetPlayerHPGage();
    }

    /// <summary>
    /// type picks the damage number: 0 on an enemy, 1 on a monster, 2 skill.
    /// </summary>
    public void TakeDamage(LivingEntity hittedMob, float damage, int type = 0)
    {
        if (!isAlive) return;

        CurrentHealth = GameManager.GetFormatedFloat(CurrentHealth - damage);
        DamageTextManager.Instance.SpawnDamageText(damage, HitStandard.position, type);
        if (CurrentHealth <= 0)
        {
            CurrentHealth = 0;
            isAlive = false;
        }
        FightManager.Instance.CheckAndSetPlayerHPGage();
        if (!isAlive)
        {
            FightManager.Instance.OnEntityDead(this);
        }
    }

    public void GetSturn(float t)
    {
        sturnTimer = t;
    }

    public void GetPoison(float t, float dmg)
    {
        StartCoroutine(PoisonTick(t, dmg));
    }

    private IEnumerator PoisonTick(float t, float dmg)
    {
        WaitForSeconds wait = new WaitForSeconds(1f);
        for (int i = 0; i < (int)t; i++)
        {
            yield return wait;
            TakeDamage(null, dmg, 2);
        }
    }

    public void GetHeal(float amount)
    {
        CurrentHealth = Mathf.Min(GameManager.GetFormatedFloat(CurrentHealth + amount), MaxHealth);
        FightManager.Instance.CheckAndSetPlayerHPGage();
    }
}
