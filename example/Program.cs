/*
 * Opens the SGF file named by the first argument, then prints board size, handicap, komi and each
 * stored stone position.
 */
using System;
using BelveVel;

namespace Example
{
	class Program
	{
		static void Main(string[] args)
		{
			StoneProc proc = new StoneProc();
			int iCount = proc.OpenSGF(args[0]);
			Console.WriteLine("size {0}, handicap {1}, komi {2}", proc.GetBanSize(), proc.GetHandi(), proc.GetKomi());
			for (int i = 0; i < iCount; i++) {
				Console.WriteLine("stone {0}: {1}", i, proc.GetPos(i));
			}
		}
	}
}
