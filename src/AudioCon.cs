using UnityEngine;
using UnityEngine.Video;

public class AudioCon : MonoBehaviour
{
    private AudioClip prevClip;
    private AudioSource source;

    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // A new clip on the source unloads the previous one from memory, so only the current clip
        // stays loaded.
        if(prevClip != source.clip)
        {
            if(prevClip != null)
            {
                Resources.UnloadAsset(prevClip);
            }
            prevClip = source.clip;
        }
    }
}
