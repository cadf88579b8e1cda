/*
 * Checks how CardInfo deals cards. A fresh game gets three road cards and then ten rows of three,
 * where the unforced slots cycle through the column kinds. A group dealt at row seven holds the
 * axe, whose attack matches its text. Past row fifty, slot 24 is always one of the two strongest
 * enemies. Person and CardInfo.infoList are shared statics, so each test sets the row itself
 * before dealing.
 */
using System.Linq;
using Xunit;

// The scripts keep static state (MainController.instance, CardInfo.infoList, Person).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CardInfoTests
{
    [Fact]
    public void NewGameDealsTheRoadsThenTenRowsWithTheFirstRowsForcedCards()
    {
        // Person is a singleton that earlier tests may have moved, so the row and realm are reset
        // before the deal reads them.
        Person.GetInstance().currentRow = 0;
        Person.GetInstance().fieldIndex = 0;

        CardInfo.NewInitCardInfo();

        // The count is 3 road cards plus 10 rows × 3 columns = 33.
        Assert.Equal(33, CardInfo.infoList.Count);
        Assert.Equal(new[] { "精神力", "法修", "炼体" }, CardInfo.infoList.Take(3).Select(info => info.name));
        Assert.All(CardInfo.infoList.Take(3), info => Assert.Equal(Kind.road, info.kind));
        Assert.Equal("寒月剑诀", CardInfo.infoList[11].name);
        Assert.Equal("紫陨刀", CardInfo.infoList[16].name);
        Assert.Equal("錾金内甲", CardInfo.infoList[17].name);
        int[] forced = { 8, 11, 12, 13, 14, 15, 16, 17, 19, 24 };
        Kind[] columns = { Kind.xiulian, Kind.yaoshou, Kind.enemy };
        // Slot s is infoList[3 + s], and s % 3 is its column. For example, slot 5 is index 8,
        // column 2, which must be an enemy. Forced slots hold fixed named cards and are skipped;
        // slot 8 is index 11, the card checked above.
        for (int slot = 0; slot < 30; slot++)
        {
            if (!forced.Contains(slot))
            {
                Assert.Equal(columns[slot % 3], CardInfo.infoList[3 + slot].kind);
            }
        }
    }

    [Fact]
    public void TheAxeDealtAtRowSevenGivesTheTwelveAttackItsCardSays()
    {
        Person.GetInstance().currentRow = 7;
        // The list is cleared so that the group's cards start at index 0 and index 13 is the axe.
        CardInfo.infoList.Clear();

        CardInfo.CreateOneGroupCardInfos(10);

        Assert.Equal("巨阙斧", CardInfo.infoList[13].name);
        Assert.Equal("+12攻击力", CardInfo.infoList[13].desc);
        Assert.Equal(12, CardInfo.infoList[13].EneAttack);
    }

    [Fact]
    public void PastRowFiftyTheStrongerEnemiesStopAtTheLastOfTheTable()
    {
        Person.GetInstance().currentRow = 57;

        // The deal is repeated ten times so that any variation between deals is exercised. At row
        // 57 the slot must still land on one of the two table-end enemies.
        for (int group = 0; group < 10; group++)
        {
            CardInfo.infoList.Clear();
            CardInfo.CreateOneGroupCardInfos(10);

            Assert.Contains(CardInfo.infoList[24].name, new[] { "太炎殿掌门", "玉清宫主人" });
        }
    }
}
