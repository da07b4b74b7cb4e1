/*
 * Button handlers that step four volumes up or down by a fixed amount, clamped to 0..volumeMax.
 * The music, FX and voice levels live on GameManager.Instance, and each change is followed by the
 * matching SoundManagerV2 call so sound already playing picks up the new level. The general level
 * is written straight to AudioListener.volume, which scales all audio, so it needs no follow-up
 * call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeVolume : MonoBehaviour {

    //Rangement des valerus de volume dans le GAMEMANAGER

    float valueChange = 0.04f;
    float volumeMax = 1;

    //GAME MUSIC
    public void ChangeUpMusic()
    {
        if (GameManager.Instance.MusicVolume < volumeMax)
        {
            // The guard skips the refresh when the level is already at the top, and Mathf.Min
            // stops any overshoot: 0.98 + 0.04 gives 1, not 1.02.
            GameManager.Instance.MusicVolume = Mathf.Min(GameManager.Instance.MusicVolume + valueChange, volumeMax);
            SoundManagerV2.ChangeMusicVolume();
        }
    }

    public void ChangeDownMusic()
    {
        if (GameManager.Instance.MusicVolume > 0)
        {
            GameManager.Instance.MusicVolume = Mathf.Max(GameManager.Instance.MusicVolume - valueChange, 0);
            SoundManagerV2.ChangeMusicVolume();
        }
    }

    //GAME GENERAL
    public void ChangeUpGeneral()
    {
        if (AudioListener.volume < volumeMax)
        {
            AudioListener.volume = Mathf.Min(AudioListener.volume + valueChange, volumeMax);
        }
    }

    public void ChangeDownGenral()
    {
        if (AudioListener.volume > 0)
        {
            AudioListener.volume = Mathf.Max(AudioListener.volume - valueChange, 0);
        }
    }

    //GAME FX
    public void ChangeUpFX()
    {
        if (GameManager.Instance.FxVolume < volumeMax)
        {
            GameManager.Instance.FxVolume = Mathf.Min(GameManager.Instance.FxVolume + valueChange, volumeMax);
            SoundManagerV2.ChangeFxVolume();
        }
    }

    public void ChangeDownFX()
    {
        if (GameManager.Instance.FxVolume > 0)
        {
            GameManager.Instance.FxVolume = Mathf.Max(GameManager.Instance.FxVolume - valueChange, 0);
            SoundManagerV2.ChangeFxVolume();
        }
    }

    //GAME VOICE

    public void ChangeUpVoice()
    {
        if (GameManager.Instance.VoiceVolume < volumeMax)
        {
            GameManager.Instance.VoiceVolume = Mathf.Min(GameManager.Instance.VoiceVolume + valueChange, volumeMax);
            SoundManagerV2.ChangeVoiceVolume();
        }
    }

    public void ChangeDownVoice()
    {
        if (GameManager.Instance.VoiceVolume > 0)
        {
            GameManager.Instance.VoiceVolume = Mathf.Max(GameManager.Instance.VoiceVolume - valueChange, 0);
            SoundManagerV2.ChangeVoiceVolume();
        }
    }
}
