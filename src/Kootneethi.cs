/*
 * Encrypts and decrypts byte buffers with RijndaelManaged, using the key and IV held in Constants
 * and the class defaults of 128-bit blocks, CBC mode and PKCS7 padding. Each operation has a
 * blocking form and a coroutine form. The blocking form returns its result. The coroutine form
 * yields a frame between stream steps and hands its result to a callback. Gaffal encrypts, Iftah
 * decrypts to bytes, and IftahAlaan decrypts straight to a string, so data round-trips only with
 * the same Constants values.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Security.Cryptography;


public class Kootneethi : MonoBehaviour
{
    public static IEnumerator Gaffal(byte[] buffer, System.Action<byte[]> mugaffal)
    {
        // The iterator body runs only when the coroutine is first advanced, so this exception
        // surfaces inside StartCoroutine or MoveNext, not at the call itself.
        if (buffer == null || buffer.Length <= 0)
            throw new System.ArgumentNullException("buffer");

        byte[] tagfeel;

        using (RijndaelManaged rijAlg = new RijndaelManaged())
        {
            rijAlg.Key = Constants.miftha;
            rijAlg.IV = Constants.tawla;

            // Create an encryptor to perform the stream transform.
            ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    // Disposing the writer closes the CryptoStream, which writes the final padded
                    // block, so the output bytes are read only after this block ends.
                    using (BinaryWriter bwEncrypt = new BinaryWriter(csEncrypt))
                    {
                        yield return null;
                        bwEncrypt.Write(buffer);

                    }
                    yield return null;
                    tagfeel = msEncrypt.ToArray();
                }
            }
        }

        // A 20-byte input arrives here as 32 bytes, since PKCS7 always pads up to the next 16-byte
        // boundary.
        mugaffal(tagfeel);
    }

    public static byte[] Gaffal(byte[] buffer)
    {
        byte[] retVal = null;
       
        // Null or empty input returns null here, where the coroutine overload throws.
        if (buffer != null && buffer.Length > 0)
        {
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = Constants.miftha;
                rijAlg.IV = Constants.tawla;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (BinaryWriter bwEncrypt = new BinaryWriter(csEncrypt))
                        {
                            bwEncrypt.Write(buffer);
                        }
                        retVal = msEncrypt.ToArray();
                    }
                }
            }
        }
        return retVal;
    }

    public static IEnumerator Iftah(byte[] mugaffal, System.Action<byte[]> maftooh)
    {
        if (mugaffal == null || mugaffal.Length <= 0)
            throw new System.ArgumentNullException("mugaffal");

        byte[] buffer = null;

        using (RijndaelManaged rijAlg = new RijndaelManaged())
        {
            rijAlg.Key = Constants.miftha;
            rijAlg.IV = Constants.tawla;

            // Create a decrytor to perform the stream transform.
            ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

            using (MemoryStream msDecrypt = new MemoryStream(mugaffal))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (BinaryReader brDecrypt = new BinaryReader(csDecrypt))
                    {
                        yield return null;
                        // A wrong key, IV or padding makes the read throw; the error is logged and
                        // the callback then receives null.
                        try
                        {
                            // Ciphertext is never shorter than its plaintext, so asking for
                            // mugaffal.Length bytes reads all of it. ReadBytes stops at the end of
                            // the stream, so 32 bytes in give back the original 20.
                            buffer = brDecrypt.ReadBytes(mugaffal.Length);
                        }
                        catch (System.Exception ex)
                        {
                            Debug.LogException(ex);
                        }
                    }
                }
            }
        } 
        maftooh(buffer);
    }

    public static string IftahAlaan(byte[] mugaffal)
    {
        if (mugaffal == null || mugaffal.Length <= 0)
            throw new System.ArgumentException("mugaffal is NULL or empty!");
        string buffer = null;
        using (RijndaelManaged rijAlg = new RijndaelManaged())
        {
            // Set up the encryption objects
            rijAlg.Key = Constants.miftha;
            rijAlg.IV = Constants.tawla;

            // Create a decryptor to perform the stream transform.
            ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);
            // Create the streams used for decryption.
            using (MemoryStream msDecrypt = new MemoryStream(mugaffal))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    // StreamReader decodes as UTF-8 by default and detects a byte order mark, so
                    // the plaintext must be text in a matching encoding.
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        buffer = srDecrypt.ReadToEnd();
                    }
                }
            }
        }
        return buffer;
    }
}
