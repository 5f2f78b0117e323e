// Stand-in for the host's SuperMap.UI, written from what src/ calls; not the real assembly.
using System.Windows.Forms;
using SuperMap.Mapping;
namespace SuperMap.UI
{
	public class MapControl
	{
		public MapControl()
		{
			this.Map = new Map();
		}
		public Map Map { get; private set; }
	}
	/// <summary>
	/// The layers tree; its selection is set by whoever plays the user.
	/// </summary>
	public class LayersTree
	{
		public LayersTree()
		{
			this.SelectedNodes = new TreeNode[0];
		}
		public TreeNode[] SelectedNodes { get; set; }
	}
	/// <summary>
	/// A node of the layers tree made for one layer, or for none, which it keeps in a non-public
	/// property.
	/// </summary>
	public class LayersTreeNodeBase : TreeNode
	{
		public LayersTreeNodeBase(Layer layer) : base(layer == null ? null : layer.Dataset.Name)
		{
			this.Layer = layer;
		}
		private Layer Layer { get; set; }
	}
}
