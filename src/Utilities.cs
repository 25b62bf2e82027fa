/*
 * Serializable node settings. Display names a node, which is the name Init uses to create its
 * body, and sets its category. Enable holds an enabling input and two flags.
 */
using UnityEngine;
using System;

[Serializable]
public class Display
{
    public enum Category
    {
        Numbers,
        Vectors,
        Objects,
        Physics,
        Maths,
        Transformations,
        Input,
        Logic,
        Misc
    }

    public string name = "none";
    public Category category = Category.Misc;
}

[Serializable]
public class Enable
{
    public Transform enableInput;
    public bool isEnabledByDefault = true;
    public bool isEnableAble = true;
}
