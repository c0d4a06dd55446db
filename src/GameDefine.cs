/*
 * Shared static values: fully transparent white and a shader property name string.
 */
using UnityEngine;

public class GameDefine
{
    public static Color WhileTranparent = new Color(1, 1, 1, 0);
    public static string TintColor = "_TintColor";
}
