/*
 * Keeps a per-user vault as an XML document in memory and stores it Rijndael-encrypted in one file
 * under the Vault folder, reached through the lazily created Shared instance. Setup stamps the
 * creation time, encrypts and writes the current document under a new password, then calls Open to
 * read it back. Open decrypts and parses the file, and only on success swaps in the new document,
 * password and open flag. Save re-encrypts the whole document with the password kept from Setup or
 * Open, so one of those must come first. Auto-close and show-passwords settings are kept in the
 * registry rather than in the vault.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

using System.Security.Cryptography;

using TELTATRO.CoreKit;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;

namespace TELTATRO.EvnoRio
{
	public class LansaTix : Controller
	{
		/// <summary>
		/// Created on the first read of Shared. Nothing in this class clears it, and Close empties
		/// this same instance rather than replacing it.
		/// </summary>
		private static LansaTix smShared;

		private XmlDocument mDocument = new XmlDocument();
		private bool mOpen = false;
		private string mPassword;
		private IUrl mSourceUrl;

		/// <summary>
		/// Both Encrypt and Decrypt use this initialization vector, so a file can only be read back
		/// with the same bytes it was written with.
		/// </summary>
		private static readonly byte[] smIV = { 0xe8, 0x24, 0xd2, 0x86, 0x80, 0xe6, 0x05, 0x8a, 0x02, 0x4a, 0x30, 0xde, 0x44, 0x2a, 0x71, 0x5a };

		public string AutoClose
		{
			get { return Registry.Shared.GetString("LansaTix/AutoClose", "1"); }
			set { Registry.Shared.Set("LansaTix/AutoClose", value); }
		}

		public int ChangeCount
		{
			get { return XmlNodeWrapper.GetAttributeInt(this.Root, "ChangeCount", 0); }
			set { XmlNodeWrapper.SetAttribute(this.Root, "ChangeCount", value); }
		}

		public DateTime CreateTime
		{
			get { return XmlNodeWrapper.GetAttributeDateTime(this.Root, "CreateTime", DateTime.MinValue); }
			set { XmlNodeWrapper.SetAttribute(this.Root, "CreateTime", value); }
		}

		public XmlNode CreditCardsRoot
		{
			get { return XmlNodeWrapper.AcquireChild(this.Root, "CreditCards"); }
		}

		public static IUrl Folder
		{
			get { return Url.CompanyUserApplicationDataPath.AddFolder("Vault");}
		}

		public XmlNode FormsRoot
		{
			get { return XmlNodeWrapper.AcquireChild(this.Root, "Forms"); }
		}

		public bool IsOpen
		{
			get { return mOpen; }
		}

		public int MillisecondsToNextAutoClose
		{
			get
			{
				string autoClose = this.AutoClose;

				int minutes = 0;
				if (autoClose == null)
					minutes = 1;
				else if (autoClose == "never")
					minutes = Int32.MaxValue;
				else
					minutes = Value.GetIntValue(autoClose, 1);
				
				// The multiplication is done in long and clamped. "480" gives 480*60*1000 =
				// 28,800,000 ms, while "never" (Int32.MaxValue minutes) is capped at
				// Int32.MaxValue ms. A value that fails to parse falls back to 1, as passed here.
				return (int)Math.Min((long)minutes * 60 * 1000, Int32.MaxValue);
			}
		}

		public XmlNode PasswordsRoot
		{
			get { return XmlNodeWrapper.AcquireChild(this.Root, "Passwords"); }
		}

		public XmlNode Root
		{
			get { return mDocument.DocumentElement; }
		}

		public static LansaTix Shared
		{
			get
			{
				if (smShared == null)
					smShared = new LansaTix();

				return smShared;
			}
		}

		public bool ShowPasswords
		{
			get { return Registry.Shared.GetBool("LansaTix/ShowPasswords", false); }
			set { Registry.Shared.Set("LansaTix/ShowPasswords", value); }
		}

		public IUrl SourceUrl
		{
			get { return mSourceUrl; }
		}

		//==========================================================================================
		//	Constructors
		//==========================================================================================

		protected LansaTix()
		{
			mDocument.InnerXml = "<TorbeTraLansaTix/>";

			// The cast to uint keeps a negative hash from putting a minus sign in the file name.
			string filename = ((uint)System.Environment.UserName.GetHashCode()).ToString();
			mSourceUrl = LansaTix.Folder.AddFile(filename, "lansatix");
		}

		public void Close()
		{
			try 
			{
				mDocument = new XmlDocument();
				mDocument.InnerXml = "<TorbeTraLansaTix/>";
			}
			catch (Exception)
			{}

			// Runs even if rebuilding the document failed, so the vault always ends up closed and
			// without a password.
			mOpen = false;
			mPassword = null;
		}

		public void Reset()
		{
			// Only the file is deleted. The in-memory document, password and open flag are left as
			// they are.
			FileSystem.Shared.DeleteFile(this.SourceUrl);
		}

		public void Setup(string password)
		{
			this.CreateTime = DateTime.Now;
			mPassword = password;
			Save();

			// Reading the freshly written file back replaces mDocument and sets mOpen. It also
			// shows that the password decrypts what was just saved.
			Open(password);
		}

		protected string Decrypt(Stream mem, string password)
		{
			using (RijndaelManaged managed = new RijndaelManaged())
			{
				byte[] key = this.GetLegalKey(managed, password);

				using (CryptoStream crypto = new CryptoStream(mem, managed.CreateDecryptor(key, smIV), CryptoStreamMode.Read))
				using (StreamReader reader = new StreamReader(crypto))
				{
					return reader.ReadToEnd();
				}
			}
		}

		protected byte[] Encrypt(string src, string password)
		{
			using (MemoryStream mem = new MemoryStream())
			using (SymmetricAlgorithm managed = new RijndaelManaged())
			{
				byte[] key = this.GetLegalKey(managed, password);

				using (CryptoStream crypto = new CryptoStream(mem, managed.CreateEncryptor(key, smIV), CryptoStreamMode.Write))
				using (StreamWriter writer = new StreamWriter(crypto))
				{
					writer.Write(src);
					writer.Flush();
					// The padded final block must be written before mem is copied, or the result
					// would lack its last block.
					crypto.FlushFinalBlock();

					byte[] result = new byte[mem.Length];
					mem.Position = 0;
					mem.Read(result, 0, result.Length);
					return result;
				}
			}
		}

		private byte[] GetLegalKey(SymmetricAlgorithm cryptoService, string password)
		{
			// Pads or truncates the password to a legal Rijndael key size (128–256 bits in steps
			// of 64). Example: "abc" is 24 bits, which is at most 128, so it is padded with '*' to
			// 16 chars. 20 chars is 160 bits, so 160/64 = 2, then 3, giving 192 bits and a pad to
			// 24 chars. 40 chars is truncated to 32. A null password throws here.
			int length = password.Length * 8; 
			int minKeySize = cryptoService.LegalKeySizes[0].MinSize; 
			int maxKeySize = cryptoService.LegalKeySizes[0].MaxSize; 
			int keySizeSkip = cryptoService.LegalKeySizes[0].SkipSize;  
			if(length > maxKeySize) 
			{ 
				password = password.Substring(0, maxKeySize/8); 
			} 
			else if(length < maxKeySize) 
			{ 
				int validSize; 
				if(length <= minKeySize) 
				{ 
					validSize = minKeySize; 
				} 
				else 
				{ 
					int numerator = length / keySizeSkip; 
					numerator++; 
					validSize = numerator * keySizeSkip; 
				}

				if(length < validSize ) 
				{ 
					password = password.PadRight(validSize/8, '*'); 
				} 
			} 
					
			PasswordDeriveBytes pdb = new PasswordDeriveBytes(
				password, ASCIIEncoding.ASCII.GetBytes("salt")); 
			// The key is one byte per character of the adjusted password, so its length matches
			// the chosen bit size.
			return pdb.GetBytes(password.Length); 
		}

		public bool Open(string password)
		{
			XmlDocument document;

			// The file could be corrupt, so don't let any exceptions through here just let users
			// reset the file via our UI
			try
			{
				using (Stream mem = FileSystem.Shared.OpenFile(mSourceUrl))
				{
					string inner = this.Decrypt(mem, password);

					document = new XmlDocument();
					XmlDocumentWrapper.Load(document, mSourceUrl, inner);
				}
			}
			catch (Exception ex)
			{
				ExecContext.SetStatus(ex.Message);
				return false;
			}

			// Reached only after decryption and parsing both succeed. A failed Open leaves the
			// previous document, password and state untouched.
			mPassword = password;
			mDocument = document;
			mOpen = true;

			// Intentionally don't call Save() as we don't want opening a file to save it
			this.ChangeCount = this.ChangeCount + 1;

			return true;
		}

		public void Save()
		{
			// The count is raised before encrypting, so the stored file carries it.
			this.ChangeCount = this.ChangeCount + 1;

			byte[] data = this.Encrypt(mDocument.OuterXml, mPassword);

			FileSystem.Shared.WriteToDisk(data, mSourceUrl);
		}
	}
}
