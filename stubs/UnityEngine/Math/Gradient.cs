// Part of the engine stand-in (Unity's maths type Gradient), written for this project: the scripts only assign
// Gradient fields, so it holds nothing.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
    }
}
