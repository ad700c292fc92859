/*
 * Central sound player for the game. Other code reaches it through the static Instance and calls
 * its Play methods, which use scene-assigned AudioSource and SoundsGroup fields. Single-clip cues
 * call AudioSource.Play directly. Grouped cues call SoundsGroup.PlayRandomSound with a pitch, a
 * world position or nothing. Gun sounds are chosen by weapon type and get a randomised pitch.
 */
using UnityEngine;

public class GameSounds : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run. If more than one
    /// GameSounds runs Start, the last one to run becomes Instance.
    /// </summary>
    public static GameSounds Instance;

    [SerializeField]
    private AudioSource _buttonSound;

    [SerializeField]
    private AudioSource _robotReadySound;

    [SerializeField]
    private SoundsGroup _soldierReadySound;

    [SerializeField]
    private AudioSource _goblinReadySound;

    [SerializeField]
    private AudioSource _wizardReadySound;

    [SerializeField]
    private SoundsGroup _winSounds;

    [SerializeField]
    private SoundsGroup _swordSounds;

    [SerializeField]
    private SoundsGroup _splatSounds;

    [SerializeField]
    private SoundsGroup _battleStartSound;

    [SerializeField]
    private SoundsGroup _rifleSounds;

    [SerializeField]
    private SoundsGroup _lazerRifleounds;

    [SerializeField]
    private SoundsGroup _treeBreakSounds;

    /// <summary>
    /// Indexed directly by the groupIndex that callers pass to PlayAttackSound.
    /// </summary>
    [SerializeField]
    private SoundsGroup[] _attackSounds;

    [SerializeField]
    private SoundsGroup _pistolASounds;

    [SerializeField]
    private SoundsGroup _pistolBSounds;

    [SerializeField]
    private SoundsGroup _AK47Sounds;

    [SerializeField]
    private SoundsGroup _AKSUSounds;

    [SerializeField]
    private SoundsGroup _M249Sounds;

    [SerializeField]
    private SoundsGroup _MAC10Sounds;

    [SerializeField]
    private SoundsGroup _MP5KSounds;

    [SerializeField]
    private SoundsGroup _ShotgunASounds;

    [SerializeField]
    private SoundsGroup _ShotgunBSounds;

    [SerializeField]
    private SoundsGroup _SVDSounds;

    [SerializeField]
    private SoundsGroup _M4Sounds;

    [SerializeField]
    private SoundsGroup _explosion;

    [SerializeField]
    private SoundsGroup _rocketLaunch;

    [SerializeField]
    private SoundsGroup _dryFire;

    [SerializeField]
    private SoundsGroup _reload;

    [SerializeField]
    private SoundsGroup _sniperRifle;

    [SerializeField]
    private SoundsGroup _taserSounds;

    private void Start() {
        Instance = this;
    }

    public void PlayButtonSound() {
        // Plays the one assigned source directly instead of going through a SoundsGroup, as the
        // robot, goblin and wizard ready cues also do.
        _buttonSound.Play();
    }

    public void BattleStartSound(float pitch) {
        _battleStartSound.PlayRandomSound(pitch);
    }

    /// <summary>
    /// A groupIndex of -1 means no attack sound and returns silently. Any other value must be a
    /// valid index into _attackSounds, or the array access throws.
    /// </summary>
    public void PlayAttackSound(int groupIndex, float pitch) {

        if (groupIndex != -1) {
            _attackSounds[groupIndex].PlayRandomSound(pitch);
        }
    }


    public void PlaySoldierReadySound(float pitch) {
        _soldierReadySound.PlayRandomSound(pitch);
    }

    /// <summary>
    /// Maps each listed weapon type to its own group. A WeaponTypes value with no case falls
    /// through the switch and plays nothing.
    /// </summary>
    public void PlayRifleSound(WeaponTypes weaponType) {
        switch (weaponType) {

            case WeaponTypes.AK47:
                // Random.value lies from 0 to 1, so pitch ranges from 0.7 to 1.2. For example, 0.4
                // gives 0.7 + 0.2 = 0.9, slightly below normal pitch.
                _AK47Sounds.PlayRandomSound(0.7f + Random.value * 0.5f);
                break;

            case WeaponTypes.PistolA:
                _pistolASounds.PlayRandomSound(0.7f + Random.value * 0.5f);
                break;

            case WeaponTypes.PistolB:
                _pistolBSounds.PlayRandomSound(0.7f + Random.value * 0.5f);
                break;

            // The ASKU case plays the _AKSUSounds group.
            case WeaponTypes.ASKU:
                _AKSUSounds.PlayRandomSound(0.7f + Random.value * 0.5f);
                break;

            case WeaponTypes.M249:
                _M249Sounds.PlayRandomSound(0.7f + Random.value * 0.5f);
                break;

            case WeaponTypes.MAC10:
                _MAC10Sounds.PlayRandomSound(0.7f + Random.value * 0.5f);
                break;

            case WeaponTypes.MP5K:
                _MP5KSounds.PlayRandomSound(0.7f + Random.value * 0.5f);
                break;

            case WeaponTypes.ShotgunA:
                _ShotgunASounds.PlayRandomSound(0.7f + Random.value * 0.5f);
                break;

            case WeaponTypes.ShotgunB:
                _ShotgunBSounds.PlayRandomSound(0.7f + Random.value * 0.5f);
                break;

            case WeaponTypes.SVD:
                _SVDSounds.PlayRandomSound(0.7f + Random.value * 0.5f);
                break;

            case WeaponTypes.M4:
                _M4Sounds.PlayRandomSound(0.7f + Random.value * 0.5f);
                break;

            case WeaponTypes.Taser:
                _taserSounds.PlayRandomSound(0.7f + Random.value * 0.5f);
                break;
        }
    }

    public void PlayLazerRifleSound() {
        // Uses the same 0.7 to 1.2 pitch spread as PlayRifleSound.
        _lazerRifleounds.PlayRandomSound(0.7f + Random.value * 0.5f);
    }

    public void PlayRobotReadySound() {
        _robotReadySound.Play();
    }

    public void PlayGoblinReadySound() {
        _goblinReadySound.Play();
    }

    public void PlayWizardReadySound() {
        _wizardReadySound.Play();
    }

    public void PlayVictorySound() {
        // Calls the overload that takes no pitch or position, as do the other parameterless group
        // methods below.
        _winSounds.PlayRandomSound();
    }

    public void PlaySwordSounds(Vector3 soundPos) {
        // Passes the world position on to the group's position-taking overload, as PlaySplatSounds
        // does.
        _swordSounds.PlayRandomSound(soundPos);
    }

    public void PlaySplatSounds(Vector3 soundPos) {
        _splatSounds.PlayRandomSound(soundPos);
    }

    public void PlayExplosion() {
        _explosion.PlayRandomSound();
    }

    public void PlayRocketLaunch() {
        _rocketLaunch.PlayRandomSound();
    }

    public void PlayDryFireSound() {
        _dryFire.PlayRandomSound();
    }

    public void PlayReload() {
        _reload.PlayRandomSound();
    }

    public void PlaySniperRifleSound() {
        _sniperRifle.PlayRandomSound();
    }

    public void PlayTreeBreakSounds() {
        _treeBreakSounds.PlayRandomSound();
    }
}
