/*
 * Reads a Go game record in SGF text and keeps its board size, handicap, komi and B/W moves in
 * file order. OpenSGF clears any earlier state, then scans one character at a time. A flag decides
 * whether the next B or W letter starts a move. GetPos and the getters return what the last
 * OpenSGF call stored.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace BelveVel
{
	public class StoneProc
	{
		/// <summary>
		/// Taken from the single character after HA[, so HA[3] gives 3.
		/// </summary>
		private int m_iHandi;
		private int m_iBanSize;
		private double m_dKomi;
		/// <summary>
		/// Boxed StonePos values, one per move, in file order; the index is the move number GetPos
		/// takes.
		/// </summary>
		private ArrayList m_astStone = new System.Collections.ArrayList();

		public StoneProc()
		{
			ClearMember();
		}

		private void ClearMember()
		{
			m_iHandi = 0;
			m_iBanSize = 0;
			m_dKomi = 0.0;
			m_astStone.Clear();
		}

		/// <summary>
		/// Returns how many moves were stored, or 0 after a message box if the file cannot be
		/// opened.
		/// </summary>
		public int OpenSGF(string strFileName)
		{
			ClearMember();

			int iB = 0;
			int iSetStoneCount = 0;
			int iRead;
            int iTmp;
			int iLoopCount = 0;
			StonePos stStone;
			FileStream fs;
			try {
				fs = new FileStream(strFileName, FileMode.Open, FileAccess.Read);
			}
			catch (System.Exception) {
				MessageBox.Show("SGFファイルのオープンに失敗", "Contoso謹製", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return(iSetStoneCount);
			}
			BinaryReader br = new BinaryReader(fs);
			try {
				while (true) {
					// Caps the scan at 10000 passes; a longer file is cut off, and past its end
					// Read returns -1 until the cap is reached.
					iLoopCount++;
					if (iLoopCount > 10000) {
						break;
					}
					iRead = br.Read();
					if (iRead == 'S') {
						iRead = br.Read();
						if (iRead == 'Z') {
							iRead = br.Read();
							iRead = br.Read();
							// The '[' was read and dropped; SZ[19] gives 1*10 + 9 = 19, and SZ[9]
							// is one digit, so it is tested first.
							if (iRead == '9') {
								m_iBanSize = 9;
							}
							else {
								m_iBanSize = (iRead - '0') * 10;
								iRead = br.Read();
								m_iBanSize += iRead - '0';
							}
							iB = 0;
						}
						else if (iRead == 'S') {
							// iB = 1 makes the next B or W letter be skipped, so letters inside
							// names like SS, PB, PW, OB, OW, TB, AB or LB are not taken as moves.
							iB = 1;	// SS
						}
						else {
							iB = 0; // SB SW
						}
					}
					else if (iRead == 'H') {
						iRead = br.Read();
						if (iRead == 'A') {
							iRead = br.Read();
							iRead = br.Read();
							m_iHandi = iRead - '0';
						}

					}
					else if (iRead == 'K') {
						iRead = br.Read();
						if (iRead == 'M') {
							iRead = br.Read();
							// Komi is read up to the closing bracket: "6.5", "7" and "-6.5" each give
							// their own value.
							string strKomi = "";
							while ((iRead = br.Read()) != ']' && iRead != -1) {
								strKomi += (char)iRead;
							}
							// If the text does not parse, TryParse sets m_dKomi to 0.
							double.TryParse(strKomi, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out m_dKomi);
						}
					}
					else if (iRead == 'P') {
						// Consumes the letter after P, so the B or W of PB or PW is not read as a
						// move.
						iRead = br.Read();
					}
					else if (iRead == 'B' || iRead == 'W') {
						if (iB == 0) {
							int iColor = iRead;
							iRead = br.Read();
							if (iRead == '[') {
								iTmp = br.Read();
								// An empty value such as B[] is a pass and stores no stone.
								if (iTmp == ']') {
									continue;
								}
								if (iColor == 'B') {
									stStone.color = (char)0;
								}
								else {
									stStone.color = (char)1;
								}
								// Letters count from 'a', so B[pd] gives x=15, y=3.
								stStone.x = (char)(iTmp - 'a');
								iTmp = br.Read();
								stStone.y = (char)(iTmp - 'a');
								m_astStone.Add(stStone);
								iSetStoneCount++;
							}
						}
						else {
							iB = 0;
						}
					}
					else if (iRead == 'O' || iRead == 'T' || iRead == 'A' || iRead == 'L') {
						iB = 1;
					}
					else {
						iB = 0;
					}
				}
			}
			catch(System.Exception) {
			}

			// A read error ends the scan quietly; the moves stored so far stay counted.
			br.Close();
			return(iSetStoneCount);
		}

		public int GetPos(int iNo)
		{
			string strMSG;
			if (iNo >= m_astStone.Count) {
				// 総数を超えた
				strMSG = string.Format("指定手番[{0:d}]が総数[{1:d}]を超えています。", iNo, m_astStone.Count);
				MessageBox.Show(strMSG, "Contoso謹製", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return(0);
			}

			StonePos	stStone;
			stStone = (StonePos)(m_astStone[iNo]);

			// Packs the point as y*100+x, so x=15, y=3 gives 315.
			return(stStone.y * 100 + stStone.x);
		}
        
		public int GetHandi()
		{
			return(m_iHandi);
		}
		public double GetKomi()
		{
			return(m_dKomi);
		}
        
		public int GetBanSize()
		{
			return(m_iBanSize);
		}

	}

	/// <summary>
	/// One move: zero-based x and y, and color 0 for black or 1 for white, held as chars.
	/// </summary>
	public struct StonePos 
	{
		public char x, y, color;
	}
}
