/*
 * Central registry and spawner for floating damage texts. Callers pass damage and position, which
 * are stored in shared fields that the spawned text reads in its OnSpawned, so the store must
 * happen before EZ_PoolManager.Spawn. It also tracks the live texts and despawns all of them on
 * rebirth.
 */
using EZ_Pooling;
using System.Collections.Generic;
using UnityEngine;

public class DamageTextManager : MonoBehaviour
{
    public static DamageTextManager Instance;

    public List<DamageText3D> currentSpawnedDamageText = new List<DamageText3D>();

    public Vector3 tempPos;
    public float Damage;

    public Transform dmgText_Player, dmgText_Enemy, dmgText_Skill, dmgText_NoLimit;

    private void Awake()
    {
        Instance = this;

        GameManager.OnRebirth += OnRebirth;
    }

    void OnRebirth()
    {
        // Walking from the end keeps the loop valid if a despawn removes its own entry from this
        // list.
        for (int i = currentSpawnedDamageText.Count - 1; i >= 0; i--)
        {
            GameManager.SetDespawn(currentSpawnedDamageText[i].transform);
        }

        // Clear drops any entries that are still left after the despawn loop.
        currentSpawnedDamageText.Clear();
    }

    public void AddOnList(DamageText3D txt)
    {
        if (!currentSpawnedDamageText.Contains(txt))
        {
            currentSpawnedDamageText.Add(txt);
        }
    }

    public void RemoveOnList(DamageText3D txt)
    {
        if (currentSpawnedDamageText.Contains(txt))
        {
            currentSpawnedDamageText.Remove(txt);
        }
    }

    public void SpawnDamageText(float damage,Vector3 pos,int type)
    {
        Damage = damage;
        tempPos = pos;
        EZ_PoolManager.Spawn(returnType(type), pos, Quaternion.identity);
    }

    public void SpawnNoLimitText(Vector3 pos)
    {
        // Damage is left as it was; the spawned text shows it only when its isNoLimitText flag is
        // off.
        tempPos = pos;
        EZ_PoolManager.Spawn(dmgText_NoLimit, pos, Quaternion.identity);
    }

    /// <summary>
    /// Maps 0 to the enemy prefab, 1 to the player prefab and 2 to the skill prefab; any other
    /// index returns null.
    /// </summary>
    Transform returnType(int index)
    {
        Transform tr = null;

        switch (index)
        {
            case 0:
                tr = dmgText_Enemy;
                break;

            case 1:
                tr = dmgText_Player;
                break;

            case 2:
                tr = dmgText_Skill;
                break;
        }
        return tr;
    }

}
