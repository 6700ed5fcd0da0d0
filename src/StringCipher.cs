/*
 * Encrypts and decrypts strings with Rijndael, using a 32-byte key and a 16-byte IV held in
 * CryptedData wrappers, and recognises text already in Base64 form. Encrypt turns the text's
 * UTF-16 bytes into cipher bytes and returns them as Base64; Decrypt reverses those steps, so both
 * need the same key and IV. IsEncrypted only checks Base64 shape, which DataUtils uses to tell
 * stored cipher text from plain text.
 */
using ElmeNex.Core.Utils;
using System;
using System.Security.Cryptography;
using System.Text;

public static class StringCipher
{
    [Serializable]
    private struct CryptedStruct
    {
        public byte[] byteArray;

        public CryptedStruct(byte[] array)
        {
            byteArray = array;
        }
    }

    private static readonly CryptedData<CryptedStruct> key = new CryptedData<CryptedStruct>(new CryptedStruct(new byte[32]));
    private static readonly CryptedData<CryptedStruct> iv = new CryptedData<CryptedStruct>(new CryptedStruct(new byte[16]));

    public static string Encrypt(string text)
    {
        // Null or empty input returns an empty string without encrypting, and Decrypt does the
        // same.
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        SymmetricAlgorithm algorithm = Rijndael.Create();
        // A new algorithm and transform are created on each call, so the methods share no mutable
        // state beyond the key and IV.
        ICryptoTransform transform = algorithm.CreateEncryptor(key.StoredValue.byteArray, iv.StoredValue.byteArray);
        byte[] inputBuffer = Encoding.Unicode.GetBytes(text);
        byte[] outputBuffer = transform.TransformFinalBlock(inputBuffer, 0, inputBuffer.Length);
        return Convert.ToBase64String(outputBuffer);
    }

    public static string Decrypt(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        SymmetricAlgorithm algorithm = Rijndael.Create();
        ICryptoTransform transform = algorithm.CreateDecryptor(key.StoredValue.byteArray, iv.StoredValue.byteArray);
        // Input that is not valid Base64 makes FromBase64String throw a FormatException.
        byte[] inputBuffer = Convert.FromBase64String(text);
        byte[] outputBuffer = transform.TransformFinalBlock(inputBuffer, 0, inputBuffer.Length);
        return Encoding.Unicode.GetString(outputBuffer);
    }

    public static bool IsEncrypted(string text)
    {
        // Base64 output always has a length divisible by 4, so any other length fails at once.
        if (string.IsNullOrEmpty(text) || text.Length % 4 != 0)
        {
            return false;
        }

        // The loop walks back over at most two trailing '=' pad characters, then moves index to
        // the last non-pad character. Example: for "QUI=" (length 4), index 3 is '=' so length
        // becomes 1, then 'I' is valid, index becomes 2, and characters 0 to 2 are checked.
        int index = text.Length - 1;
        int length = 0;

        while (length < index)
        {
            if (text[index - length] == '=')
            {
                length++;
                if (length > 2)
                {
                    return false;
                }
                continue;
            }
            if (IsInvalid(text[index - length]))
            {
                return false;
            }
            index -= length;
            break;
        }

        // Any '=' before the padding fails here, because '=' is not in the accepted alphabet.
        for (int i = 0; i <= index; i++)
        {
            if (IsInvalid(text[i]))
            {
                return false;
            }
        }
        return true;
    }

    private static bool IsInvalid(char value)
    {
        // Accepts the Base64 alphabet: ASCII digits, upper- and lower-case letters, '+' (43) and
        // '/' (47). Every other char is invalid.
        int code = value;
        if (code >= 48 && code <= 57)
        {
            return false;
        }

        if (code >= 65 && code <= 90)
        {
            return false;
        }

        if (code >= 97 && code <= 122)
        {
            return false;
        }

        return code != 43 && code != 47;
    }
}
