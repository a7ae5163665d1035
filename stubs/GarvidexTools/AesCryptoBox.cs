// Stand-in for the outside GarvidexTools library, which can't be had here: only the AesCryptoBox
// members that this library calls. AES-256-CBC with a key derived (SHA-256) from the key string,
// a random IV in front of the cipher text, and the whole as base64url text.
using System;
using System.Security.Cryptography;
using System.Text;

namespace GarvidexTools
{
    /// <summary>
    /// Encrypts and decrypts strings with a key string.
    /// </summary>
    public class AesCryptoBox
    {
        private readonly byte[] _key;

        public AesCryptoBox( string key )
        {
            _key = SHA256.HashData( Encoding.UTF8.GetBytes( key ?? "" ) );
        }

        /// <summary>
        /// Encrypts the text; the result is base64url text.
        /// </summary>
        public string CryptString( string plain )
        {
            using ( Aes aes = Aes.Create() )
            {
                aes.Key = _key;
                aes.GenerateIV();
                byte[] cipher = aes.EncryptCbc( Encoding.UTF8.GetBytes( plain ?? "" ), aes.IV );
                byte[] data = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo( data, 0 );
                cipher.CopyTo( data, aes.IV.Length );
                return Convert.ToBase64String( data ).TrimEnd( '=' ).Replace( '+', '-' ).Replace( '/', '_' );
            }
        }

        /// <summary>
        /// Decrypts a text of <see cref="CryptString"/>; null where the text does not decrypt.
        /// </summary>
        public string DecryptString( string text )
        {
            try
            {
                string base64 = text.Replace( '-', '+' ).Replace( '_', '/' );
                byte[] data = Convert.FromBase64String( base64.PadRight( base64.Length + ( 4 - base64.Length % 4 ) % 4, '=' ) );
                using ( Aes aes = Aes.Create() )
                {
                    aes.Key = _key;
                    byte[] iv = data.AsSpan( 0, 16 ).ToArray();
                    return Encoding.UTF8.GetString( aes.DecryptCbc( data.AsSpan( 16 ), iv ) );
                }
            }
            catch ( Exception )
            {
                return null;
            }
        }
    }
}
