using UnityEngine;

/// <summary>
/// Shared colours of the board.
/// </summary>
public class ColorSets
{
    // 金色
    public static Color JinSe = new Color(1f, 0.84f, 0f);
}
