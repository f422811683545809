/*
 * Derives one AES key and IV from a key string and a password, then turns strings into Base64
 * AES-CBC ciphertext and back. InitSecurityKey must run before either call; otherwise CreateAes
 * throws InvalidOperationException, which DecryptString does not catch.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SecurityData
{
    // 테이블과 저장 파일의 암호화: 키와 암호로 AES 키를 만들어 문자열을 Base64 로 암호화/복호화한다.
    public class SecurityManager
    {
        private static SecurityManager _instance;
        public static SecurityManager instance
        {
            get
            {
                if (_instance == null) _instance = new SecurityManager();
                return _instance;
            }
        }

        private byte[] _aes_key;
        private byte[] _aes_iv;

        public void InitSecurityKey(string key, string password)
        {
            // The key string only supplies the salt, as its SHA-256 hash. PBKDF2-SHA256 over the
            // password with 1000 iterations yields 48 bytes: the first 32 form the AES-256 key and
            // the last 16 the IV.
            byte[] salt = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            byte[] derived = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, 1000, HashAlgorithmName.SHA256, 48);
            _aes_key = new byte[32];
            _aes_iv = new byte[16];
            Array.Copy(derived, 0, _aes_key, 0, 32);
            Array.Copy(derived, 32, _aes_iv, 0, 16);
        }

        private Aes CreateAes()
        {
            if (_aes_key == null) throw new InvalidOperationException("InitSecurityKey first");
            Aes aes = Aes.Create();
            aes.Key = _aes_key;
            aes.IV = _aes_iv;
            return aes;
        }

        public string EncryptString(string plain)
        {
            using (Aes aes = CreateAes())
            {
                byte[] data = Encoding.UTF8.GetBytes(plain ?? "");
                // EncryptCbc pads with PKCS7, so output rounds up to the next 16 bytes: 5 UTF-8
                // bytes give 16 bytes and 24 Base64 characters, and exactly 16 bytes give 32. null
                // encrypts like an empty string.
                return Convert.ToBase64String(aes.EncryptCbc(data, aes.IV));
            }
        }

        // 복호화에 실패하면 (다른 키, 깨진 데이터) null.
        public string DecryptString(string cipher)
        {
            try
            {
                using (Aes aes = CreateAes())
                {
                    // Trim drops surrounding whitespace and line breaks before Base64 decoding;
                    // bad Base64 ends in the FormatException handler.
                    byte[] data = Convert.FromBase64String(cipher.Trim());
                    return new UTF8Encoding(false, true).GetString(aes.DecryptCbc(data, aes.IV)); // 엄격: 다른 키의 쓰레기는 예외
                }
            }
            catch (FormatException) { return null; }
            catch (CryptographicException) { return null; }
            catch (ArgumentException) { return null; } // DecoderFallbackException
        }
    }
}
