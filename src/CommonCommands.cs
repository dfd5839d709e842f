/*
 * Holds fixed command byte sequences as public static arrays that other code reads and sends
 * unchanged.
 */
using System;

namespace RenraRix
{
    static class CommonCommands
    {
        /// <summary>
        /// These fields are mutable shared arrays, so changing an element affects every later use.
        /// </summary>
        public static Byte[] Cmd_CommandCAN = { 0x18 };
        public static Byte[] Cmd_CommandGetGSI = { 0x1D, 0x49, 0x01 };
        public static Byte[] Cmd_CommandGetGSIFF = { 0x1D, 0x49, 0xFF };
        public static Byte[] Cmd_CommandGetFWREL = { 0x1D, 0x49, 0x03 };
        public static Byte[] Cmd_CommandSetESCPOSforSV = { 0x1C, 0x3C, 0x45, 0x50, 0x4F, 0x53, 0x3E, 0x18 };
        public static Byte[] Cmd_CommandGetPrnFeatures = { 0x1C, 0xDD, 0x01, 0xFF, 0x00 };
        public static Byte[] Cmd_CommandGetStatus = { 0x10, 0x04, 0x14 };
    }
}
