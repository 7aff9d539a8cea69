/*
 * Keeps a single scene-management object alive across scene loads and moves from the title screen
 * into play, either by loading a save or by starting a new game. Both paths store the save name in
 * a static field and reload the "rebuild" scene. They hide the title, re-run ADVsys Awake and
 * Start, clear its flags, log and bars, stop the BGM and hide the title-only objects. Only the
 * new-game path starts MainLoop. QSAVECheck finds the save folder and enables or dims the
 * quick-save button depending on whether that save file exists.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Microsoft.Win32;




public class SceneManagementSys : MonoBehaviour
{
	/// <summary>
	/// Shared by every instance: the first one to reach Awake keeps itself and is published in the
	/// two static fields below; any later instance destroys itself at once.
	/// </summary>
	public static bool OnceTrigger = false;

	public static SceneManagementSys OwnManagementSys = null;
	public static GameObject SceneManagementSysObj = null;

	/// <summary>
	/// Set to "loaddata" only by TempLoadScene; the new-game path leaves it unchanged.
	/// </summary>
	public static string LOADdatacheck = "";
	public static string SAVENAME = "";

	public GameObject Mainsystem = null;
	public GameObject TitleSystem = null;
	public GameObject[] ChangeTitleObjs = null;
	public string TextCode = "";

	public Button QsaveButton = null;

	void Awake()
	{
		if (!OnceTrigger)
		{
			DontDestroyOnLoad(transform.gameObject);
			SceneManagementSysObj = transform.gameObject;
			OwnManagementSys = SceneManagementSysObj.GetComponent<SceneManagementSys>();
		}
		else
		{
			DestroyImmediate(transform.gameObject);
		}
		OnceTrigger = true;
	}
	
    void Start()
    {
        // If Mainsystem is not assigned, Start uses the first ADVsys found in the loaded scene.
        if (Mainsystem == null)
        {
            	Mainsystem = FindObjectOfType<ADVsys>().gameObject;
        }
    }

    public void LoadStart(string getloadtype)
	{
		StartCoroutine(TitleToLoad(getloadtype));
	}

	public IEnumerator TitleToLoad(string getloadtype)
	{

		// Waits one frame before running the load steps.
		yield return null;
		TempLoadScene(getloadtype);

	}

	public void TempLoadScene(string getloadtype)
	{
		SAVENAME = getloadtype;

		LOADdatacheck = "loaddata";


		// LoadScene in Single mode finishes on a later frame, so the calls below still act on the
		// objects that exist now.
		SceneManager.LoadScene("rebuild", LoadSceneMode.Single);

		TitleSystem.SetActive(false);

		Mainsystem.GetComponentInChildren<ADVsys>().Awake();
		Mainsystem.GetComponentInChildren<ADVsys>().Start();

		Mainsystem.GetComponentInChildren<ADVsys>().LogAllDelete();
		Mainsystem.GetComponentInChildren<ADVsys>().ALLMessagePanel.SetActive(false);
		Mainsystem.GetComponentInChildren<ADVsys>().BaseMessagePanel.SetActive(false);
		Mainsystem.GetComponentInChildren<ADVsys>().isTitle = false;
		Mainsystem.GetComponentInChildren<ADVsys>().CanMenu = false;
		Mainsystem.GetComponentInChildren<ADVsys>().directionStopFlag = false;
		Mainsystem.GetComponentInChildren<ADVsys>().CheckStop = false;
		Mainsystem.GetComponentInChildren<ADVsys>().SceneReset();




		StartCoroutine(Mainsystem.GetComponentInChildren<ADVsys>().Bar_Del(0));




		// The BgmStop coroutine is started, and BGM01 is also stopped and its clip cleared at
		// once, so no track keeps playing. BGM01 is read from SoundSys on Mainsystem itself, not
		// from a child.
		StartCoroutine(Mainsystem.GetComponentInChildren<SoundSys>().BgmStop(-1));
		Mainsystem.GetComponent<SoundSys>().BGM01.Stop();
		Mainsystem.GetComponent<SoundSys>().BGM01.clip = null;




		// Each entry must be non-null, or SetActive throws here.
		foreach (GameObject GetChangeTitleObj in ChangeTitleObjs)
		{
			GetChangeTitleObj.SetActive(false);
		}
	}

	public void NewGame(string getloadtype)
	{
		SAVENAME = getloadtype;

		StartCoroutine(TitleToNewGame(getloadtype));

	}

	/// <summary>
	/// Differs from TempLoadScene in three ways: it resets NowPlayCode to 0, it does not hide the
	/// message panels, and it starts MainLoop at the end.
	/// </summary>
	public IEnumerator TitleToNewGame(string getloadtype)
	{
		SAVENAME = getloadtype;

		yield return null;
		SceneManager.LoadScene("rebuild", LoadSceneMode.Single);

		TitleSystem.SetActive(false);



		Mainsystem.GetComponentInChildren<ADVsys>().Awake();
		Mainsystem.GetComponentInChildren<ADVsys>().Start();




		Mainsystem.GetComponentInChildren<ADVsys>().isTitle = false;
		Mainsystem.GetComponentInChildren<ADVsys>().CanMenu = false;
		Mainsystem.GetComponentInChildren<ADVsys>().directionStopFlag = false;
		Mainsystem.GetComponentInChildren<ADVsys>().CheckStop = false;
		Mainsystem.GetComponentInChildren<ADVsys>().NowPlayCode = 0;

		Mainsystem.GetComponentInChildren<ADVsys>().LogAllDelete();


		Mainsystem.GetComponentInChildren<ADVsys>().SceneReset();




		StartCoroutine(Mainsystem.GetComponentInChildren<ADVsys>().Bar_Del(0));









		StartCoroutine(Mainsystem.GetComponentInChildren<SoundSys>().BgmStop(-1));
		Mainsystem.GetComponent<SoundSys>().BGM01.Stop();
		Mainsystem.GetComponent<SoundSys>().BGM01.clip = null;



		foreach (GameObject GetChangeTitleObj in ChangeTitleObjs)
		{
			GetChangeTitleObj.SetActive(false);
		}

		// MainLoop runs as a coroutine on this persistent object.
		StartCoroutine(Mainsystem.GetComponent<ADVsys>().MainLoop());
	}

	public void QSAVECheck(string getSAVEnum)
	{
		Debug.LogError("タイトルクイックチェック");

		int i = 0;
		string SPath = "";
		string SInPath = "";

		// A missing key or a missing SaveDataPath value both fall back to Application.dataPath
		// plus "/SaveData/". Every branch creates the folder if it is absent.
		RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\SelreVik\EveBethel");

		if (key == null)
		{
			SInPath = Application.dataPath;
			SInPath += @"/SaveData/";
			if (!Directory.Exists(SInPath))
			{
				Directory.CreateDirectory(SInPath);
			}
		}
		else
		{
			var SavePath = (string)key.GetValue("SaveDataPath");
			key.Close();

			if (SavePath == null)
			{
				SInPath = Application.dataPath;
				SInPath += @"/SaveData/";
				if (!Directory.Exists(SInPath))
				{
					Directory.CreateDirectory(SInPath);
				}
			}
			else
			{
				SInPath = SavePath + @"/諦観のイヴ・ベセル/SaveData/";

				if (!Directory.Exists(SInPath))
				{
					Directory.CreateDirectory(SInPath);
				}
			}
		}

		if (i != 0)
		{
			SPath = SInPath;
		}
		else
		{
			SPath = SInPath;
		}




		string spath = "";
		// Examples: "3" gives SAVE3.txt; "QSAVE" or "QSavePack" both give SAVEQSAVE.txt; "MEMORY1"
		// gives MEMORY1.txt.
		if (getSAVEnum != "QSAVE" && getSAVEnum != "QSavePack" && getSAVEnum.Substring(0, 2) != "ME")
		{
			spath = SPath + @"SAVE" + getSAVEnum + @".txt";
		}
		else if (getSAVEnum == "QSAVE" || getSAVEnum == "QSavePack")
		{
			spath = SPath + @"SAVEQSAVE.txt";
		}
		else if (getSAVEnum.Length > 6 && getSAVEnum.Substring(0, 6) == "MEMORY")
		{
			spath = SPath + getSAVEnum + @".txt";
		}


		Debug.LogError("クイックセーブチェック");
		Debug.LogError(spath);
		Debug.LogError(SPath);

		FileInfo FI = new FileInfo(spath);
		Debug.Log(spath);


		if (FI.Exists == true)
		{
			Debug.Log("クイックセーブあり");
			// The button changes only while the title is showing. An existing file makes it
			// clickable and fully opaque; otherwise it is disabled and drawn at half alpha.
			if (TitleSystem.activeSelf)
			{
				QsaveButton.interactable = true;
				QsaveButton.gameObject.GetComponent<Image>().color = new Color(1f,1f,1f,1.0f);
			}

		}
		else
		{
			if (TitleSystem.activeSelf)
			{
				QsaveButton.interactable = false;
				QsaveButton.gameObject.GetComponent<Image>().color = new Color(1f,1f,1f,0.5f);
				Debug.Log("クイックセーブなし");
			}
			

		}
	}
}
