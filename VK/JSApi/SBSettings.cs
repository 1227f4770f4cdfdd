/*
 * Bit flags from 1 to 2048 that combine with bitwise OR, so Friends | Photos is 6; All is zero.
 */
using System;

namespace VK.JSApi
{
    [Flags]
    public enum SBSettings
    {
        All,
        Notice = 1,
        Friends = 2,
        Photos = 4,
        Audio = 8,
        Video = 16,
        Matches = 32,
        Questions = 64,
        Wiki = 128,
        LeftMenu = 256,
        WallPublishing = 512,
        Status = 1024,
        Notes = 2048
    }
}
