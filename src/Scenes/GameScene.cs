// Builds the objects of the run's scene, GameScene (build index 1), as the engine's loader would.
using UnityEngine;

public static class GameScene
{
    public static void Build()
    {
    }
}
