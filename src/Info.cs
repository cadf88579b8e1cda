/*
 * Data holder for one card: kind, image path, name and description, plus Add* bonuses and Ene*
 * combat stats. Each constructor fills only one stat group and leaves the rest at 0, and desc
 * stays null in the six-argument form.
 */
using UnityEngine;

public class Info
{
    public Kind kind;
    public string img;
    public string name;
    public string desc;

    public int AddXiulian;
    public int AddTipo;
    public int AddLingWu;


    public int EneAttack;
    public int EneDefense;
    public int EneHealth;

    public Info( Kind kind, string img, string name, string desc, int AddXiulian, int AddTipo, int AddLingWu)
    {
        this.kind = kind;
        this.img = img;
        this.name = name;
        this.desc = desc;
        this.AddLingWu = AddLingWu;
        this.AddTipo = AddTipo;
        this.AddXiulian = AddXiulian;
    }
    /// <summary>
    /// Weapons and the book card use this form, so a weapon's bonuses are stored in EneAttack and
    /// EneDefense.
    /// </summary>
    public Info(Kind kind, string img, string name, string desc, int EneAttack, int EneDefense, int EneHealth,int price )
    {
        this.kind = kind;
        this.img = img;
        this.name = name;
        this.desc = desc;
        this.EneAttack = EneAttack;
        this.EneDefense = EneDefense;
        this.EneHealth = EneHealth;
    }
    public Info(Kind kind, string img, string name, int EneAttack, int EneDefense, int EneHealth)
    {
        this.kind = kind;
        this.img= img;
        this.name = name;
        this.EneAttack = EneAttack;
        this.EneDefense = EneDefense;
        this.EneHealth = EneHealth;
    }

}
