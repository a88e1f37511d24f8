/*
 * Runs StoneProc on small SGF records written to temporary files, checking the stone count OpenSGF
 * returns and the values its getters give afterwards. Error cases are checked by catching the
 * message box they raise and reading its caption.
 */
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
			// The file is deleted once OpenSGF returns, so later getter calls rely only on what it
			// stored.
			string strFile = Path.GetTempFileName();
			File.WriteAllText(strFile, strSgf);
			StoneProc proc = new StoneProc();
			Assert.Equal(iExpected, proc.OpenSGF(strFile));
			File.Delete(strFile);
			return proc;
		}

		// Closes any message box that the call opens and returns its caption.
		static string BoxCaption(Func<int> call, int iExpected = 0)
		{
			string strCaption = null;
			// A Forms timer ticks through the message loop that a modal message box runs, so the
			// box gets closed and call can return; null means none opened.
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += (s, e) => {
				if (Application.OpenForms.Count > 0) {
					strCaption = Application.OpenForms[0].Text;
					Application.OpenForms[0].Close();
				}
			};
			timer.Start();
			try {
				Assert.Equal(iExpected, call());
			}
			finally {
				timer.Stop();
			}
			return strCaption;
		}

		[Fact]
		public void OpenStoresPlacedStonesOnly()
		{
			string strFile = Path.GetTempFileName();
			File.WriteAllText(strFile, Game);
			// Another reader holds the file open, and the pass B[] is left out of the count of 3.
			using (new FileStream(strFile, FileMode.Open, FileAccess.Read, FileShare.Read)) {
				Assert.Null(BoxCaption(() => new StoneProc().OpenSGF(strFile), 3));
			}
			File.Delete(strFile);
		}

		[Fact]
		public void ReadsSettings()
		{
			StoneProc proc = Open(Game, 3);
			Assert.Equal(19, proc.GetBanSize());
			Assert.Equal(2, proc.GetHandi());
			Assert.Equal(6.5, proc.GetKomi());
			proc = Open("(;KM[-7]HA[3];B[aa])", 1);
			Assert.Equal(-7, proc.GetKomi());
			Assert.Equal(3, proc.GetHandi());
		}

		[Fact]
		public void GetPosPacksMoves()
		{
			StoneProc proc = Open(Game, 3);
			// Expected values fit the column letter offset plus 100 times the row letter offset:
			// pd gives 15 + 3*100 = 315.
			Assert.Equal(new[] { 315, 203, 1503 }, new[] { proc.GetPos(0), proc.GetPos(1), proc.GetPos(2) });
		}

		[Fact]
		public void NineBoardAndPropertyLetters()
		{
			StoneProc proc = Open("(;SZ[9]TB[aa]TW[bb]OW[1];W[ab])", 1);
			Assert.Equal(9, proc.GetBanSize());
			Assert.Equal(100, proc.GetPos(0));
			proc = Open("(;HA[2]AB[pd][dp]LB[dd:A];W[dc];B[qq])", 2);
			Assert.Equal(203, proc.GetPos(0));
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
