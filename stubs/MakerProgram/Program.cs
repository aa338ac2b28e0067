// Stand-in for the maker's other programs, nqdatamanager.exe (Data Manager) and NQCL.exe (ASX Code
// Search), which can't be had. The build copies it beside SolnoRex.exe under both names; it only
// shows a window naming the program it stands in for.
using System.IO;
using System.Windows.Forms;

class Program
{
	static void Main()
	{
		string name = Path.GetFileName(Application.ExecutablePath);
		Form form = new Form { Text = name, Width = 420, Height = 120 };
		form.Controls.Add(new Label { Dock = DockStyle.Fill, Text = "Stand-in for " + name + ", a program of the maker that is not part of Quarovel Charts." });
		Application.Run(form);
	}
}
