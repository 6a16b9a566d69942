/*
 * Moves a pooled projectile in a straight line toward its target's HitStandard position captured
 * in Init and applies damage on arrival. Init must run after spawning to set shooter, target and
 * damage; OnSpawned and OnDespawned keep MissileManager's list in step with the pool.
 */
using UnityEngine;
using DG.Tweening;

public class MissileObject : MonoBehaviour
{
    public Transform myTransform;
    private Transform myBody;
    private LivingEntity ShootedMob;
    private LivingEntity target;
    private Vector3 targetPosition;
    private float Damage;
    public bool AutoRotation;
    public float RotSpeed;
    public bool isBossMissile;

    private void Awake() {
        myTransform = this.transform;
        myBody = myTransform.Find("Body");
    }

    private void OnSpawned() {
        MissileManager.Instance.AddMissileOnList(this);
        SoundManager.Instacne.OnShootMissile();
    }

    private void OnDespawned() {
        myTransform.DOKill();
        MissileManager.Instance.RemoveMissileOnList(this);
    }

    public void Init(Vector2 myPos, LivingEntity StandardMob, LivingEntity TargetMob, float dmg) {
        ShootedMob = StandardMob;
        myTransform.position = myPos;
        Damage=dmg;
        target = TargetMob;
        // The position is fixed at launch; the missile does not follow a target that moves
        // afterwards.
        targetPosition = new Vector2(TargetMob.HitStandard.position.x, TargetMob.HitStandard.position.y);
       
        if(!AutoRotation) {
            GameManager.SetRot(myBody, TargetMob.HitStandard.position);
        }
    }

    private void FixedUpdate() {        
        if (AutoRotation) {            
            myBody.Rotate(Vector3.forward * (Time.fixedDeltaTime * RotSpeed),Space.Self);
            
        }

        if (Vector2.Distance(myTransform.position, targetPosition) < 0.75f) {
            Arrived();
        }
        else {
            myTransform.position = Vector3.MoveTowards(myTransform.position, targetPosition, Time.fixedDeltaTime * Enums.MissileSpeed);
        }        
    }

    public void Arrived() {
        SoundManager.Instacne.OnArrowArrived();
        // A target that died in flight takes no damage, but the missile still despawns; the type
        // argument is 1 for boss missiles and 0 otherwise.
        if (target.isAlive) {
            target.TakeDamage(ShootedMob, Damage, isBossMissile ? 1: 0);
        }        
        GameManager.SetDespawn(myTransform);
    }
}
