/*
 * Provides static string helpers: DES encryption and decryption between UTF-8 text and Base64
 * using a caller-supplied key and a fixed IV, a fixed-position substring, a per-character shift
 * that moves digits and letters down by one, and a call that stops a named resource. Sync and
 * Desync both overwrite the shared static key field before use, so it holds whichever key was
 * passed last.
 */
using System;
using System.IO;
using CitizenFX.Core;
using CitizenFX.Core.Native;
using System.Security.Cryptography;
using System.Text;

namespace TelleRen
{
    public class GenUtil
    {
        static byte[] key = {};
        static byte[] IV = { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

        public static string ParseVal(string key)
        {
            // Returns characters 4 to 7; an input shorter than 8 characters, or null, throws and
            // yields an empty string instead.
            try { string s = key.Substring(4, 4); return s; }
            catch { return ""; }
        }

        public static string Sync(string stringToEncrypt, string SEncryptionKey)
        {
            try
            {
                // DES needs an 8-byte key, so the key string must encode to exactly 8 UTF-8 bytes,
                // such as 8 ASCII characters; any other length throws and the message is returned
                // below.
                key = Encoding.UTF8.GetBytes(SEncryptionKey);
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] inputByteArray = Encoding.UTF8.GetBytes(stringToEncrypt);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(key, IV), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock pads and writes the last block; without it the final partial
                // block would be missing from ms.
                cs.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception e)
            {
                // On failure the exception text is returned in place of ciphertext, so the caller
                // gets a string in every case.
                return e.Message;
            }
        }

        public static string Desync(string stringToDecrypt, string sEncryptionKey)
        {
            byte[] inputByteArray = new byte[stringToDecrypt.Length + 1];
            try
            {
                key = Encoding.UTF8.GetBytes(sEncryptionKey);
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                inputByteArray = Convert.FromBase64String(stringToDecrypt);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(key, IV), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // The padding added by Sync is checked and removed here, so a wrong key or altered
                // text usually throws and returns the exception message.
                cs.FlushFinalBlock();
                Encoding encoding = Encoding.UTF8;
                return encoding.GetString(ms.ToArray());
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        /// <summary>
        /// Stops the resource with the given name through the host API.
        /// </summary>
        public static void DesyncFix(string rn)
        {
            API.StopResource(rn);
        }
        public static string AlphaNumeric(string v)
        {
            string ret = "";
            if (v.Length > 0)
            {
                foreach (char ch in v)
                {
                    if (IsNumeric(ch.ToString()))
                    {
                        // Digits drop by one: '3' becomes '2' and '0' becomes "-1", so the output
                        // can be longer than the input.
                        ret = ret + ((int.Parse(ch.ToString()) - 1).ToString());
                    }
                    else
                    {
                        // Letters map to the character one place earlier in the alphabet string:
                        // 'b' gives 'a', 'C' gives 'B' and 'A' gives 'z', so "b3C" becomes "a2B".
                        ret = ret + AlphaIndex(ch.ToString());
                    }
                }
            }
            return ret;
        }
        public static bool IsNumeric(string val)
        {
            return int.TryParse(val, out _);
        }
        public static string AlphaIndex(string val)
        {
            string s_alpha = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
            return s_alpha.Substring(s_alpha.IndexOf(val) - 1, 1);
        }
    }
}
