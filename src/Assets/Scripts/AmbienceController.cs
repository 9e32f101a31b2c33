/*
 * Plays a randomly chosen ambient clip whenever a timer passes a jittered delay and the source is
 * idle, varying pitch and volume for each play. The next delay is measured from the start of the
 * clip and includes its length. This keeps the silences between sounds near AmbiencePlayTimeDelay
 * ± AmbiencePlayTimeRandomOffset.
 */
using UnityEngine;
using System;

public class AmbienceController : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] ambianceSounds;
    [SerializeField]
    private AudioSource audioSource;

    public float TimerTillNextAmbientSound;
    public float AmbiencePlayTimeDelay = 10f;
    /// <summary>
    /// Unjittered delay captured in Start, so each play restarts from the base value instead of
    /// piling up offsets.
    /// </summary>
    private float ambianceDefaultTime = 10f;
    public float AmbiencePlayTimeRandomOffset = 2f;
    public float StartPitchValue = 1;
    public float StartVolumeValue = 1;
    public float RandomPitchOffsetValue = 1;
    public float RandomVolumeOFfsetValue = 1;

    /// <summary>
    /// Also updates the base volume, so later random variations scale from the new level.
    /// </summary>
    public void SetAmbienceVolume(float volume)
    {
        audioSource.volume = volume;
        StartVolumeValue = volume;
    }
    // Start is called before the first frame update
    void Start()
    {
        ambianceDefaultTime = AmbiencePlayTimeDelay;
        AmbiencePlayTimeDelay += UnityEngine.Random.Range(-AmbiencePlayTimeRandomOffset, AmbiencePlayTimeRandomOffset);
    }

    // Update is called once per frame
    void Update()
    {
        if (TimerTillNextAmbientSound >= AmbiencePlayTimeDelay && !audioSource.isPlaying)
        {
            AmbiencePlayTimeDelay = ambianceDefaultTime;
            // Integer Range excludes its max, so with 3 clips result is 0..88 and result / 30
            // gives index 0..2.
            var result = UnityEngine.Random.Range(0, ambianceSounds.Length * 30 - 1);
            audioSource.clip = ambianceSounds[result / 30];
            audioSource.pitch = StartPitchValue + UnityEngine.Random.Range(-RandomPitchOffsetValue, RandomPitchOffsetValue);
            // A RandomVolumeOFfsetValue of 1 gives a factor between 0.75 and 1.25 of
            // StartVolumeValue.
            audioSource.volume = StartVolumeValue * (1 + UnityEngine.Random.Range(-RandomVolumeOFfsetValue / 4, RandomVolumeOFfsetValue / 4));
            audioSource.Play();
            AmbiencePlayTimeDelay += UnityEngine.Random.Range(-AmbiencePlayTimeRandomOffset, AmbiencePlayTimeRandomOffset) + audioSource.clip.length;
            TimerTillNextAmbientSound = 0;
        }
        TimerTillNextAmbientSound += Time.deltaTime;
    }
}
