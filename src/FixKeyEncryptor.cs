/*
 * Turns strings into Base64 text encrypted with Rijndael using the Key and IV held in static
 * fields, and back again. The public string methods convert between UTF-8 text and Base64, the
 * private byte methods build a Rijndael encryptor or decryptor, and Trans streams the bytes
 * through it. Errors are logged rather than thrown, so callers get null on any failure.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class FixKeyEncryptor
{
    // Placeholder values: supply the real 32-byte key and 16-byte IV.
    private static byte[] Key = new byte[32];
    private static byte[] IV = new byte[16];

    public static string Encrypt(string unencrypted)
    {
        string result = null;
        try
        {
            byte[] encbuff = System.Text.Encoding.UTF8.GetBytes(unencrypted);
            byte[] enc = Encrypt(encbuff);
            result = Convert.ToBase64String(enc);
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }

        return result;
    }

    private static byte[] Encrypt(byte[] buffer)
    {
        try
        {
            using (RijndaelManaged rm = new RijndaelManaged())
            {
                // RijndaelManaged defaults to CBC mode with PKCS7 padding and 16-byte blocks, so
                // the output is rounded up to a whole block: 5 bytes in give 16 out, and 16 bytes
                // in give 32.
                return Trans(buffer, rm.CreateEncryptor(Key, IV));
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
        return null;
    }

    public static string Decrypt(string encrypted)
    {
        string result = null;
        try
        {
            byte[] encbuff = Convert.FromBase64String(encrypted);
            byte[] ret = Decrypt(encbuff);
            result = System.Text.Encoding.UTF8.GetString(ret);
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }

        return result;
    }

    private static byte[] Decrypt(byte[] buffer)
    {
        try
        {
            using (RijndaelManaged rm = new RijndaelManaged())
            {
                return Trans(buffer, rm.CreateDecryptor(Key, IV));
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
        return null;
    }

    private static byte[] Trans(byte[] buffer, ICryptoTransform transform)
    {
        byte[] outbuf;
        using (MemoryStream ms = new MemoryStream())
        {
            using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
            {
                cs.Write(buffer, 0, buffer.Length);
            }

           
            // The inner using block has to end before ToArray, because disposing the CryptoStream
            // flushes the final padded block into ms; reading earlier would drop it.
            outbuf = ms.ToArray();
        }

        return outbuf;
    }
}
