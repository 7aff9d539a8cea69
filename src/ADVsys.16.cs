using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public partial class ADVsys : MonoBehaviour
{
}
