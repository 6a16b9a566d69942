/*
 * Plain value record of a game id with icon and store URLs; its fields are settable only within
 * the assembly.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using DG.Tweening;


namespace Percent.Badge
{
    public struct BadgeData
    {
        internal int gameId;
        internal string iconUrl;
        internal string storeUrl;
    }
}
