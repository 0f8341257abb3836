/*
 * The object, kept across scenes, whose AudioSources AudioManager plays through: a looping source
 * for music (s_audioSourceBGM) and one for sound effects. The clip arrays are art, indexed by
 * AudioLibrary.BGM for music and by the SE number the callers pass; left empty, Awake gives each
 * index a blank clip.
 */
using System;
using System.Linq;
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
        //未指定的美術素材以空白片段代替：每個 AudioLibrary.BGM 值、呼叫端用到的音效編號 (0~25) 各一個
        if (audioClipBGMAr.Length == 0)
        {
            audioClipBGMAr = new AudioClip[Enum.GetValues(typeof(AudioLibrary.BGM)).Cast<int>().Max() + 1];
            foreach (AudioLibrary.BGM l_bgm in Enum.GetValues(typeof(AudioLibrary.BGM)))
                if (l_bgm != AudioLibrary.BGM.Error) audioClipBGMAr[(int)l_bgm] = AudioClip.Create(l_bgm.ToString(), 44100, 2, 44100, false);
        }
        if (audioClipSEAr.Length == 0)
        {
            audioClipSEAr = new AudioClip[26];
            for (int i = 0; i < audioClipSEAr.Length; i++) audioClipSEAr[i] = AudioClip.Create("SE" + i, 44100, 2, 44100, false);
        }
    }
}
