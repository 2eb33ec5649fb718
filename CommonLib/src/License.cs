/*
 * Validates an encrypted license string and, when it is valid and unexpired, records its details
 * in public static fields for display. Check decrypts the string with Degenerate and splits it on
 * "-|-" into fields: licensor at 0, licensee at 2, expiry at 3, then one true/false flag each for
 * Excel, PowerPoint and Word at 4 to 6. It returns the flag for the requested product. ExtractInfo
 * copies the fields into the statics, which keep their previous values when a check fails.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace CommonLib
{
    public class License
    {
        /// <summary>
        /// Used only by Degenerate; DES takes an 8-byte key and an 8-byte IV.
        /// </summary>
        private static byte[] key = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
        private static byte[] iv = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };


        /// <summary>
        /// Empty until a check succeeds.
        /// </summary>
        public static string Licensor = "";
        public static string LicensedTo = "";
        public static string CoveredProds = "";
        public static string Period = "";
       

        //Validates and Learns

        internal static bool Check(String encString, int excel_powerpoint_word, String product)
        {
            // Any exception ends in the catch below and returns false. That includes bad base64,
            // failed decryption, too few fields and the InvalidCastExceptions thrown here.
            try
            {
                string licenseText = Degenerate(encString);
                string[] licenseSubParts = Regex.Split(licenseText, "-\\|-");
                bool valid;
                // The product index selects the flag: 0 reads field 4 (Excel), 1 reads field 5
                // (PowerPoint) and 2 reads field 6 (Word).
                if (bool.TryParse(licenseSubParts[4 + excel_powerpoint_word], out valid))
                {
                    DateTime licenseDateTime;
                    if (DateTime.TryParseExact(licenseSubParts[3], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out licenseDateTime))
                    {
                        // The comparison is strict and uses local time, so the license stops
                        // working at the start of its expiry date.
                        if (DateTime.Now < licenseDateTime)
                        {
                            ExtractInfo(licenseSubParts);
                            return valid;
                        }
                        else
                        {
                            Log.Append(Log.Severity.Information, "License expired");
                            return false;
                        }
                    }
                    else if(licenseSubParts[3].ToUpper() == "UNLIMITED") {
                        ExtractInfo(licenseSubParts);
                        return valid;
                    }
                    else
                    {
                        Log.Append(Log.Severity.Information, "License: Expected date found non-date");
                        throw new InvalidCastException("License: Expected date found non-date");
                    }
                }
                else {
                    Log.Append(Log.Severity.Information, "License: Expected bool found non-bool");
                    throw new InvalidCastException("License: Expected bool found non-bool");
                }

            }
            catch
            {
                Log.Append(Log.Severity.Information, "Invalid license - Format was incorrect, check for integrity. Contact support");
                return false;
            }
        }

        private static void ExtractInfo(String[] split)
        {
            try
            {
                Period = split[3];
                LicensedTo = split[2];
                Licensor = split[0];
                String covered = "";
                // bool.Parse throws on a non-boolean flag, and fields assigned before it stay set.
                // E.g. flags true, false, true give "Excel Word".
                if (bool.Parse(split[4])) covered += "Excel ";
                if (bool.Parse(split[5])) covered += "PowerPoint ";
                if (bool.Parse(split[6])) covered += "Word";
                CoveredProds = covered;
            }
            catch
            {
                Log.Append(Log.Severity.Warning, "Part of license was invalid. Check integrity");
            }
        }



        private static string Degenerate(string s)
        {
            SymmetricAlgorithm algo = DES.Create();
            ICryptoTransform transform = algo.CreateDecryptor(key, iv);
            // Base64 text is decoded to bytes, DES-decrypted with the class key and IV, and read
            // back as UTF-16 text.
            byte[] inputBuffer = Convert.FromBase64String(s);
            byte[] outputBuffer = transform.TransformFinalBlock(inputBuffer, 0, inputBuffer.Length);
            return Encoding.Unicode.GetString(outputBuffer);
        }
    }
}
