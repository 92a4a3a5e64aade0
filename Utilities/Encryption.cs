using System;
using System.Text;
using System.Security.Cryptography;

namespace Utilities
{
    /// <summary>
    /// Text is stored as three decimal digits per cipher byte. Encrypt and Decrypt must use the
    /// same key and IV byte for byte, or decryption fails.
    /// </summary>
    internal static class Encryption
    {
        /// <summary>
        /// ASCIIEncoding turns non-ASCII characters into '?', so they do not survive a round trip.
        /// TripleDES pads to 8-byte blocks, so up to 7 input characters give 8 cipher bytes, which
        /// is 24 digits.
        /// </summary>
        public static string Encrypt(string instr)
        {
            ASCIIEncoding textConverter = new ASCIIEncoding();
            byte[] key = textConverter.GetBytes("KEY_PLACEHOLDER_24_BYTES");
            byte[] IV = textConverter.GetBytes("Thisis08");

            ICryptoTransform encryptor;
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            encryptor = tdes.CreateEncryptor(key, IV);
            byte[] toEncryptArray = textConverter.GetBytes(instr);
            byte[] resultArray ;
            resultArray = encryptor.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.GetLength(0));

            // Now convert the bytes into readable text
            // Use a string builder to hold the encrypted value and make sure each byte is padded
            // with zeros. This will allow us to do the same split when we
            // decrypt to get back to the byte array
            StringBuilder retStr = new StringBuilder();
            int length = resultArray.GetLength(0);
            // Fixed width is what lets Decrypt split the text. For example, byte 7 becomes "007"
            // and byte 200 becomes "200".
            for (int i = 0; i < length; i++)
                retStr.Append(string.Format("{0:000}", resultArray[i]));

            return retStr.ToString();
        }

        /// <summary>
        /// The length must be a multiple of 3, or Substring throws on the last group. A group above
        /// 255 makes Convert.ToByte throw, and corrupted cipher text throws during
        /// TransformFinalBlock.
        /// </summary>
        public static string Decrypt(string instr)
        {
            // The encrypted string holds each byte as three zero-padded digits,
            // so we read every 3 characters back into a byte
            byte[] encryptedArray;
            int index = 0;
            encryptedArray = new byte[instr.Length / 3];
            for (int i = 0; i < instr.Length; i = i + 3)
            {
                encryptedArray[index] = Convert.ToByte(instr.Substring(i, 3));
                index++;
            }

            // Now that we have the encrypted array, decrypt it to get back to our string
            ASCIIEncoding textConverter = new ASCIIEncoding();
            byte[] key = textConverter.GetBytes("KEY_PLACEHOLDER_24_BYTES");
            byte[] IV = textConverter.GetBytes("Thisis08");

            ICryptoTransform decryptor;
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            decryptor = tdes.CreateDecryptor(key, IV);
            byte[] decryptedArray = decryptor.TransformFinalBlock(encryptedArray, 0, encryptedArray.GetLength(0));
            return (textConverter.GetString(decryptedArray));
        }

    }
}
