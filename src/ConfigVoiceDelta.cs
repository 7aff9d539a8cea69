/*
 * Slides the voice config box one 1125-unit page left or right; Next moves only from x 0 and Back
 * only from x -1125, so extra presses do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigVoiceDelta : MonoBehaviour
{
    public void Next()
    {
        if (this.VoiceBox.rectTransform.anchoredPosition.x == 0f)
        {
            this.VoiceBox.rectTransform.anchoredPosition -= new Vector2(1125f, 0f);
        }
    }

    public void Back()
    {
        if (this.VoiceBox.rectTransform.anchoredPosition.x == -1125f)
        {
            this.VoiceBox.rectTransform.anchoredPosition += new Vector2(1125f, 0f);
        }
    }

    public Image VoiceBox;
}
