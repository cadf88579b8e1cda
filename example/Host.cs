// Does the Unity player's part for the scripts in src/: builds the scene objects that they look up,
// wires them as the Inspector would, runs the frame loop and takes the player's input as typed
// commands, printing what the screen shows as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    public const string Commands = "drag X Y, click PATH, slide PATH V, key space, send OBJECT METHOD TEXT, wait SECONDS, show";
    public readonly List<GameObject> roots = new List<GameObject>();

    public Host()
    {
        Resources.Add("prefab/Card", CardPrefab());
        Resources.Add("prefab/TipPanel", TipPrefab("TipPanel"));
        Resources.Add("prefab/TipPanel_Gold", TipPrefab("TipPanel_Gold"));

        // The canvas stays inactive until it is whole, then RoleDrag wakes before MainController.
        GameObject canvas = Root("Canvas");
        canvas.SetActive(false);
        Make(canvas, "Cards");
        GameObject role = Make(canvas, "Role");
        role.AddComponent<Button>();
        foreach (string path in new[] { "HeadInfo/Age/AgeText", "HeadInfo/MaxAge/MaxAgeText", "Role/FieldImage/FieldText",
            "Role/FieldImage/ScheduleText", "Role/TiPoText", "Role/AttackImage/AttackText", "Role/DefenseImage/DefenseText",
            "DamageText/RoleDamage/Text", "DamageText/RoleRegain/Text", "DamageText/EnemyDamage/Text" })
        {
            Make(canvas, path).AddComponent<Text>();
        }
        Make(role, "BloodBg/Blood").AddComponent<Image>();
        Make(role, "ItemGrid").AddComponent<Image>();
        for (int i = 1; i <= 8; i++)
        {
            Make(role, "ItemGrid/Slot" + i).AddComponent<Image>();
        }
        Label(canvas, "GameOverPanel/Text", "游戏结束");
        MakeButton(canvas, "GameOverPanel/RestartButton", "重新开始");
        Make(canvas, "Tips");
        Label(canvas, "Extra/RoleDetail/Text", "人物详情").transform.parent.gameObject.SetActive(false);
        Label(canvas, "Extra/OperateTips/Text", "把人物拖到下方的卡牌上");

        role.AddComponent<RoleDrag>();
        MainController main = canvas.AddComponent<MainController>();
        main.SettingButton = MakeButton(canvas, "SettingButton", "设置");
        main.SettingPanel = Label(canvas, "SettingPanel/Text", "缩放").transform.parent.gameObject;
        main.ScaleSlider = Make(canvas, "SettingPanel/ScaleSlider").AddComponent<Slider>();
        main.ScaleSlider.value = 1;
        main.QuitButton = MakeButton(canvas, "SettingPanel/QuitButton", "退出");
        main.PlanButton = MakeButton(canvas, "PlanButton", "计划");
        main.PlanPanel = Label(canvas, "PlanPanel/Text", "计划").transform.parent.gameObject;
        main.SettingPanel.SetActive(false);
        main.PlanPanel.SetActive(false);
        canvas.SetActive(true);

        Ads ads = Root("Ads").AddComponent<Ads>();
        ads.text = Make(ads.gameObject, "AdText").AddComponent<Text>();
        MakeButton(ads.gameObject, "AdButton", "看广告").onClick.AddListener(ads.OnBtnClick);
        GameSaveManager saver = Root("GameSaveManager").AddComponent<GameSaveManager>();
        MakeButton(saver.gameObject, "SaveButton", "保存").onClick.AddListener(saver.SaveGame);

        Player.Frame();
    }

    /// <summary>Runs one command; a path may leave out its root's name, and only what is shown is reached.</summary>
    public void Run(string line, TextWriter output)
    {
        string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                case "drag":
                    PointerEventData pointer = new PointerEventData { position = new Vector3(Number(words[1]), Number(words[2]), 0) };
                    GameObject role = Shown("Canvas/Role");
                    role.GetComponent<IDragHandler>().OnDrag(pointer);
                    role.GetComponent<IEndDragHandler>().OnEndDrag(pointer);
                    break;
                case "click":
                    Shown(words[1]).GetComponent<Button>().onClick.Invoke();
                    break;
                case "slide":
                    Shown(words[1]).GetComponent<Slider>().value = Number(words[2]);
                    break;
                case "key" when words[1] == "space":
                    Player.PressKey(KeyCode.Space);
                    Player.Frame();
                    break;
                case "send":
                    Shown(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : "");
                    break;
                case "wait":
                    for (int frames = (int)Math.Round(Number(words[1]) / Player.FrameTime); frames > 0; frames--)
                    {
                        Player.Frame();
                    }
                    break;
                case "show":
                    foreach (GameObject root in roots)
                    {
                        Show(root.transform, root.name, output);
                    }
                    break;
                default:
                    output.WriteLine("unknown command: " + line + " (commands: " + Commands + ")");
                    break;
            }
        }
        catch (Exception e)
        {
            output.WriteLine("could not run '" + line + "': " + e.Message);
        }
    }

    private GameObject Shown(string path)
    {
        foreach (GameObject root in roots)
        {
            Transform found = path == root.name ? root.transform
                : root.transform.Find(path.StartsWith(root.name + "/") ? path.Substring(root.name.Length + 1) : path);
            if (found != null && found.gameObject.activeInHierarchy)
            {
                return found.gameObject;
            }
        }
        throw new ArgumentException("nothing is shown at " + path);
    }

    /// <summary>Each active text and set sprite with its path; a card with its index and place, then what it shows.</summary>
    private static void Show(Transform at, string path, TextWriter output)
    {
        if (at.parent != null && at.parent.gameObject.name == "Cards")
        {
            output.WriteLine("card " + MainController.instance.cardList.IndexOf(at.gameObject) + " at (" + at.localPosition.x + ", " + at.localPosition.y + ")");
            path = "";
        }
        Text text = at.GetComponent<Text>();
        if (text != null && text.text != "")
        {
            output.WriteLine(path + ": " + Regex.Replace(text.text, "<.*?>", "").Replace("\n", " "));
        }
        Image image = at.GetComponent<Image>();
        if (image != null && image.sprite != null)
        {
            output.WriteLine(path + ": [" + image.sprite.name + "]");
        }
        for (int i = 0; i < at.childCount; i++)
        {
            if (at.GetChild(i).gameObject.activeSelf)
            {
                Show(at.GetChild(i), (path == "" ? "  " : path + "/") + at.GetChild(i).gameObject.name, output);
            }
        }
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private GameObject Root(string name)
    {
        GameObject root = new GameObject(name);
        roots.Add(root);
        return root;
    }

    /// <summary>The object at path under parent, made with what is missing on the way.</summary>
    private static GameObject Make(GameObject parent, string path)
    {
        Transform at = parent.transform;
        foreach (string name in path.Split('/'))
        {
            Transform next = at.Find(name);
            if (next == null)
            {
                next = new GameObject(name).transform;
                next.parent = at;
            }
            at = next;
        }
        return at.gameObject;
    }

    private static Text Label(GameObject parent, string path, string words)
    {
        Text label = Make(parent, path).AddComponent<Text>();
        label.text = words;
        return label;
    }

    private static Button MakeButton(GameObject parent, string path, string words)
    {
        Label(parent, path + "/Text", words);
        return Make(parent, path).AddComponent<Button>();
    }

    private static GameObject CardPrefab()
    {
        GameObject card = new GameObject("Card");
        foreach (string path in new[] { "Content", "Content/RareBg", "Content/Image", "Content/BloodBg/Blood", "Content/AttackImage/RealAttack" })
        {
            Make(card, path).AddComponent<Image>();
        }
        foreach (string path in new[] { "Content/Image/Text1", "Content/Image/Text2", "Content/Title", "Content/BloodBg/TiPoText",
            "Content/AttackImage/AttackText", "Content/AttackImage/RealAttack/Text", "Content/DefenseImage/DefenseText" })
        {
            Make(card, path).AddComponent<Text>();
        }
        card.transform.Find("Content/AttackImage/RealAttack").gameObject.SetActive(false);
        return card;
    }

    private static GameObject TipPrefab(string name)
    {
        GameObject tip = new GameObject(name);
        tip.AddComponent<Image>();
        Make(tip, "Text").AddComponent<Text>();
        return tip;
    }
}
