/*
 * Flag bits for drive types, each 2 raised to the matching DriveType number, so filters can
 * combine them.
 */
using System;

namespace Calririx.Common
{
    [FlagsAttribute]
    public enum DiskTypes
    {
        Unknown = 1,
        NoRootDirectory = 2,
        Removable = 4,
        Fixed = 8,
        Network = 16,
        CDRom = 32,
        Ram = 64
    }
}
