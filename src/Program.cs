/*
 * Runs Form1 as the main window on an STA thread, which Windows Forms requires.
 */
using System;
using System.Windows.Forms;

namespace SEMI_G83 {
	static class Program {
		//Main
		[STAThread]
		static void Main() {
			Application.Run(new Form1());
		}
	}
}
