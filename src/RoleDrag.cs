using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On the hero: the player drags him onto a card of the bottom row, to take it or to fight it.
/// </summary>
public class RoleDrag : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public static RoleDrag instance;
    private HashSet<GameObject> cards = new HashSet<GameObject>();
    // 人物站立的位置
    private Vector3 spot;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Rebuilds, from settled positions, the cards the hero can be dropped on: the bottom row,
    /// cardList 0 to 2. Where the hero stands then is his spot.
    /// </summary>
    public HashSet<GameObject> GetHashSetCards()
    {
        cards.Clear();
        for (int i = 0; i < 3; i++)
        {
            cards.Add(MainController.instance.cardList[i]);
        }
        spot = transform.localPosition;
        return cards;
    }

    /// <summary>
    /// The card's index in cardList and CardInfo.infoList, from its place in the grid: columns at
    /// x -330, 0, 330 and rows at y -450, 0, 450.
    /// </summary>
    public int JudgeWhichCard(GameObject card)
    {
        Vector3 p = card.transform.localPosition;
        int column = (int)Math.Round((p.x + 330) / 330);
        int row = (int)Math.Round((p.y + 450) / 450);
        return row * 3 + column;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (MainController.instance.BeginFight)
        {
            return;
        }
        transform.position = eventData.position;
    }

    /// <summary>
    /// Back to his spot; dropped on a card of the set, he fights a beast or an enemy, or takes
    /// any other card and the row advances.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (MainController.instance.BeginFight)
        {
            return;
        }
        GameObject target = null;
        float nearest = 150;
        foreach (GameObject card in cards)
        {
            float distance = MainController.instance.GetDistanceFromTwoObj(transform.position, card.transform.position);
            if (distance < nearest)
            {
                nearest = distance;
                target = card;
            }
        }
        transform.localPosition = spot;
        if (target == null)
        {
            return;
        }
        int index = JudgeWhichCard(target);
        Kind kind = CardInfo.infoList[index].kind;
        if (kind == Kind.yaoshou || kind == Kind.enemy)
        {
            MainController.instance.FightWithCard(target);
        }
        else
        {
            MainController.instance.GetRewardOfCard(index);
            MainController.instance.DestroyOldRowCards();
        }
    }
}
