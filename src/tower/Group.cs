/*
 * A Point tower that only changes the fire sound to "bullet_hit3".
 */
using UnityEngine;
namespace tower
{
    public class Group : Point
    {
        protected override void PlayFireAudio()
        {
            AudioManager.Ins.PlayAudio("bullet_hit3", false);
        }
    }
}
