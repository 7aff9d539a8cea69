/*
 * Starts a memory replay from a thumbnail: sets the replay flags, saves the extra BGM clip and
 * position when that flag is on, stops or clears BGM01, then loads the scene named "MEMORY" plus
 * this object's name.
 */
using UnityEngine;

public class MEMORYbutton : MonoBehaviour
{
    public GameObject MainSystem;

    public void MEMORYsumnailClick()
    {
        if(MainSystem== null)
        {
            // Falls back to the static ADVsys.MainSystem when none was assigned in the Inspector.
            MainSystem = ADVsys.MainSystem;
        }

        // 初期化しないと、なんか死ぬ
        Debug.Log("MEMORYSTART");
        ADVsys.OnMemoryPlay = true;
        OnePlayDataManager.me.SetBoolList("replay", true);



        // Copies the clip and position for later, before BGM01 is stopped or cleared below.
        if (OnePlayDataManager.me.GetBoolList("ExtraBgm"))
        {
            // 音源だけコピー
            OnePlayDataManager.me.ExtraBgm = MainSystem.GetComponent<SoundSys>().BGM01.clip;

            //再生ポイントをコピー
            OnePlayDataManager.me.SetFloatList("extraBgmTime", MainSystem.GetComponent<SoundSys>().BGM01.time);
        }

        if (MainSystem.GetComponent<SoundSys>().BGM01.isPlaying == true)
        {
            MainSystem.GetComponent<SoundSys>().BGM01.Stop();

        }
        else
        {
            // A clip that is loaded but not playing is cleared instead of stopped.
            MainSystem.GetComponent<SoundSys>().BGM01.clip = null;

        }

        StartCoroutine(SceneManagementSys.OwnManagementSys.TitleToLoad("MEMORY" + transform.name));

    }
}
