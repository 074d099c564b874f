/*
 * Plays the bullet_hit2 clip once through AudioManager, at full volume and without looping.
 */
using UnityEngine;

public class AudioTest : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayAudio()
    {
        AudioManager.Ins.PlayAudio("bullet_hit2",false,1);
    }
}
