using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BelveVel.Tests
{
	public class StoneProcTests
	{
		const string Game = "(;SZ[19]KM[6.5]HA[2]PB[Black]PW[White];B[pd];W[dc];B[];W[dp])";

		static StoneProc Open(string strSgf, int iExpected)
		{
			string strFile = Path.GetTempFileName();
			File.WriteAllText(strFile, strSgf);
			StoneProc proc = new StoneProc();
			Assert.Equal(iExpected, proc.OpenSGF(strFile));
			File.Delete(strFile);
			return proc;
		}

		// Closes the message box that the call opens and returns its caption.
		static string BoxCaption(Func<int> call)
		{
			string strCaption = null;
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) => {
				if (Application.OpenForms.Count > 0) {
					strCaption = Application.OpenForms[0].Text;
					Application.OpenForms[0].Close();
				}
			};
			timer.Start();
			Assert.Equal(0, call());
			timer.Stop();
			return strCaption;
		}

		[Fact]
		public void OpenStoresPlacedStonesOnly()
		{
			Open(Game, 3);
		}

		[Fact]
		public void ReadsSettings()
		{
			StoneProc proc = Open(Game, 3);
			Assert.Equal(19, proc.GetBanSize());
			Assert.Equal(2, proc.GetHandi());
			Assert.Equal(6.5, proc.GetKomi());
		}

		[Fact]
		public void GetPosPacksMoves()
		{
			StoneProc proc = Open(Game, 3);
			Assert.Equal(new[] { 315, 203, 1503 }, new[] { proc.GetPos(0), proc.GetPos(1), proc.GetPos(2) });
		}

		[Fact]
		public void NineBoardAndTerritoryLetters()
		{
			StoneProc proc = Open("(;SZ[9]TB[aa]TW[bb]OW[1];W[ab])", 1);
			Assert.Equal(9, proc.GetBanSize());
			Assert.Equal(100, proc.GetPos(0));
		}

		[Fact]
		public void ErrorsShowBoxAndReturnZero()
		{
			StoneProc proc = Open(Game, 3);
			Assert.Equal("Contoso謹製", BoxCaption(() => proc.GetPos(3)));
			Assert.Equal("Contoso謹製", BoxCaption(() => proc.OpenSGF(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()))));
		}
	}
}
