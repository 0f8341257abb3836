/*
 * The object, kept across scenes, whose AudioSources AudioManager plays through: a looping source
 * for music (s_audioSourceBGM) and one for sound effects. The clip arrays are art, indexed by
 * AudioLibrary.BGM for music and by the SE number the callers pass.
 */
using UnityEngine;

public class AudioCenter : MonoBehaviour
{
    public static AudioCenter instance;
    public static AudioSource s_audioSourceBGM;
    public static AudioSource s_audioSourceSE;

    public AudioClip[] audioClipBGMAr = new AudioClip[0];
    public AudioClip[] audioClipSEAr = new AudioClip[0];

    private bool checkSingleton()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            return true;
        }
        if (instance == this)
        {
            return true;
        }
        Destroy(gameObject);
        return false;
    }

    private void Awake()
    {
        if (!checkSingleton())
        {
            return;
        }
        s_audioSourceBGM = gameObject.AddComponent<AudioSource>();
        s_audioSourceBGM.playOnAwake = false;
        s_audioSourceBGM.loop = true;
        s_audioSourceSE = gameObject.AddComponent<AudioSource>();
        s_audioSourceSE.playOnAwake = false;
    }
}
