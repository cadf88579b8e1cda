/*
 * Plays the scene through the command host and reads the HUD back from the text that "show"
 * prints, where each card is a "card N at (x, y)" line followed by indented lines. Take(c) drags
 * the hero onto column c of the bottom row, at x = c × 330 − 330, and then waits one second. At
 * the start, Take(0) picks the first road card. Each test starts from a fresh host with its own
 * save folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    [Fact]
    public void StartShowsTheHudTheRoadsAtTheBottomAndTheOperateTips()
    {
        AssertStart();
        Assert.Contains("Extra/OperateTips/Text", Screen());
    }

    private void AssertStart()
    {
        string screen = Screen();
        foreach (string shown in new[] { "AgeText: 14年0月", "MaxAgeText: 100年", "FieldText: 炼气一层", "ScheduleText: 2/5",
            "Role/TiPoText: 100/100", "Role/AttackImage/AttackText: 3", "Role/DefenseImage/DefenseText: 0" })
        {
            Assert.Contains(shown, screen);
        }
        // Splitting on a newline followed by "card " counts the card blocks, so a card dealt too
        // many or too few changes the length.
        Assert.Equal(9, screen.Split("\ncard ").Length);
        // The card at (-330, -450) is column 0 of the bottom row, where the first road card lies.
        Assert.Contains("card 0 at (-330, -450)\n  Content/Image/Text1: 修炼方向一", screen);
        Assert.Contains("Content/Title: 法修", Card(1));
        Assert.Contains("Content/Title: 炼体", Card(2));
        Assert.DoesNotContain("游戏结束", screen);
    }

    [Fact]
    public void RoadOneMakesTrainingShowAndGiveATimesOnePointTwo()
    {
        Take(1);

        Assert.Equal("14年1月", Text("HeadInfo/Age/AgeText"));
        Assert.Contains("card 8 at (330, 450)", Screen());
        // Schedule goes from 2 to 3.2 on the next training, which confirms the 1.2 shown on the
        // card.
        Assert.Contains("修炼进度  1.2", Card(0));
        Take(0);
        Assert.Equal("3.2/5", Text("Role/FieldImage/ScheduleText"));
    }

    [Fact]
    public void RoadTwoAddsAHundredHealthAndGivesFivePercentBackAfterAWonFight()
    {
        Take(2);
        Assert.Equal("200/200", Text("Role/TiPoText"));

        Take(1);
        // The fight plays out over time, so health is read only after three seconds.
        Run("wait 3");

        // Three hits of the beast's 4, then 5 % of 200 back.
        Assert.Equal("198/200", Text("Role/TiPoText"));
        Assert.Equal("+10", Text("DamageText/RoleRegain/Text"));
    }

    [Fact]
    public void RoadZeroShowsAnEnemysAttackTimesZeroPointNineAtTheFight()
    {
        // After five picks from column 0, infoList[0] is an enemy. It is captured before the next
        // pick fights it.
        Take(0, 0, 0, 0, 0);
        Info enemy = CardInfo.infoList[0];

        Take(0);

        Assert.Equal(Kind.enemy, enemy.kind);
        // The shown attack is the enemy's attack × 0.9, rounded; for example, 10 shows as 9.
        Assert.Contains("AttackImage/RealAttack/Text: " + Math.Round(enemy.EneAttack * 0.9), Card(0));
    }

    [Fact]
    public void APillPassingSeveralRealmsGivesTheSumOfTheirGains()
    {
        CardInfo.infoList[0] = new Info(Kind.danyao, "丹药/四级妖兽内丹", "四级妖兽内丹", "修炼进度+120", 120, 0, 0);

        // The reward is applied directly, with no drag.
        MainController.instance.GetRewardOfCard(0);

        Assert.Equal("筑基初期", Text("Role/FieldImage/FieldText"));
        // Progress is kept across realms: 2 + 120 = 122. The gains add up to an attack of 3 → 35,
        // health of 100 → 260 and a max age of 100 → 200.
        Assert.Equal("122/160", Text("Role/FieldImage/ScheduleText"));
        Assert.Equal("200年", Text("HeadInfo/MaxAge/MaxAgeText"));
        Assert.Equal("35", Text("Role/AttackImage/AttackText"));
        Assert.Equal("3", Text("Role/DefenseImage/DefenseText"));
        Assert.Equal("260/260", Text("Role/TiPoText"));
    }

    [Fact]
    public void TrainingUpToARealmGainShowsTheGoldTipAndGivesItsGains()
    {
        Take(0, 0, 0);
        Assert.Equal("4/5", Text("Role/FieldImage/ScheduleText"));

        Take(0);

        Assert.Equal("炼气二层", Text("Role/FieldImage/FieldText"));
        // Reaching 5/5 leaves 5 of a new 10. Attack goes 3 → 5 and health 100 → 110, as the gold
        // tip states.
        Assert.Equal("5/10", Text("Role/FieldImage/ScheduleText"));
        Assert.Equal("5", Text("Role/AttackImage/AttackText"));
        Assert.Equal("110/110", Text("Role/TiPoText"));
        Assert.Contains("TipPanel_Gold(Clone)/Text: 晋阶炼气二层成功 攻击力提升了2 体魄增加了10", Screen());
    }

    [Fact]
    public void AWeaponFillsTheFirstItemSlotAnInsightGivesPointsAndRowSevenDealsANewGroup()
    {
        Take(0, 0, 0, 0, 0, 1);
        Assert.Equal("weapon/刀", Find("Role/ItemGrid/Slot1").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("9", Text("Role/AttackImage/AttackText"));

        // The drag lands on column 0 of the bottom row, which at this point is an insight card.
        Run("drag -330 -450");

        Assert.Equal(5, person.lingwuDian);
        Assert.Contains("TipPanel(Clone)/Text: 获得领悟点 + 5", Screen());
        Run("wait 1");
        Assert.Equal(7, person.currentRow);
        // The 12 cards left plus a new group of 30. The axe sits at the group's index 13, offset
        // by 12.
        Assert.Equal(12 + 30, CardInfo.infoList.Count);
        Assert.Equal("巨阙斧", CardInfo.infoList[12 + 13].name);
    }

    [Fact]
    public void AFightWonAdvancesTheRowAndAFightLostShowsTheGameOverPanel()
    {
        Take(0, 1);
        Run("wait 3");
        Assert.Equal("14年2月", Text("HeadInfo/Age/AgeText"));
        // A beast hitting 4 three times takes 100 down to 88.
        Assert.Equal("88/100", Text("Role/TiPoText"));
        Assert.DoesNotContain("游戏结束", Screen());

        // Health of 4 cannot last that fight, and the panel then shows health as 0, not a negative
        // number.
        person.tipo = 4;
        Take(1);

        Assert.Contains("GameOverPanel/Text: 游戏结束", Screen());
        Assert.Equal("0/100", Text("Role/TiPoText"));
    }

    [Fact]
    public void TheHeroDroppedBesideTheCardsComesBackAndNothingHappens()
    {
        // This drop point is between the cards, so the hero returns to y -750, no fight starts and
        // no month passes.
        Run("drag 0 -250");

        Assert.Equal(-750, Find("Role").transform.localPosition.y);
        Assert.False(MainController.instance.BeginFight);
        Assert.Equal("14年0月", Text("HeadInfo/Age/AgeText"));
    }

    [Fact]
    public void TheSpaceKeyFightsTheBottomRowsMiddleCard()
    {
        Take(0);

        // The drag during the fight that space started is ignored: the hero stays at x 0 and the
        // schedule does not change.
        Run("key space", "drag -330 -450");
        Assert.True(MainController.instance.BeginFight);
        Assert.Equal(0, Find("Role").transform.localPosition.x);
        Assert.Equal("2/5", Text("Role/FieldImage/ScheduleText"));
        Run("wait 4");

        Assert.Equal("14年2月", Text("HeadInfo/Age/AgeText"));
        // The enemy takes the hero's starting attack of 3.
        Assert.Equal("-3", Text("DamageText/EnemyDamage/Text"));
    }

    [Fact]
    public void ReachingTheMaxAgeShowsTheGameOverPanelAndRestartStartsAfresh()
    {
        Take(0, 0, 0, 2);
        Assert.Equal("item/秘籍", Find("Role/ItemGrid/Slot1").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // Setting the max age one month ahead makes the next pick end the game.
        person.maxAge = person.age + 1;
        Take(0);
        Assert.Contains("GameOverPanel/Text: 游戏结束", Screen());

        Run("click GameOverPanel/RestartButton");

        AssertStart();
        Assert.Null(Find("Role/ItemGrid/Slot1").GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Fact]
    public void SettingAndPlanOpenTheirPanelsTheSliderScalesAndQuitEndsTheLoop()
    {
        Run("click SettingButton", "click PlanButton", "slide SettingPanel/ScaleSlider 0");

        Assert.True(Find("SettingPanel").activeSelf);
        Assert.True(Find("PlanPanel").activeSelf);
        // A slider value of 0 gives a scale of 0.5.
        Assert.Equal(0.5f, host.roots[0].transform.localScale.x);
        Run("click SettingPanel/QuitButton");
        Assert.True(Player.quitting);
    }

    [Fact]
    public void TheAdsButtonAndAMessageFromAndroidAppendAndASaveHidesTheOperateTipsAtTheNextStart()
    {
        Run("click Ads/AdButton", "send Ads FromAndroid hello", "click GameSaveManager/SaveButton");

        Assert.Contains("Ads/AdText:  one ad hello", Screen());
        Assert.True(Directory.Exists(saveFolder + "/game_SaveData"));
        // The next start reads the save just written, so the operate tips stay hidden.
        host = Start();
        Assert.DoesNotContain("OperateTips", Screen());
    }

    [Fact]
    public void ASecondSaveManagerLeavesTheFirstAsTheInstance()
    {
        GameSaveManager first = GameSaveManager.instance;

        new GameObject("GameSaveManager").AddComponent<GameSaveManager>();

        // The second component does not replace the existing instance.
        Assert.Same(first, GameSaveManager.instance);
    }

    [Fact]
    public void ClickingTheHeroShowsHisDetail()
    {
        Run("click Role");

        Assert.Contains("Extra/RoleDetail/Text: 人物详情", Screen());
    }

    [Fact]
    public void TheManualCardIsDrawnWithItsPictureAndName()
    {
        Take(0);

        Assert.Contains("Content/Image: [item/秘籍]\n  Content/Image/Text1: 寒月剑诀", Card(8));
    }

    [Fact]
    public void AHitBelowZeroDoesNoDamageOnEitherSide()
    {
        Take(0);
        person.defense = 10;
        // A beast attack of 4 against a defense of 10, and the hero's attack of 3 against the
        // beast's 10, both go below zero and show as -0. Neither side's health changes.
        CardInfo.infoList[1] = new Info(Kind.yaoshou, "妖兽/鸟01", "骨翼鸟", 4, 10, 10);

        Run("key space", "wait 1");

        Assert.Equal("-0", Text("DamageText/EnemyDamage/Text"));
        Assert.Contains("BloodBg/TiPoText: 10/10", Card(1));
        Assert.Equal("-0", Text("DamageText/RoleDamage/Text"));
        Assert.Equal("100/100", Text("Role/TiPoText"));
    }

    [Fact]
    public void AnUnknownCommandIsAnsweredAndTheLoopGoesOn()
    {
        StringWriter output = new StringWriter();

        // The call goes through host.Run directly because Run asserts that output is empty.
        host.Run("jump", output);

        Assert.StartsWith("unknown command: jump", output.ToString());
    }
}
