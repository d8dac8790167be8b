/*
 * Builds a Color from 0 to 255 channel values by scaling each with one fixed factor.
 */
using UnityEngine;

public static class myColor
{
    const float multiple = 1f / 255f;

    public static Color GetColor(int r, int g, int b, int a = 255)
    {
        return new Color(r * multiple, g * multiple, b * multiple, a * multiple);
    }
}
