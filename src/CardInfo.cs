/*
 * Builds card lists for a map: the static constructor fills fixed tables of pills, weapons, beasts
 * and enemies, and the public methods append rows of three cards to the shared static infoList. In
 * each row the slots hold a cultivation card, a beast and an enemy, picked from tiers set by the
 * Person instance's fieldIndex or currentRow, and then fixed slots are overwritten with scripted
 * picks. All state is static, so every caller sees the same list, and RefreshOneCard only works on
 * indices these calls have already filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardInfo
{
    /// <summary>
    /// Shared output list, read by index. NewInitCardInfo clears it, while CreateOneGroupCardInfos
    /// only appends, so each further group makes it longer.
    /// </summary>
    public static List<Info> infoList = new List<Info>();

    /// <summary>
    /// Fixed tables, filled once by the static constructor. The tier helpers return indices into
    /// them, so their ranges have to stay within each table's count.
    /// </summary>
    private static List<Info> lingwuArr = new List<Info>();
    private static List<Info> danyaoArr = new List<Info>();
    private static List<Info> weaponArr = new List<Info>();
    private static List<Info> yaoshouArr = new List<Info>();
    private static List<Info> enemyArr = new List<Info>();
    private static List<Info> wujiArr = new List<Info>();

    private static Info Blank = new Info(Kind.blank, "", "", "",0,0,0);
    private static Info LingShi;
    /// <summary>
    /// One shared instance: RefreshOneCard stores this same object in every slot it refreshes, so
    /// changing a field on it changes all of those slots.
    /// </summary>
    private static Info QiXueDan = new Info(Kind.danyao, "丹药/补气丹", "气血丹", "体魄恢复+10", 0, 10, 0);

   

    /// <summary>
    /// Runs once, before the first use of any CardInfo member, so the tables are ready before
    /// NewInitCardInfo draws from them. Entry order is the index the tier helpers pick. Weapons use
    /// the eight-argument constructor, so their attack and defense bonuses land in EneAttack and
    /// EneDefense, and beasts and enemies use the six-argument one (attack, defense, health).
    /// </summary>
    static CardInfo()
    {
        // img name desc    5xiulian(+5级修炼进度) 5tipo(+5体魄恢复)   --只有此种类能改属性
        lingwuArr.Add(new Info(Kind.lingwu, "item/顿悟", "有感，顿悟", "领悟点  +5",0,0,5));

        // 分工会
        danyaoArr.Add(new Info(Kind.danyao, "丹药/增元丹", "增元丹", "修炼进度+3",3,0,0));
        danyaoArr.Add(new Info(Kind.danyao, "丹药/凝华丹", "凝华丹", "修炼进度+6",6, 0, 0));
        danyaoArr.Add(new Info(Kind.danyao, "丹药/三转化清丹", "三转培元丹", "修炼进度+12",12, 0, 0));
        danyaoArr.Add(new Info(Kind.danyao, "丹药/四级妖兽内丹", "四级妖兽内丹", "修炼进度+120",120, 0, 0));
        danyaoArr.Add(new Info(Kind.danyao, "丹药/九转培元丹", "九转化清丹", "修炼进度+1200", 1200,0,0));

        // 加攻击力的
        weaponArr.Add(new Info(Kind.weapon,"weapon/刀" ,"紫陨刀","+4攻击力", 4, 0, 0,0));
        weaponArr.Add(new Info(Kind.weapon, "weapon/长剑", "飞虹剑", "+6攻击力", 6, 0, 0, 0));
        weaponArr.Add(new Info(Kind.weapon, "weapon/飞剑", "子母飞剑", "+8攻击力", 8, 0, 0, 0));
        weaponArr.Add(new Info(Kind.weapon, "weapon/斧", "巨阙斧", "+12攻击力", 12, 0, 0, 0));
        weaponArr.Add(new Info(Kind.weapon, "weapon/盾牌", "幽冥鬼盾", "+20防御力", 0, 20, 0, 0));
        weaponArr.Add(new Info(Kind.weapon, "weapon/内甲", "錾金内甲", "+2防御力", 0, 2, 0, 0));
        weaponArr.Add(new Info(Kind.weapon, "weapon/玄天宝鉴", "玄天宝鉴", "+60攻击力，+55防御力", 60, 55, 0, 0));
        weaponArr.Add(new Info(Kind.weapon, "weapon/幡", "黑魂幡", "+150攻击力", 150, 0, 0, 0));

        wujiArr.Add(new Info(Kind.wuji, "item/秘籍", "寒月剑诀", "", 0,0,0,0));

        // 妖兽
        yaoshouArr.Add(new Info(Kind.yaoshou, "妖兽/鸟01", "骨翼鸟", 4, 0, 10));
        yaoshouArr.Add(new Info(Kind.yaoshou, "妖兽/狼01", "焰尾狮狼", 6, 1, 60));
        yaoshouArr.Add(new Info(Kind.yaoshou, "妖兽/蛇01", "黑盘蛇", 20, 8, 120));
        yaoshouArr.Add(new Info(Kind.yaoshou, "妖兽/鸟11", "血爪龙鹫", 40, 15, 540));
        yaoshouArr.Add(new Info(Kind.yaoshou, "妖兽/狼11", "风捷鬼狼", 80, 25, 900));    //begin
        yaoshouArr.Add(new Info(Kind.yaoshou, "妖兽/蛇11", "地冥金蟒", 180, 90, 2400));   // 第7行 可一张三攻到死

        // 敌人
        enemyArr.Add(new Info(Kind.enemy, "female/女修01", "蒲友桃", 2, 0, 40));
        enemyArr.Add(new Info(Kind.enemy, "male/男修02", "江止瀚", 3, 1, 50));
        enemyArr.Add(new Info(Kind.enemy, "female/女修02", "邱忆之", 4, 1, 60));
        enemyArr.Add(new Info(Kind.enemy, "male/男修03", "陈一伟", 5, 0, 80));
        enemyArr.Add(new Info(Kind.enemy, "female/女修03", "谢妍歌", 6, 2, 120));
        enemyArr.Add(new Info(Kind.enemy, "male/男修04", "胡威", 15, 3, 380));
        enemyArr.Add(new Info(Kind.enemy, "female/女修04", "逯语儿", 34, 8, 580));
        enemyArr.Add(new Info(Kind.enemy, "male/男修05", "张宇", 55, 13, 800));
        enemyArr.Add(new Info(Kind.enemy, "female/女修05", "路安安", 89, 21, 1200));
        enemyArr.Add(new Info(Kind.enemy, "male/男修06", "冯然", 134, 34, 2000));    // 过青阳，merge 一次
        enemyArr.Add(new Info(Kind.enemy, "female/女修06", "季瑞锦", 223, 55, 3200));  //end
        enemyArr.Add(new Info(Kind.enemy, "male/男修07", "李柯鸣", 357, 89, 5200));   // 必要 2个6 3个7 必然出一个8
        enemyArr.Add(new Info(Kind.enemy, "female/女修07", "尚卿云", 400, 200, 20000));
        enemyArr.Add(new Info(Kind.enemy, "male/男修08", "张乾", 450, 200, 40000));
        enemyArr.Add(new Info(Kind.enemy, "female/女修08", "暨寻菱", 550, 300, 60000));
        enemyArr.Add(new Info(Kind.enemy, "male/男修09", "牛喆", 860, 500, 60000));
        enemyArr.Add(new Info(Kind.enemy, "female/女修09", "庄瑶箐", 1400, 600, 120000));
        enemyArr.Add(new Info(Kind.enemy, "female/女修10", "狄姮娥", 2200, 800, 160000));
         enemyArr.Add(new Info(Kind.enemy, "enemy/低级敌人1", "大夏宗弟子", 2500, 900, 160000));
        enemyArr.Add(new Info(Kind.enemy, "enemy/低级敌人2", "霸炼门弟子", 3300, 1100, 160000));
        enemyArr.Add(new Info(Kind.enemy, "enemy/低级敌人3", "纯钧剑门弟子", 4000, 1200, 200000)); 
        enemyArr.Add(new Info(Kind.enemy, "enemy/中级敌人1", "太矢阁长老", 6400, 1600, 200000));
        enemyArr.Add(new Info(Kind.enemy, "enemy/中级敌人2", "血衣楼刺客", 8000, 2000, 300000)); 
        enemyArr.Add(new Info(Kind.enemy, "enemy/中级敌人3", "妙音坊长老", 12000, 3000, 400000));
        enemyArr.Add(new Info(Kind.enemy, "enemy/高级敌人1", "元虚殿掌门", 14000, 4000, 500000));
        enemyArr.Add(new Info(Kind.enemy, "enemy/高级敌人2", "太炎殿掌门", 24120, 6000, 5000000));
        enemyArr.Add(new Info(Kind.enemy, "enemy/高级敌人3", "玉清宫主人", 45000, 12000, 8000000));




    }

    // 完全新地图生成随机
    public static void NewInitCardInfo( )
    {
        // Clearing first makes this a full reset. The three road cards then take indices 0–2, so
        // the generated group starts at index 3.
        infoList.Clear();
        infoList.Add(new Info(Kind.road, "", "精神力", "战斗前降低敌方10%攻击力", 0, 0, 0));
        infoList.Add(new Info(Kind.road, "", "法修", "修炼速度增加20%", 0, 0, 0));
        infoList.Add(new Info(Kind.road, "", "炼体", "基础体魄翻倍，战斗结束恢复5%体魄", 0, 0, 0));

        // Ten rows of three give 30 cards, so after this call infoList holds 33 entries (indices
        // 0–32).
        CreateOneGroupCardInfos(10);
    }

    // 一行10 行  3-6 行的12 张创建不能用此方法  ，每天第一个宝箱开出的卡必须是阶位丹药，
    public static void CreateOneGroupCardInfos(int rowNums)
    {
        // currentRow is read at the time of this call and not per generated row, so the row-0 and
        // row-7 overrides below apply to the whole group built here.
        Person person = Person.GetInstance();
        List<Info> cardList = new List<Info>();
        // i covers rowNums*3 slots: i/3 is the row within the group and i%3 the column. For
        // example, i = 13 is row 4, column 1, which is normally a beast.
        for (int i = 0; i < rowNums*3; i++)
        {
            // Column 0 gets a fresh cultivation Info, column 1 a beast and column 2 an enemy from
            // the current tier. The fixed-index checks that follow can then overwrite the same
            // slot in this iteration.
            if (i % 3 == 0)
            {
                cardList.Add(GetXiuLianCardInfoByHardLevel());
            }
            else if (i % 3 == 1)
            {
                // The beast index depends only on currentRow, so every beast in one group is the
                // same table object.
                cardList.Add(yaoshouArr[GetYaoShouCardInfoByHardLevel()]);
            }
            else if (i % 3 == 2)
            {
                cardList.Add(enemyArr[GetEnemyCardInfoByHardLevel()]);
            }
            // 后处理， 出现指定哪个敌人
            if (i == 12)
            {
                // The offset makes this enemy stronger than a normal roll, up to the table's last
                // entry. On rows below 10 the roll is 0–2, so this picks entries 3–5.
                cardList[i] = enemyArr[Mathf.Min(GetEnemyCardInfoByHardLevel() + 3, enemyArr.Count - 1)];
            }
            // Slot 24 is a column-0 slot, so a cultivation card becomes an enemy offset by 4 and
            // clamped to the last entry. On rows below 10 this picks entries 4–6.
            if (i == 24)
            {
                cardList[i] = enemyArr[Mathf.Min(GetEnemyCardInfoByHardLevel() + 4, enemyArr.Count - 1)];
            }
            // Slot 8 gets a pill for the fieldIndex tier. On currentRow 0 or 7 a later check in
            // the same iteration overwrites it again, so the last matching assignment wins.
            if (i == 8)
            {
                cardList[i] = danyaoArr[GetDanYaoCardInfoByHardLevel()];
            }
            if (i == 11)
            {
                // Unlike slots 12 and 24, this offset has no clamp. On rows below 10 a roll of 0–2
                // gives entries 1–3.
                cardList[i] = enemyArr[GetEnemyCardInfoByHardLevel()+1];
            }
            if (i == 15)
            {
               
                // Slots 15 and 19, one in column 0 and one in column 1, both hold the same
                // lingwuArr[0] object.
                cardList[i] = lingwuArr[0];
            }
            if (i == 19)
            {
                cardList[i] = lingwuArr[0];
            }
            //第一排  必须出

            if((person.currentRow == 0) && (i == 13))
            {
                // On row 0 the group gets fixed gear: weaponArr[0] at slot 13 and weaponArr[5] at
                // slot 14. These replace a beast and an enemy.
                cardList[i] = weaponArr[0];
            }
            
            if ((person.currentRow == 0) && (i == 14))
            {
                cardList[i] = weaponArr[5];
            }
            if ((person.currentRow == 0) && (i == 16))
            {
                // Slots 16 and 17 hold enemies two entries above the usual roll. At currentRow 0
                // the roll is 0–2, so these are entries 2–4.
                cardList[i] = enemyArr[GetEnemyCardInfoByHardLevel() + 2];
            }
            if ((person.currentRow == 0) && (i == 17))
            {
                cardList[i] = enemyArr[GetEnemyCardInfoByHardLevel() + 2];
            }
            if ((person.currentRow == 0) && (i == 8))
            {
                // This replaces the pill placed at slot 8 earlier in the iteration, so on row 0
                // slot 8 holds the wujiArr[0] card.
                cardList[i] = wujiArr[0];
            }
            // [7th row] 必须出--有合成装备的机会
            if ((person.currentRow == 7) && (i == 10))
            {
                // Row 7 puts weaponArr[1] and weaponArr[3] at slots 10 and 13. Both are column-1
                // beast slots.
                cardList[i] = weaponArr[1];

            }

            if ((person.currentRow == 7) && (i == 13))
            {
                cardList[i] = weaponArr[3]; 

            }
            if ((person.currentRow == 7) && (i == 5))
            {
                // Slots 5 and 8 become enemies two entries above the roll. Row 7 is below 10, so
                // these are entries 2–4. At slot 8 this replaces the pill set earlier.
                cardList[i] = enemyArr[GetEnemyCardInfoByHardLevel() + 2];
            }
            if ((person.currentRow == 7) && (i == 8))
            {
                cardList[i] = enemyArr[GetEnemyCardInfoByHardLevel() + 2];
            }
        }
        // The built cards are appended, not swapped in, so calling this again without
        // NewInitCardInfo adds a new group after the previous one.
        infoList.AddRange(cardList);

    }

    // 刷新一张卡片信息
    // 以气血丹卡片替换其信息
    public static void RefreshOneCard(int i)
    {
        if (i >= infoList.Count) { Debug.LogError("刷新一张卡片内容时 数组越界"); }

        // The slot now holds the shared QiXueDan object, which gives 10 tipo and no cultivation
        // progress.
        infoList[i] = QiXueDan;
    }
    
    /// <summary>
    /// Builds a new Info on each call, scaled by fieldIndex band. Below 12 it gives 1 progress and
    /// 10 tipo. Progress doubles with each band, so 26 or more gives 32 progress and 80 tipo.
    /// </summary>
    private static Info GetXiuLianCardInfoByHardLevel()
    {
        Person person = Person.GetInstance();
        if (person.fieldIndex < 12)
        {
            return  new Info(Kind.xiulian, "item/修炼", "修炼\n一个月", "修炼进度  1\n体魄恢复  +10", 1, 10, 0);
        }
        else if(person.fieldIndex < 16)
        {
            return  new Info(Kind.xiulian, "item/修炼", "修炼\n一个月", "修炼进度  2\n体魄恢复  +20", 2, 20, 0);
        }
        else if (person.fieldIndex < 20)
        {
            return  new Info(Kind.xiulian, "item/修炼", "修炼\n一个月", "修炼进度  4\n体魄恢复  +30", 4, 30, 0);
        }
        else if (person.fieldIndex < 24)
        {
            return  new Info(Kind.xiulian, "item/修炼", "修炼\n一个月", "修炼进度  8\n体魄恢复  +40", 8, 40, 0);
        }
        else if (person.fieldIndex < 26)
        {
            return  new Info(Kind.xiulian, "item/修炼", "修炼\n一个月", "修炼进度  16\n体魄恢复  +60", 16, 60, 0);
        }
        else
        {
            return  new Info(Kind.xiulian, "item/修炼", "修炼\n一个月", "修炼进度  32\n体魄恢复  +80", 32, 80, 0);
        }
    }
    /// <summary>
    /// Maps fieldIndex to a danyaoArr index using the same thresholds as the cultivation card (12,
    /// 16, 20, 24, 26). For example, fieldIndex 17 gives 2.
    /// </summary>
    private static int GetDanYaoCardInfoByHardLevel()
    {
        Person person = Person.GetInstance();
        if (person.fieldIndex < 12)
        {
            return 0;
        }
        else if (person.fieldIndex < 16)
        {
            return 1;
        }
        else if (person.fieldIndex < 20)
        {
            return 2;
        }
        else if (person.fieldIndex < 24)
        {
            return 3;
        }
        else if (person.fieldIndex < 26)
        {
            return 4;
        }
        else
        {
            return 5;
        }
    }

    // 简化处理在基础上增加卡片
    private static int GetWeaponCardInfoByHardLevel()
    {
        // Random.Range with int bounds excludes the maximum, so fieldIndex below 12 rolls 0–2 and
        // 20 or more rolls 6–7.
        Person person = Person.GetInstance();

        if (person.fieldIndex < 12)
        {
            return Random.Range(0, 3); 
        }
        else if (person.fieldIndex < 16)
        {
            return Random.Range(2, 5);
        }
        else if (person.fieldIndex < 20)
        {
            return Random.Range(4, 7);
        }
        else if (person.fieldIndex < 24)
        {
            return Random.Range(6, 8);
        }
        else if (person.fieldIndex < 26)
        {
            return Random.Range(6, 8);
        }
        else
        {
            return Random.Range(6, 8);
        }
    }
    private static int GetYaoShouCardInfoByHardLevel()
    {
        // Deterministic: each band of 10 rows moves one step through the six beasts, from 0 below
        // row 10 to 5 from row 50.
        Person person = Person.GetInstance();
        if (person.currentRow < 10)
        {
            return 0;
        }
        else if (person.currentRow < 20)
        {
            return 1;
        }
        else if (person.currentRow < 30)
        {
            return 2;
        }
        else if (person.currentRow < 40)
        {
            return 3;
        }
        else if (person.currentRow < 50)
        {
            return 4;
        }
        else
        {
            return 5;
        }
    }
    private static int GetEnemyCardInfoByHardLevel()
    {
        // The upper bound is exclusive, so rows below 10 roll 0–2, rows 10–19 roll 1–4, and so on
        // up to 21–25 from row 50. Callers add their offsets to these rolls.
        Person person = Person.GetInstance();
        if (person.currentRow < 10)
        {
            return Random.Range(0,3);
        }
        else if (person.currentRow < 20)
        {
            return Random.Range(1, 5);
        }
        else if (person.currentRow < 30)
        {
            return Random.Range(5, 11);
        }
        else if (person.currentRow < 40)
        {
            return Random.Range(11, 16);
        }
        else if (person.currentRow < 50)
        {
            return Random.Range(16, 21);
        }
        else
        {
            return Random.Range(21, 26);
        }
    }
}
