/*
 * Serializable data records: a single mob type entry, and a quest's open cost, gold, diamond and
 * time rewards and open flag.
 */
using UnityEngine;

[System.Serializable]
public class MixInfoColumn
{
    public MobType MobTypes;
}

[System.Serializable]
public class QuestInformation
{
    public string QuestName;
    public int OpenCost;
    public int RewardGold;
    public int RewardDia;
    public float RewardTime;
    public bool isOpen;
}
