using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The confirmation panel's message image: 0 save, 1 quick save, 2 load, 3 quick load, 4 title,
/// 5 quit, 6 delete.
/// </summary>
public class SpriteChanger : MonoBehaviour
{
    public Sprite[] sprites;

    public void SpriteChange(int no)
    {
        GetComponent<Image>().sprite = sprites[no];
    }
}
