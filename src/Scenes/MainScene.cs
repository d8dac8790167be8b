// Builds the objects of the menu scene, mainScene (build index 0), as the engine's loader would.
using UnityEngine;

public static class MainScene
{
    public static void Build()
    {
    }
}
