// Stand-in for the host program's SuperMap.Desktop.UI, written from what src/ calls; not the real
// assembly.
using System.Windows.Forms;
using SuperMap.UI;
namespace SuperMap.Desktop.UI
{
	public class UIGroupBox : GroupBox
	{
	}
	/// <summary>
	/// What the layers dock bar shows. Not a WinForms control here, so that the commands without a
	/// dialog run with no display.
	/// </summary>
	public class LayersControlManager
	{
		public LayersControlManager()
		{
			this.LayersTree = new LayersTree();
		}
		public LayersTree LayersTree { get; private set; }
	}
}
