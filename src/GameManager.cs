/*
 * Static events link the fight and dungeon managers, and static helpers wrap pool despawning, 2D
 * facing and one-decimal rounding.
 */
using System;
using EZ_Pooling;
using UnityEngine;

/// <summary>
/// Shared static helpers and the game-wide events.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// These are invoked by direct call, so each needs a handler attached before it fires;
    /// FightManager attaches its handlers in Awake.
    /// </summary>
    public static Action OnDungeonFightInit, OnDungeonToHomeFin, OnRebirth, OnResetFight;

    public static CurrentPopupBox CurrentPopupBox;

    public static void SetDespawn(Transform tr)
    {
        EZ_PoolManager.Despawn(tr);
    }

    public static void SetRot(Transform standardPos, Vector3 targetPos)
    {
        // The transform's own z is dropped, so a transform at (1,1,5) and a target at (3,1,0) give
        // up = (2,0,0).
        standardPos.up = targetPos - new Vector3(standardPos.position.x, standardPos.position.y, 0);
    }

    public static float ReturnSkillDamage(float dmg, float pow)
    {
        return GetFormatedFloat(dmg * pow);
    }

    // Rounded to one decimal.
    public static float GetFormatedFloat(float f)
    {
        // For example, 2.46 becomes 24.6, rounds to 25, and returns 2.5; Mathf.Round sends halves
        // to the even integer, so 0.25 gives 0.2.
        return Mathf.Round(f * 10f) / 10f;
    }

    public static void sendAnalyticsLog(string category, string action, string label)
    {
        Debug.Log(string.Format("Analytics: {0} / {1} / {2}", category, action, label));
    }
}
