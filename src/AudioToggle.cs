/*
 * Shows AudioManager's mute flag in a UI Toggle every frame and writes the user's changes back,
 * where a checked toggle means sound on.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioToggle : MonoBehaviour
{
    Toggle toggle;
    void Start()
    {
        this.toggle = GetComponent<Toggle>();
    }

    // Update is called once per frame
    void Update()
    {
        this.toggle.isOn = !AudioManager.Ins.isMute;
    }

    public void OnValueChanged(bool value)
    {
        AudioManager.Ins.SetMute(!value);
    }
}
