/*
 * Draws an outline in eight directions by calling ApplyShadow once per neighbouring cell of a 3x3
 * grid, offset by effectDistance, each on its own block of count vertices; for 4 vertices the
 * blocks run 0 to 4, 4 to 8, up to 28 to 32.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Outline8 : ModifiedShadow
{
    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        int count = verts.Count;

        if (verts.Capacity < count * 9)
        {
            verts.Capacity = count * 9;
        }

        int start = 0;

        for (int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                if (!((i == 0) && (j == 0)))
                {
                    int end = start + count;
                    ApplyShadow(verts, effectColor, start, end, (effectDistance.x * i), (effectDistance.y * j));
                    start = end;
                }
            }
        }
    }
}
