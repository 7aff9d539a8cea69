/*
 * Plays and mixes the game's audio on indexed BGM, BGS, SE and voice channels, plus single sources
 * for one-shot effects, voice, environment and adult variants. Clips come either from
 * StreamingAssets through GetAudio, whose last yielded value is read back as the clip, or from
 * Resources with the extension stripped. Volumes are built from staticUIsystem's SliderSet,
 * ToggleSet and per-character voice dictionaries. The per-channel bool arrays mark which channels
 * VolumeChange and the fade coroutines may set, while InChange, voiceWait and the stop flags let a
 * crossfade or stop keep later steps from overriding it. Update loops BGM between the shared
 * loop_start and loop_end points.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;
using UnityEngine.Networking;
public class SoundSys : MonoBehaviour
{
    public GameObject Mainsystem;
    /// <summary>
    /// Clips picked by index: BGMdata by SoundChange, Sedata by OneTime(int), Voicedata by
    /// OneTimeVoice.
    /// </summary>
    public AudioClip[] BGMdata;
    public AudioClip[] Sedata;
    public AudioClip[] Voicedata;
    /// <summary>
    /// Only indices 0 (enter sound) and 1 (click sound) are read, so the array needs at least two
    /// clips.
    /// </summary>
    [SerializeField] private AudioClip[] audioClips;
    /// <summary>
    /// The two crossfade channels SoundChange swaps between; the one at volume 0 or lower receives
    /// the next clip.
    /// </summary>
    public AudioSource BGM01;
    public AudioSource BGM02;
    /// <summary>
    /// Single sources whose volumes VolumeChange sets from tempvol slots 6 to 10; SE and Voice also
    /// carry one-shots.
    /// </summary>
    public AudioSource Environment;
    public AudioSource SE;
    public AudioSource Voice;
    public AudioSource AdultSE;
    public AudioSource AdultEnvironment;
    /// <summary>
    /// Per-channel flags marking a channel as active; VolumeChange only rewrites the volume of
    /// flagged BGM and BGS channels, and the fade coroutines clear or set them so a running fade is
    /// not overwritten. Sized 10, like prevFrameTime and the fixed loop in SoundReset.
    /// </summary>
    public bool[] BGMVolumes = new bool[10];
    public bool[] SEVolumes = new bool[10];
    public bool[] BGSVolumes = new bool[10];
    public bool[] VOICEVolumes = new bool[10];
    /// <summary>
    /// Channel arrays indexed by the no argument of the play, stop and fade coroutines; SoundReset
    /// touches indices 0 to 9, so each must hold at least ten sources.
    /// </summary>
    public AudioSource[] BGMAudioSource;
    public AudioSource[] SEAudioSource;
    public AudioSource[] BGSAudioSource;
    public AudioSource[] VOICEAudioSource;
    /// <summary>
    /// With 0.5 and 20, SoundChange runs (int)(0.5*20) = 10 steps, each 1/20 = 0.05 s apart.
    /// </summary>
    public float FadeTime = 0.5f;//フェード時間
    public float FadeCount = 20f;//フェード時間の幅（数字が大きいほど滑らか）
    /// <summary>
    /// Shared by every BGM channel: Update loops only while both are above 0, so the -1 defaults of
    /// BgmPlay switch it off, and each play call overwrites the points set by the last one.
    /// </summary>
    public float loop_start=0;
    public float loop_end=0;
    /// <summary>
    /// Start offset that BgmPlayResource stores and BgmPlayRes reuses; BgmPlay does not update it.
    /// </summary>
    public float play_start=0;
    /// <summary>
    /// Last playback time Update saw for each BGM channel, used to notice when a source has wrapped
    /// by itself.
    /// </summary>
    float[] prevFrameTime = new float[10];
    /// <summary>
    /// Marks voice channels started with logPlay so LogVoiceStop stops only those.
    /// </summary>
    private bool[] logVoices=new bool[10];
    /// <summary>
    /// Character name per voice channel, read by VolumeChange; an empty string makes it use the
    /// generic voice level instead of the per-character one.
    /// </summary>
    public string[] VOICENames=new string[15];

    /// <summary>
    /// Applies the current slider and mute settings once, 0.02 s after start.
    /// </summary>
    public void Start(){
        StartCoroutine(VolumeChange());
    }

    //Updateでのループ処理用
    public void Update(){
        // With loop_start 10 and loop_end 60, a source reaching 60.02 is sent back to 10; a
        // looping source that wraps to 0.01 by itself is caught because 0.01 is below the previous
        // frame's time, and is also sent to 10.
        if(loop_start>0 && loop_end>0 ) {//再生中の時
            int bgmNum=0;
            foreach(var a in BGMAudioSource){
             if(a.isPlaying){
                if (a.time >= loop_end || a.time < prevFrameTime[bgmNum]) {
                //直前のフレームの時刻よりも小さければ、ループしたと判断する
                a.time = loop_start;//条件を満たしていたらループ開始地点へ戻す
                }
                // Each BGM channel keeps its own last time, so two channels at different
                // positions, as in a crossfade, do not take each other's time for a wrap.
                prevFrameTime[bgmNum] = a.time;
             }
             // The counter advances for stopped sources too, so it stays aligned with the source
             // index.
             bgmNum++;
            }
        }
    }

    /// <summary>
    /// Plays audioClips[0] through the SE source; silent when the SE slider is 0.
    /// </summary>
    public void PlayEnterSound()
    {
        StartCoroutine(OneTime(audioClips[0]));
    }

    /// <summary>
    /// Button overload that stays silent when the button is not interactable.
    /// </summary>
    public void PlayEnterSound(Button callButton)
    {
        if (callButton.interactable)
        {
            StartCoroutine(OneTime(audioClips[0]));
        }
    }

    /// <summary>
    /// Same as PlayEnterSound but with audioClips[1].
    /// </summary>
    public void PlayClickSound()
    {
        StartCoroutine(OneTime(audioClips[1]));
    }

    public void PlayClickSound(Button callButton)
    {
        if (callButton.interactable)
        {
            StartCoroutine(OneTime(audioClips[1]));
        }
    }

    //実行中音量変更
    public IEnumerator VolumeChange(){
        // Recomputes every channel's volume in one pass: levels first, then the mute toggles force
        // zero, so a mute always wins. Playing BGM channels are skipped while InChange is set, so
        // a SoundChange crossfade keeps its own ramp.
        yield return new WaitForSeconds(0.02f);
        int bgmNum=0;
        // Only playing BGM channels flagged in BGMVolumes are set; slider 100 gives 100*0.01*0.3 =
        // 0.3.
        foreach(var a in BGMAudioSource){
            if(a.isPlaying && !InChange){
                if(BGMVolumes[bgmNum]){
                    a.volume = staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f;
                }
            }
            bgmNum++;
        }
        // Copies slider values 5 to 10 into tempvol, which therefore needs at least 11 slots;
        // slots 6 to 10 feed environment, SE, adult environment, adult SE and voice below.
        for(var i=5;i<11;i++){
            tempvol[i]=this.GetComponent<staticUIsystem>().SliderObjSet[i].GetComponent<Slider>().value;
        }

        int bgsNum=0;
        // Playing, flagged BGS channels take tempvol[6]*0.01, so slider 80 gives 0.8.
        foreach(var a in BGSAudioSource){
            if(a.isPlaying){
                if(BGSVolumes[bgsNum]){
                    a.volume = tempvol[6] * 0.01f;
                }
            }
            bgsNum++;
        }
        // Every SE channel is set, whether playing or not.
        foreach(var a in SEAudioSource){
            a.volume = tempvol[7] * 0.01f;    
        }

        int voiceNum=0;
        foreach(var a in VOICEAudioSource){
            int objrate=1;
            // Channels whose name is empty, as VoicePlayRes leaves them, skip the mute checks
            // here; only the mute block at the end can silence them.
            if(VOICENames[voiceNum]==""){
                a.volume = 0.5f * tempvol[10] * 0.01f;
            }else{
                 if(staticUIsystem.ToggleSet["MASTERvolmute"]){objrate=0;}
                 if(staticUIsystem.ToggleSet["AllVoicevolmute"]){objrate=0;}
                 if(staticUIsystem.IndivisualVoiceMute.ContainsKey(VOICENames[voiceNum])){
                 if(staticUIsystem.IndivisualVoiceMute[VOICENames[voiceNum]]){objrate=0;}
                 }
                 // Per-character 80 with AllVoicevol 50 gives 0.8*0.5 = 0.4; without an entry the
                 // level is 0.5*0.5 = 0.25; objrate 0 from any mute makes it 0.
                 if(staticUIsystem.IndivisualVoiceValue.ContainsKey(VOICENames[voiceNum])){
                 a.volume = staticUIsystem.IndivisualVoiceValue[VOICENames[voiceNum] ] * 0.01f *  staticUIsystem.SliderSet["AllVoicevol"] * 0.01f*objrate;
                 }else{
                        a.volume = 0.5f * staticUIsystem.SliderSet["AllVoicevol"] * 0.01f*objrate;
                 }
            }  
            voiceNum++;      
        }

        // The single sources are set every time, even when idle.
        Environment.volume = tempvol[6] * 0.01f;
        SE.volume = tempvol[7] * 0.01f;
        AdultEnvironment.volume = tempvol[8] * 0.01f;    
        AdultSE.volume = tempvol[9] * 0.01f;    
        Voice.volume = tempvol[10] * 0.01f;    


         // Mute pass: BGM01 and BGM02 are left alone during a crossfade, but the BGM channel array
         // is zeroed regardless of InChange.
         if(staticUIsystem.ToggleSet["MASTERvolmute"] || staticUIsystem.ToggleSet["BGMvolmute"]){
            if(BGM01.isPlaying && !InChange){
                    BGM01.volume = staticUIsystem.SliderSet["BGMvol"] * 0f;
            }
            if(BGM02.isPlaying && !InChange){
                    BGM02.volume = staticUIsystem.SliderSet["BGMvol"] * 0f;
            }
            foreach(var a in BGMAudioSource){
                if(a.isPlaying){
                    a.volume = staticUIsystem.SliderSet["BGMvol"] * 0f;
                }
            }
        }
         if(staticUIsystem.ToggleSet["MASTERvolmute"] || staticUIsystem.ToggleSet["Envirovolmute"]){
                    Environment.volume = tempvol[6] * 0f;
            foreach(var a in BGSAudioSource){
                    a.volume = tempvol[6] * 0f;
            }
        }        
         if(staticUIsystem.ToggleSet["MASTERvolmute"] || staticUIsystem.ToggleSet["SEvolmute"]){
                    SE.volume = tempvol[7] * 0f;
            foreach(var a in SEAudioSource){
                    a.volume = tempvol[7] * 0f;
            }
        }       
         if(staticUIsystem.ToggleSet["MASTERvolmute"] || staticUIsystem.ToggleSet["AdultEnvirovolmute"]){
            AdultEnvironment.volume = tempvol[8] * 0f;
        }
         if(staticUIsystem.ToggleSet["MASTERvolmute"] || staticUIsystem.ToggleSet["AdultSEvolmute"]){
            AdultSE.volume = tempvol[9] * 0f;
        }
         // Voice mute also stops the single Voice source rather than only silencing it.
         if(staticUIsystem.ToggleSet["MASTERvolmute"] || staticUIsystem.ToggleSet["AllVoicevolmute"]){
                    Voice.volume = tempvol[10] * 0f;
                    Voice.Stop();
            foreach(var a in VOICEAudioSource){
                    a.volume = tempvol[10] * 0f;
            }
        }
    }

    public void TestSoundStop(){

    }

    /// <summary>
    /// Slider snapshot filled by VolumeChange; the index matches the slider's index in
    /// SliderObjSet.
    /// </summary>
    public float[] tempvol;

    /// <summary>
    /// Set for the length of SoundChange so VolumeChange leaves BGM01 and BGM02 to the crossfade.
    /// </summary>
    public bool InChange=false;
    //BGM切り替え
    public IEnumerator SoundChange(int GetCode){

        // Crossfades to BGMdata[GetCode] on whichever of BGM01 and BGM02 is silent, checking BGM01
        // first; if neither is at 0 or below, no clip changes and the flag is just set and
        // cleared.
        InChange=true;

        // With FadeTime 0.5 and FadeCount 20: 10 steps, 0.05 s apart, about 0.5 s in all.
        var Limit = (int)(FadeTime*FadeCount);

        if(BGM01.volume<=0f){
            BGM01.clip=BGMdata[GetCode];
            BGM01.Play();
            for(int i=0; i<Limit;i++){
                // The rising channel gets i/10 each step, from 0.0 up to 0.9, and is not set again
                // after the loop. The falling one starts at the BGM level (0.3 at slider 100) and
                // loses 0.1 per step, reaching 0 at the fourth step.
                BGM01.volume = 0f + (1f*i/(FadeTime*FadeCount));
                  BGM02.volume = staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f - (1f*i/(FadeTime*FadeCount));
                yield return new WaitForSeconds(1f/FadeCount);
            }
            // Clearing the clip marks the old channel as the free one for the next change.
            BGM02.volume = 0f;
            BGM02.clip=null;
        }else if(BGM02.volume<=0f){
            BGM02.clip=BGMdata[GetCode];
             BGM02.Play();
            for(int i=0; i<Limit;i++){
                BGM01.volume = staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f - (1f*i/(FadeTime*FadeCount));
                BGM02.volume = 0f + (1f*i/(FadeTime*FadeCount));
                yield return new WaitForSeconds(1f/FadeCount);
            }
            BGM01.volume = 0f;
            BGM01.clip=null;
        }
        InChange=false;
    }


    /// <summary>
    /// Toggle used by OneTimeVoice; set while its voice plays.
    /// </summary>
    public bool OnetimeStop;
    //ワンタイムの処理実行
    public IEnumerator OneTime(int GetCode){
        // Skipped when the SE slider is 0 or below; the clip plays at the SE source's current
        // volume.
        if(staticUIsystem.SliderSet["SEvol"]>0){
            SE.PlayOneShot(Sedata[GetCode]);//再生
        }
        yield return null;
    }

    public IEnumerator OneTime(AudioClip audio){
        if(staticUIsystem.SliderSet["SEvol"]>0){
            SE.PlayOneShot(audio);//再生
        }
        yield return null;
    }



    //ボイス再生（ボリューム連動）
    public IEnumerator OneTimeVoice(string CharaName,int GetCode){
        // Voicedata[GetCode] is read first, so an invalid index throws before either branch. A
        // call made while another is playing stops Voice and clears the flag instead of playing,
        // so two calls in a row act as play then stop; the first call's wait loop then ends.
        var WaitTime = Voicedata[GetCode].length;
        if(OnetimeStop==false){
            OnetimeStop =true;
            if(staticUIsystem.IndivisualVoiceValue.ContainsKey(CharaName)){
            // With a per-character entry nothing is played when the product is 0; without one, the
            // level is half of AllVoicevol.
            if(staticUIsystem.IndivisualVoiceValue[CharaName] * staticUIsystem.SliderSet["AllVoicevol"] * 0.01f >0){
            Voice.PlayOneShot(Voicedata[GetCode],staticUIsystem.IndivisualVoiceValue[CharaName] * 0.01f * staticUIsystem.SliderSet["AllVoicevol"] * 0.01f);//再生
            }
            }else{
            Voice.PlayOneShot(Voicedata[GetCode],0.5f *  staticUIsystem.SliderSet["AllVoicevol"] * 0.01f);//再生
            }
            // Waits on the whole Voice source, so any other one-shot on it lengthens the wait.
            while (Voice.isPlaying)
            {
                yield return null;
            }
            OnetimeStop =false;
        }else{
            Voice.Stop();
            OnetimeStop =false;
        }
        yield return null;
    }

    /// <summary>
    /// Loads a clip from StreamingAssets/bgm/ and starts it on channel no. GetAudio runs as a
    /// nested coroutine and the clip is read from its Current, the last value it yielded; after a
    /// failed load that is null and the channel gets no clip.
    /// </summary>
    public IEnumerator BgmPlay(
    int no,string filename,bool volume=true,bool loop=false,
    float loop_start_=-1,float loop_end_=-1,float play_start_=-1){
            
        System.Collections.IEnumerator coro;

            coro=GetAudio(filename,"bgm/");
                yield return StartCoroutine(coro) ;
            BGMAudioSource[no].clip = (AudioClip) coro.Current;

           // Stored in the shared fields Update reads, not per channel; the -1 defaults turn
           // Update's loop off.
           loop_end=loop_end_;
           loop_start=loop_start_;


            float mute=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["BGMvolmute"]){mute=0;}
        // With volume false the channel starts silent and unflagged, so VolumeChange keeps it at 0
        // until a fade sets it.
        if(volume){    
        BGMAudioSource[no].volume =staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f * mute;
        }else{
            BGMAudioSource[no].volume =0;
        }
            BGMVolumes[no]=volume;


        // With loop on, the source wraps by itself and Update redirects the wrap to loop_start
        // when loop points are set.
        if (loop) { BGMAudioSource[no].loop = true; }
        else { BGMAudioSource[no].loop = false; }


        if (play_start_ > 0) { BGMAudioSource[no].time = play_start_; }
        else { BGMAudioSource[no].time = 0; }
        // Reset so the restart is not taken by Update for a wrap: a previous time of 95 against a
        // new time of 0 would otherwise send it to loop_start.
        prevFrameTime[no] = 0;


            BGMAudioSource[no].Play();
    }

        /// <summary>
        /// Same as BgmPlay but loads in the same frame from Resources under BGMs/ with the
        /// extension stripped ("title.ogg" becomes "BGMs/title"), shows an alert when missing, and
        /// also stores play_start.
        /// </summary>
        public IEnumerator BgmPlayResource(
        int no,string filename,bool volume=true,bool loop=false,
        float loop_start_=-1,float loop_end_=-1,float play_start_=-1){

            BGMAudioSource[no].clip=Resources.Load<AudioClip>("BGMs/"+Path.ChangeExtension(filename,null));
            if(BGMAudioSource[no].clip==null){MyDialog.Alert(Path.ChangeExtension(filename,null)+"が存在しません。");}


            loop_end=loop_end_;
            loop_start=loop_start_;
            play_start=play_start_;

            float mute=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["BGMvolmute"]){mute=0;}
        if(volume){    
        BGMAudioSource[no].volume =staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f * mute;
        }else{
            BGMAudioSource[no].volume =0;
        }
            BGMVolumes[no]=volume;


        if (loop) { BGMAudioSource[no].loop = true; }
        else { BGMAudioSource[no].loop = false; }


        if (play_start_ > 0) { BGMAudioSource[no].time = play_start_; }
        else { BGMAudioSource[no].time = 0; }
        prevFrameTime[no] = 0;


            BGMAudioSource[no].Play();
            yield return null;
        }

         /// <summary>
         /// Plays an already loaded clip, looping, on channel no, flagged active, from the
         /// play_start kept by the last BgmPlayResource call; volume and loop points are left as
         /// they are.
         /// </summary>
         public IEnumerator BgmPlayRes(AudioClip audio,int no){
            Debug.LogError("BGMplayRes");
            Debug.LogError(audio);

            BGMAudioSource[no].loop=true;
            BGMAudioSource[no].clip =audio;
            BGMVolumes[no]=true;

        if (play_start > 0) { BGMAudioSource[no].time = play_start; }
        else { BGMAudioSource[no].time = 0; }
        prevFrameTime[no] = 0;


            BGMAudioSource[no].Play();
            yield return null;
        }

    //BGM停止
    public IEnumerator BgmStop(int no=-1){
            // -1 stops every channel; clearing the flags keeps VolumeChange from touching them.
            if(no==-1){
                int i=0;
            foreach(var a in BGMAudioSource){
                a.Stop();
                BGMVolumes[i]=false;i++;
            }
            }else{
                BGMAudioSource[no].Stop();
                BGMVolumes[no]=false;
            }
            yield return null;
    }
    //BGM音量変更
    public IEnumerator BgmFadeout(float time,int in_no=-1,int out_no=-1){
        // Fades channel out_no (or all channels with -1) down and in_no up over time seconds using
        // frame time. Only channels flagged in BGMVolumes when the call starts take part in the
        // ramp, but afterwards in_no is always played at full level and out_no is left at 0
        // without being stopped.
        float elapsedTime = 0f;

        bool inFlag=false;
        bool outFlag=false;

        if(in_no!=-1){inFlag=BGMVolumes[in_no];}
        if(out_no!=-1){outFlag=BGMVolumes[out_no];}
        while (elapsedTime < time)
        {
            float mute=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["BGMvolmute"]){mute=0;}
            // With out_no -1 every channel, in_no included, is ramped down and unflagged; the
            // in_no block below runs after it in the same frame, so its rising value wins.
            if(out_no==-1){
            int i=0;
                foreach(var a in BGMAudioSource){
                a.volume = (1f - (elapsedTime / time)) * staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f * mute;
                   BGMVolumes[i]=false; i++;
                }
            }else{
                if(outFlag){
                BGMAudioSource[out_no].volume = (1f - (elapsedTime / time)) * staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f * mute;
                BGMVolumes[out_no]=false;
                }
            }
            if(in_no!=-1){
            if(inFlag){
                   if(!BGMAudioSource[in_no].isPlaying){
                                 BGMAudioSource[in_no].Play();
                   }
                // Example with time 2 and slider 100: at 0.5 s the out channel is 0.75*0.3 = 0.225
                // and the in channel 0.25*0.3 = 0.075.
                BGMAudioSource[in_no].volume = (elapsedTime / time) * staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f * mute;
                BGMVolumes[in_no]=true;
            }
            }
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // If time is 0 or less the loop never runs and these final values apply at once.
        if(out_no==-1){int i=0;
            foreach(var a in BGMAudioSource){
            a.volume = 0f;BGMVolumes[i]=false; i++;}
        }else{
            BGMAudioSource[out_no].volume = 0f;
            BGMVolumes[out_no] = false;
        }
        // Mute is read again so a toggle changed during the fade is honoured.
        float mute_=1;
        if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute_=0;}
        if(staticUIsystem.ToggleSet["BGMvolmute"]){mute_=0;}
        if(in_no!=-1){
               if(!BGMAudioSource[in_no].isPlaying){
                BGMAudioSource[in_no].Play();
                }
            BGMAudioSource[in_no].volume =staticUIsystem.SliderSet["BGMvol"] * 0.01f * 0.3f * mute_;
            BGMVolumes[in_no]=true;


        }
    }


    /// <summary>
    /// Loads a clip from StreamingAssets/se/ and loops it on BGS channel no; h selects the adult
    /// environment slider and mute. Clearing bgsStopFlag before the load lets a BgsStop made during
    /// the load skip the Play at the end.
    /// </summary>
    public IEnumerator BgsPlay(int no,string filename,bool volume,bool h=false){
        bgsStopFlag=false;
        Debug.Log(filename);
        System.Collections.IEnumerator coro;
            coro=GetAudio(filename,"se/");
                yield return StartCoroutine(coro) ;
            BGSAudioSource[no].clip = (AudioClip) coro.Current;
            int mute=1;if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["Envirovolmute"]&& h==false){mute=0;}
            if(staticUIsystem.ToggleSet["AdultEnvirovolmute"]& h==true){mute=0;}
        if(volume){
            if(h==true){
                                // Slider 80 gives 80*0.01*0.7 = 0.56.
                                BGSAudioSource[no].volume = staticUIsystem.SliderSet["AdultEnvirovol"] * 0.01f * 0.7f * mute;

            }else{
            BGSAudioSource[no].volume = staticUIsystem.SliderSet["Envirovol"] * 0.01f * 0.7f * mute;
            }
        }else{
            BGSAudioSource[no].volume =0;
        }
            BGSAudioSource[no].loop =true;
            // Unflagged when volume is false, so VolumeChange leaves the silent channel at 0.
            BGSVolumes[no]=volume;
        if(bgsStopFlag==false){
            BGSAudioSource[no].Play();
        }
    }

        /// <summary>
        /// Resources variant of BgsPlay, loading se/ plus the name without extension in the same
        /// frame.
        /// </summary>
        public IEnumerator BgsPlayRes(int no,string filename,bool volume,bool h=false){
        bgsStopFlag=false;
            BGSAudioSource[no].clip=Resources.Load<AudioClip>("se/"+Path.ChangeExtension(filename,null));
            if(BGSAudioSource[no].clip==null){MyDialog.Alert(Path.ChangeExtension(filename,null)+"が存在しません。");}
            int mute=1;if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["Envirovolmute"]&& h==false){mute=0;}
            if(staticUIsystem.ToggleSet["AdultEnvirovolmute"]& h==true){mute=0;}
        if(volume){    
        if(h==true){
                                BGSAudioSource[no].volume = staticUIsystem.SliderSet["AdultEnvirovol"] * 0.01f * 0.7f * mute;

        }else{
        BGSAudioSource[no].volume = staticUIsystem.SliderSet["Envirovol"] * 0.01f * 0.7f * mute;
        }
        }else{
            BGSAudioSource[no].volume =0;
        }

            BGSAudioSource[no].loop =true;
            BGSVolumes[no]=true;
            if(bgsStopFlag==false){
                BGSAudioSource[no].Play();
            }
            yield return null;
    }

    //BGS停止
    public IEnumerator BgsStop(int no =-1){
        Debug.LogError(no);
            // -1 stops all BGS channels; setting bgsStopFlag afterwards makes a BgsPlay still
            // loading skip its Play.
            if(no==-1){
                    int i=0;
            foreach(var a in BGSAudioSource){
                a.Stop();
                BGSVolumes[i]=false;i++;
            }
            }else{
                BGSAudioSource[no].Stop();
                BGSVolumes[no]=false;
            }
         bgsStopFlag=true;
        yield return null;
    }

    //BGS音量変更
    public IEnumerator BgsFadein(float time,int no,string filename,bool h=false){
        // Loads from StreamingAssets/se/, starts the channel at 0 and raises it to the environment
        // level (adult environment with h) over time seconds. The channel stays unflagged during
        // the ramp so VolumeChange does not jump it to full; mute is rechecked every frame.
        System.Collections.IEnumerator coro;
            coro=GetAudio(filename,"se/");
                yield return StartCoroutine(coro) ;
            BGSAudioSource[no].clip = (AudioClip) coro.Current;
            if(h==true){
                BGSAudioSource[no].volume = 0;

            }else{
            BGSAudioSource[no].volume = 0;
            }
            BGSAudioSource[no].loop =true;
            BGSAudioSource[no].Play();
            BGSVolumes[no]=false;
        float elapsedTime = 0f;
        while (elapsedTime < time)
        {
            int mute=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["Envirovolmute"]&& h==false){mute=0;}
            if(staticUIsystem.ToggleSet["AdultEnvirovolmute"]& h==true){mute=0;}
            if(h==true){
                BGSAudioSource[no].volume = ((elapsedTime / time)) *staticUIsystem.SliderSet["AdultEnvirovol"] * 0.01f * 0.7f * mute;

            }else{
            // At half of time with slider 80: 0.5*0.56 = 0.28.
            BGSAudioSource[no].volume = ((elapsedTime / time))  * staticUIsystem.SliderSet["Envirovol"] * 0.01f * 0.7f * mute;
            }
            elapsedTime += Time.deltaTime;
            yield return null;
        }
            int mute_=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute_=0;}
            if(staticUIsystem.ToggleSet["Envirovolmute"]&& h==false){mute_=0;}
            if(staticUIsystem.ToggleSet["AdultEnvirovolmute"]& h==true){mute_=0;}
            // Flagged only once the ramp is done, then set to the full level.
            BGSVolumes[no]=true;
                        if(h==true){
                BGSAudioSource[no].volume = staticUIsystem.SliderSet["AdultEnvirovol"] * 0.01f * 0.7f * mute_;

            }else{
            BGSAudioSource[no].volume = staticUIsystem.SliderSet["Envirovol"] * 0.01f * 0.7f * mute_;
            }
    }




    /// <summary>
    /// Resources variant of BgsFadein; the clip loads in the same frame, so the ramp starts at
    /// once.
    /// </summary>
    public IEnumerator BgsFadeinRes(float time,int no,string filename,bool h=false){
            Debug.Log(filename);

            BGSAudioSource[no].clip=Resources.Load<AudioClip>("se/"+Path.ChangeExtension(filename,null));

            if(BGSAudioSource[no].clip==null){MyDialog.Alert(Path.ChangeExtension(filename,null)+"が存在しません。");}

            if(h==true){
                BGSAudioSource[no].volume = 0;

            }else{
            BGSAudioSource[no].volume = 0;
            }
            BGSAudioSource[no].loop =true;
            BGSAudioSource[no].Play();
            BGSVolumes[no]=false;
        float elapsedTime = 0f;
        while (elapsedTime < time)
        {
            int mute=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["Envirovolmute"]&& h==false){mute=0;}
            if(staticUIsystem.ToggleSet["AdultEnvirovolmute"]& h==true){mute=0;}
            if(h==true){
                BGSAudioSource[no].volume = ((elapsedTime / time)) *staticUIsystem.SliderSet["AdultEnvirovol"] * 0.01f * 0.7f * mute;

            }else{
            BGSAudioSource[no].volume = ((elapsedTime / time))  * staticUIsystem.SliderSet["Envirovol"] * 0.01f * 0.7f * mute;
            }
            elapsedTime += Time.deltaTime;
            yield return null;
        }
           int mute_=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute_=0;}
            if(staticUIsystem.ToggleSet["Envirovolmute"]&& h==false){mute_=0;}
            if(staticUIsystem.ToggleSet["AdultEnvirovolmute"]& h==true){mute_=0;}
            BGSVolumes[no]=true;
                        if(h==true){
                BGSAudioSource[no].volume = staticUIsystem.SliderSet["AdultEnvirovol"] * 0.01f * 0.7f * mute_;

            }else{
            BGSAudioSource[no].volume = staticUIsystem.SliderSet["Envirovol"] * 0.01f * 0.7f * mute_;
            }
        }
    //BGS音量変更
    public IEnumerator BgsFadeout(float time,int out_no=-1){
                Debug.LogError(out_no);
        // Fades one BGS channel, or all with -1, to 0 over time seconds and then stops it. It
        // always uses the plain environment slider and mute, whatever h a channel was started
        // with.
        float elapsedTime = 0f;
        while (elapsedTime < time)
        {
            int mute=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["Envirovolmute"]){mute=0;}
            if(out_no==-1){
            int i=0;
                foreach(var b in BGSAudioSource){
                b.volume = (1f - (elapsedTime / time)) * staticUIsystem.SliderSet["Envirovol"] * 0.01f * 0.7f * mute;
                BGSVolumes[i]=false;i++;
                }
            }else{
                BGSAudioSource[out_no].volume = (1f - (elapsedTime / time)) * staticUIsystem.SliderSet["Envirovol"] * 0.01f * 0.7f * mute; 
                BGSVolumes[out_no]=false;
            }
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // Stopping happens only after the ramp, so a time of 0 or less stops at once.
        if(out_no==-1){int i=0;
            foreach(var a in BGSAudioSource){a.Stop();
            a.volume = 0f;
            BGSVolumes[i]=false;i++;}
        }else{
            BGSAudioSource[out_no].volume = 0f; 
            BGSVolumes[out_no]=false;
            BGSAudioSource[out_no].Stop();
        }
    }
    
    /// <summary>
    /// voiceWait marks a voice load in progress: VoicePlayingCheck reports it and AllVoiceStop
    /// clears it to cancel VoicePlay. Each stop flag is cleared when a play starts and set by the
    /// matching stop call, so a stop made during a load prevents the later Play.
    /// </summary>
    private bool voiceWait =false;
    private bool voiceStopFlag=false;
    private bool bgsStopFlag=false;
    private bool seStopFlag=false;

     ///SE

    public IEnumerator SePlay(int no,string filename,bool h=false){
        // Plays a clip from StreamingAssets/se/ once on SE channel no, using the adult SE slider
        // and mute when h is set; a SeStop during the load skips the Play.
        seStopFlag=false;
        System.Collections.IEnumerator coro;
            coro=GetAudio(filename,"se/");
                yield return StartCoroutine(coro) ;
            SEAudioSource[no].clip = (AudioClip) coro.Current;
            int mute=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["SEvolmute"]&& h==false){mute=0;}
            if(staticUIsystem.ToggleSet["AdultSEvolmute"]& h==true){mute=0;}
        if(h==true){
            SEAudioSource[no].volume = staticUIsystem.SliderSet["AdultSEvol"] * 0.01f * 0.7f * mute;

        }else{
            SEAudioSource[no].volume = staticUIsystem.SliderSet["SEvol"] * 0.01f * 0.7f * mute;
        }
            SEAudioSource[no].loop =false;
            SEVolumes[no]=true;
        if(seStopFlag==false){
            SEAudioSource[no].Play();
        }
    }

    /// <summary>
    /// Resources variant of SePlay.
    /// </summary>
    public IEnumerator SePlayRes(int no,string filename,bool h=false){
        seStopFlag=false;
            SEAudioSource[no].clip=Resources.Load<AudioClip>("se/"+Path.ChangeExtension(filename,null));
            if(SEAudioSource[no].clip==null){MyDialog.Alert(Path.ChangeExtension(filename,null)+"が存在しません。");}
            int mute=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["SEvolmute"]&& h==false){mute=0;}
            if(staticUIsystem.ToggleSet["AdultSEvolmute"]& h==true){mute=0;}
        if(h==true){
            SEAudioSource[no].volume = staticUIsystem.SliderSet["AdultSEvol"] * 0.01f * 0.7f * mute;

        }else{
            SEAudioSource[no].volume = staticUIsystem.SliderSet["SEvol"] * 0.01f * 0.7f * mute;
        }
            SEAudioSource[no].loop =false;
            SEVolumes[no]=true;
            if(seStopFlag==false){
            SEAudioSource[no].Play();
            }
            yield return null;
    }

    //SE停止
    public IEnumerator SeStop(int no =-1){
            // -1 stops all SE channels; seStopFlag then blocks a SePlay still loading.
            if(no==-1){
                    int i=0;
            foreach(var a in SEAudioSource){
                a.Stop();
                SEVolumes[i]=false;i++;
            }
            }else{
                SEAudioSource[no].Stop();
                SEVolumes[no]=false;
            }
        seStopFlag=true;
        yield return null;
    }

    //voice
    public IEnumerator VoicePlayChar(int no,string filename,string CharName,bool logPlay=false){
        // Plays a character voice on channel no at the per-character level times AllVoicevol, or
        // half of AllVoicevol without an entry. The name goes into VOICENames so VolumeChange can
        // recompute the level, and logPlay marks the channel for LogVoiceStop; voiceWait stays set
        // through the load so VoicePlayingCheck already reports a voice.
        voiceWait=true;
        System.Collections.IEnumerator coro;
            coro=GetAudio(filename,"voice/");
                yield return StartCoroutine(coro) ;
            VOICEAudioSource[no].clip = (AudioClip) coro.Current;

            int mute=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["AllVoicevolmute"]){mute=0;}
            if(staticUIsystem.IndivisualVoiceMute.ContainsKey(CharName)){
            if(staticUIsystem.IndivisualVoiceMute[CharName]){mute=0;}
            }
            if(staticUIsystem.IndivisualVoiceValue.ContainsKey(CharName)){
                // Per-character 80 with AllVoicevol 50: 0.8*0.5 = 0.4.
                VOICEAudioSource[no].volume = staticUIsystem.IndivisualVoiceValue[CharName] * 0.01f * staticUIsystem.SliderSet["AllVoicevol"] * 0.01f*mute;
                VOICENames[no]=CharName;
            }else{
                VOICEAudioSource[no].volume = 0.5f * staticUIsystem.SliderSet["AllVoicevol"] * 0.01f*mute;
                VOICENames[no]=CharName;
            }
            logVoices[no]=logPlay;
            VOICEVolumes[no]=true;
            VOICEAudioSource[no].loop =false;

            VOICEAudioSource[no].Play();
            voiceWait=false;
    }
    public IEnumerator VoicePlay(int no,string filename){
        // Plays an unnamed voice at half of AllVoicevol. Mute is read before the load, and the
        // clip plays only if voiceWait is still set afterwards, so AllVoiceStop during the load
        // cancels it.
        voiceWait=true;
            int mute=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["AllVoicevolmute"]){mute=0;}
        System.Collections.IEnumerator coro;
            coro=GetAudio(filename,"voice/");
                yield return StartCoroutine(coro) ;
                    if (voiceWait)
                    {
                        VOICEAudioSource[no].clip = (AudioClip)coro.Current;
                        VOICEAudioSource[no].volume = 0.5f * staticUIsystem.SliderSet["AllVoicevol"] * 0.01f * mute;
                        VOICEVolumes[no] = true;
                        VOICEAudioSource[no].loop = false;
                        VOICEAudioSource[no].Play();
                    }
        voiceWait=false;
    }

        /// <summary>
        /// Resources variant for an unnamed voice; clearing VOICENames[no] makes VolumeChange use
        /// the generic level for this channel.
        /// </summary>
        public IEnumerator VoicePlayRes(int no,string filename){
        voiceStopFlag=false;
            int mute=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["AllVoicevolmute"]){mute=0;}
            VOICEAudioSource[no].clip=Resources.Load<AudioClip>("voice/"+Path.ChangeExtension(filename,null));
            if(VOICEAudioSource[no].clip==null){MyDialog.Alert(Path.ChangeExtension(filename,null)+"が存在しません。");}
            VOICEAudioSource[no].volume = 0.5f * staticUIsystem.SliderSet["AllVoicevol"] * 0.01f*mute;
            VOICEVolumes[no]=true;
            VOICEAudioSource[no].loop =false;
            VOICENames[no]="";
        if(voiceStopFlag==false){
            VOICEAudioSource[no].Play();
        }
            yield return null;
}
    /// <summary>
    /// Resources variant of VoicePlayChar.
    /// </summary>
    public IEnumerator VoicePlayCharRes(int no,string filename,string CharName,bool logPlay=false){
        voiceWait=true;
            voiceStopFlag=false;
            Debug.LogError(CharName);
            VOICEAudioSource[no].clip=Resources.Load<AudioClip>("voice/"+Path.ChangeExtension(filename,null));

            if(VOICEAudioSource[no].clip==null){MyDialog.Alert(Path.ChangeExtension(filename,null)+"が存在しません。");}
            int mute=1;
            if(staticUIsystem.ToggleSet["MASTERvolmute"]){mute=0;}
            if(staticUIsystem.ToggleSet["AllVoicevolmute"]){mute=0;}
            if(staticUIsystem.IndivisualVoiceMute.ContainsKey(CharName)){
            if(staticUIsystem.IndivisualVoiceMute[CharName]){mute=0;}
            }
            if(staticUIsystem.IndivisualVoiceValue.ContainsKey(CharName)){
                VOICEAudioSource[no].volume = staticUIsystem.IndivisualVoiceValue[CharName] * 0.01f * staticUIsystem.SliderSet["AllVoicevol"] * 0.01f*mute;
                 VOICENames[no]=CharName;
            }else{
                VOICEAudioSource[no].volume = 0.5f * staticUIsystem.SliderSet["AllVoicevol"] * 0.01f*mute;
                 VOICENames[no]=CharName;
            }
            logVoices[no]=logPlay;
            VOICEVolumes[no]=true;
            VOICEAudioSource[no].loop =false;
        if(voiceStopFlag==false){
                VOICEAudioSource[no].Play();
                }
            voiceWait=false;
        yield return null;
    }

        /// <summary>
        /// Stops only channels started with logPlay and clears their marks.
        /// </summary>
        public IEnumerator LogVoiceStop(){
            int i=0;
            foreach(var a in VOICEAudioSource){
                if(logVoices[i]){
                a.Stop();VOICEVolumes[i]=false;logVoices[i]=false;
                }
                i++;
            }

            yield return null;
        }
    public IEnumerator VoiceStop(int no =-1){
            // -1 stops every voice channel and the single Voice source; a single index leaves
            // Voice playing. voiceStopFlag is checked only by the Resources play methods.
            if(no==-1){
                    int i=0;
            foreach(var a in VOICEAudioSource){
                a.Stop();VOICEVolumes[i]=false;i++;
            }
            Voice.Stop();
            }else{
                VOICEAudioSource[no].Stop();
                VOICEVolumes[no]=false;
            }
        voiceStopFlag=true;
        yield return null;
    }

    
    /// <summary>
    /// Stops all voice channels and Voice without touching voiceStopFlag; clearing voiceWait makes
    /// a VoicePlay still loading skip its Play and drops the pending-load signal VoicePlayingCheck
    /// reads.
    /// </summary>
    public void AllVoiceStop(){
                    int i=0;
            foreach(var a in VOICEAudioSource){
                a.Stop();VOICEVolumes[i]=false;i++;
            }
        voiceWait=false;
            Voice.Stop();
    }

    /// <summary>
    /// Loads Application.dataPath/StreamingAssets/ plus filetype plus filename as an AudioClip, so
    /// filetype must end with a slash, e.g. "se/" and "door.wav". Names ending in "wav" decode as
    /// WAV, anything else as Ogg Vorbis. The clip is handed back as the last yielded value, for
    /// callers reading Current.
    /// </summary>
    public IEnumerator GetAudio(string filename,string filetype){
            AudioType TYPE=AudioType.OGGVORBIS;
            if(filename.EndsWith("wav")){TYPE=AudioType.WAV;}
            
      // A missing file only raises an alert; the request is still sent.
      if(File.Exists(Application.dataPath + "/StreamingAssets/"+filetype+filename) == false){Debug.LogError(Application.dataPath + "/StreamingAssets/"+filetype+filename);MyDialog.Alert(filename+"が存在しません。");}
        //音声のURI
        using(UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip( "file://" + Application.dataPath + "/StreamingAssets/"+filetype+filename, TYPE ))
        {
            www.SendWebRequest();
            //ダウンロードが終わるまで待つ
            while (www.isDone == false)
            {
                // Polls once per frame until the request finishes; these null yields are what
                // Current holds if no clip is yielded later.
                yield return null;
            }
            Debug.Log(www.result);
            //なんらかのエラーがあったら処理
            if (www.result == UnityWebRequest.Result.ConnectionError)
            {
                    Debug.Log(www.error);
            }
            else
            {
                //DownloadHandlerオブジェクトからAudioClipを取得
                Debug.LogError(filename);
                yield return DownloadHandlerAudioClip.GetContent(www);
            }
        }
    }

        /// <summary>
        /// Loads in the same frame from Resources, which takes paths without an extension: "voice/"
        /// and "a01.ogg" give "voice/a01". Returns null after an alert when missing.
        /// </summary>
        public AudioClip GetAudioRes(string filename,string filetype){
            AudioClip CLIP=Resources.Load<AudioClip>(filetype+Path.ChangeExtension(filename,null));
            if(CLIP==null){MyDialog.Alert(Path.ChangeExtension(filename,null)+"が存在しません。");}
            return CLIP;
    }

//再生中のボイスが存在するか
public bool VoicePlayingCheck(){
    // Also true while a voice load is pending, so callers can wait on a voice that has not started
    // yet.
    bool HasPlayVoice=false;
            foreach(var a in VOICEAudioSource){

            if(a.isPlaying ){HasPlayVoice=true;}
            }
        if(voiceWait){        HasPlayVoice=true; }
        return HasPlayVoice;
}

//再生中のBGMが存在するか
public bool BgmPlayingCheck(int no){
    return BGMAudioSource[no].isPlaying ;
}

    //サウンド状態をまとめてリセット
    public void SoundReset(){
        // Fixed to ten channels per group, matching the size-10 flag arrays; loop points and the
        // single sources are not reset.
        for(var i=0;i<10;i++){
                        BGMAudioSource[i].Stop();
                        BGMVolumes[i]=false;
                        BGSAudioSource[i].Stop();
                        BGSVolumes[i]=false;
                        SEAudioSource[i].Stop();
                        SEVolumes[i]=false;
                        VOICEAudioSource[i].Stop();
                        VOICEVolumes[i]=false;
        }
    }

}
