/*
 * Replays up to ten voices: every slot whose storage entry is not empty starts
 * SoundSys.VoicePlayCharRes with its index, storage entry and character name.
 */
using UnityEngine;

public class VoiceReplay : MonoBehaviour
{
    public GameObject MainSystem;
    public int GetCode;
    public string[] CharaName = new string[10];
    public string[] storage = new string[10];
    public void ReplayVoice()
    {

        for(int i = 0; i < 10; i++)
        {
            if(storage[i] != "")
            {
                StartCoroutine(MainSystem.GetComponent<SoundSys>().VoicePlayCharRes(i, storage[i], CharaName[i], true));
            }
        }
    }
}
