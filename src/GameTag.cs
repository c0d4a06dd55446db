/*
 * String constants used as tags for players, enemies, bosses, items, gift boxes, rocks and
 * shields.
 */
using UnityEngine;

public class GameTag
{
    public const string PlayerTag = "P";
    public const string EnemyTag = "E";
    public const string BossTag = "B";
    public const string ItemTag = "I";
    public const string GiftBoxTag = "G";
    public const string Rock = "R";
    public const string Shield = "Shield";
}
