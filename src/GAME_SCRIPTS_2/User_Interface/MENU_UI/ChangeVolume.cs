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
            GameManager.Instance.MusicVolume += valueChange;
            SoundManagerV2.ChangeMusicVolume();
        }
    }

    public void ChangeDownMusic()
    {
        if (GameManager.Instance.MusicVolume > 0)
        {
            GameManager.Instance.MusicVolume -= valueChange;
            SoundManagerV2.ChangeMusicVolume();
        }
    }

    //GAME GENERAL
    public void ChangeUpGeneral()
    {
        if (AudioListener.volume < volumeMax)
        {
            AudioListener.volume += valueChange;
        }
    }

    public void ChangeDownGenral()
    {
        if (AudioListener.volume > 0)
        {
            AudioListener.volume -= valueChange;
        }
    }

    //GAME FX
    public void ChangeUpFX()
    {
        if (GameManager.Instance.FxVolume < volumeMax)
        {
            GameManager.Instance.FxVolume += valueChange;
            SoundManagerV2.ChangeFxVolume();
        }
    }

    public void ChangeDownFX()
    {
        if (GameManager.Instance.FxVolume > 0)
        {
            GameManager.Instance.FxVolume -= valueChange;
            SoundManagerV2.ChangeFxVolume();
        }
    }

    //GAME VOICE

    public void ChangeUpVoice()
    {
        if (GameManager.Instance.VoiceVolume < volumeMax)
        {
            GameManager.Instance.VoiceVolume += valueChange;
            SoundManagerV2.ChangeVoiceVolume();
        }
    }

    public void ChangeDownVoice()
    {
        if (GameManager.Instance.VoiceVolume > 0)
        {
            GameManager.Instance.VoiceVolume -= valueChange;
            SoundManagerV2.ChangeVoiceVolume();
        }
    }
}
