/*
 * Static helpers over desktop internals: refresh the active map window's map if one is active, and
 * read a layers tree node's Layer property or invoke its UpdateChildNode method by reflection.
 */
using SuperMap.Data;
using SuperMap.Desktop;
using SuperMap.Mapping;
using SuperMap.UI;
namespace ThemeEps2D
{
	internal class Toolkit
	{
		internal static void RefreshMap()
		{
			IFormMap formMap = Application.ActiveApplication.MainForm.FormManager.ActiveForm as IFormMap;
			if (formMap != null)
			{
				formMap.MapControl.Map.Refresh();
			}
		}
		/// <summary>
		/// Finds Layer whether public or not; returns null when its value is not a Layer, and
		/// throws if the node type has no such property.
		/// </summary>
		internal static Layer GetLayerFromLayersTree(LayersTreeNodeBase layersTreeNodeBase)
		{
			System.Reflection.PropertyInfo pro = layersTreeNodeBase.GetType().GetProperty("Layer", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty);
			return pro.GetValue(layersTreeNodeBase, null) as Layer;
		}
		internal static void UpdateChildNode(LayersTreeNodeBase layersTreeNodeBase)
		{
			System.Reflection.MethodInfo method = layersTreeNodeBase.GetType().GetMethod("UpdateChildNode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Instance);
			method.Invoke(layersTreeNodeBase, null);
		}
	}
}
