/*
 * Runs a card-grid game on a Unity UI canvas. A three-by-three grid of card objects sits in
 * cardList, and index i there is read together with CardInfo.infoList[i]; the role piece sits
 * below or on the grid. Awake finds the UI parts, wires the buttons and calls StartNewGame, which
 * resets the shared Person singleton and rebuilds the nine cards. FightWithCard starts a timed
 * exchange of hits that FixedUpdate plays out; a finished fight calls DestroyOldRowCards, which
 * drops the bottom row, slides the rest down and adds three top cards once the slide ends.
 * GetRewardOfCard applies a card's effect to Person and calls CalculateIfLevelUp for level gains.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the controller being woken, so other code can reach the running controller
    /// without a scene search.
    /// </summary>
    public static MainController instance;
    /// <summary>
    /// Kept in step with CardInfo.infoList by index; after StartNewGame, entries 0-2 are the bottom
    /// row (y -450), 3-5 the middle row (y 0) and 6-8 the top row (y 450).
    /// </summary>
    public List<GameObject> cardList = new List<GameObject>();
    private Text AgeText, MaxAgeText, FieldText, ScheduleText, TiPoText, AttackText, DefenseText;
    private GameObject GameOverPanel;
    private GameObject Cards, prefabCard;
    private GameObject Tips, TipPanel, TipPanel_Gold;
    private GameObject Role, RoleDetail;
    private GameObject Enemy;

    /// <summary>
    /// eneIndex is the cardList and infoList index of the card being fought, and eneAttack is the
    /// per-hit damage base worked out once in FightWithCard.
    /// </summary>
    private int eneIndex, eneAttack;
    private Text eneBloodText;
    private Image RoleBlood, EnemyBlood;
    /// <summary>
    /// Only element 0 of each array is used; that one Text is moved and rewritten for every hit.
    /// </summary>
    private Text[] RoleDamageText, RoleRegainText, EnemyDamageText;
    private List<Image> ItemImgs = new List<Image>();
    private GameObject OperateTips;
    /// <summary>
    /// time counts up inside one hit cycle and is reset to 0 after it, while fightTimes counts the
    /// role's hits in the current fight.
    /// </summary>
    private float time;
    private int fightTimes;

    /// <summary>
    /// While true, FixedUpdate plays the hit exchange; FightWithCard sets it, and each end of a
    /// fight clears it.
    /// </summary>
    public bool BeginFight;

    public Button SettingButton;
    public GameObject SettingPanel;
    public Button PlanButton;
    public GameObject PlanPanel;
    public Slider ScaleSlider;
    public Button QuitButton;
    
    void Awake()
    {
        if (instance != null)
        {
            Destroy(this);
        }
        instance = this;

        Cards = transform.Find("Cards").gameObject;
        // Resources.Load reads from a Resources folder, so the prefab must sit under
        // Resources/prefab for this call to find it.
        prefabCard = Resources.Load<GameObject>("prefab/Card");

        AgeText = transform.Find("HeadInfo/Age/AgeText").GetComponent<Text>();
        MaxAgeText = transform.Find("HeadInfo/MaxAge/MaxAgeText").GetComponent<Text>();
        FieldText = transform.Find("Role/FieldImage/FieldText").GetComponent<Text>();
        ScheduleText = transform.Find("Role/FieldImage/ScheduleText").GetComponent<Text>();
        TiPoText = transform.Find("Role/TiPoText").GetComponent<Text>();
        AttackText = transform.Find("Role/AttackImage/AttackText").GetComponent<Text>();
        DefenseText = transform.Find("Role/DefenseImage/DefenseText").GetComponent<Text>();
        GameOverPanel = transform.Find("GameOverPanel").gameObject;
        // The restart button is the first Button found in the GameOverPanel hierarchy.
        GameOverPanel.GetComponentInChildren<Button>().onClick.AddListener(
            delegate ()
            {
                StartNewGame();
            }
        );

        Tips = transform.Find("Tips").gameObject;
        TipPanel = Resources.Load<GameObject>("prefab/TipPanel");
        TipPanel_Gold = Resources.Load<GameObject>("prefab/TipPanel_Gold");

        Role = transform.Find("Role").gameObject;
        RoleDetail = transform.Find("Extra/RoleDetail").gameObject;
        RoleBlood = Role.transform.Find("BloodBg/Blood").GetComponent<Image>();
        RoleDamageText = transform.Find("DamageText/RoleDamage").GetComponentsInChildren<Text>();
        RoleRegainText = transform.Find("DamageText/RoleRegain").GetComponentsInChildren<Text>();
        EnemyDamageText = transform.Find("DamageText/EnemyDamage").GetComponentsInChildren<Text>();

        OperateTips = transform.Find("Extra/OperateTips").gameObject;

        // GetComponentsInChildren lists the object's own component first, so starting at 1 leaves
        // out the first Image found, which is the grid's own when it has one.
        Image[] imgList = transform.Find("Role/ItemGrid").GetComponentsInChildren<Image>();
        for(int i = 1; i < imgList.Length; i++)
        {
            ItemImgs.Add(imgList[i]);
        }

        // Must run after all the lookups above, since StartNewGame writes to the texts, ItemImgs,
        // RoleBlood and the Cards parent found here.
        StartNewGame();

        //设置面板，当前用于调整缩放比例
        SettingButton.onClick.AddListener(
            delegate ()
            {
                SettingPanel.SetActive(true);
            }
        );
        //计划面板，对未来要做的东西进行简单规划
        PlanButton.onClick.AddListener(
            delegate ()
            {
                PlanPanel.SetActive(true);
            }
        );
        QuitButton.onClick.AddListener(
            delegate ()
            {
                Application.Quit();
            }
        );
        ScaleSlider.onValueChanged.AddListener(
            delegate(float c)
            {
                // Maps the slider value to a scale of 0.5 plus half the value; for example 0.6
                // gives 0.8, and 1 gives full size.
                float scale = ScaleSlider.value / 2 + 0.5f;
                transform.localScale = new Vector3(scale, scale, 0);
            }
        );

        Role.GetComponent<Button>().onClick.AddListener(
            delegate ()
            {
                RoleDetail.SetActive(true);
            }
        );

        // The operation tips are shown only when no save-data folder exists under
        // persistentDataPath.
        if (!System.IO.Directory.Exists(Application.persistentDataPath + "/game_SaveData"))
        {
            OperateTips.SetActive(true);
        }
        else
        {
            OperateTips.SetActive(false);
        }
    }


    void Start()
    {

    }

    void FixedUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Role.transform.DOPunchPosition(new Vector3(0, 20, 0), 0.3f);
            // Space starts a fight with cardList[1], the middle card of the bottom row.
            FightWithCard(cardList[1]);
        }

        if (BeginFight)
        {
            // In FixedUpdate, Time.deltaTime is the fixed step, so time grows by one step per
            // call.
            time += Time.deltaTime;
            // Each cycle has two 0.02-wide windows: the role hits when time is in [0.4, 0.42) and
            // the enemy hits in [0.8, 0.82). With a fixed step of 0.02, about one step lands in
            // each window.
            if (time >= 0.4f && time < 0.42f)
            {
                fightTimes++;
                Person person = Person.GetInstance();
                Role.transform.DOPunchPosition(new Vector3(0, 20, 0), 0.3f);
                // Damage is attack minus enemy defense, and no less than 0.
                int attackResult = Math.Max(0, person.attack - CardInfo.infoList[eneIndex].EneDefense);
                CreateOneDamageText(EnemyDamageText[0], attackResult, Enemy, false);
                // The enemy's current health is read back from its card's "current/max" text; for
                // "12/20" the slash is at index 2, so eneTiPo is 12, and an attackResult of 5
                // writes "7/20".
                int slashIndex = eneBloodText.text.IndexOf("/");
                int eneTiPo = Convert.ToInt32(eneBloodText.text.Substring(0, slashIndex));
                int eneTiPoLeft = eneTiPo - attackResult >= 0 ? eneTiPo - attackResult : 0;
                eneBloodText.text = eneTiPoLeft + "/" + CardInfo.infoList[eneIndex].EneHealth;
                // The float cast stops integer division, which would give 0 for any health below
                // the maximum.
                EnemyBlood.fillAmount = eneTiPoLeft / (float)CardInfo.infoList[eneIndex].EneHealth;
                // The fight also ends after more than 240 role hits, so an enemy that never loses
                // health cannot hold the fight open forever.
                if (EnemyBlood.fillAmount <= 0 || fightTimes > 240)
                {
                    BeginFight = false;
                    time = 0;
                    fightTimes = 0;
                    //如果玩家选了体魄道路，每回合增加体魄（该值可通过中途增益改变）
                    if (person.road == 2)
                    {
                        // The regain is a share of maxTipo; with perTipoRegain 0.05 and maxTipo
                        // 200 it is 10, and tipo is capped at maxTipo, though the full 10 is still
                        // shown.
                        int regain = (int)(person.perTipoRegain * person.maxTipo);
                        person.tipo = (person.tipo + regain) > person.maxTipo ? person.maxTipo : person.tipo + regain;
                        CreateOneRegainText(RoleRegainText[0], regain);
                        TiPoText.text = person.tipo + "/" + person.maxTipo;
                    }

                    // The card is refreshed in place only when the enemy sits in the middle-row
                    // band between -200 and 200; the bottom row is cleared straight after anyway.
                    if (Enemy.transform.localPosition.y > -200 && Enemy.transform.localPosition.y < 200)
                    {
                        CardInfo.RefreshOneCard(eneIndex);
                        WriteInfoOnCards(eneIndex);
                    }
                    // Runs after every finished role-side fight, whatever the card's row, so each
                    // victory or timeout moves the grid on one row.
                    DestroyOldRowCards();
                }
            }
            else if (time >= 0.8f && time < 0.82f)
            {
                Enemy.transform.DOPunchPosition(new Vector3(0, -20, 0), 0.3f);
                Person person = Person.GetInstance();
                // Defense is taken off the enemy's attack, and the damage is no less than 0.
                int damage = Math.Max(0, eneAttack - person.defense);
                // tipo is floored at 0 so the health bar and text never go negative.
                person.tipo -= damage;
                if (person.tipo < 0)
                {
                    person.tipo = 0;
                }
                CreateOneDamageText(RoleDamageText[0], damage, Role, true);
                RoleBlood.fillAmount = person.tipo / (float)person.maxTipo;
                TiPoText.text = person.tipo + "/" + person.maxTipo;
                // A loss ends the fight and shows the game-over panel without clearing any row.
                if (RoleBlood.fillAmount <= 0)
                {
                    BeginFight = false;
                    time = 0;
                    fightTimes = 0;
                    GameOverPanel.SetActive(true);
                }
            }
            else if(time >= 0.82f)
            {
                // Once past the enemy window, time goes back to 0 and the next cycle starts with a
                // role hit.
                time = 0;
            }
        }
    }

    /// <summary>
    /// Resets every Person field used here, refreshes the head and role texts, then rebuilds the
    /// grid and links cards to info by index.
    /// </summary>
    private void StartNewGame()
    {
        Person person = Person.GetInstance();
        // age and maxAge are counted in months: 168 is 14 years and 1200 is 100 years, matching
        // the texts set below.
        person.age = 168;
        person.maxAge = 1200;
        person.currentRow = 0;
        person.fieldIndex = 0;
        person.fieldSchedule = 2;
        person.tipo = 100;
        person.maxTipo = 100;
        person.attack = 3;
        person.defense = 0;
        person.lingwuDian = 0;
        person.road = 0;
        person.xiulianRate = 0;
        person.eneAttackDebuff = 0;
        person.perTipoRegain = 0;
        person.liantiAddit = 0;
        
        AgeText.text = "14年0月";
        MaxAgeText.text = "100年";
        FieldText.text = person.fieldTextArr[person.fieldIndex];
        // The schedule is shown against the threshold of the next level, fieldMaxArr[fieldIndex +
        // 1].
        ScheduleText.text = person.fieldSchedule + "/" + person.fieldMaxArr[(person.fieldIndex + 1)];
        TiPoText.text = person.tipo + "/" + person.maxTipo;
        AttackText.text = person.attack.ToString();
        DefenseText.text = person.defense.ToString();

        person.weaponList.Clear();
        for (int i = 0; i < ItemImgs.Count; i++)
        {
            ItemImgs[i].sprite = null;
        }
        
        for (int i = cardList.Count - 1; i >= 0; i--)
        {
            // DestroyImmediate removes the old cards from the Cards children at once; a deferred
            // Destroy would leave them there, and the scan below would add them back to cardList.
            DestroyImmediate(cardList[i]);
        }
        cardList.Clear();
        CreateOriginNineCards();
        // The info list is rebuilt after the cards are made, and both must exist before
        // WriteInfoOnCards reads them by index.
        CardInfo.NewInitCardInfo();
        for (int i = 0; i < Cards.transform.childCount; i++)
        {
            // Prefab clones are named after the prefab, such as "Card(Clone)", so the name test
            // picks them out among other children.
            if (Cards.transform.GetChild(i).gameObject.name.IndexOf("Card") > -1)
            {
                cardList.Add(Cards.transform.GetChild(i).gameObject);
            }
        }
        for (int i = 0; i < cardList.Count; i++)
        {
            WriteInfoOnCards(i);
        }

        // The role starts at y -750, below the bottom row; DestroyOldRowCards checks for this
        // position.
        Role.transform.localPosition = new Vector3(0, -750, 0);
        RoleBlood.fillAmount = 1;
        // Called again after each row shift, so the drag code works from the current cardList.
        RoleDrag.instance.GetHashSetCards();

        GameOverPanel.SetActive(false);
    }

    /// <summary>
    /// Blanks every part of card i first, so nothing from the card's earlier kind is left, then
    /// fills the parts used by infoList[i].kind.
    /// </summary>
    private void WriteInfoOnCards(int i)
    {
        Person person = Person.GetInstance();
        Image EdgeImage = cardList[i].transform.Find("Content").GetComponent<Image>();
        Image RareBgImage = cardList[i].transform.Find("Content/RareBg").GetComponent<Image>();
        Image ContentImage = cardList[i].transform.Find("Content/Image").GetComponent<Image>();
        Text Text1 = cardList[i].transform.Find("Content/Image/Text1").GetComponent<Text>();
        Text Text2 = cardList[i].transform.Find("Content/Image/Text2").GetComponent<Text>();
        Text Title = cardList[i].transform.Find("Content/Title").GetComponent<Text>();
        GameObject BloodBg = cardList[i].transform.Find("Content/BloodBg").gameObject;
        Text BloodText = cardList[i].transform.Find("Content/BloodBg/TiPoText").GetComponent<Text>();
        Text AttackText = cardList[i].transform.Find("Content/AttackImage/AttackText").GetComponent<Text>();
        Text DefenseText = cardList[i].transform.Find("Content/DefenseImage/DefenseText").GetComponent<Text>();
        RareBgImage.gameObject.SetActive(true);
        ContentImage.sprite = null;
        Text1.text = "";
        Text2.text = "";
        Title.text = "";
        BloodBg.SetActive(false);
        AttackText.transform.parent.gameObject.SetActive(false);
        DefenseText.transform.parent.gameObject.SetActive(false);
        // The switch uses infoList[i], so cardList and infoList must line up at index i.
        switch (CardInfo.infoList[i].kind)
        {
            case Kind.road:
                RareBgImage.gameObject.SetActive(false);
                EdgeImage.color = ColorSets.JinSe;
                ContentImage.color = ColorSets.JinSe;
                // Road cards are labelled by index, so only indices 0-2, the bottom row, get a
                // label.
                if (i == 0)
                {
                    Text1.text = "修炼方向一";
                }
                if (i == 1)
                {
                    Text1.text = "修炼方向二";
                }
                if (i == 2)
                {
                    Text1.text = "修炼方向三";
                }
                Title.text = CardInfo.infoList[i].name;
                Text2.text = CardInfo.infoList[i].desc;
                break;
            case Kind.xiulian:
                ContentImage.sprite = Resources.Load<Sprite>(CardInfo.infoList[i].img);
                Text1.text = CardInfo.infoList[i].name;
                // Shows progress with xiulianRate applied; AddXiulian 2 with a rate of 0.2 shows
                // 2.4, while GetRewardOfCard also rounds it to one decimal.
                Text2.text = "修炼进度  " + (CardInfo.infoList[i].AddXiulian * (1 + person.xiulianRate))
                    + "\n体魄恢复  +" + CardInfo.infoList[i].AddTipo;
                break;
            case Kind.lingwu:
                ContentImage.sprite = Resources.Load<Sprite>(CardInfo.infoList[i].img);
                Text1.text = CardInfo.infoList[i].name;
                Text2.text = CardInfo.infoList[i].desc;
                break;
            case Kind.danyao:
                ContentImage.sprite = Resources.Load<Sprite>(CardInfo.infoList[i].img);
                Text1.text = CardInfo.infoList[i].name;
                Text2.text = CardInfo.infoList[i].desc;
                break;
            case Kind.weapon:
            case Kind.wuji:
                ContentImage.sprite = Resources.Load<Sprite>(CardInfo.infoList[i].img);
                Text1.text = CardInfo.infoList[i].name;
                Text2.text = CardInfo.infoList[i].desc;
                break;
            case Kind.yaoshou:
                RareBgImage.gameObject.SetActive(false);
                ContentImage.sprite = Resources.Load<Sprite>(CardInfo.infoList[i].img);
                Text2.text = CardInfo.infoList[i].name;
                AttackText.transform.parent.gameObject.SetActive(true);
                DefenseText.transform.parent.gameObject.SetActive(true);
                AttackText.text = CardInfo.infoList[i].EneAttack.ToString();
                DefenseText.text = CardInfo.infoList[i].EneDefense.ToString();
                BloodBg.SetActive(true);
                // Writes full health as "max/max", and the fight later parses the left number as
                // current health, so rewriting a card restores its health.
                BloodText.text = CardInfo.infoList[i].EneHealth + "/" + CardInfo.infoList[i].EneHealth;
                break;
            case Kind.gongfa:
                break;
            case Kind.enemy:
                RareBgImage.gameObject.SetActive(false);
                ContentImage.sprite = Resources.Load<Sprite>(CardInfo.infoList[i].img);
                Text2.text = CardInfo.infoList[i].name;
                AttackText.transform.parent.gameObject.SetActive(true);
                DefenseText.transform.parent.gameObject.SetActive(true);
                AttackText.text = CardInfo.infoList[i].EneAttack.ToString();
                DefenseText.text = CardInfo.infoList[i].EneDefense.ToString();
                BloodBg.SetActive(true);
                BloodText.text = CardInfo.infoList[i].EneHealth + "/" + CardInfo.infoList[i].EneHealth;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Builds rows i = 0, 1, 2 at y -450, 0 and 450 and columns j at x -330, 0 and 330; the cards
    /// are not added to cardList here, since StartNewGame collects them.
    /// </summary>
    private void CreateOriginNineCards()
    {
        for(int i = 0; i < 3; i++)
        {
            for(int j = 0; j < 3; j++)
            {
                GameObject Card = Instantiate(prefabCard, Cards.transform);
                Card.transform.localPosition = new Vector3(-330 + 330 * j, -450 + 450 * i, 0);
            }
        }
    }

    /// <summary>
    /// Appends to cardList, which holds six cards after a row clear, so the new cards take indices
    /// 6-8 and match infoList entries 6-8.
    /// </summary>
    private void CreateTopThreeCards()
    {
        for (int j = 0; j < 3; j++)
        {
            GameObject Card = Instantiate(prefabCard, Cards.transform);
            Card.transform.localPosition = new Vector3(-330 + 330 * j, 450, 0);
            cardList.Add(Card);
        }
        WriteInfoOnCards(6);
        WriteInfoOnCards(7);
        WriteInfoOnCards(8);
    }

    public void DestroyOldRowCards()
    {
        Person person = Person.GetInstance();
        // Each cleared row adds one month of age; every tenth row from the seventh (7, 17, 27,
        // ...) adds another group of card infos before the list runs short.
        person.currentRow++;
        if(person.currentRow % 10 == 7)
        {
            CardInfo.CreateOneGroupCardInfos(10);
        }
        person.age++;
        // Reaching maxAge shows the game-over panel, but the row clear below still runs.
        if (person.age >= person.maxAge)
        {
            GameOverPanel.SetActive(true);
        }
        AgeText.text = person.age / 12 + "年" + person.age % 12 + "月";
        Destroy(cardList[0]);
        Destroy(cardList[1]);
        Destroy(cardList[2]);
        // Removing from index 2 down to 0 keeps the indices still to be removed in place, which an
        // upward order would not.
        cardList.Remove(cardList[2]);
        cardList.Remove(cardList[1]);
        cardList.Remove(cardList[0]);
        CardInfo.infoList.Remove(CardInfo.infoList[2]);
        CardInfo.infoList.Remove(CardInfo.infoList[1]);
        CardInfo.infoList.Remove(CardInfo.infoList[0]);
        for(int i = 0; i < cardList.Count; i++)
        {
            // Every remaining card slides down one row height (450) over 0.6 seconds.
            cardList[i].transform.DOLocalMoveY(cardList[i].transform.localPosition.y - 450, 0.6f);
        }
        float bias = -450;
        // A role still at its start position below -700 stays put; otherwise it moves down with
        // the cards, for example from y 0 to -450.
        if(Role.transform.localPosition.y < -700)
        {
            bias = 0;
        }
        // The new top row is made only when the slide ends, so for 0.6 seconds cardList holds six
        // cards.
        Role.transform.DOLocalMoveY(Role.transform.localPosition.y + bias, 0.6f)
            .OnComplete(
                delegate ()
                {
                    RoleDrag.instance.GetHashSetCards();
                    CreateTopThreeCards();
                }
            );
    }

    /// <summary>
    /// Records the target card, finds its index through RoleDrag and sets eneAttack before
    /// BeginFight starts the exchange in FixedUpdate.
    /// </summary>
    public void FightWithCard(GameObject obj)
    {
        Enemy = obj;
        eneIndex = RoleDrag.instance.JudgeWhichCard(obj);

        eneBloodText = obj.transform.Find("Content/BloodBg/TiPoText").GetComponent<Text>();
        EnemyBlood = obj.transform.Find("Content/BloodBg/Blood").GetComponent<Image>();

        // Road 0 shows a RealAttack figure with eneAttackDebuff applied; an EneAttack of 10 with
        // 0.1 gives 9. Person.road is also 0 after StartNewGame, when the debuff is still 0.
        if (Person.GetInstance().road == 0)
        {
            Image img = cardList[eneIndex].transform.Find("Content/AttackImage/RealAttack").GetComponent<Image>();
            img.gameObject.SetActive(true);
            eneAttack = (int)Math.Round(CardInfo.infoList[eneIndex].EneAttack * (1 - Person.GetInstance().eneAttackDebuff));
            img.gameObject.GetComponentInChildren<Text>().text = eneAttack.ToString();
        }
        else
        {
            eneAttack = CardInfo.infoList[eneIndex].EneAttack;
        }

        BeginFight = true;
    }

    /// <summary>
    /// Sets the buff of the chosen road, then rewrites all cards so xiulian texts show the new
    /// rate.
    /// </summary>
    private void GetBuffFormChoosedRoad()
    {
        Person person = Person.GetInstance();
        if (person.road == 0)
        {
            person.eneAttackDebuff = 0.1f;
        }
        else if (person.road == 1)
        {
            person.xiulianRate = 0.2f;
        }
        else if (person.road == 2)
        {
            person.perTipoRegain = 0.05f;
            person.liantiAddit = 100;
            // Road 2 adds liantiAddit to both tipo and maxTipo, so the health ratio rises too.
            person.tipo += person.liantiAddit;
            person.maxTipo += person.liantiAddit;
            TiPoText.text = person.tipo + "/" + person.maxTipo;
        }
        for(int i = 0; i < cardList.Count; i++)
        {
            WriteInfoOnCards(i);
        }
    }

    /// <summary>
    /// Applies the effect of the card at infoList index i; fight kinds such as yaoshou and enemy
    /// give nothing here.
    /// </summary>
    public void GetRewardOfCard(int i)
    {
        Person person = Person.GetInstance();
        Kind kind = CardInfo.infoList[i].kind;
        switch (kind)
        {
            case Kind.road:
                // A road card's index is taken as the road number, so road cards count only at
                // indices 0-2.
                if(i == 0)
                {
                    person.road = 0;
                }
                if (i == 1)
                {
                    person.road = 1;
                }
                if (i == 2)
                {
                    person.road = 2;
                }
                GetBuffFormChoosedRoad();
                break;
            case Kind.xiulian:
                // The gain is rounded to one decimal and the total rounded again to stop float
                // drift; AddXiulian 3 with rate 0.2 adds 3.6, taking 2 to 5.6.
                float addX = (float)Math.Round(CardInfo.infoList[i].AddXiulian * (1 + person.xiulianRate), 1);
                person.fieldSchedule += addX;
                person.fieldSchedule = (float)Math.Round(person.fieldSchedule, 1);
                // tipo is capped at maxTipo.
                person.tipo = (person.tipo + CardInfo.infoList[i].AddTipo) > person.maxTipo ? person.maxTipo : person.tipo + CardInfo.infoList[i].AddTipo;
                string xiulianTip = "修炼进度 + <color=#1e50a2>" + addX + "</color>";
                string tipoTip = "体魄恢复 + <color=#A67F51>" + CardInfo.infoList[i].AddTipo + "</color>";
                CreateTip(xiulianTip + "\n" + tipoTip, false, true, 0.8f);
                CalculateIfLevelUp();
                break;
            case Kind.lingwu:
                person.lingwuDian += CardInfo.infoList[i].AddLingWu;
                string lingwuTip = "获得领悟点 + <color=#1e50a2>" + CardInfo.infoList[i].AddLingWu + "</color>";
                CreateTip(lingwuTip, false, true, 0.8f);
                break;
            case Kind.danyao:
                person.fieldSchedule += CardInfo.infoList[i].AddXiulian;
                person.tipo += CardInfo.infoList[i].AddTipo;
                string danyaoTip = "";
                if(CardInfo.infoList[i].AddXiulian > 0)
                {
                    danyaoTip = danyaoTip + "修炼进度 + <color=#1e50a2>" + CardInfo.infoList[i].AddXiulian + "</color>";
                }
                if (CardInfo.infoList[i].AddTipo > 0)
                {
                    danyaoTip = danyaoTip + "体魄恢复 + <color=#A67F51>" + CardInfo.infoList[i].AddTipo + "</color>";
                }
                CreateTip(danyaoTip, false, true, 0.8f);
                CalculateIfLevelUp();
                break;
            case Kind.weapon:
                person.weaponList.Add(CardInfo.infoList[i]);
                // Item slots fill in order of gain, weapons and wuji alike, so the Nth item goes
                // into ItemImgs[N - 1].
                ItemImgs[person.weaponList.Count - 1].sprite = Resources.Load<Sprite>(CardInfo.infoList[i].img);
                // A weapon's EneAttack and EneDefense values serve as bonuses to the role's attack
                // and defense.
                person.attack += CardInfo.infoList[i].EneAttack;
                person.defense += CardInfo.infoList[i].EneDefense;
                AttackText.text = person.attack.ToString();
                DefenseText.text = person.defense.ToString();
                CalculateIfLevelUp();
                break;
            case Kind.wuji:
                person.weaponList.Add(CardInfo.infoList[i]);
                ItemImgs[person.weaponList.Count - 1].sprite = Resources.Load<Sprite>(CardInfo.infoList[i].img);
                CalculateIfLevelUp();
                break;
            case Kind.gongfa:
            case Kind.yaoshou:
            case Kind.enemy:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Refreshes the health display, then finds the level whose range [fieldMaxArr[i],
    /// fieldMaxArr[i + 1]) holds fieldSchedule; past the last threshold no i matches and fieldIndex
    /// stays as it was.
    /// </summary>
    private void CalculateIfLevelUp()
    {
        Person person = Person.GetInstance();
        TiPoText.text = person.tipo + "/" + person.maxTipo;
        RoleBlood.fillAmount = person.tipo / (float)person.maxTipo;
        int oldFieldIndex = person.fieldIndex;
        for (int i = 0; i < person.fieldMaxArr.Length - 1; i++)
        {
            // With thresholds starting 0, 10 and 30, a schedule of 12 gives fieldIndex 1.
            if (person.fieldSchedule >= person.fieldMaxArr[i] && person.fieldSchedule < person.fieldMaxArr[i + 1])
            {
                person.fieldIndex = i;
                break;
            }
        }
        ScheduleText.text = person.fieldSchedule + "/" + person.fieldMaxArr[person.fieldIndex + 1];
        if(person.fieldIndex > oldFieldIndex)
        {
            FieldText.text = person.fieldTextArr[person.fieldIndex];
            string content = "晋阶" + person.fieldTextArr[person.fieldIndex] + "成功";

            int ageLevelUp = 0;
            // Each gain loop adds the entries of every level passed, so a jump from level 0 to 2
            // adds entries 1 and 2.
            for (int i = oldFieldIndex + 1; i <= person.fieldIndex; i++)
            {
                ageLevelUp += person.fieldAgeArr[i];
            }
            if (ageLevelUp > 0)
            {
                // fieldAgeArr is counted in years, so it is multiplied by 12 to match maxAge in
                // months.
                person.maxAge += (ageLevelUp * 12);
                MaxAgeText.text = person.maxAge / 12 + "年";
                content = content + ", 寿元增加了" + ageLevelUp + "年";
            }

            int attackLevelUp = 0;
            for (int i = oldFieldIndex + 1; i <= person.fieldIndex; i++)
            {
                attackLevelUp += person.fieldAttackArr[i];
            }
            person.attack += attackLevelUp;
            AttackText.text = person.attack.ToString();
            // The attack line is always added to the tip, even when the gain is 0, unlike the
            // other gains.
            content = content + "\n攻击力提升了" + attackLevelUp;

            int defenseLevelUp = 0;
            for (int i = oldFieldIndex + 1; i <= person.fieldIndex; i++)
            {
                defenseLevelUp += person.fieldDefenseArr[i];
            }
            if (defenseLevelUp > 0)
            {
                person.defense += defenseLevelUp;
                DefenseText.text = person.defense.ToString();
                content = content + "\n防御力增加了" + defenseLevelUp;
            }

            int tipoLevelUp = 0;
            for (int i = oldFieldIndex + 1; i <= person.fieldIndex; i++)
            {
                tipoLevelUp += person.fieldTipoArr[i];
            }
            if(tipoLevelUp > 0)
            {
                person.maxTipo += tipoLevelUp;
                person.tipo += tipoLevelUp;
                TiPoText.text = person.tipo + "/" + person.maxTipo;
                content = content + "\n体魄增加了" + tipoLevelUp;
            }

            // Level-ups use the gold panel (normal is false) and stay for 1.5 seconds.
            CreateTip(content, false, false, 1.5f);
        }
    }

    private void CreateTip(string text, bool alpha, bool normal, float duration)
    {
        GameObject TipObj;
        // normal picks the plain panel, and otherwise the gold one is used.
        if (normal)
            TipObj = Instantiate(TipPanel, Tips.transform);
        else
            TipObj = Instantiate(TipPanel_Gold, Tips.transform);
        Image TipImage = TipObj.GetComponent<Image>();
        TipObj.GetComponentInChildren<Text>().text = text;
        // alpha fades the panel's image to 0.6 over the duration.
        if (alpha)
        {
            DOTween.ToAlpha(
                () => TipImage.color,
                c => TipImage.color = c,
                0.6f,
                duration
            );
        }
        // The tip rises 20 units over the duration and is destroyed once the move ends.
        TipObj.transform.DOLocalMoveY(TipObj.transform.localPosition.y + 20, duration)
            .OnComplete(
                delegate ()
                {
                    Destroy(TipObj);
                }
            );
    }

    /// <summary>
    /// Places the shared damage text above its target, 150 over the role or 10 over an enemy card,
    /// lifts it 10 units in 0.3 seconds, then moves it 1200 to the right to clear it from view; a
    /// new hit before that ends moves the same text again.
    /// </summary>
    private void CreateOneDamageText(Text text, int num, GameObject obj, bool ifRole)
    {
        if (ifRole)
        {
            text.transform.localPosition = GetMoveLocalPosition(obj, 0, 150, 0);
        }
        else
        {
            text.transform.localPosition = GetMoveLocalPosition(obj, 0, 10, 0);
        }
        text.text = "-" + num;
        text.gameObject.transform.DOLocalMoveY(text.gameObject.transform.localPosition.y + 10, 0.3f)
            .OnComplete(
                delegate ()
                {
                    MoveLocalPosition(text.gameObject, 1200, 0, 0);
                }
            );
    }

    private void CreateOneRegainText(Text text, int num)
    {
        // Same pattern as the damage text but 30 to the right of the role, with a one-second rise,
        // using the role's current position.
        text.transform.localPosition = GetMoveLocalPosition(Role, 30, 150, 0);
        text.text = "+" + num;
        text.gameObject.transform.DOLocalMoveY(text.gameObject.transform.localPosition.y + 10, 1f)
            .OnComplete(
                delegate ()
                {
                    MoveLocalPosition(text.gameObject, 1200, 0, 0);
                }
            );
    }


    public void MoveLocalPosition(GameObject obj, float dx, float dy, float dz)
    {
        Vector3 position = obj.transform.localPosition;
        obj.transform.localPosition = new Vector3(position.x + dx, position.y + dy, position.z + dz);
    }

    public Vector3 GetMoveLocalPosition(GameObject obj, float dx, float dy, float dz)
    {
        Vector3 position = obj.transform.localPosition;
        return new Vector3(position.x + dx, position.y + dy, position.z + dz);
    }

    public float GetDistanceFromTwoObj(Vector3 ga, Vector3 gb)
    {
        // Euclidean distance in the x-y plane only, leaving z out; (0,0) and (3,4) give 5.
        float distance = Mathf.Pow((Mathf.Pow(ga.x - gb.x, 2) + Mathf.Pow(ga.y - gb.y, 2)), 0.5f);
        return distance;
    }
}
