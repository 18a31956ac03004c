/*
 * Encrypts and decrypts byte arrays with Rijndael in CBC mode, using a key and initialization
 * vector that are both derived from a pass phrase and an ASCII salt. DecryptBytes reverses
 * EncryptBytes only when it is given the same pass phrase and salt, because both methods derive
 * the key and vector in the same way and order.
 */
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace VelnoRio.Lib2.Utilities
{
    public class CryptoHelper
    {
        public static byte[] EncryptBytes(byte[] inputBytes, string passPhrase, string saltValue)
        {
            RijndaelManaged rijndaelMgd = new RijndaelManaged();
            rijndaelMgd.Mode = CipherMode.CBC;
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, "SHA1", 2);
            // The 32-byte key is taken first and the 16-byte vector next from the same derivation
            // stream, so swapping these two calls would change both values; DecryptBytes repeats
            // this order.
            ICryptoTransform enc = rijndaelMgd.CreateEncryptor(password.GetBytes(32), password.GetBytes(16));
            MemoryStream mem = new MemoryStream();
            CryptoStream crystr = new CryptoStream(mem, enc, CryptoStreamMode.Write);
            crystr.Write(inputBytes, 0, inputBytes.Length);
            // Writes the last padded block; with the default 16-byte block, a 20-byte input gives
            // 32 bytes of output.
            crystr.FlushFinalBlock();
            byte[] encBytes = mem.ToArray();
            mem.Close();
            crystr.Close();
            return encBytes;
        }

        public static byte[] DecryptBytes(byte[] encryptedBytes, string passPhrase, string saltValue)
        {
            RijndaelManaged rijndaelMgd = new RijndaelManaged();
            rijndaelMgd.Mode = CipherMode.CBC;
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, saltValueBytes, "SHA1", 2);
            ICryptoTransform enc = rijndaelMgd.CreateDecryptor(password.GetBytes(32), password.GetBytes(16));
            MemoryStream mem = new MemoryStream(encryptedBytes);
            CryptoStream crystr = new CryptoStream(mem, enc, CryptoStreamMode.Read);
            // The plain text is never longer than the cipher text, so the buffer takes that length
            // and is trimmed to the bytes read.
            byte[] organicBytes = new byte[encryptedBytes.Length];
            int count = crystr.Read(organicBytes, 0, organicBytes.Length);
            mem.Close();
            crystr.Close();
            System.Array.Resize(ref organicBytes, count);
            return organicBytes;
        }
    }
}
