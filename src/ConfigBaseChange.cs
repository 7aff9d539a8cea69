/*
 * Each time the object is enabled, picks the base image and the two sprites given to TexResize by
 * the active scene: BaseSprites[0] with ChangedSprites 0 and 1 in "rebuild", BaseSprites[1] with
 * ChangedSprites 2 and 3 elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ConfigBaseChange : MonoBehaviour
{
    [SerializeField]
    private Image m_Image;

    [SerializeField]
    private TexResize m_TexResize;

    [SerializeField]
    Sprite[] BaseSprites;

    [SerializeField]
    Sprite[] ChangedSprites;

    private void OnEnable()
    {
        if(SceneManager.GetActiveScene().name == "rebuild")
        {
            m_Image.sprite = BaseSprites[0];
            m_TexResize.sprites[0] = ChangedSprites[0];
            m_TexResize.sprites[1] = ChangedSprites[1];
           
        }
        else
        {
            m_Image.sprite = BaseSprites[1];
            m_TexResize.sprites[0] = ChangedSprites[2];
            m_TexResize.sprites[1] = ChangedSprites[3];
        }
    }
}
