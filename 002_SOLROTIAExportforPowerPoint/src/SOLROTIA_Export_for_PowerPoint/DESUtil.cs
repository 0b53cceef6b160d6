/*
 * Encrypts an ASCII string with DES into a file and reads such files back, either as a plain
 * string or one character at a time into a SecureString. DesCrypt uses the password's ASCII bytes
 * as both key and IV, so DesDecrypt and the two-argument SecureDesDecrypt can read what it writes.
 * The three-argument overload takes the IV separately. Key and IV must each come to exactly eight
 * bytes, or assigning them throws. AsciiBytes turns a SecureString into those bytes for the secure
 * overloads.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Security;
using System.Runtime.InteropServices;

namespace SOLROTIA_Export_for_PowerPoint
{
    /// <summary>
    /// 简单DES特定加密、解密类，密钥任意指定
    /// </summary>
    public class DesUtil
    {
        /// <summary>
        /// 特定加密，生成的二进制文件只能特定程序解密
        /// </summary>
        /// <param name="filepath">文件位置</param>
        /// <param name="password">指定的8位密钥</param>
        /// <param name="originStr">加密前的字符串</param>
        public static void DesCrypt(string filepath, string password, string originStr)
        {
            FileStream fout = new FileStream(filepath, FileMode.Create, FileAccess.Write);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // A password such as "abcd1234" gives 8 bytes. A 7- or 9-character password throws
            // CryptographicException here, after FileMode.Create has already created or truncated
            // the file.
            des.Key = Encoding.ASCII.GetBytes(password);
            des.IV = Encoding.ASCII.GetBytes(password);

            CryptoStream cs = new CryptoStream(fout, des.CreateEncryptor(), CryptoStreamMode.Write);
            // Characters outside ASCII are encoded as '?', so they do not survive the round trip.
            byte[] inputByteArray = Encoding.ASCII.GetBytes(originStr);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // Closing the CryptoStream writes the final padded block; without it, the file lacks
            // its last block and cannot be decrypted.
            cs.Close();
            fout.Close();
        }

        /// <summary>
        /// 特定解密，解密由特定加密过程生成的二进制文件
        /// </summary>
        /// <param name="filepath">文件位置</param>
        /// <param name="password">加密时指定的密钥</param>
        /// <returns></returns>
        public static string DesDecrypt(string filepath, string password)
        {
            FileStream fin = new FileStream(filepath, FileMode.Open, FileAccess.Read);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = Encoding.ASCII.GetBytes(password);
            des.IV = Encoding.ASCII.GetBytes(password);
            CryptoStream cs = new CryptoStream(fin, des.CreateDecryptor(), CryptoStreamMode.Read);

            // By default, StreamReader decodes as UTF-8, which reads ASCII bytes unchanged. A
            // mismatched key or IV can surface as a CryptographicException while ReadToEnd
            // consumes the final block.
            StreamReader sr = new StreamReader(cs);
            string result = sr.ReadToEnd();
            sr.Close();
            fin.Close();
            return result;
        }

        /// <summary>
        /// 特定解密，解密由特定加密过程生成的二进制文件
        /// </summary>
        /// <param name="filepath">文件位置</param>
        /// <param name="password">加密时指定的密钥</param>
        /// <returns></returns>
        public static SecureString SecureDesDecrypt(string filepath, SecureString password)
        {
            FileStream fin = new FileStream(filepath, FileMode.Open, FileAccess.Read);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // Key and IV both come from the same secret, matching how DesCrypt writes its files.
            des.Key = AsciiBytes(password);
            des.IV = AsciiBytes(password);
            CryptoStream cs = new CryptoStream(fin, des.CreateDecryptor(), CryptoStreamMode.Read);

            StreamReader sr = new StreamReader(cs);

            SecureString result = new SecureString();
            // Peek returns -1 once the decrypted stream is exhausted. Each Read yields one char,
            // so the plaintext is added to the SecureString without being built into a whole
            // managed string.
            while (sr.Peek() >= 0)
            {
                result.AppendChar( (char)sr.Read() );
            }
            sr.Close();
            fin.Close();
            return result;
        }

        /// <summary>
        /// 特定解密，解密由特定加密过程生成的二进制文件
        /// </summary>
        /// <param name="filepath">文件位置</param>
        /// <param name="crypticKey">加密时指定的密钥</param>
        /// <param name="crypticIV">加密时指定的初始化向量</param>
        /// <returns></returns>
        public static SecureString SecureDesDecrypt(string filepath, SecureString crypticKey, SecureString crypticIV)
        {
            FileStream fin = new FileStream(filepath, FileMode.Open, FileAccess.Read);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // Here the IV comes from its own secret; both secrets must still be eight ASCII
            // characters.
            des.Key = AsciiBytes(crypticKey);
            des.IV = AsciiBytes(crypticIV);
            CryptoStream cs = new CryptoStream(fin, des.CreateDecryptor(), CryptoStreamMode.Read);

            StreamReader sr = new StreamReader(cs);

            SecureString result = new SecureString();
            while (sr.Peek() >= 0)
            {
                result.AppendChar((char)sr.Read());
            }
            sr.Close();
            fin.Close();
            return result;
        }

        /// <summary>
        /// The secret's ASCII bytes; its unmanaged copy is zeroed and freed once it is read.
        /// </summary>
        private static byte[] AsciiBytes(SecureString secret)
        {
            System.IntPtr bstr = Marshal.SecureStringToBSTR(secret);
            try
            {
                // Each character becomes one byte, so an 8-character secret gives the 8 bytes DES
                // needs. The finally block zeroes and frees the BSTR even when encoding throws.
                return Encoding.ASCII.GetBytes(Marshal.PtrToStringBSTR(bstr));
            }
            finally
            {
                Marshal.ZeroFreeBSTR(bstr);
            }
        }
    }
}
