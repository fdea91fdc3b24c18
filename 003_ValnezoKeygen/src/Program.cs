using System;
using System.Windows.Forms;

namespace Valnezo.Keygen
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new Keygen3Form());
		}
	}
}
