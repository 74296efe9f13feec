/*
 * Provides RSA signing and verification with an MD5 hash over GBK-encoded text, plus converters
 * between Base64 DER RSA keys and the XML key format that RSACryptoServiceProvider reads. sign and
 * verify take Base64 keys, turn them into XML through the Java2DotNet helpers using Bouncy Castle,
 * and load them with FromXmlString. The DotNet2Java helpers go the other way, from XML back to
 * Base64 PrivateKeyInfo or SubjectPublicKeyInfo. DecodeRSAPrivateKey and GetIntegerSize parse a
 * private key's bytes by hand into RSAParameters without Bouncy Castle.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.X509;
using System.IO;

namespace talmenex.Km_UnionPayAll
{
	internal class Sign
	{
		/// <summary>
		/// Returns the signature as Base64. The key must be Base64 that PrivateKeyFactory reads as
		/// a CRT private key, and the verifying side must hash the same text as GBK bytes.
		/// </summary>
		public static string sign(string srcSignPacket, string privateKey)
		{
			RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider();
			rSACryptoServiceProvider.FromXmlString(Sign.RSAPrivateKeyJava2DotNet(privateKey));
			byte[] bytes = Encoding.GetEncoding("GBK").GetBytes(srcSignPacket);
			return Convert.ToBase64String(rSACryptoServiceProvider.SignData(bytes, new MD5CryptoServiceProvider()));
		}

		/// <summary>
		/// Returns false for a signature that does not match, but a sign value that is not valid
		/// Base64 makes FromBase64String throw instead.
		/// </summary>
		public static bool verify(string content, string sign, string publicKey)
		{
			RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider();
			rSACryptoServiceProvider.FromXmlString(Sign.RSAPublicKeyJava2DotNet(publicKey));
			byte[] bytes = Encoding.GetEncoding("GBK").GetBytes(content);
			byte[] rgbSignature = Convert.FromBase64String(sign);
			return rSACryptoServiceProvider.VerifyData(bytes, new MD5CryptoServiceProvider(), rgbSignature);
		}

		/// <summary>
		/// If the first little-endian UInt16 is 33072, one more byte is skipped; if it is 33328,
		/// two more are skipped; anything else throws. The next UInt16 must be 258 and the byte
		/// after it zero. Eight integers then follow in the fixed order Modulus, Exponent, D, P, Q,
		/// DP, DQ, InverseQ.
		/// </summary>
		private static RSACryptoServiceProvider DecodeRSAPrivateKey(string privateKey)
		{
			byte[] buffer = Convert.FromBase64String(privateKey);
			RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider();
			RSAParameters rsaKeyInfo = new RSAParameters
			{
			};
			using (BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer)))
			{
				ushort num = 0;
				num = binaryReader.ReadUInt16();
				if (num == 33072)
				{
					binaryReader.ReadByte();
				}
				else
				{
					if (num != 33328)
					{
						throw new Exception("Unexpected value read binr.ReadUInt16()");
					}
					binaryReader.ReadInt16();
				}
				num = binaryReader.ReadUInt16();
				if (num != 258)
				{
					throw new Exception("Unexpected version");
				}
				if (binaryReader.ReadByte() != 0)
				{
					throw new Exception("Unexpected value read binr.ReadByte()");
				}
				rsaKeyInfo.Modulus = binaryReader.ReadBytes(Sign.GetIntegerSize(binaryReader));
				rsaKeyInfo.Exponent = binaryReader.ReadBytes(Sign.GetIntegerSize(binaryReader));
				rsaKeyInfo.D = binaryReader.ReadBytes(Sign.GetIntegerSize(binaryReader));
				rsaKeyInfo.P = binaryReader.ReadBytes(Sign.GetIntegerSize(binaryReader));
				rsaKeyInfo.Q = binaryReader.ReadBytes(Sign.GetIntegerSize(binaryReader));
				rsaKeyInfo.DP = binaryReader.ReadBytes(Sign.GetIntegerSize(binaryReader));
				rsaKeyInfo.DQ = binaryReader.ReadBytes(Sign.GetIntegerSize(binaryReader));
				rsaKeyInfo.InverseQ = binaryReader.ReadBytes(Sign.GetIntegerSize(binaryReader));
			}
			rSACryptoServiceProvider.ImportParameters(rsaKeyInfo);
			return rSACryptoServiceProvider;
		}

		/// <summary>
		/// Reads one tagged integer header and returns the byte count of its value. A tag other
		/// than 2 returns 0, which leaves the reader just after the tag. A length byte of 129 takes
		/// the next byte as the size, 130 takes the next two with the first as the high byte, and
		/// any other value is the size itself. For example, 2, 130, 1, 0 builds {0, 1, 0, 0}, which
		/// BitConverter reads as 256 on little-endian hardware.
		/// </summary>
		private static int GetIntegerSize(BinaryReader binr)
		{
			byte b = 0;
			byte b2 = 0;
			byte b3 = 0;
			int result = 0;
			b = binr.ReadByte();
			if (b != 2)
			{
				return 0;
			}
			b = binr.ReadByte();
			if (b == 129)
			{
				result = (int)binr.ReadByte();
			}
			else
			{
				if (b == 130)
				{
					b3 = binr.ReadByte();
					b2 = binr.ReadByte();
					byte[] value = new byte[]
					{
						b2,
						b3,
						0,
						0
					};
					result = BitConverter.ToInt32(value, 0);
				}
				else
				{
					result = (int)b;
				}
			}
			// Leading zero bytes are consumed and subtracted from the size, and the Seek puts back
			// the first nonzero byte so that the caller's ReadBytes starts there. A size of 129
			// with one leading zero returns 128.
			while (binr.ReadByte() == 0)
			{
				result--;
			}
			binr.BaseStream.Seek(-1L, SeekOrigin.Current);
			return result;
		}

		/// <summary>
		/// Bouncy Castle's Exponent is the private exponent, so it goes into D, while
		/// PublicExponent goes into Exponent. ToByteArrayUnsigned leaves out any sign byte. A key
		/// that is not a CRT private key fails the cast.
		/// </summary>
		public static string RSAPrivateKeyJava2DotNet(string privateKey)
		{
			RsaPrivateCrtKeyParameters rsaPrivateCrtKeyParameters = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(Convert.FromBase64String(privateKey));
			return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent><P>{2}</P><Q>{3}</Q><DP>{4}</DP><DQ>{5}</DQ><InverseQ>{6}</InverseQ><D>{7}</D></RSAKeyValue>", new object[]
			{
				Convert.ToBase64String(rsaPrivateCrtKeyParameters.Modulus.ToByteArrayUnsigned()),
				Convert.ToBase64String(rsaPrivateCrtKeyParameters.PublicExponent.ToByteArrayUnsigned()),
				Convert.ToBase64String(rsaPrivateCrtKeyParameters.P.ToByteArrayUnsigned()),
				Convert.ToBase64String(rsaPrivateCrtKeyParameters.Q.ToByteArrayUnsigned()),
				Convert.ToBase64String(rsaPrivateCrtKeyParameters.DP.ToByteArrayUnsigned()),
				Convert.ToBase64String(rsaPrivateCrtKeyParameters.DQ.ToByteArrayUnsigned()),
				Convert.ToBase64String(rsaPrivateCrtKeyParameters.QInv.ToByteArrayUnsigned()),
				Convert.ToBase64String(rsaPrivateCrtKeyParameters.Exponent.ToByteArrayUnsigned())
			});
		}

		/// <summary>
		/// Reads each XML element as a positive BigInteger and returns the Base64 DER
		/// PrivateKeyInfo. A missing element makes the [0] lookup null and throws.
		/// </summary>
		public static string RSAPrivateKeyDotNet2Java(string privateKey)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(privateKey);
			BigInteger modulus = new BigInteger(1, Convert.FromBase64String(xmlDocument.DocumentElement.GetElementsByTagName("Modulus")[0].InnerText));
			BigInteger publicExponent = new BigInteger(1, Convert.FromBase64String(xmlDocument.DocumentElement.GetElementsByTagName("Exponent")[0].InnerText));
			BigInteger exponent = new BigInteger(1, Convert.FromBase64String(xmlDocument.DocumentElement.GetElementsByTagName("D")[0].InnerText));
			BigInteger p = new BigInteger(1, Convert.FromBase64String(xmlDocument.DocumentElement.GetElementsByTagName("P")[0].InnerText));
			BigInteger q = new BigInteger(1, Convert.FromBase64String(xmlDocument.DocumentElement.GetElementsByTagName("Q")[0].InnerText));
			BigInteger dp = new BigInteger(1, Convert.FromBase64String(xmlDocument.DocumentElement.GetElementsByTagName("DP")[0].InnerText));
			BigInteger dq = new BigInteger(1, Convert.FromBase64String(xmlDocument.DocumentElement.GetElementsByTagName("DQ")[0].InnerText));
			BigInteger qi = new BigInteger(1, Convert.FromBase64String(xmlDocument.DocumentElement.GetElementsByTagName("InverseQ")[0].InnerText));
			return Convert.ToBase64String(PrivateKeyInfoFactory.CreatePrivateKeyInfo(new RsaPrivateCrtKeyParameters(modulus, publicExponent, exponent, p, q, dp, dq, qi)).ToAsn1Object().GetEncoded());
		}

		/// <summary>
		/// The input is a Base64 SubjectPublicKeyInfo read by PublicKeyFactory, and only Modulus
		/// and Exponent are needed in the XML.
		/// </summary>
		public static string RSAPublicKeyJava2DotNet(string publicKey)
		{
			RsaKeyParameters rsaKeyParameters = (RsaKeyParameters)PublicKeyFactory.CreateKey(Convert.FromBase64String(publicKey));
			return string.Format("<RSAKeyValue><Modulus>{0}</Modulus><Exponent>{1}</Exponent></RSAKeyValue>", Convert.ToBase64String(rsaKeyParameters.Modulus.ToByteArrayUnsigned()), Convert.ToBase64String(rsaKeyParameters.Exponent.ToByteArrayUnsigned()));
		}

		/// <summary>
		/// false marks the RsaKeyParameters as a public key; the result is its DER
		/// SubjectPublicKeyInfo in Base64.
		/// </summary>
		public static string RSAPublicKeyDotNet2Java(string publicKey)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(publicKey);
			BigInteger modulus = new BigInteger(1, Convert.FromBase64String(xmlDocument.DocumentElement.GetElementsByTagName("Modulus")[0].InnerText));
			BigInteger publicExponent = new BigInteger(1, Convert.FromBase64String(xmlDocument.DocumentElement.GetElementsByTagName("Exponent")[0].InnerText));
			return Convert.ToBase64String(SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(new RsaKeyParameters(false, modulus, publicExponent)).ToAsn1Object().GetDerEncoded());
		}
	}
}
