/*
 * Translates textual key names such as "F5", "PGUP" or "A" into one-byte key codes through a fixed
 * lookup table. Lookups upper-case the input first, so "f5" and "F5" resolve alike. ContainsKey
 * lets a caller test a name before calling GetKeyCode, which does not guard against unknown names.
 */
using System;
using System.Collections.Generic;

namespace CommonLib
{
    public static class KeyConverter
    {
        /// <summary>
        /// Names are stored in upper case to match the ToUpper applied on lookup, so a lower-case
        /// entry here could never be found. Each shifted symbol on a digit key shares that digit's
        /// code: "!" and "1" both give 49, and "(" and "9" both give 57, so the code alone does not
        /// tell which was written. Letters run from 65 for "A" to 90 for "Z", and F1 to F24 run
        /// from 112 to 135.
        /// </summary>
        private static Dictionary<string, byte> _keys =
                    new Dictionary<string, byte>()
                    {
                        { "RETURN", 13 },
                        { "SHIFT", 16 },
                        { "PAUSE", 19 },
                        { "CAPSLOCK", 20 },
                        { "ESC", 27 },
                        { "SPACE", 32 },
                        { "PGUP", 33 },
                        { "PGDN", 34 },
                        { "END", 35 },
                        { "HOME", 36 },
                        { "LEFT", 37 },
                        { "UP", 38 },
                        { "RIGHT", 39 },
                        { "DOWN", 40 },
                        { "SELECT", 41 },
                        { "PRINT", 42 },
                        { "EXECUTE", 43 },
                        { "PRINTSCR", 44 },
                        { "INSERT", 45 },
                        { "DELETE", 46 },
                        { "0", 48 },
                        { "!", 49 },
                        { "1", 49 },
                        { "@", 50 },
                        { "2", 50 },
                        { "#", 51 },
                        { "3", 51 },
                        { "$", 52 },
                        { "4", 52 },
                        { "%", 53 },
                        { "5", 53 },
                        { "^", 54 },
                        { "6", 54 },
                        { "&", 55 },
                        { "7", 55 },
                        { "*", 56 },
                        { "8", 56 },
                        { "(", 57 },
                        { "9", 57 },
                        { "A", 65 },
                        { "B", 66 },
                        { "C", 67 },
                        { "D", 68 },
                        { "E", 69 },
                        { "F", 70 },
                        { "G", 71 },
                        { "H", 72 },
                        { "I", 73 },
                        { "J", 74 },
                        { "K", 75 },
                        { "L", 76 },
                        { "M", 77 },
                        { "N", 78 },
                        { "O", 79 },
                        { "P", 80 },
                        { "Q", 81 },
                        { "R", 82 },
                        { "S", 83 },
                        { "T", 84 },
                        { "U", 85 },
                        { "V", 86 },
                        { "W", 87 },
                        { "X", 88 },
                        { "Y", 89 },
                        { "Z", 90 },
                        { "+", 107 },
                        { "SEPARATOR", 108 },
                        { "-", 109 },
                        { "DEL", 110 },
                        { "/", 111 },
                        { "F1", 112 },
                        { "F2", 113 },
                        { "F3", 114 },
                        { "F4", 115 },
                        { "F5", 116 },
                        { "F6", 117 },
                        { "F7", 118 },
                        { "F8", 119 },
                        { "F9", 120 },
                        { "F10", 121 },
                        { "F11", 122 },
                        { "F12", 123 },
                        { "F13", 124 },
                        { "F14", 125 },
                        { "F15", 126 },
                        { "F16", 127 },
                        { "F17", 128 },
                        { "F18", 129 },
                        { "F19", 130 },
                        { "F20", 131 },
                        { "F21", 132 },
                        { "F22", 133 },
                        { "F23", 134 },
                        { "F24", 135 }
                    };
        /// <summary>
        /// Returns the code for a name in any letter case, so "home" becomes "HOME" and yields 36.
        /// An unknown name makes the dictionary indexer throw KeyNotFoundException, and a null name
        /// throws before the lookup.
        /// </summary>
        public static byte GetKeyCode(string s)
        {
            return _keys[s.ToUpper()];
        }
        /// <summary>
        /// Applies the same upper-casing as GetKeyCode, so a true result means GetKeyCode will
        /// succeed for the same string.
        /// </summary>
        public static bool ContainsKey(string s)
        {
            return _keys.ContainsKey(s.ToUpper());
        }
    }
}
