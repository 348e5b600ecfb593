using System;
using System.Globalization;
using System.IO;
using System.Media;
using System.Net;
using System.Text.RegularExpressions;

namespace AM_Registra_Impronte
{
	/// <summary>
	/// Helpers shared by the forms: the two toggles, sounds, the codice fiscale and age rules,
	/// and the FTP work on the vending machines.
	/// </summary>
	public static class TGUtils
	{
		public static bool AudioActive = true;
		public static bool BorsellinoActive = false;
		
		/// <summary>
		/// The image that the reader saves and that is uploaded to each machine.
		/// </summary>
		public const string LocalByteArrayFilePath = "FingerDesk.bmp";
		public const string RemoteByteArrayFilePath = "/FingerDesk.bmp";
		public const string RemoteByteArrayFilePathAnd = "/FingerDesk.bmp";
		
		/// <summary>
		/// The enrol command; the machine's reply carries the same tag.
		/// </summary>
		public const string CmdToSend = "RECFINGER;";
		
		private const string FTP_USER = "distributore";
		private const string FTP_PASSWORD = "impronte";
		
		private const string MESI = "ABCDEHLMPRST";
		// The values of the characters in odd places, as letters: A (or 0) is worth 1, B (or 1) 0...
		private const string DISPARI = "BAFHJNPRTVCESULDGIMOQKWZYX";
		
		public static void PlayAudio(string file)
		{
			if (AudioActive && File.Exists(file))
			{
				new SoundPlayer(file).Play();
			}
		}
		
		/// <summary>
		/// True for a codice fiscale in the official layout whose last character is the right
		/// check character. Omocodia letters may stand for the digits.
		/// </summary>
		public static bool CheckCodiceFiscale(string code)
		{
			code = code.ToUpperInvariant();
			if (!Regex.IsMatch(code, "^[A-Z]{6}[0-9LMNPQRSTUV]{2}[" + MESI + "][0-9LMNPQRSTUV]{2}[A-Z][0-9LMNPQRSTUV]{3}[A-Z]$"))
				return false;
			
			int sum = 0;
			for (int i = 0; i < 15; i++)
			{
				// Digits count as the letters of the same index: 0 as A, 1 as B...
				int v = char.IsDigit(code[i]) ? code[i] - '0' : code[i] - 'A';
				// Odd positions, counted from 1, take the table; even ones the plain value.
				sum += (i % 2 == 0) ? DISPARI[v] - 'A' : v;
			}
			return code[15] == (char)('A' + sum % 26);
		}
		
		/// <summary>
		/// Whole years completed on today.
		/// </summary>
		public static int Age(DateTime birth, DateTime today)
		{
			int age = today.Year - birth.Year;
			if (today.Month < birth.Month || (today.Month == birth.Month && today.Day < birth.Day))
				age--;
			return age;
		}
		
		/// <summary>
		/// Codes a "dd/MM/yyyy" birth date at the places of a codice fiscale that hold it
		/// (characters 6 to 10); the other characters are 'x'.
		/// </summary>
		public static string GetCodiceFiscaleFromData(string data)
		{
			DateTime d = DateTime.ParseExact(data, "dd/MM/yyyy", CultureInfo.CurrentCulture);
			return "xxxxxx" + d.ToString("yy") + MESI[d.Month - 1] + d.ToString("dd") + "xxxxx";
		}
		
		/// <summary>
		/// The names in a folder of the machine, or none when the listing fails.
		/// </summary>
		public static string[] DirectoryListSimple(string host, string folder)
		{
			try
			{
				using (WebResponse response = Ftp(host, folder, WebRequestMethods.Ftp.ListDirectory).GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
				{
					return reader.ReadToEnd().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				}
			}
			catch (Exception)
			{
				return new string[0];
			}
		}
		
		public static int DeleteSingleFile(string host, string remotePath)
		{
			try
			{
				Ftp(host, remotePath, WebRequestMethods.Ftp.DeleteFile).GetResponse().Close();
				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
		}
		
		public static int UploadSingleFile(string host, string remotePath, string localPath)
		{
			try
			{
				FtpWebRequest request = Ftp(host, remotePath, WebRequestMethods.Ftp.UploadFile);
				byte[] data = File.ReadAllBytes(localPath);
				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(data, 0, data.Length);
				}
				request.GetResponse().Close();
				return 0;
			}
			catch (Exception)
			{
				return 1;
			}
		}
		
		/// <summary>
		/// An Android machine takes the image the same way, with nothing to delete first.
		/// </summary>
		public static int UploadSingleFileAndroid(string host, string remotePath, string localPath)
		{
			return UploadSingleFile(host, remotePath, localPath);
		}
		
		private static FtpWebRequest Ftp(string host, string path, string method)
		{
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + host + path);
			request.Method = method;
			request.Credentials = new NetworkCredential(FTP_USER, FTP_PASSWORD);
			request.UseBinary = true;
			return request;
		}
	}
}
