/*
 * Plays the game's audio from two sources. BGMSource carries the music, whose mute SettingManager
 * drives through BGMmuted. Every effect method plays one clip on EffectSource with PlayOneShot, so
 * effects overlap rather than cut each other off.
 */
using UnityEngine;

/// <summary>
/// Background music and the effect sounds.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instacne;

    public AudioSource BGMSource, EffectSource;
    [HideInInspector]
    public bool BGMmuted;

    public AudioClip RewardSuccessClip, PickCardClip, CardArrivedClip, CharacterPopupClip, DownToggleClip,
        TotemShakeClip, ShootMissileClip, ArrowArrivedClip;
    public AudioClip[] SkillClips;

    private void Awake()
    {
        Instacne = this;
    }

    public void OnRewardSuccess() { EffectSource.PlayOneShot(RewardSuccessClip); }
    public void OnPickCard() { EffectSource.PlayOneShot(PickCardClip); }
    public void OnCardArrived() { EffectSource.PlayOneShot(CardArrivedClip); }
    public void OnCharacterPopup() { EffectSource.PlayOneShot(CharacterPopupClip); }
    public void UI_DownToggle() { EffectSource.PlayOneShot(DownToggleClip); }
    public void OnTotemShake() { EffectSource.PlayOneShot(TotemShakeClip); }
    public void OnShootMissile() { EffectSource.PlayOneShot(ShootMissileClip); }
    public void OnArrowArrived() { EffectSource.PlayOneShot(ArrowArrivedClip); }

    public void DoSkillSound(int index)
    {
        // The index must lie within SkillClips; any other value throws IndexOutOfRangeException.
        EffectSource.PlayOneShot(SkillClips[index]);
    }
}
