// The scenes as the game holds them: the project's MonoBehaviours on GameObjects with their
// inspector fields filled. Names, array sizes, children and listeners that the code reads are set
// here explicitly; any other field that only needs a plain object of its type is filled by Fill.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DanielLochner.Assets.SimpleScrollSnap;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Register is the only member Program calls; every other method here builds part of the TITLE
/// scene and is reached from BuildTitle.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("TITLE", BuildTitle);
        // "rebuild" gets an empty builder, so loading it creates no objects of its own.
        Engine.RegisterScene("rebuild", () => { });
    }

    // ---- building blocks ----

    public static GameObject Obj(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        // SetParent with false keeps the local position, scale and rotation instead of adjusting
        // them to hold the old world placement.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        foreach (var t in components)
        {
            // Any Selectable (a Button, Toggle or Slider) first gets an Image unless one is
            // already there, and that Image becomes its targetGraphic. This gives every control
            // built here a graphic and a place for a sprite.
            if (typeof(Selectable).IsAssignableFrom(t) && go.GetComponent<Image>() == null) go.AddComponent<Image>();
            var c = go.AddComponent(t);
            if (c is Selectable s) s.targetGraphic = go.GetComponent<Image>();
        }
        return go;
    }

    /// <summary>
    /// Returns the same object so it can wrap the call that builds it.
    /// </summary>
    static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

    /// <summary>
    /// Only the name matters here. A 1×1 texture carries it, and the sprite's pivot is at the
    /// corner.
    /// </summary>
    static Sprite Art(string name) => Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);

    /// <summary>
    /// Builds a button with an Image and a sprite of its own name. When a target is given,
    /// target.method(args) becomes a persistent click listener; with a null target the click calls
    /// nothing.
    /// </summary>
    static GameObject Button(GameObject parent, string name, MonoBehaviour target, string method, params object[] args)
    {
        var go = Obj(parent, name, typeof(Button));
        go.GetComponent<Image>().sprite = Art(name);
        if (target != null) go.GetComponent<Button>().onClick.AddPersistentListener(target, method, args);
        return go;
    }

    /// <summary>
    /// Reaches a field by name whether it is public or private. Only fields the type declares
    /// itself, or public ones it inherits, are found; a wrong name leaves f null and throws. The
    /// value is returned so the caller can keep using it, as the logo's colour does.
    /// </summary>
    static T Set<T>(object owner, string field, T value)
    {
        var f = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        f.SetValue(owner, value);
        return value;
    }

    /// <summary>
    /// Collects the fields that are public or marked SerializeField, and neither NonSerialized nor
    /// readonly. The walk goes from the type through its base types and stops at the first one from
    /// GameObject's own assembly, so only the project's classes are searched. DeclaredOnly makes
    /// each class report only its own fields, so none appears twice.
    /// </summary>
    static IEnumerable<FieldInfo> Serialized(Type type)
    {
        for (var t = type; t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly)
                    yield return f;
    }

    /// <summary>A plain object of the type, named after the field, for a field that needs nothing more.</summary>
    static object Plain(Type type, string name, GameObject under)
    {
        // A GameObject field gets a child object with an Image, so Print has a graphic to show for
        // it.
        if (type == typeof(GameObject)) return Obj(under, name, typeof(Image));
        if (type == typeof(Transform) || type == typeof(RectTransform)) return Obj(under, name).transform;
        // Only engine component types are built here; an abstract one is created as an Image and
        // fetched back by the field's type. Project component types fall through to the end and
        // get null, so those fields stay empty unless a builder sets them.
        if (typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly)
        {
            var t = type.IsAbstract ? typeof(Image) : type;
            var go = Obj(under, name, t);
            return go.GetComponent(type);
        }
        if (type == typeof(Sprite)) return Art(name);
        if (type == typeof(Material)) return new Material { name = name };
        // Same size as the movie's render target.
        if (type == typeof(RenderTexture)) return new RenderTexture(1920, 1080, 24) { name = name };
        if (type == typeof(AudioClip)) return new AudioClip { name = name };
        if (type == typeof(AudioMixer)) return new AudioMixer { name = name };
        // Loaded from Resources under Data/ by the field's name. If no such asset exists, the
        // field stays empty.
        if (type == typeof(TextAsset)) return Resources.Load<TextAsset>("Data/" + name);
        return null;
    }

    /// <summary>Fills every empty object field of the component with a plain object; arrays get the size given.</summary>
    static void Fill(Component c, Dictionary<string, int> sizes = null)
    {
        // Fill runs after the builders, so any field they set is kept and only empty ones are
        // filled. Plain objects become children of the component's own object.
        foreach (var f in Serialized(c.GetType()))
        {
            var type = f.FieldType;
            var value = f.GetValue(c);
            // Only arrays of engine objects are handled; arrays of numbers, strings or bools are
            // left as they are.
            if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()))
            {
                var arr = (Array)value;
                // A size only grows an array and keeps its entries. A field of length 1 with size
                // 3 becomes length 3 with its first entry unchanged. A size at or below the
                // current length changes nothing.
                if (sizes != null && sizes.TryGetValue(f.Name, out var n) && (arr == null || arr.Length < n))
                {
                    var bigger = Array.CreateInstance(type.GetElementType(), n);
                    if (arr != null) Array.Copy(arr, bigger, arr.Length);
                    arr = bigger;
                }
                // A missing array with no size given becomes empty rather than staying null.
                arr = arr ?? Array.CreateInstance(type.GetElementType(), 0);
                // Each empty slot gets a plain object named for the field and its index, e.g.
                // "rects0", "rects1", "rects2". A slot counts as empty if it is null or a
                // destroyed engine object, whose Equals(null) is true.
                for (int i = 0; i < arr.Length; i++)
                    if (arr.GetValue(i) == null || arr.GetValue(i).Equals(null))
                        arr.SetValue(Plain(type.GetElementType(), f.Name + i, c.gameObject), i);
                f.SetValue(c, arr);
            }
            else if (typeof(UnityEngine.Object).IsAssignableFrom(type) && (value == null || ((UnityEngine.Object)value) == null))
                f.SetValue(c, Plain(type, f.Name, c.gameObject));
        }
    }

    static GameObject Img(GameObject parent, string name, string sprite = null)
    {
        var go = Obj(parent, name, typeof(Image));
        if (sprite != null) go.GetComponent<Image>().sprite = Art(sprite);
        return go;
    }

    static GameObject Txt(GameObject parent, string name) => Obj(parent, name, typeof(Text));

    static GameObject Asset(GameObject go) => Engine.Prefab(go);

    // ---- TITLE ----

    /// <summary>
    /// The title scene holds the whole system under one root that SceneManagementSys keeps across
    /// loads; a later copy of it destroys itself in Awake.
    /// </summary>
    static void BuildTitle()
    {
        var root = Obj(null, "System");
        var sms = root.AddComponent<SceneManagementSys>();
        // ADVsys, staticUIsystem and SoundSys share the Mainsystem object. The ui.gameObject
        // handed to slots, sound tests and number buttons is this same object.
        var main = Obj(root, "Mainsystem");
        var adv = main.AddComponent<ADVsys>();
        var ui = main.AddComponent<staticUIsystem>();
        var sound = main.AddComponent<SoundSys>();
        var imageCanvas = Obj(root, "ImageCanvas", typeof(Canvas), typeof(CanvasScaler));
        var uiCanvas = Obj(root, "UICanvas", typeof(Canvas), typeof(CanvasScaler));
        ((RectTransform)uiCanvas.transform).sizeDelta = new Vector2(1920, 1080);
        // Program's click and move commands move the pointer through EventSystem.current.
        Obj(root, "EventSystem", typeof(EventSystem));
        Obj(root, "Main Camera", typeof(Camera));
        sms.Mainsystem = main;
        sound.Mainsystem = main;
        // Plain values like these are untouched by Fill, which only fills object fields.
        adv.isTitle = true;
        adv.CanMenu = true;
        ui.UICanvas = uiCanvas.GetComponent<Canvas>();
        ui.ImageCanvas = imageCanvas.GetComponent<Canvas>();

        // The builders run before Fill so their explicit objects are kept. ChangeTitleObjs is set
        // after BuildExtras, which creates the three panels it lists.
        BuildStage(adv, imageCanvas);
        BuildMessage(adv, ui, uiCanvas);
        BuildTitleScreen(sms, ui, root);
        BuildConfig(ui, uiCanvas);
        BuildSaveLoad(ui, uiCanvas);
        BuildExtras(ui, uiCanvas);
        sms.ChangeTitleObjs = new[] { ui.CGmodePanel, ui.MEMORYmodePanel, ui.BGMmodePanel };
        BuildSound(sound, main);

        // charaMaterials gets two entries; every other empty object field of ADVsys gets a plain
        // object.
        Fill(adv, new Dictionary<string, int> { ["charaMaterials"] = 2 });
        // Fill would have given BlurPanel a plain object, so it is cleared after Fill, not before.
        adv.BlurPanel = null; // the first [blur] makes it
        // PreviewButton already holds BuildConfig's two images, so its size of 2 changes nothing.
        // The other sizes grow arrays that no builder sets.
        Fill(ui, new Dictionary<string, int>
        {
            ["rects"] = 3, ["BackMemorySprites"] = 4, ["PreviewButton"] = 2, ["PreviewButtonSpr"] = 4, ["SkipAutoSprites"] = 4,
            ["saveloadSprites"] = 2,
        });
        Fill(sound);

        // OnePlayDataManager sits on a root of its own, outside System.
        Obj(null, "OnePlayData").AddComponent<OnePlayDataManager>();

        // The window: the tool bar that comes down in full screen (child 1 is the bar) and the caption.
        var toolBar = Obj(null, "ToolBar", typeof(Canvas));
        // ToolBarArea is made first, so the bar image becomes child 1. The manager is added only
        // after both children exist.
        Obj(toolBar, "ToolBarArea");
        Img(toolBar, "Bar", "toolbar");
        toolBar.AddComponent<ToolBarManager>();
        root.AddComponent<TitleBarSample>();
    }

    /// <summary>
    /// The picture: a backdrop for shakes, then ZoomPanel (the camera's and the shake's target)
    /// holding the backgrounds, the effect layers from -15 at the back to 15 at the front with the
    /// five character slots between -1 and 1, then the date bar, fades and the movie.
    /// </summary>
    static void BuildStage(ADVsys adv, GameObject canvas)
    {
        // Matches the 1920×1080 UI canvas.
        adv.ScreenSize = new Vector2(1920, 1080);
        // ShakeBack is created first, so it lies behind ZoomPanel and everything in it.
        adv.ShakeBack = Img(canvas, "ShakeBack").GetComponent<Image>();
        adv.ZoomPanel = Img(canvas, "ZoomPanel").GetComponent<Image>();
        var stage = adv.ZoomPanel.gameObject;
        // BG01 and BG02 are the first children of ZoomPanel, so they sit behind every effect layer
        // and character.
        adv.BG01 = Img(stage, "BG01").GetComponent<Image>();
        adv.BG02 = Img(stage, "BG02").GetComponent<Image>();
        // Built from 14 down to 0, so EffectLayorB14 is the first child, furthest back, and
        // EffectLayorB0 sits just behind the characters. The second Reverse restores index order,
        // so EffectLayorB[i] is the object named EffectLayorB plus i.
        adv.EffectLayorB = Enumerable.Range(0, 15).Reverse().Select(i => Img(stage, "EffectLayorB" + i).GetComponent<Image>()).Reverse().ToArray();
        // The five slots are made LL, L, CTR, R, RR, each drawn over the one before.
        var charas = Obj(stage, "Characters");
        adv.LLchara = Img(charas, "LLchara").GetComponent<Image>();
        adv.Lchara = Img(charas, "Lchara").GetComponent<Image>();
        adv.CTRchara = Img(charas, "CTRchara").GetComponent<Image>();
        adv.Rchara = Img(charas, "Rchara").GetComponent<Image>();
        adv.RRchara = Img(charas, "RRchara").GetComponent<Image>();
        // Built 0 to 14 after the characters, so EffectLayorA0 is just in front of them and
        // EffectLayorA14 is frontmost in ZoomPanel.
        adv.EffectLayorA = Enumerable.Range(0, 15).Select(i => Img(stage, "EffectLayorA" + i).GetComponent<Image>()).ToArray();
        // These panels are siblings of ZoomPanel, drawn over it, so its own moves and scaling
        // don't carry them along.
        foreach (var name in new[] { "ShockPanel", "GlowPanel" })
            Set(adv, name, Img(canvas, name).GetComponent<Image>());
        // BarFrame is both a field and the parent of the other four bar images; the loop reuses it
        // rather than building a second frame.
        var bar = Img(canvas, "BarFrame");
        foreach (var name in new[] { "BarFrame", "BarDay", "BarMonth", "BarDays", "BarMonths" })
            Set(adv, name, name == "BarFrame" ? bar.GetComponent<Image>() : Img(bar, name).GetComponent<Image>());
        // With alpha 0, print treats MemoryPanel and MemoryArea as hidden until the alpha rises.
        adv.MemoryPanel = Obj(canvas, "MemoryPanel", typeof(CanvasGroup));
        adv.MemoryPanel.GetComponent<CanvasGroup>().alpha = 0;
        adv.MemoryArea = Img(adv.MemoryPanel, "MemoryArea").GetComponent<Image>();
        // A click on the movie goes to VideoCliked; child 0 is the overlay it shows in a choice movie.
        var video = Inactive(Button(canvas, "Movie", adv, "VideoCliked"));
        // The VideoPlayer shares the Movie object with its button and renders to a 1920×1080
        // texture with a 24-bit depth buffer.
        adv.videoPlayer = video.AddComponent<VideoPlayer>();
        adv.videoPlayer.targetTexture = new RenderTexture(1920, 1080, 24);
        // MovieSkip is the Movie object's first child.
        Button(video, "MovieSkip", adv, "VideoSkipClick");
        adv.BK_FADEpanel = Inactive(Img(canvas, "BK_FADEpanel", "black")).GetComponent<Image>();

        // The wipe rules in the order the code's rule codes pick them.
        adv.RuleSprite = new[] { "lr", "rl", "ud", "du", "dlur", "drul", "uldr", "urdl", "ctr" }.Select(c => Art("rule_" + c)).ToArray();
        // Set returns the material it stores, so blurValueMaterial and the blur prefab's image
        // share one Material.
        var blur = Set(adv, "blurValueMaterial", new Material { name = "blur" });
        adv.CGPrefab = Asset(Obj(null, "CG", typeof(Image)));
        adv.BlurEffectPrefab = Asset(Obj(null, "Blur", typeof(Image)));
        adv.BlurEffectPrefab.GetComponent<Image>().material = blur;
        // A placed effect is found again by its name "ImgEffect00" plus "Prefab".
        adv.ImgEffectPrefab = Asset(Obj(null, "ImgEffect00Prefab", typeof(Image), typeof(EffectStatus)));
        adv.ShockEffectPrefab = Asset(Obj(null, "ShockEffect", typeof(Image), typeof(EffectStatus)));
        adv.CharaShockEffectPrefab = Asset(Obj(null, "CharaShockEffect", typeof(Image), typeof(EffectStatus)));
        // Each effect prefab gets its own material named after the prefab, and Drawn prints that
        // name for the image.
        foreach (var prefab in new[] { adv.ImgEffectPrefab, adv.ShockEffectPrefab, adv.CharaShockEffectPrefab })
            prefab.GetComponent<Image>().material = new Material { name = prefab.name };
    }

    /// <summary>The message windows, the menu bar, choices, the backlog and the confirmation panel.</summary>
    static void BuildMessage(ADVsys adv, staticUIsystem ui, GameObject canvas)
    {
        // In plain play one child of UICanvas is active (staticUIsystem.GetActiveUiCount): the
        // windows, the menu bar and the mouse panel share it; each overlay is a child of its own.
        // The message window is hidden until [window].
        var play = Obj(canvas, "MessageUI");
        // Both message panels start inactive. Each holds its own frame, name, text and next mark.
        adv.BaseMessagePanel = Inactive(Obj(play, "BaseMessagePanel"));
        adv.BaseMessageWaku = Img(adv.BaseMessagePanel, "BaseMessageWaku", "BaseMessageWaku");
        adv.BaseMessageWaku2 = Img(adv.BaseMessagePanel, "BaseMessageWaku2", "BaseMessageWaku2");
        adv.NameUI = Obj(adv.BaseMessagePanel, "Name", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        adv.MaintextUI = Obj(adv.BaseMessagePanel, "Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        // This next mark and the ALL panel's one go into checkCross: index 0 is the base panel's,
        // index 1 the ALL panel's.
        var baseCross = Img(adv.BaseMessagePanel, "NextMark", "next").GetComponent<Image>();
        adv.ALLMessagePanel = Inactive(Obj(play, "ALLMessagePanel"));
        adv.ALLMessageWaku = Img(adv.ALLMessagePanel, "ALLMessageWaku", "ALLMessageWaku");
        adv.ALLNameUI = Obj(adv.ALLMessagePanel, "AllName", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        adv.ALLMaintextUI = Obj(adv.ALLMessagePanel, "AllText", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        Set(adv, "checkCross", new[] { baseCross, Img(adv.ALLMessagePanel, "AllNextMark", "next").GetComponent<Image>() });

        // The menu bar: the order of its images matters (image 2 skip, image 3 auto).
        ui.Menu = Img(play, "Menu").GetComponent<Image>();
        var menu = ui.Menu.gameObject;
        // Sibling order, traced: QSAVE (0) and QLOAD (1) are made, then SKIP (2) and AUTO (3).
        // Moving SKIP to 1 gives QSAVE, SKIP, QLOAD, AUTO; moving AUTO to 2 gives QSAVE, SKIP,
        // AUTO, QLOAD, which QLOAD's move to 3 keeps. The remaining buttons follow in creation
        // order.
        var qsave = Button(menu, "QSAVE", adv, "MenuButton", "QSAVE");
        // The field MenuQSAVEbutton holds the button named QLOAD.
        ui.MenuQSAVEbutton = Button(menu, "QLOAD", adv, "MenuButton", "QLOAD");
        // (QSAVE is image 1, QLOAD image 2 in the bar's own order, so skip and auto come next.)
        qsave.transform.SetSiblingIndex(0);
        var skip = Button(menu, "SKIP", adv, "MenuButton", "SKIP");
        var auto = Button(menu, "AUTO", adv, "MenuButton", "AUTO");
        skip.transform.SetSiblingIndex(1);
        auto.transform.SetSiblingIndex(2);
        ui.MenuQSAVEbutton.transform.SetSiblingIndex(3);
        // SAVE and LOAD open the save/load screen in their mode through staticUIsystem. The bar's
        // other ADVsys buttons call MenuButton with their own name.
        var save = Button(menu, "SAVE", ui, "SAVELOADOpen", "SAVE");
        var load = Button(menu, "LOAD", ui, "SAVELOADOpen", "LOAD");
        var log = Button(menu, "LOG", adv, "MenuButton", "LOG");
        // CONFIG passes 99 to GetparentSelect, as the title's Config and the config screen's close
        // button do; the tabs pass 0–3.
        var config = Button(menu, "CONFIG", ui, "GetparentSelect", 99);
        var close = Button(menu, "CLOSE", adv, "MenuButton", "CLOSE");
        // TITLE is kept apart in GoTitleButton and is not in MenuButtons.
        Set(ui, "GoTitleButton", Button(menu, "TITLE", ui, "TILTEbackButtonClass"));
        // MenuButtons follows this list, not the bar's sibling order: QSAVE, QLOAD, SAVE, LOAD,
        // SKIP, AUTO, LOG, CONFIG, CLOSE.
        ui.MenuButtons = new[] { qsave, ui.MenuQSAVEbutton, save, load, skip, auto, log, config, close }.Select(b => b.GetComponent<Button>()).ToArray();
        ui.MousePanel = Img(play, "MousePanel").GetComponent<Image>();
        Set(adv, "MenuBacks", new List<GameObject> { menu });

        // The choice window starts inactive and is stored as its Transform.
        adv.ChoiceWindow = Inactive(Obj(canvas, "ChoiceWindow", typeof(ChoiceWindow))).transform;
        // Obj gives the Button an Image, which then takes the "choice" sprite. The click goes to
        // the prefab's own ChoiceButton.Click.
        var choice = Asset(Obj(null, "Choice", typeof(Button), typeof(ChoiceButton)));
        choice.GetComponent<Image>().sprite = Art("choice");
        choice.GetComponent<Button>().onClick.AddPersistentListener(choice.GetComponent<ChoiceButton>(), "Click");
        Txt(choice, "Text");
        adv.ChoicePrefab = choice;

        // The backlog's ScrollRect scrolls LogContent, whose VerticalLayoutGroup stacks its
        // children.
        adv.LogBoxUIPanel = Inactive(Obj(canvas, "Backlog", typeof(Image), typeof(ScrollRect)));
        adv.LogBoxUIPanel.GetComponent<Image>().sprite = Art("backlog");
        adv.LogBoxContentPanel = Obj(adv.LogBoxUIPanel, "LogContent", typeof(Image), typeof(VerticalLayoutGroup));
        adv.LogBoxUIPanel.GetComponent<ScrollRect>().content = (RectTransform)adv.LogBoxContentPanel.transform;
        // A log block has a LogName text and a LogLines holder. A LogLine's click calls its own
        // VoiceReplay.ReplayVoice.
        var block = Asset(Obj(null, "LogBlock", typeof(Image)));
        Txt(block, "LogName");
        Obj(block, "LogLines");
        adv.LogBlock = block;
        var line = Asset(Obj(null, "LogLine", typeof(Text), typeof(Button), typeof(VoiceReplay)));
        line.GetComponent<Button>().onClick.AddPersistentListener(line.GetComponent<VoiceReplay>(), "ReplayVoice");
        Set(adv, "logTextPrefab", line);

        adv.CheckStopUIpanel = Inactive(Img(canvas, "CheckStopPanel"));
        var message = Obj(adv.CheckStopUIpanel, "CheckMessage", typeof(Image), typeof(SpriteChanger));
        // The seven sprites are indexed in this order: 0 save?, 1 quicksave?, 2 load?, 3
        // quickload?, 4 title?, 5 quit?, 6 delete?.
        message.GetComponent<SpriteChanger>().sprites = new[] { "save?", "quicksave?", "load?", "quickload?", "title?", "quit?", "delete?" }.Select(Art).ToArray();
        // Yes passes true and No passes false to the same CheckStopButton.
        Button(adv.CheckStopUIpanel, "Yes", adv, "CheckStopButton", true);
        Button(adv.CheckStopUIpanel, "No", adv, "CheckStopButton", false);
    }

    static void BuildTitleScreen(SceneManagementSys sms, staticUIsystem ui, GameObject root)
    {
        // Title hangs under System, so it stays with the root.
        var title = Obj(root, "Title");
        var titleSys = title.AddComponent<TITLEsys>();
        var titleCanvas = Obj(title, "TiTLECanvas", typeof(Canvas), typeof(CanvasScaler));
        Set(titleSys, "titleImage", Img(titleCanvas, "TitleImage").GetComponent<Image>());
        // The VerticalLayoutGroup stacks the buttons in creation order.
        var buttons = Obj(titleCanvas, "TitleButtons", typeof(VerticalLayoutGroup));
        Button(buttons, "NewGame", titleSys, "newgame");
        // EVEButton starts inactive and is stored in TITLEsys's field.
        Set(titleSys, "EVEButton", Inactive(Button(buttons, "EVEButton", titleSys, "newGameSecond")));
        Button(buttons, "Load", ui, "SAVELOADOpen", "LOAD");
        // QuickLoad calls loadgame with "QSAVE"; SceneManagementSys keeps its Button.
        sms.QsaveButton = Button(buttons, "QuickLoad", titleSys, "loadgame", "QSAVE").GetComponent<Button>();
        // Extramode's argument picks the extra: 0 CG, 1 replay, 2 music. Each extra's close button
        // passes 100.
        Button(buttons, "CGMode", ui, "Extramode", 0);
        Button(buttons, "ReplayMode", ui, "Extramode", 1);
        Button(buttons, "MusicMode", ui, "Extramode", 2);
        Button(buttons, "Config", ui, "GetparentSelect", 99);
        Button(buttons, "Exit", ui, "GameEndButton");
        Set(titleSys, "backImage", Img(titleCanvas, "BackImage", "black").GetComponent<Image>());
        // The logo and notice start fully transparent, so print leaves out their sprites until
        // their alpha rises. Set returns the Image, so its colour is set on the same call.
        Set(titleSys, "logoImage", Img(titleCanvas, "Logo", "logo").GetComponent<Image>()).color = new Color(1, 1, 1, 0);
        Set(titleSys, "attentionImage", Img(titleCanvas, "Notice", "notice").GetComponent<Image>()).color = new Color(1, 1, 1, 0);
        // Fill is not run on TITLEsys, so these two clip slots stay empty.
        Set(titleSys, "audioClips", new AudioClip[2]);
        sms.TitleSystem = title;
        ui.TitleObj = title;
        ui.TitleCanvas = titleCanvas.GetComponent<Canvas>();
    }

    // The mutes 25–31 follow the volume sliders 4–10 (ADVsys plays no line voice with 31, all voices, on).
    static readonly string[] ToggleNames =
    {
        "Windowmode", "Screenmode", "FixScreenSizeXYper", "TPlink", "SkipSpeedHigh", "TextSpeedMax",
        "SkipCancelClick", "SkipStopNoRead", "SkipNonStopNoRead", "SkipStopChoices", "SkipStopEndChapter",
        "AutoCancelClick", "AutoStopChoices", "AutoStopEndChapter", "AutoStopScreenSaver", "AdultPlayerMute", "SpecialMute",
        "SaveCheckMessage", "LoadCheckMessage", "QSaveCheckMessage", "QLoadCheckMessage", "GoBackTitleCheckMessage",
        "QuitCheckMessage", "HideCursol", "GameBackEndPlay", "MASTERvolmute", "BGMvolmute", "Envirovolmute", "SEvolmute",
        "AdultEnvirovolmute", "AdultSEvolmute", "AllVoicevolmute", "SystemBar", "TextColorYellow", "VoiceStopClick",
    };
    /// <summary>
    /// These thirteen toggles start on; every other toggle in ToggleNames starts off.
    /// </summary>
    static readonly string[] ToggleDefaultsOn =
    {
        "Windowmode", "SkipCancelClick", "SkipStopNoRead", "SkipStopChoices", "AutoCancelClick", "AutoStopChoices",
        "SaveCheckMessage", "LoadCheckMessage", "QSaveCheckMessage", "QLoadCheckMessage", "GoBackTitleCheckMessage", "QuitCheckMessage",
        "VoiceStopClick",
    };
    // Slider 1 is the base window's transparency and slider 0 the all-text window's: SliderValueChange previews them so.
    static readonly string[] SliderNames =
    {
        "TPall", "TPbase", "TextSpeed", "AutoSpeed", "MASTERvol", "BGMvol", "Envirovol", "SEvol", "AdultEnvirovol", "AdultSEvol",
        "AllVoicevol", "CharacterIndivisualVoicevol",
    };
    // The sub-page (childUIset index, as PressConfigResetButton resets them) that holds each toggle and slider.
    static readonly int[] TogglePage = { 0, 0, 0, 1, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3, 3, 4, 5, 6, 6, 6, 6, 6, 6, 6, 6, 4, 4, 4, 4, 4, 4, 4, 6, 6, 6 };
    /// <summary>
    /// TogglePage[i] and SliderPage[i] give the childUIset index for ToggleNames[i] and
    /// SliderNames[i]. The tables run in step with the names: 35 toggles, 12 sliders. BuildConfig's
    /// sound rows later move toggles 25–31 and sliders 4–10 into rows of their own on sub-page 4.
    /// </summary>
    static readonly int[] SliderPage = { 1, 1, 2, 2, 4, 4, 4, 4, 4, 4, 4, 5 };

    /// <summary>
    /// The config screen: parentUIset[0] is its root, [1]–[4] the four pages and [6]–[9] their tabs;
    /// childUIset[0]–[6] the sub-pages, each holding the toggles and sliders (named by the settings
    /// keys, in the code's index order) that its reset restores.
    /// </summary>
    static void BuildConfig(staticUIsystem ui, GameObject canvas)
    {
        // The config screen's root image starts inactive, and so do its four pages.
        var config = Inactive(Img(canvas, "Config"));
        var pages = new[] { "WindowPage", "TextPage", "SoundPage", "SystemPage" }.Select(n => Inactive(Obj(config, n))).ToArray();
        var tabs = Enumerable.Range(0, 4).Select(i => Button(config, "Tab" + i, ui, "GetparentSelect", i)).ToArray();
        // ConfigUnused fills index 5, so the tabs land at 6–9.
        ui.parentUIset = new[] { config }.Concat(pages).Concat(new[] { Obj(config, "ConfigUnused") }).Concat(tabs).ToArray();
        // Child tabs go two to a page: i/2 puts 0 and 1 on WindowPage, 2 and 3 on TextPage, and 4
        // and 5 on SoundPage. None sits on SystemPage.
        ui.childselectUIset = Enumerable.Range(0, 6).Select(i => Inactive(Button(pages[i / 2], "ChildTab" + i, ui, "GetchildSelect", i))).ToArray();
        // Each child tab calls GetchildSelect(i) and then SetPgae(i), in the order the listeners
        // were added.
        for (int i = 0; i < 6; i++) ui.childselectUIset[i].GetComponent<Button>().onClick.AddPersistentListener(ui, "SetPgae", i);
        // Sub-pages also go two to a page, with i/2 capped at 3. ConfigPage0–1 go on WindowPage,
        // 2–3 on TextPage, 4–5 on SoundPage, and ConfigPage6 alone on SystemPage.
        ui.childUIset = Enumerable.Range(0, 7).Select(i => Inactive(Obj(pages[Math.Min(i / 2, 3)], "ConfigPage" + i))).ToArray();
        var background = config.AddComponent<TexResize>();
        // ConfigBaseChange gets, by field name, the config image, its TexResize, two base sprites
        // (game, then title) and four changed sprites.
        var baseChange = config.AddComponent<ConfigBaseChange>();
        Set(baseChange, "m_Image", config.GetComponent<Image>());
        Set(baseChange, "m_TexResize", background);
        Set(baseChange, "BaseSprites", new[] { Art("ConfigBaseGame"), Art("ConfigBaseTitle") });
        Set(baseChange, "ChangedSprites", Enumerable.Range(0, 4).Select(i => Art("ConfigBaseChanged" + i)).ToArray());

        // The sound page: a row a channel, its mute toggle and volume slider. ConfigSoundTest reads
        // the row's first toggle and second slider, so a tested row holds a level gauge first.
        var rows = new[] { (25, 4, -1), (26, 5, 0), (27, 6, 1), (28, 7, 2), (29, 8, 3), (30, 9, 4), (31, 10, 5) };
        // Each toggle and slider starts with the sub-page its table names.
        var toggleParent = ToggleNames.Select((n, i) => ui.childUIset[TogglePage[i]]).ToArray();
        var sliderParent = SliderNames.Select((n, i) => ui.childUIset[SliderPage[i]]).ToArray();
        foreach (var (t, s, test) in rows)
        {
            // Each row's object, under sub-page 4, becomes the parent of both its mute toggle and
            // its volume slider. For example, (26, 5, 0) makes BGMvolRow hold BGMvolmute and
            // BGMvol.
            toggleParent[t] = sliderParent[s] = Obj(ui.childUIset[4], SliderNames[s] + "Row");
            // The gauge is made before the toggle and the slider, so in a tested row it is the
            // first Slider and the volume slider the second. The MASTERvol row, test −1, gets
            // none.
            if (test >= 0) Obj(toggleParent[t], SliderNames[s] + "Gauge", typeof(Slider));
        }
        // The TP and speed sliders start at 50 and every volume at 80: TPall 50, AutoSpeed 50,
        // BGMvol 80, CharacterIndivisualVoicevol 80.
        var toggleDefaults = ToggleNames.Select(n => ToggleDefaultsOn.Contains(n)).ToArray();
        var sliderDefaults = SliderNames.Select(n => n.StartsWith("TP") || n.EndsWith("Speed") ? 50f : 80f).ToArray();
        // The arrays follow name order: ToggleObjSet[i] is ToggleNames[i], SliderObjSet[i] is
        // SliderNames[i], and the stored defaults use the same indices.
        ui.ToggleObjSet = ToggleNames.Select((n, i) => Obj(toggleParent[i], n, typeof(Toggle))).ToArray();
        Set(ui, "ToggleObjsDefault", toggleDefaults);
        ui.SliderObjSet = SliderNames.Select((n, i) => Obj(sliderParent[i], n, typeof(Slider))).ToArray();
        Set(ui, "SliderObjsDefault", sliderDefaults);
        // Defaults are set before any listener is added, so setting them calls no handler.
        for (int i = 0; i < ToggleNames.Length; i++) ui.ToggleObjSet[i].GetComponent<Toggle>().isOn = toggleDefaults[i];
        for (int i = 0; i < SliderNames.Length; i++)
        {
            var sl = ui.SliderObjSet[i].GetComponent<Slider>();
            // maxValue is raised to 100 before the value is set. With a slider's default range of
            // 0–1, a value of 80 would be clamped to 1.
            sl.maxValue = 100;
            sl.wholeNumbers = true;
            sl.value = sliderDefaults[i];
        }
        // A name missing from the table gives index −1 and throws.
        Toggle ToggleOf(string name) => ui.ToggleObjSet[Array.IndexOf(ToggleNames, name)].GetComponent<Toggle>();
        Slider SliderOf(string name) => ui.SliderObjSet[Array.IndexOf(SliderNames, name)].GetComponent<Slider>();

        // The window page: the mode toggles (kept exclusive by ToggleCon) switch the window.
        foreach (var name in new[] { "Windowmode", "Screenmode", "FixScreenSizeXYper" }) ToggleOf(name).onValueChanged.AddPersistentListener(ui, "ToggleValueChange");
        // ToggleCon on sub-page 0 gets the Windowmode and Screenmode toggles as its two targets.
        var modes = ui.childUIset[0].AddComponent<ToggleCon>();
        Set(modes, "target1", ToggleOf("Windowmode"));
        Set(modes, "target2", ToggleOf("Screenmode"));

        // The message page: transparency sliders with the window previews.
        SliderOf("TPbase").onValueChanged.AddPersistentListener(ui, "SliderValueChange", 0);
        // TPbase (SliderNames[1]) passes 0 and TPall (SliderNames[0]) passes 1, so the argument
        // runs opposite to the table index.
        SliderOf("TPall").onValueChanged.AddPersistentListener(ui, "SliderValueChange", 1);
        // Both previews sit on sub-page 1. The base preview starts shown and the ALL preview
        // starts inactive.
        ui.MessagePreviewPanel = Obj(ui.childUIset[1], "MessagePreviewPanel");
        ui.BASEMessagePreviewPanel = Img(ui.MessagePreviewPanel, "BASEMessagePreviewPanel");
        Img(ui.BASEMessagePreviewPanel, "BasePreviewWaku", "BaseMessageWaku");
        Img(ui.BASEMessagePreviewPanel, "BasePreviewWaku2", "BaseMessageWaku2");
        Obj(ui.BASEMessagePreviewPanel, "BasePreviewText", typeof(TextMeshProUGUI));
        ui.ALLMessagePreviewPanelBack = Img(ui.MessagePreviewPanel, "ALLMessagePreviewPanelBack");
        ui.ALLMessagePreviewPanel = Inactive(Img(ui.MessagePreviewPanel, "ALLMessagePreviewPanel"));
        Img(ui.ALLMessagePreviewPanel, "AllPreviewWaku", "ALLMessageWaku");
        Obj(ui.ALLMessagePreviewPanel, "AllPreviewText", typeof(TextMeshProUGUI));
        // PreviewButton[0] is PreviewBase, which passes true, and [1] is PreviewAll, which passes
        // false. The stored values are the buttons' Images.
        Set(ui, "PreviewButton", new[] { true, false }.Select(b => Button(ui.childUIset[1], b ? "PreviewBase" : "PreviewAll", ui, "MessagePreviewPanelset", b).GetComponent<Image>()).ToArray());

        // The speed page: the typing preview.
        ui.PreviewMessage = Txt(ui.childUIset[2], "PreviewMessage").GetComponent<Text>();

        // The sound page: a test sound a row, played at the row's volume.
        var clips = new[] { "BGMs/bgm01", "se/rain", "se/door", "se/rain", "se/door", "voice/mio_001" };
        // Only the six rows with a test number get a test button, named SoundTest0–5. Each is
        // placed in its row after the row's toggle and slider.
        foreach (var (t, s, test) in rows.Where(r => r.Item3 >= 0))
        {
            var button = Obj(sliderParent[s], "SoundTest" + test, typeof(Button), typeof(AudioSource), typeof(ConfigSoundTest));
            var soundTest = button.GetComponent<ConfigSoundTest>();
            // MainSystem is the Mainsystem object that carries staticUIsystem.
            soundTest.MainSystem = ui.gameObject;
            Set(soundTest, "master", SliderOf("MASTERvol"));
            Set(soundTest, "sprites", new[] { Art("SoundTest"), Art("SoundTestPlaying") });
            // The clip is clips[test], loaded from Resources. A path with no asset leaves the
            // source without a clip.
            button.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>(clips[test]);
            button.GetComponent<Button>().onClick.AddPersistentListener(soundTest, "SoundTest", test);
            // Changing the row's mute toggle or its volume slider calls that row's own
            // VolumeChange.
            ui.ToggleObjSet[t].GetComponent<Toggle>().onValueChanged.AddPersistentListener(soundTest, "VolumeChange");
            ui.SliderObjSet[s].GetComponent<Slider>().onValueChanged.AddPersistentListener(soundTest, "VolumeChange");
        }

        // The voice page: a thumbnail a character (two pages of the grid), the selected one's volume,
        // mute and test voice.
        var voicePage = ui.childUIset[5];
        // VoiceBox holds the character thumbnails; the VoiceNext and VoiceBack buttons call
        // ConfigVoiceDelta's Next and Back.
        ui.VoiceBox = Img(voicePage, "VoiceBox");
        var voicePages = voicePage.AddComponent<ConfigVoiceDelta>();
        voicePages.VoiceBox = ui.VoiceBox.GetComponent<Image>();
        Button(voicePage, "VoiceNext", voicePages, "Next");
        Button(voicePage, "VoiceBack", voicePages, "Back");
        // The thumbnail prefab selects its character through its own IndiVisualVoiceSys and
        // carries a VoiceName image.
        var thumb = Asset(Obj(null, "VoiceSumnail", typeof(Button), typeof(IndiVisualVoiceSys), typeof(AudioSource)));
        thumb.GetComponent<Button>().onClick.AddPersistentListener(thumb.GetComponent<IndiVisualVoiceSys>(), "SelectVoiceChara");
        Img(thumb, "VoiceName");
        ui.VoiceSumnail = thumb;
        ui.SelectedChara = Img(voicePage, "SelectedChara");
        ui.SelectedCharaName = Img(voicePage, "SelectedCharaName");
        ui.SelectedCharaVol = Txt(voicePage, "SelectedCharaVol").GetComponent<Text>();
        // The character slider (SliderObjSet[11]) and SpecialMute (ToggleObjSet[16]) report to
        // staticUIsystem for the selected character.
        SliderOf("CharacterIndivisualVoicevol").onValueChanged.AddPersistentListener(ui, "IndivisualVoiceValueChange");
        ToggleOf("SpecialMute").onValueChanged.AddPersistentListener(ui, "IndivisualVoiceToggleChange");
        // Each click on TestVoice runs SavePushName, then IndivisualTestVoice.
        var testVoice = Button(voicePage, "TestVoice", ui, "SavePushName");
        testVoice.GetComponent<Button>().onClick.AddPersistentListener(ui, "IndivisualTestVoice");
        // Eight entries: the character slider, the SpecialMute toggle and TestVoice sit at 0, 2
        // and 4, with new images and marks between them.
        Set(ui, "UnknownObjects", new[]
        {
            ui.SliderObjSet[11], Img(voicePage, "UnknownImage1"), ui.ToggleObjSet[16], Img(voicePage, "UnknownImage3"),
            testVoice, Img(voicePage, "UnknownImage5"), Obj(voicePage, "UnknownMark6"), Obj(voicePage, "UnknownMark7"),
        });
        // No character's volume is stored before one is selected.
        ui.ChangeLock = true;

        // ConfigReset calls PressConfigResetButton, and ConfigResetAll calls ConfigReset.
        Button(config, "ConfigReset", ui, "PressConfigResetButton");
        Button(config, "ConfigResetAll", ui, "ConfigReset");
        Button(config, "ConfigClose", ui, "GetparentSelect", 99);
        // callTime is the CallWaitTime on its own child of the config screen.
        Set(ui, "callTime", Obj(config, "CallWaitTime").AddComponent<CallWaitTime>());
    }

    /// <summary>The save/load screen: 100 slots (Image, SavePackAssign, DoubleClickButton, child "Button") and the quick-save slot.</summary>
    static void BuildSaveLoad(staticUIsystem ui, GameObject canvas)
    {
        // The screen starts inactive, with both the SAVE and LOAD title panels active inside it.
        ui.saveloadUI = Inactive(Img(canvas, "SaveLoad"));
        // SaveList scrolls SavePanel, which holds the hundred slots; ScrollCon sits beside the
        // ScrollRect.
        var list = Obj(ui.saveloadUI, "SaveList", typeof(ScrollRect), typeof(ScrollCon));
        ui.saveloadPanel = Img(list, "SavePanel");
        list.GetComponent<ScrollRect>().content = (RectTransform)ui.saveloadPanel.transform;
        Set(ui, "saveloadcon", list.GetComponent<ScrollCon>());
        ui.SaveScrollbar = Obj(ui.saveloadUI, "SaveScrollbar", typeof(Scrollbar));
        Img(Obj(ui.SaveScrollbar, "SlidingArea"), "Handle");
        Set(ui, "saveloadbar", ui.SaveScrollbar.GetComponent<Scrollbar>());
        ui.SAVEtitlePanel = Img(ui.saveloadUI, "SAVEtitle", "SAVEtitle");
        ui.LOADtitlePanel = Img(ui.saveloadUI, "LOADtitle", "LOADtitle");
        ui.SaveUIno = Txt(ui.saveloadUI, "SaveUIno").GetComponent<Text>();
        ui.SaveUItime = Txt(ui.saveloadUI, "SaveUItime").GetComponent<Text>();
        ui.SaveUIchapter = Txt(ui.saveloadUI, "SaveUIchapter").GetComponent<Text>();
        ui.SaveUIdetailtext = Txt(ui.saveloadUI, "SaveUIdetailtext").GetComponent<Text>();
        ui.thumnailDetail = Img(ui.saveloadUI, "thumnailDetail").GetComponent<Image>();
        Button(ui.saveloadUI, "SaveLoadClose", ui, "SAVELOADClose");
        // The quick-save slot is a child of the screen itself, not of the scrolled panel. It
        // starts inactive and shows slot number "0".
        ui.QSAVEobj = Inactive(Slot(ui, ui.saveloadUI, "QSAVE"));
        ui.QSAVEobj.GetComponent<SavePackAssign>().SaveUIno = "0";
        // Slots are made Slot1 to Slot100 in order, so saveObjs[i] is slot i + 1.
        Set(ui, "saveObjs", Enumerable.Range(1, 100).Select(i => Slot(ui, ui.saveloadPanel, "Slot" + i)).ToArray());
    }

    static GameObject Slot(staticUIsystem ui, GameObject parent, string name)
    {
        // A click on the slot calls SavePackAssign.SaveDetail, and MainSystem points at the
        // Mainsystem object.
        var slot = Obj(parent, name, typeof(DoubleClickButton), typeof(SavePackAssign), typeof(PlaySoundWithSystem));
        var pack = slot.GetComponent<SavePackAssign>();
        var button = slot.GetComponent<DoubleClickButton>();
        button.onClick.AddPersistentListener(pack, "SaveDetail");
        pack.MainSystem = ui.gameObject;
        pack.ScreenShotimg = Img(slot, "ScreenShot").GetComponent<Image>();
        pack.SaveDataText = Txt(slot, "SaveDataText").GetComponent<Text>();
        // The child named "Button" passes the slot object itself to SaveDel.
        Button(slot, "Button", pack, "SaveDel", slot);
        return slot;
    }

    /// <summary>The extras: CG gallery with its viewer, replay gallery and music room.</summary>
    static void BuildExtras(staticUIsystem ui, GameObject canvas)
    {
        ui.CGmodePanel = Inactive(Img(canvas, "CGmode"));
        ui.CG_BOX = Img(ui.CGmodePanel, "CG_BOX");
        ui.CGnextButtondelta = Button(ui.CGmodePanel, "CGnext", ui, "CGnextpage");
        ui.CGbackButtondelta = Button(ui.CGmodePanel, "CGback", ui, "CGbackpage");
        ui.TextCGpageText = Txt(ui.CGmodePanel, "CGpage").GetComponent<Text>();
        Button(ui.CGmodePanel, "CGmodeClose", ui, "Extramode", 100);
        // A gallery cell is an image with a CGnew marker as child 0 and the CGthumbnail button as
        // child 1; the button's click calls its own CGbutton.
        var cell = Asset(Obj(null, "CG_pack", typeof(Image)));
        Img(cell, "CGnew", "new");
        var thumbnail = Obj(cell, "CGthumbnail", typeof(Button), typeof(CGbutton));
        thumbnail.GetComponent<Button>().onClick.AddPersistentListener(thumbnail.GetComponent<CGbutton>(), "CGsumnailClick");
        ui.CG_pack = cell;

        // The viewer snaps over CGcontent, which is also stored as cgScrollTransform.
        ui.CGPanal = Inactive(Obj(canvas, "CGviewer", typeof(SimpleScrollSnap)));
        var content = Obj(ui.CGPanal, "CGcontent");
        ui.CGPanal.GetComponent<SimpleScrollSnap>().content = (RectTransform)content.transform;
        Set(ui, "cgScrollTransform", content.transform);
        var cg = Asset(Obj(null, "CGview", typeof(Button), typeof(CGScript)));
        cg.GetComponent<Button>().onClick.AddPersistentListener(cg.GetComponent<CGScript>(), "Click");
        Set(ui, "CGprefab", cg);
        // The viewer's controls, which a click on the CG hides and shows.
        var controls = Set(ui, "cgPlayChild", Obj(ui.CGPanal, "cgPlayChild"));
        ui.NumberBox = Obj(controls, "NumberBox");
        // Number buttons take two sprites: plain, then selected.
        var number = Asset(Obj(null, "Number", typeof(Button), typeof(NumberButton)));
        number.GetComponent<NumberButton>().sprites = new[] { Art("number"), Art("number_selected") };
        ui.NumberButton = number;
        foreach (var step in new[] { "Next", "Back" })
        {
            // The arrows step through NumberButton, which hands its argument to SelectChildNumSet.
            var arrow = Obj(controls, "cgPlay" + step, typeof(Button), typeof(NumberButton));
            var numberButton = arrow.GetComponent<NumberButton>();
            numberButton.MainSystem = ui.gameObject;
            numberButton.OwnNumber = -1;
            // Each arrow uses its own step's sprite twice, and its click passes "Next" or "Back"
            // to SelectChildNum.
            numberButton.sprites = new[] { Art(step), Art(step) };
            arrow.GetComponent<Button>().onClick.AddPersistentListener(numberButton, "SelectChildNum", step);
            // The field is named after the step: cgPlayNext or cgPlayBack.
            Set(ui, step == "Next" ? "cgPlayNext" : "cgPlayBack", arrow);
        }
        Button(controls, "CGviewerClose", ui, "CGplayClose");

        ui.MEMORYmodePanel = Inactive(Img(canvas, "MEMORYmode"));
        ui.MEMORY_BOX = Img(ui.MEMORYmodePanel, "MEMORY_BOX");
        ui.MEMORYnextButtondelta = Button(ui.MEMORYmodePanel, "MEMORYnext", ui, "MEMORYnextpage");
        ui.MEMORYbackButtondelta = Button(ui.MEMORYmodePanel, "MEMORYback", ui, "MEMORYbackpage");
        ui.TextMEMORYpageText = Txt(ui.MEMORYmodePanel, "MEMORYpage").GetComponent<Text>();
        ui.MEMORYPanal = Img(ui.MEMORYmodePanel, "MEMORYPanal").GetComponent<Image>();
        Button(ui.MEMORYmodePanel, "MEMORYmodeClose", ui, "Extramode", 100);
        // A replay cell holds a MEMORYthumbnail button whose click calls its own MEMORYbutton.
        var scene = Asset(Obj(null, "MEMORY_pack", typeof(Image)));
        var sceneButton = Obj(scene, "MEMORYthumbnail", typeof(Button), typeof(MEMORYbutton));
        sceneButton.GetComponent<Button>().onClick.AddPersistentListener(sceneButton.GetComponent<MEMORYbutton>(), "MEMORYsumnailClick");
        ui.MEMORY_pack = scene;

        ui.BGMmodePanel = Inactive(Img(canvas, "BGMmode"));
        ui.BGMbox = Img(ui.BGMmodePanel, "BGMbox");
        ui.BGMbuttonbox = Obj(ui.BGMmodePanel, "BGMbuttonbox");
        ui.UIjacketSprite = Img(ui.BGMmodePanel, "Jacket");
        ui.UIjacketTitle = Img(ui.BGMmodePanel, "JacketTitle");
        ui.BGMNextDelta = Button(ui.BGMmodePanel, "BGMnext", ui, "ExtraBGMNext");
        ui.BGMBackDelta = Button(ui.BGMmodePanel, "BGMback", ui, "ExtraBGMBack");
        ui.BGMNextboxDelta = Button(ui.BGMmodePanel, "BGMnextPage", ui, "ExtraBGMboxNext");
        ui.BGMBackboxDelta = Button(ui.BGMmodePanel, "BGMbackPage", ui, "ExtraBGMboxBack");
        // The play and stop buttons keep their Images. BGMPlayDelta and BGMStopDelta are the
        // sprites named play and stop.
        ui.ExtraPlayDelta = Button(ui.BGMmodePanel, "BGMplay", ui, "ExtraBGMPlay").GetComponent<Image>();
        ui.ExtraStopDelta = Button(ui.BGMmodePanel, "BGMstop", ui, "ExtraBGMStop").GetComponent<Image>();
        ui.BGMPlayDelta = Art("play");
        ui.BGMStopDelta = Art("stop");
        Button(ui.BGMmodePanel, "BGMmodeClose", ui, "Extramode", 100);
        // A track's click calls its own ExtraBGM.Select. A page button uses the same class with
        // two sprites, plain and selected, and calls ButtonColorCheck.
        var track = Asset(Obj(null, "Track", typeof(Button), typeof(ExtraBGM), typeof(AudioSource)));
        track.GetComponent<Button>().onClick.AddPersistentListener(track.GetComponent<ExtraBGM>(), "Select");
        ui.BGMpackObj = track;
        var page = Asset(Obj(null, "TrackPage", typeof(Button), typeof(ExtraBGM)));
        page.GetComponent<ExtraBGM>().SliderButton = new[] { Art("page"), Art("page_selected") };
        page.GetComponent<Button>().onClick.AddPersistentListener(page.GetComponent<ExtraBGM>(), "ButtonColorCheck");
        ui.BGMbuttonSliderObj = page;
        // Each list has a hundred sprites, and index i belongs to track i: track0–track99,
        // track0_on–track99_on, title0–title99.
        Set(ui, "titleSpritesOff", Enumerable.Range(0, 100).Select(i => Art("track" + i)).ToArray());
        Set(ui, "titleSpritesOn", Enumerable.Range(0, 100).Select(i => Art("track" + i + "_on")).ToArray());
        Set(ui, "BGMTitleSprite", Enumerable.Range(0, 100).Select(i => Art("title" + i)).ToArray());
    }

    /// <summary>SoundSys: ten sources a channel, and the volumes it keeps.</summary>
    static void BuildSound(SoundSys sound, GameObject main)
    {
        // Each channel is ten AudioSources, each on its own child of Mainsystem, named BGM0–BGM9
        // and so on.
        AudioSource[] Channel(string name) => Enumerable.Range(0, 10).Select(i => Obj(main, name + i, typeof(AudioSource)).GetComponent<AudioSource>()).ToArray();
        sound.BGMAudioSource = Channel("BGM");
        sound.SEAudioSource = Channel("SE");
        sound.BGSAudioSource = Channel("BGS");
        sound.VOICEAudioSource = Channel("VOICE");
        // Seven single sources, set by field name, each on its own child.
        foreach (var name in new[] { "BGM01", "BGM02", "Environment", "SE", "Voice", "AdultSE", "AdultEnvironment" })
            Set(sound, name, Obj(main, name, typeof(AudioSource)).GetComponent<AudioSource>());
        // tempvol gets eleven entries, all 0.
        Set(sound, "tempvol", new float[11]);
        // Two clips: enter at index 0, click at index 1.
        Set(sound, "audioClips", new[] { new AudioClip { name = "enter" }, new AudioClip { name = "click" } });
    }
}
