using System;
using Xunit;

namespace AM_Registra_Impronte.Tests
{
	public class RulesTests
	{
		[Fact]
		public void CodiceFiscale_NeedsTheLayoutAndTheRightCheckCharacter()
		{
			Assert.True(TGUtils.CheckCodiceFiscale("RSSMRA80A01H501U"));
			Assert.True(TGUtils.CheckCodiceFiscale("bncgvn75c15f205h"));
			// Omocodia: M stands for the digit 1.
			Assert.True(TGUtils.CheckCodiceFiscale("RSSMRA80A01H50MM"));
			Assert.False(TGUtils.CheckCodiceFiscale("RSSMRA80A01H501X"));
			// F is no month letter, though the check character fits.
			Assert.False(TGUtils.CheckCodiceFiscale("RSSMRA80F01H501G"));
			Assert.False(TGUtils.CheckCodiceFiscale("RSSMRA80A01H501"));
			Assert.False(TGUtils.CheckCodiceFiscale("Inserisci qui il tuo codice fiscale"));
			Assert.False(TGUtils.CheckCodiceFiscale(""));
		}

		[Fact]
		public void Age_CountsTheYearsCompleted()
		{
			Assert.Equal(18, TGUtils.Age(new DateTime(2008, 12, 13), new DateTime(2026, 12, 13)));
			Assert.Equal(17, TGUtils.Age(new DateTime(2008, 12, 14), new DateTime(2026, 12, 13)));
			Assert.Equal(17, TGUtils.Age(new DateTime(2008, 1, 14), new DateTime(2026, 1, 13)));
		}

		[Fact]
		public void BirthDate_IsCodedAsInTheCodiceFiscale()
		{
			Assert.Equal("xxxxxx80C15xxxxx", TGUtils.GetCodiceFiscaleFromData(new DateTime(1980, 3, 15).ToString("dd/MM/yyyy")));
			Assert.Equal("xxxxxx05T31xxxxx", TGUtils.GetCodiceFiscaleFromData(new DateTime(2005, 12, 31).ToString("dd/MM/yyyy")));
		}

		[Fact]
		public void Ftp_FailuresAreReported()
		{
			// Nothing listens there.
			Assert.Empty(TGUtils.DirectoryListSimple("127.0.0.9", "/"));
			Assert.NotEqual(0, TGUtils.DeleteSingleFile("127.0.0.9", TGUtils.RemoteByteArrayFilePath));
			Assert.NotEqual(0, TGUtils.UploadSingleFile("127.0.0.9", TGUtils.RemoteByteArrayFilePath, "dito.bmp"));
		}
	}
}
