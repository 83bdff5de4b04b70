// The start: does Unity's part for the game. It builds the Menu and InGame scenes in code as the
// editor lays them out, loads Menu and turns each typed line into a tap, drag or wait.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Register comes first because LoadScene looks each builder up by name. The Frame after every
    /// command lets a requested scene swap happen and wakes objects built since. Input ends when
    /// ReadLine returns null.
    /// </summary>
    public static void Main()
    {
        Register();
        Engine.LoadScene("Menu");
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Run(line);
            Engine.Frame();
        }
    }

    public static void Register()
    {
        Engine.Register("Menu", BuildMenu);
        Engine.Register("InGame", BuildInGame);
    }

    /// <summary>
    /// Every word after the first must parse as an invariant-culture number, or the whole line is
    /// rejected; numbers[i] holds word i and numbers[0] stays 0.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = new float[words.Length];
        for (int i = 1; i < words.Length; i++)
        {
            if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
            {
                Console.WriteLine("unknown command: " + line);
                return;
            }
        }
        // The key is the first word plus one '#' per number, so 'drag 3 -1.5' becomes 'drag##'
        // with numbers[1] = 3 and numbers[2] = -1.5. An empty line gives an empty key and reaches
        // default.
        string command = words.Length == 0 ? string.Empty : words[0] + new string('#', words.Length - 1);
        // Only objects active in the hierarchy are searched, so in the InGame scene menu is null
        // and the guarded menu cases fail.
        menuPageHandler menu = Object.FindObjectOfType<menuPageHandler>();
        gamePlayHandler game = Object.FindObjectOfType<gamePlayHandler>();
        // This is the first popup whose panel is showing, or null when none is; popup objects stay
        // active while their panels are hidden.
        Popup popup = Object.FindObjectsOfType<Popup>().FirstOrDefault(p => p.panel.activeSelf);
        // Cases are tried in order, so a word whose 'when' guard fails falls to the list below,
        // which reports that nothing here takes it.
        switch (command)
        {
            case "play" when menu: menu.guestClick(menu.guest.GetComponent<Button>()); break;
            case "fb" when menu: menu.FShareClick(); break;
            case "rate" when menu: menu.RateClick(); break;
            case "twitter" when menu: menu.TwitterClick(); break;
            // Replays a whole tap on the 3D button: down, up, then click.
            case "3d" when game: game.button3DBtnDown(); game.button3DBtnUp(); game.button3DClick(); break;
            case "close3d" when game: game.makeCam3DDisable(); break;
            // The two numbers are the mouse axes for this one OnMouseDrag message; Engine.Drag
            // clears them right after.
            case "drag##" when game: Engine.Drag(Object.FindObjectOfType<camera3DMovement>().gameObject, numbers[1], numbers[2]); break;
            case "bg" when game: game.buttonBGBtnDown(); game.buttonBGBtnUp(); break;
            // The cast truncates, so 'bg 1.9' selects index 1.
            case "bg#" when game: game.BGBtnClick((int)numbers[1]); break;
            // upgradePage.Instance is set by its Awake, which runs on the first frame of InGame.
            case "upgrade" when game: game.buttonUpgradeBtnDown(); game.buttonUpgradeUp(); upgradePage.Instance.open(); break;
            // 'ok' acts only on a rate or share popup; with another popup open it falls to the
            // no-object message.
            case "ok" when popup is RatePopup: ((RatePopup)popup).rateClick(); break;
            case "ok" when popup is SharePopup: ((SharePopup)popup).shareClick(); break;
            case "close" when popup: popup.close(); break;
            // Runs Math.Round(seconds / frame) frames: 'wait 1' runs 60 and 'wait 0' runs none.
            case "wait#": Engine.Play(numbers[1]); break;
            case "show": Show(); break;
            case "play": case "fb": case "rate": case "twitter": case "3d": case "close3d": case "drag##":
            case "bg": case "bg#": case "upgrade": case "ok": case "close":
                Console.WriteLine("no object in this scene takes: " + line);
                break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    /// <summary>
    /// Prints one line per object active in the hierarchy, in creation order: name, local position,
    /// angles, scale and, for a Text, its text in quotes.
    /// </summary>
    private static void Show()
    {
        foreach (GameObject obj in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            Text label = obj.GetComponent<Text>();
            Console.WriteLine(obj.name + " " + obj.transform.localPosition + " " + obj.transform.eulerAngles + " " + obj.transform.localScale + (label ? " \"" + label.text + "\"" : string.Empty));
        }
    }

    /// <summary>
    /// The clips follow MenuSounds order because AudioClipManager indexes them by the enum's value.
    /// It plays MenuSounds.BG on BGSoundManager's source, so that object must exist here.
    /// </summary>
    private static void BuildMenu()
    {
        BuildShared(Clips("menuMusic", "button", "restBtn"), null);
        BGSoundManager music = Add<BGSoundManager>("BGSoundManager", null);
        music.source = music.gameObject.AddComponent<AudioSource>();
        menuPageHandler menu = Add<menuPageHandler>("menuPage", null);
        menu.topBlackImg = Make("topBlackImg", null, 0f, 0f);
        menu.guest = Make("guest", null, 0f, 0f);
        // The play command reads this Button and passes it to guestClick.
        menu.guest.AddComponent<Button>();
        menu.fb = Make("fb", null, -200f, -300f);
        menu.rate = Make("rate", null, 0f, -300f);
        menu.twitter = Make("twitter", null, 200f, -300f);
        MakePopup<RatePopup>("RatePopup");
        Add<loopRotate>("loopRotate", null).speed = 90f;
        Add<rankLoading>("rankLoading", null);
    }

    /// <summary>
    /// The clips follow InGameSounds order for the same indexing. The five fidgets match the five
    /// entries of spinnerPrices.
    /// </summary>
    private static void BuildInGame()
    {
        BuildShared(null, Clips("coinScore1", "coinScore2", "restBtn"));
        spinCheck spinner = Add<spinCheck>("spinCheck", null);
        spinner.fidgets = Enumerable.Range(0, 5).Select(i => Make("fidget" + i, spinner.transform, 0f, 0f)).ToArray();
        Add<camera3DMovement>("view3D", null);
        gamePlayHandler game = Add<gamePlayHandler>("gamePlay", null);
        Transform canvas = Make("canvas", null, 0f, 0f).transform;
        game.canvasObj = canvas.gameObject;
        game.coinsTxt = Add<Text>("coinsTxt", canvas);
        game.totalSpinsTxt = Add<Text>("totalSpinsTxt", canvas);
        game.spinsTxt = Add<Text>("spinsTxt", canvas);
        game.speedTxt = Add<Text>("speedTxt", canvas);
        game.spinUsesTxt = Add<Text>("spinUsesTxt", canvas);
        game.playAreaObj = Make("playArea", canvas, 0f, 0f);
        game.playAreaBtns = Make("playAreaBtns", canvas, 0f, 0f);
        Transform buttons = game.playAreaBtns.transform;
        game.upgradeSpinnerBtn = Make("upgradeBtn", buttons, -250f, 550f);
        game.btnBG = Make("btnBG", buttons, 0f, 550f);
        game.btn3D = Make("btn3D", buttons, 250f, 550f);
        game.btn3DClose = Make("btn3DClose", canvas, 250f, 550f);
        game.coinImg = Make("coinImg", canvas, -300f, 600f);
        // Engine.Prefab keeps this object out of the scene list, so it is neither found nor woken
        // until Instantiate clones it.
        game.coinEffectObj = Engine.Prefab("coin");
        game.coinEffectObj.AddComponent<coinsAnim>();
        // x = 200 * i - 200 puts the three buttons at -200, 0 and 200.
        game.bgs = Enumerable.Range(0, 3).Select(i => Make("bgBtn" + i, canvas, 200f * i - 200f, 400f)).ToArray();
        game.backGroundImgs = Enumerable.Range(0, 3).Select(i => Make("background" + i, null, 0f, 0f)).ToArray();
        game.HandImg = Make("hand", canvas, 0f, 0f);
        game.help3DText = Add<Text>("help3DText", canvas);
        game.help3DText.text = "Drag to turn the spinner";
        game.spinnerPrices = new int[] { 0, 500, 1000, 1500, 2000 };
        MakePopup<RatePopup>("RatePopup");
        MakePopup<SharePopup>("SharePopup");
        MakePopup<DiscountPopup>("DiscountPopup");
        BonusSpinnerPop bonus = MakePopup<BonusSpinnerPop>("BonusSpinnerPop");
        // Parented to the panel, these spinners are active in the hierarchy only while the popup
        // is open.
        bonus.spinner2 = Make("spinner2", bonus.panel.transform, 0f, 0f);
        bonus.spinner3 = Make("spinner3", bonus.panel.transform, 0f, 0f);
        MakePopup<upgradePage>("upgradePage");
    }

    // What both scenes hold: the settings, the header and the sounds.
    private static void BuildShared(AudioClip[] menuClips, AudioClip[] inGameClips)
    {
        Add<GirlGameConfigs>("GirlGameConfigs", null);
        NewUI ui = Add<NewUI>("NewUI", null);
        ui.header = Make("header", ui.transform, 0f, 600f);
        ui.header.SetActive(false);
        AudioClipManager sounds = Add<AudioClipManager>("AudioClipManager", null);
        sounds.source = sounds.gameObject.AddComponent<AudioSource>();
        sounds.menuClips = menuClips;
        sounds.inGameClips = inGameClips;
    }

    /// <summary>
    /// The panel starts inactive while the popup object stays active. FindObjectsOfType therefore
    /// still finds the popup, and Run tests panel.activeSelf to know it is open.
    /// </summary>
    private static T MakePopup<T>(string name) where T : Popup, new()
    {
        T popup = Add<T>(name, null);
        popup.panel = Make(name + "Panel", popup.transform, 0f, 0f);
        popup.panel.SetActive(false);
        popup.titleTxt = Add<Text>("title", popup.panel.transform);
        popup.messageTxt = Add<Text>("message", popup.panel.transform);
        return popup;
    }

    private static GameObject Make(string name, Transform parent, float x, float y)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(x, y, 0f);
        return obj;
    }

    private static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Make(name, parent, 0f, 0f).AddComponent<T>();
    }

    private static AudioClip[] Clips(params string[] names)
    {
        return names.Select(n => new AudioClip(n)).ToArray();
    }
}
