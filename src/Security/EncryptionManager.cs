using System;
using System.Security.Cryptography;
using System.Text;

namespace Infor.Security.Cryptography
{
	/// <summary>An encryption algorithm that an <see cref="EncryptionManager{T}"/> is typed by.</summary>
	public interface IEncryptionAlgorithm
	{
	}

	/// <summary>
	/// Decrypts values stored in the settings: base64 of UTF-8 text protected with
	/// <see cref="ProtectedData"/> in the LocalMachine scope.
	/// </summary>
	public class EncryptionManager<T> where T : IEncryptionAlgorithm
	{
		public string Decrypt(string encryptedValue)
		{
			byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(encryptedValue), null, DataProtectionScope.LocalMachine);
			return Encoding.UTF8.GetString(data);
		}
	}
}
