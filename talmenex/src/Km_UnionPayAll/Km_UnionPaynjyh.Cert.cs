using Org.BouncyCastle.Pkcs;
using System;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
	public partial class Km_UnionPaynjyh
	{
		/// <summary>
		/// Reads the merchant's PFX (certfile, certpwd): prikey becomes its private key as Base64
		/// PKCS#8 (for CreateSign), signcert its certificate as Base64 DER (the signCert header).
		/// </summary>
		private void GetCertInfo(string certfile, string certpwd)
		{
			using (FileStream fs = new FileStream(certfile, FileMode.Open, FileAccess.Read))
			{
				Pkcs12Store store = new Pkcs12Store(fs, certpwd.ToCharArray());
				string alias = null;
				foreach (string temp in store.Aliases)
				{
					if (store.IsKeyEntry(temp))
					{
						alias = temp;
					}
				}
				this.prikey = Convert.ToBase64String(PrivateKeyInfoFactory.CreatePrivateKeyInfo(store.GetKey(alias).Key).GetDerEncoded());
				this.signcert = Convert.ToBase64String(store.GetCertificate(alias).Certificate.GetEncoded());
			}
		}
	}
}
