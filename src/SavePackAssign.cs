/*
 * Backs one save or load slot, whose GameObject name marks its state: NEWSAVE for an empty slot,
 * QSAVE for the quick save, or a three-digit number for a filled slot. Clicks go through
 * SaveDetail, which shows details in the shared staticUIsystem panel and on a repeat click calls
 * TypeApply, which dispatches to the save, load or quick-load coroutine. Each confirmation shows
 * ADVsys.CheckStopUIpanel, waits for it to close and acts only if CheckStop is false. After a
 * save, InfoUpdate reads the written file back into the slot; DelCol deletes a slot's files and
 * resets it to NEWSAVE, with Update retrying a failed deletion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.IO;

public class SavePackAssign : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// Retries a failed save deletion each frame while deleteFlag is set and the text file still
    /// exists; a throw keeps the flag set for the next frame, success clears it.
    /// </summary>
    private void Update()
    {
        if (this.deleteFlag && File.Exists(this.deletePath))
        {
            try
            {
                File.Delete(this.deletePath);
                this.deleteFlag = false;
                if (File.Exists(this.deletePath))
                {
                    File.Delete(this.deletePath2);
                }
            }
            catch
            {
                this.deleteFlag = true;
            }
        }
    }

    /// <summary>
    /// Dispatches on Type: SAVE on the QSAVE slot only logs, LOAD on QSAVE and any QLOAD run the
    /// quick load, and other slots save or load by their own name; any other Type does nothing.
    /// </summary>
    public void TypeApply()
    {
        Debug.LogError(this.Type);
        if (this.Type == "SAVE")
        {
            if (base.transform.name == ("QSAVE"))
            {
                Debug.Log("temp");
            }
            else
            {
                base.StartCoroutine(this.SaveStart()); // セーブ
            }
        }
        else if (this.Type == "LOAD")
        {
            if (base.transform.name == ("QSAVE"))
            {
                base.StartCoroutine(this.QLoadStart());
            }
            else
            {
                base.StartCoroutine(this.LoadStart());
            }
        }
        else if(this.Type == "QLOAD")
        {
            base.StartCoroutine(this.QLoadStart());
        }
    }

    /// <summary>
    /// Asks for confirmation only when SaveCheckMessage is on and the slot is not NEWSAVE, so
    /// writing into an empty slot never prompts.
    /// </summary>
    public IEnumerator SaveStart()
    {
        if (staticUIsystem.ToggleSet["SaveCheckMessage"] && base.transform.name != "NEWSAVE")
        {
	        Debug.LogError("savepack");
            // CheckStop is raised before the prompt opens; the loop below waits a frame at a time
            // until the panel closes, and the save runs only if CheckStop was cleared while the
            // panel was open.
            this.MainSystem.GetComponent<ADVsys>().CheckStop = true;
            this.MainSystem.GetComponent<ADVsys>().CheckStopUIpanel.SetActive(true);
            this.MainSystem.GetComponent<ADVsys>().CheckStopUIpanel.GetComponentInChildren<SpriteChanger>().SpriteChange(0);
            while (this.MainSystem.GetComponent<ADVsys>().CheckStopUIpanel.activeSelf)
            {
                yield return null;
            }
            Debug.LogError("savepack2");
            if (!this.MainSystem.GetComponent<ADVsys>().CheckStop)
            {
                if (base.transform.name == ("NEWSAVE"))
                {
                    Debug.LogError("newsave");
                    // A NEWSAVE slot saves with the new-slot flag and its SaveUIno; a filled slot
                    // passes its own name, the three-digit number set by InfoUpdate. The yield
                    // waits for SAVEplaydata to finish so InfoUpdate reads the written file.
                    yield return base.StartCoroutine(this.MainSystem.GetComponent<ADVsys>().SAVEplaydata(true, this.SaveUIno));
                    base.StartCoroutine(this.InfoUpdate());
                }
                else
                {
                    yield return base.StartCoroutine(this.MainSystem.GetComponent<ADVsys>().SAVEplaydata(false, base.transform.name));
                    base.StartCoroutine(this.InfoUpdate());
                }
            }
            else
            {
                Debug.LogError("savepack4");
            }
        }
        else // SAVE
        {
            if (base.transform.name == ("NEWSAVE"))
            {
                Debug.LogError("newsave");
                yield return base.StartCoroutine(this.MainSystem.GetComponent<ADVsys>().SAVEplaydata(true, this.SaveUIno));
                base.StartCoroutine(this.InfoUpdate());
            }
            else
            {
                yield return base.StartCoroutine(this.MainSystem.GetComponent<ADVsys>().SAVEplaydata(false, base.transform.name));
                base.StartCoroutine(this.InfoUpdate());
            }
        }
        yield break;
    }

    /// <summary>
    /// Two-step selection shared by every slot through the static lastClick: the first click on a
    /// slot shows its details, and a second click on the same slot runs TypeApply and clears
    /// lastClick so the next click shows details again. Clicking another slot in between restarts
    /// the sequence.
    /// </summary>
    public void SaveDetail()
    {
        if (lastClick != this)
        {
            lastClick = this;
            if (base.transform.name != ("EMPTY") && base.transform.name != ("QSAVE") && base.transform.name != ("NEWSAVE"))
            {
                // SaveUIno must parse as an integer; it is zero-padded to three digits, so "7"
                // shows as No.007.
                this.MainSystem.GetComponent<staticUIsystem>().SaveUIno.text = "No." + int.Parse(this.SaveUIno).ToString("000");
                this.MainSystem.GetComponent<staticUIsystem>().SaveUIchapter.text = this.SaveUIchapter;
                this.MainSystem.GetComponent<staticUIsystem>().SaveUItime.text = this.SaveUItime;
                this.MainSystem.GetComponent<staticUIsystem>().SaveUIdetailtext.text = this.SaveUIdetailtext;
                this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.sprite = this.ScreenShotimg.sprite;
                this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.color = new Color(1f, 1f, 1f, 1f);
                return;
            }
            if (base.transform.name == ("QSAVE"))
            {
                this.MainSystem.GetComponent<staticUIsystem>().SaveUIno.text = "QSAVE";
                this.MainSystem.GetComponent<staticUIsystem>().SaveUIchapter.text = this.SaveUIchapter;
                this.MainSystem.GetComponent<staticUIsystem>().SaveUItime.text = this.SaveUItime;
                this.MainSystem.GetComponent<staticUIsystem>().SaveUIdetailtext.text = this.SaveUIdetailtext;
                this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.sprite = this.ScreenShotimg.sprite;
                this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.color = new Color(1f, 1f, 1f, 1f);
                return;
            }
            // Reached for EMPTY and NEWSAVE slots: the number is shown but the thumbnail is made
            // fully transparent.
            this.MainSystem.GetComponent<staticUIsystem>().SaveUIno.text = "No." + int.Parse(this.SaveUIno).ToString("000");
            this.MainSystem.GetComponent<staticUIsystem>().SaveUIchapter.text = this.SaveUIchapter;
            this.MainSystem.GetComponent<staticUIsystem>().SaveUItime.text = this.SaveUItime;
            this.MainSystem.GetComponent<staticUIsystem>().SaveUIdetailtext.text = this.SaveUIdetailtext;
            this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.sprite = this.ScreenShotimg.sprite;
            this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.color = new Color(1f, 1f, 1f, 0f);
            return;
        }
        else
        {
            Debug.LogError("LoadTap");
            this.TypeApply();
            lastClick = null;
            return;
        }
    }

    /// <summary>
    /// NEWSAVE slots have nothing to load and finish at once; other slots load the save named after
    /// the object, prompting first when LoadCheckMessage is on.
    /// </summary>
    public IEnumerator LoadStart()
    {
        if (base.transform.name != ("NEWSAVE"))
        {
            if (staticUIsystem.ToggleSet["LoadCheckMessage"])
            {
                this.MainSystem.GetComponent<ADVsys>().CheckStop = true;
                this.MainSystem.GetComponent<ADVsys>().CheckStopUIpanel.SetActive(true);
                this.MainSystem.GetComponent<ADVsys>().CheckStopUIpanel.GetComponentInChildren<SpriteChanger>().SpriteChange(2);
                while (this.MainSystem.GetComponent<ADVsys>().CheckStopUIpanel.activeSelf)
                {
                    yield return null;
                }
                if (!this.MainSystem.GetComponent<ADVsys>().CheckStop)
                {
                    Debug.Log("個別セーブデータをロードします");
                    this.MainSystem.GetComponent<staticUIsystem>().SAVELOADPosUpdate();
                    base.StartCoroutine(SceneManagementSys.OwnManagementSys.TitleToLoad(base.transform.name));
                }
            }
            else
            {
                Debug.Log("個別セーブデータをロードします");
                this.MainSystem.GetComponent<staticUIsystem>().SAVELOADPosUpdate();
                base.StartCoroutine(SceneManagementSys.OwnManagementSys.TitleToLoad(base.transform.name));
            }
        }
        yield break;
    }

    /// <summary>
    /// Same confirm-then-act pattern as SaveStart, always loading the QSAVE slot, and only if
    /// CheckStop is cleared while the panel is open.
    /// </summary>
    public IEnumerator QLoadStart()
    {
        if (staticUIsystem.ToggleSet["QLoadCheckMessage"])
        {
            this.MainSystem.GetComponent<ADVsys>().CheckStop = true;
            this.MainSystem.GetComponent<ADVsys>().CheckStopUIpanel.SetActive(true);
            this.MainSystem.GetComponent<ADVsys>().CheckStopUIpanel.GetComponentInChildren<SpriteChanger>().SpriteChange(3);
            while (this.MainSystem.GetComponent<ADVsys>().CheckStopUIpanel.activeSelf)
            {
                yield return null;
            }
            if (!this.MainSystem.GetComponent<ADVsys>().CheckStop)
            {
                base.StartCoroutine(SceneManagementSys.OwnManagementSys.TitleToLoad("QSAVE"));
            }
        }
        else
        {
            base.StartCoroutine(SceneManagementSys.OwnManagementSys.TitleToLoad("QSAVE"));
        }
        yield break;
    }

    /// <summary>
    /// Fills the shared detail panel like SaveDetail but without the two-click step; NEWSAVE shows
    /// its name as the label and a transparent thumbnail.
    /// </summary>
    public void LoadDetail()
    {
        if (base.transform.name != ("NEWSAVE"))
        {
            this.MainSystem.GetComponent<staticUIsystem>().SaveUIno.text = "No." + int.Parse(this.SaveUIno).ToString("000");
            this.MainSystem.GetComponent<staticUIsystem>().SaveUIchapter.text = this.SaveUIchapter;
            this.MainSystem.GetComponent<staticUIsystem>().SaveUItime.text = this.SaveUItime;
            this.MainSystem.GetComponent<staticUIsystem>().SaveUIdetailtext.text = this.SaveUIdetailtext;
            this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.sprite = this.ScreenShotimg.sprite;
            this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.color = new Color(1f, 1f, 1f, 1f);
            return;
        }
        this.MainSystem.GetComponent<staticUIsystem>().SaveUIno.text = "NEWSAVE";
        this.MainSystem.GetComponent<staticUIsystem>().SaveUIchapter.text = this.SaveUIchapter;
        this.MainSystem.GetComponent<staticUIsystem>().SaveUItime.text = this.SaveUItime;
        this.MainSystem.GetComponent<staticUIsystem>().SaveUIdetailtext.text = this.SaveUIdetailtext;
        this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.sprite = this.ScreenShotimg.sprite;
        this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.color = new Color(1f, 1f, 1f, 0f);
    }

    /// <summary>
    /// Starts the confirmed deletion of this slot's files.
    /// </summary>
    public void SaveDel(GameObject get)
    {
        this.StartCoroutine(this.DelCol());
    }

    /// <summary>
    /// Deletion proceeds only if CheckStop is false once the panel closes.
    /// </summary>
    private IEnumerator DelCol()
    {
        this.MainSystem.GetComponent<ADVsys>().CheckStopUIpanel.SetActive(true);
        this.MainSystem.GetComponent<ADVsys>().CheckStopUIpanel.GetComponentInChildren<SpriteChanger>().SpriteChange(6);
        while (this.MainSystem.GetComponent<ADVsys>().CheckStopUIpanel.activeSelf)
        {
            yield return null;
        }
        if (!this.MainSystem.GetComponent<ADVsys>().CheckStop)
        {
            string myGamePath = this.MainSystem.GetComponent<ADVsys>().statictemppath;
            // Files are named from the slot's object name, e.g. slot 007 uses SAVE007.txt and
            // SAVE007ScreenShot.png under statictemppath. A failed text deletion sets deleteFlag
            // so Update retries it; the paths are kept for that retry.
            string path = myGamePath + "SAVE" + base.transform.name + ".txt";
            this.deletePath = path;
            Debug.LogError(path);
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                }
                catch
                {
                    this.deleteFlag = true;
                }
            }
            string path2 = myGamePath + "SAVE" + base.transform.name + "ScreenShot.png";
            this.deletePath2 = path2;
            if (File.Exists(path2))
            {
                File.Delete(path2);
            }
            this.MainSystem.GetComponent<staticUIsystem>().SaveUIno.text = "";
            this.MainSystem.GetComponent<staticUIsystem>().SaveUIchapter.text = "";
            this.MainSystem.GetComponent<staticUIsystem>().SaveUItime.text = "";
            this.MainSystem.GetComponent<staticUIsystem>().SaveUIdetailtext.text = "";
            // Turns the slot back into an empty one: renamed NEWSAVE, labelled with its
            // zero-padded number, its screenshot replaced and hidden and its child Button
            // deactivated, so TypeApply and SaveDetail treat it as a new slot.
            base.transform.name = ("NEWSAVE");
            this.SaveDataText.text = "No." + int.Parse(this.SaveUIno).ToString("000");
            this.SaveUItime = "";
            this.SaveUIchapter = "";
            this.SaveUIdetailtext = "";
            this.ScreenShotimg.sprite = Resources.Load<Sprite>("1212/本編/本編/セーブロ―ド/セーブロード画像/下部選択セーブロード表示/空サムネ");
            this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.sprite = this.ScreenShotimg.sprite;
            this.ScreenShotimg.enabled = false;
            base.transform.Find("Button").gameObject.SetActive(false);
            // Deleting the quick-save slot also disables the menu's quick-save button and dims it
            // to half alpha.
            if (base.gameObject == this.MainSystem.GetComponent<staticUIsystem>().QSAVEobj)
            {
                this.MainSystem.GetComponent<staticUIsystem>().MenuQSAVEbutton.GetComponent<Button>().interactable = false;
                this.MainSystem.GetComponent<staticUIsystem>().MenuQSAVEbutton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            }
        }
        yield break;
    }

    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        this.Cursol(true);
        base.GetComponent<PlaySoundWithSystem>().PlayEnter();
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        this.Cursol(false);
    }

    /// <summary>
    /// The QSAVE slot uses the inverse colours of the others: black text on hover and white
    /// otherwise, while other slots are white on hover and black otherwise.
    /// </summary>
    public void Cursol(bool b)
    {
        if (base.transform.name == ("QSAVE"))
        {
            if (b)
            {
                this.SaveDataText.color = Color.black;
                return;
            }
            this.SaveDataText.color = Color.white;
            return;
        }
        else
        {
            if (b)
            {
                this.SaveDataText.color = Color.white;
                return;
            }
            this.SaveDataText.color = Color.black;
            return;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        base.GetComponent<PlaySoundWithSystem>().PlayClick();
    }

    /// <summary>
    /// Re-reads the save just written for slot SaveUIno: the text file holds AES-encrypted JSON
    /// that is decrypted and deserialized into SavedataSet, and the screenshot PNG beside it is
    /// loaded.
    /// </summary>
    private IEnumerator InfoUpdate()
    {
        string path = this.MainSystem.GetComponent<ADVsys>().statictemppath + "SAVE" + int.Parse(this.SaveUIno).ToString("000") + "ScreenShot.png";
        StreamReader streamReader = new StreamReader(new FileInfo(this.MainSystem.GetComponent<ADVsys>().statictemppath + "SAVE" + int.Parse(this.SaveUIno).ToString("000") + ".txt").OpenRead());
        ADVsys.SavedataSet savedataSet = JsonConvert.DeserializeObject<ADVsys.SavedataSet>(JsonAesConvert.DecryptStringFromString_Aes(streamReader.ReadToEnd()));
        // Renaming to the three-digit number (7 becomes 007) and setting Type to SAVE turn a
        // NEWSAVE slot into a filled one that later saves overwrite by name.
        base.transform.name = int.Parse(this.SaveUIno).ToString("000");
        this.Type = "SAVE";
        byte[] data = this.ReadPngFile(path);
        // The 0 by 0 size is a placeholder; LoadImage resizes the texture to the PNG's dimensions.
        Texture2D texture2D = new Texture2D(0, 0, TextureFormat.ARGB32, false);
        texture2D.LoadImage(data);
        // The slot label is the number and save time, then a line break and the chapter name, e.g.
        // No.007 and the time on one line with the chapter below.
        this.SaveDataText.text = "No." + int.Parse(this.SaveUIno).ToString("000") + " " + savedataSet.SAVEtime + "\r\n" + savedataSet.ChapterName;
        this.SaveUItime = savedataSet.SAVEtime;
        this.SaveUIchapter = savedataSet.ChapterName;
        this.SaveUIdetailtext = savedataSet.MainText;
        if (texture2D != null)
        {
            // The sprite covers the whole texture with its pivot at the bottom-left corner.
            this.ScreenShotimg.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, (float)texture2D.width, (float)texture2D.height), new Vector2(0f, 0f));
        }
        this.ScreenShotimg.enabled = true;
        base.transform.Find("Button").gameObject.SetActive(true);
        this.MainSystem.GetComponent<staticUIsystem>().SaveUIno.text = "No." + int.Parse(this.SaveUIno).ToString("000");
        this.MainSystem.GetComponent<staticUIsystem>().SaveUIchapter.text = this.SaveUIchapter;
        this.MainSystem.GetComponent<staticUIsystem>().SaveUItime.text = this.SaveUItime;
        this.MainSystem.GetComponent<staticUIsystem>().SaveUIdetailtext.text = this.SaveUIdetailtext;
        this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.sprite = this.ScreenShotimg.sprite;
        this.MainSystem.GetComponent<staticUIsystem>().thumnailDetail.color = new Color(1f, 1f, 1f, 1f);
        streamReader.Close();
        yield return null;
        yield break;
    }

    /// <summary>
    /// Reads the whole file into memory; the stream length is cast to int for ReadBytes.
    /// </summary>
    private byte[] ReadPngFile(string path)
    {
        BinaryReader binaryReader = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read));
        byte[] result = binaryReader.ReadBytes((int)binaryReader.BaseStream.Length);
        binaryReader.Close();
        return result;
    }

    public GameObject MainSystem;

    public Image ScreenShotimg;

    public Text SaveDataText;

    /// <summary>
    /// Holds SAVE, LOAD or QLOAD as read by TypeApply; InfoUpdate sets it to SAVE.
    /// </summary>
    public string Type;

    /// <summary>
    /// The slot number as text, parsed and zero-padded wherever it is shown or used in file names.
    /// </summary>
    public string SaveUIno;

    public string SaveUIchapter;

    public string SaveUItime;

    public string SaveUIdetailtext;

    /// <summary>
    /// Set when deleting the save text file throws; Update keeps retrying until it succeeds.
    /// </summary>
    private bool deleteFlag;

    private string deletePath = "";

    private string deletePath2 = "";

    /// <summary>
    /// Static, so a single slot across all instances is remembered as the last clicked.
    /// </summary>
    private static SavePackAssign lastClick;
}
