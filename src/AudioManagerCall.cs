/*
 * Scene component that passes music calls on to AudioManager. Awake makes sure the AudioCenter
 * exists, since scripts such as LanreLio set AudioCenter.s_audioSourceBGM in their Start.
 */
using UnityEngine;

public class AudioManagerCall : MonoBehaviour
{
    private void Awake()
    {
        AudioManager.getAudioCenter();
    }

    public void playBGM(int i_iIndex)
    {
        AudioManager.playBGM(i_iIndex);
    }
}
