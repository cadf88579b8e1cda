/// <summary>
/// The kinds of card: the three opening roads, training, insight, pills, weapons, manuals,
/// techniques, beasts and rival cultivators.
/// </summary>
public enum Kind
{
    blank,
    road,
    xiulian,
    lingwu,
    danyao,
    weapon,
    wuji,
    gongfa,
    yaoshou,
    enemy
}
