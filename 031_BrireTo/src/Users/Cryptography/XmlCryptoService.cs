/*
 * Encrypt replaces each element with the given tag by an EncryptedData element whose Id is the tag
 * plus a counter from 1, so three Item elements become Item1, Item2 and Item3. One AES key serves
 * every element in a call, but each EncryptedData carries its own RSA PKCS#1 v1.5 wrapped copy of
 * it. That copy is tagged with the fixed key name and references the Id. Decrypt maps that name
 * back to the container's RSA key so EncryptedXml can unwrap the AES key.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using BrireTo.Xml;

namespace BrireTo.Users.Cryptography
{
    /// <summary>
    /// Encrypts chosen XML elements with AES and wraps the AES key with the RSA key held in the
    /// user's key container; Decrypt reverses it using the same container.
    /// </summary>
    public class XmlCryptoService : IXmlCryptoService
    {
        private const string RSA_KEY_CONTAINER_NAME = "BriretoKeyContainerName";
        private const string RSA_KEY_NAME = "BriretoKeyName";

        static XmlCryptoService()
        {
            // Decrypt finds the AES algorithm by its XML encryption name through CryptoConfig;
            // Mono's CryptoConfig does not know that name (.NET does), so it is added here.
            if (CryptoConfig.CreateFromName(EncryptedXml.XmlEncAES256Url) == null)
                CryptoConfig.AddAlgorithm(typeof(AesManaged), EncryptedXml.XmlEncAES256Url);
        }

        public void Decrypt(XmlDocument document)
        {
            var doc = new EncryptedXml(document);
            doc.AddKeyNameMapping(RSA_KEY_NAME, CreateRSA());
            doc.DecryptDocument();
        }

        public void Encrypt(XmlDocument document, string elementName)
        {
            // Collected into an array first because GetElementsByTagName returns a live list, and
            // replacing elements while walking it would skip some.
            var elementsToEncryt = document
                .GetElementsByTagName(elementName)
                .OfType<XmlElement>()
                .ToArray();
            Aes aesKey = null;
            try
            {
                var rsa = CreateRSA();
                // Aes.Create defaults to a 256-bit key, matching the AES-256 method URL declared
                // on each EncryptedData.
                aesKey = Aes.Create();
                int index = 1;
                foreach (var xmlElement in elementsToEncryt)
                {
                    var id = $"{elementName}{index++}";
                    // With content false the whole element, tag included, is encrypted, which
                    // agrees with the element type URL and the full-element ReplaceElement below.
                    var encryptedData = new EncryptedXml().EncryptData(xmlElement, aesKey, false);

                    var encryptedMessage = new EncryptedData
                    {
                        Type = EncryptedXml.XmlEncElementUrl,
                        Id = id,
                        EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncAES256Url),

                    };

                    var encryptedAesKey = EncryptedXml.EncryptKey(aesKey.Key, rsa, false);
                    var keyInfo = new EncryptedKey
                    {
                        CipherData = new CipherData(encryptedAesKey),
                        EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSA15Url),
                    };
                    keyInfo.AddReference(new DataReference {Uri = $"#{id}"});
                    encryptedMessage.KeyInfo.AddClause(new KeyInfoEncryptedKey(keyInfo));
                    keyInfo.KeyInfo.AddClause(new KeyInfoName { Value = RSA_KEY_NAME });

                    encryptedMessage.CipherData.CipherValue = encryptedData;

                    EncryptedXml.ReplaceElement(xmlElement, encryptedMessage, false);
                }
            }
            finally
            {
                // Runs even when encryption throws, clearing the AES key.
                aesKey?.Clear();
            }
        }

        private RSA CreateRSA()
        {
            // The CSP loads the key pair kept in the named container and creates one if it is
            // missing, so documents decrypt only where that container holds the same key pair.
            return new RSACryptoServiceProvider(new CspParameters
            {
                KeyContainerName = RSA_KEY_CONTAINER_NAME,
            });
        }
    }
}
