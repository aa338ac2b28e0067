// Stand-in for the Easychart.Finance chart library (a third-party renderer and formula engine that no
// registry serves). The drawing-object editor is the library's own and is not rebuilt: these classes
// only let the program's code run, and there are never any drawing objects. See README.md.
using System.Windows.Forms;
using Easychart.Finance.Win;

namespace Easychart.Finance.Objects
{
	public class ObjectToolPanel : UserControl
	{
		public bool ResetAfterEachDraw;
	}

	public class ObjectTree : UserControl
	{
	}

	public class ObjectManager
	{
		public ObjectManager(ChartWinControl Chart, PropertyGrid pg, ObjectToolPanel ObjectTool, ObjectTree ObjectTree)
		{
		}
		public static void BackgroundLoading(ObjectToolPanel ObjectTool)
		{
		}
		public bool Changed => false;
		public void Clear()
		{
		}
		public void SaveObject(string Symbol, string Name)
		{
		}
		public void LoadObject(string Symbol, string Name)
		{
		}
	}
}
