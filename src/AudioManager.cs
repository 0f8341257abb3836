/*
 * Plays music and sound effects by index through AudioCenter's sources. When no AudioCenter is
 * there yet, a hidden one is made and kept across scenes. Music loops until stopBGMAll; effects
 * overlap (PlayOneShot). An index with no clip plays nothing.
 */
using UnityEngine;

public static class AudioManager
{
    public static AudioCenter getAudioCenter()
    {
        if (AudioCenter.instance == null)
        {
            GameObject l_gameObject = new GameObject("AudioCenter");
            l_gameObject.hideFlags = HideFlags.HideInHierarchy;
            l_gameObject.AddComponent<AudioCenter>();
        }
        return AudioCenter.instance;
    }

    /// <summary> 播放背景音樂 (AudioLibrary.BGM 的數值) </summary>
    public static void playBGM(int i_iIndex)
    {
        AudioCenter l_audioCenter = getAudioCenter();
        AudioCenter.s_audioSourceBGM.Stop();
        AudioCenter.s_audioSourceBGM.clip = getClip(l_audioCenter.audioClipBGMAr, i_iIndex);
        if (AudioCenter.s_audioSourceBGM.clip != null)
        {
            AudioCenter.s_audioSourceBGM.Play();
        }
    }

    public static void playSE(int i_iIndex)
    {
        playSE(i_iIndex, 1f);
    }

    public static void playSE(int i_iIndex, float i_fVolume)
    {
        AudioClip l_audioClip = getClip(getAudioCenter().audioClipSEAr, i_iIndex);
        if (l_audioClip != null)
        {
            AudioCenter.s_audioSourceSE.PlayOneShot(l_audioClip, i_fVolume);
        }
    }

    public static void stopBGMAll()
    {
        getAudioCenter();
        AudioCenter.s_audioSourceBGM.Stop();
    }

    private static AudioClip getClip(AudioClip[] i_audioClipAr, int i_iIndex)
    {
        return (i_audioClipAr != null && i_iIndex >= 0 && i_iIndex < i_audioClipAr.Length) ? i_audioClipAr[i_iIndex] : null;
    }
}
