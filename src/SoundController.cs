using UnityEngine;

/// <summary>
/// The one sound object, kept across scenes. The three background tracks play all the time and
/// are switched by volume: the one playing is up, the others are at 0.
/// </summary>
public class SoundController : MonoBehaviour
{
    public static SoundController main;

    public AudioSource activityStart, activityCorrect, activityIncorrect;
    public AudioSource listeningCorrect, listeningIncorrect;
    public AudioSource letsGo, letsPlay, youDidIt, preFlashCard;
    public AudioSource bigMap, inGame, smallMap;
    public AudioSource[] compliments;
    public GameObject toast;

    void Awake()
    {
        main = this;
        DontDestroyOnLoad(gameObject);
        MuteBgMusic();
        bigMap.Play();
        inGame.Play();
        smallMap.Play();
    }

    public void RandomCompliment()
    {
        compliments[Random.Range(0, compliments.Length)].Play();
    }

    public void MuteBgMusic()
    {
        bigMap.volume = 0;
        inGame.volume = 0;
        smallMap.volume = 0;
    }

    public void PlayBigMapBgMusic()
    {
        MuteBgMusic();
        bigMap.volume = 1;
    }

    public void PlayInGameBgMusic()
    {
        MuteBgMusic();
        inGame.volume = 1;
    }

    public void PlaySmallMapBgMusic()
    {
        MuteBgMusic();
        smallMap.volume = 1;
    }
}
