/*
 * Persistent singleton that plays clips from Resources/Audio and keeps the mute flag in
 * PlayerPrefs under isMute, stored as 0 or 1.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Ins;
    public bool isMute;

    void Awake()
    {
        if(!Ins){
            Ins=this;
            DontDestroyOnLoad(this);
        }else if(Ins!=this){
            Destroy(gameObject);
        }

        // This also runs on a duplicate that is being destroyed. A missing key reads as 0, so
        // sound starts unmuted.
        isMute = PlayerPrefs.GetInt("isMute") != 0;
    }

    public void ToggleMute()
    {
        this.isMute = !this.isMute;
        PlayerPrefs.SetInt("isMute", this.isMute ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void SetMute(bool isMute)
    {
        this.isMute = isMute;
        PlayerPrefs.SetInt("isMute",isMute?1:0);
        PlayerPrefs.Save();
    }

    public void PlayAudio(string name,bool loop=false,float volume=1)
	{
        if (isMute)
        {
            return;
        }
		var clip=Resources.Load<AudioClip>("Audio/"+name);
		if(clip==null){
			Debug.LogError("音频不存在："+name);
			return;
		}
		// Each call adds its own AudioSource, so sounds overlap. The source is destroyed after one
		// clip length, which also cuts a looping clip off at that point.
		var source=gameObject.AddComponent<AudioSource>();
		source.clip=clip;
		source.loop=loop;
		source.volume=volume;
		source.Play();
		Destroy(source,clip.length);
	}
}
