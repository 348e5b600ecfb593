using System;
using System.Windows.Forms;

namespace AM_Registra_Impronte
{
	static class Program
	{
		/// <summary>
		/// Punto di ingresso principale dell'applicazione.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Run returns when InitDevice, the main form, is closed.
			Application.Run(new InitDevice());
		}
		
	}
}
