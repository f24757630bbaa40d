/*
 * Plays the game's sounds as a singleton that survives scene loads. SoundOFF silences every later
 * sound and SoundOn brings them back.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager Instance { get; set; }
    public AudioSource source;
    public AudioClip brick;
    public AudioClip bonus;
    public AudioClip paddle;
    public AudioClip button;

    void Start() {
        if (Instance != null)
        {
            return;
        }
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    public void BrickSound() {
        source.PlayOneShot(brick);
    }

    public void BonusSound() {
        source.PlayOneShot(bonus);
    }

    public void PaddleSound() {
        source.PlayOneShot(paddle);
    }

    public void PlaySound() {
        source.PlayOneShot(button);
    }

    public void SoundOFF() {
        source.mute = true;
    }

    public void SoundOn() {
        source.mute = false;
    }
}
