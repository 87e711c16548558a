/*
 * Board enums for bonus kinds, match kinds and per-cell flags; BonusType is marked serializable.
 */
using System;

namespace Match3
{
    [Serializable]
    public enum BonusType : int
    {
        None,
        HLine,
        VLine,
        Cross,
        Bomb,
        Super,
        Bomb2
    }

    /// <summary>
    /// Each member is a distinct power of two, so flags combine with bitwise OR; for example,
    /// Freeze | Brick gives 10.
    /// </summary>
    [Flags]
    public enum CellFlag : int
    {
        None = 0,
        Blank = 1,
        Freeze = 2,
        Backing = 4,
        Brick = 8,
        Bee = 16,
        Bailer = 32,
        Block = 64,
        Brick2 = 128,
        Box = 256,
        Stone = 512,
        Wood = 1024,
        SpecialBlank = 2048,
        NoDamage = 4096,
        Backing2 = 8192,
        Box2 = 16384,
        Snake = 32768,
        Freeze2 = 65536
    }

    public enum MatchType : int
    {
        Normal,
        Bonus,
        Colect
    }
}
