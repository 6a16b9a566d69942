/*
 * Assembly-internal two-value orientation; VERTICAL is first, so it is the enum's default value,
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Percent;

namespace Percent.View
{
    internal enum ScreenOrientation
    {
        VERTICAL,
        HORIZONTAL
    }
}
