/*
 * Walks the selected nodes of the layers tree in the desktop's LayersControlManager dock bar and
 * resolves each to its layer through Toolkit.GetLayerFromLayersTree. For each EPS layer it reads
 * the native handle from the non-public ugcHandle property. The first such handle goes to
 * SetupUGLayerEps, and later ones go to CloneUGLayerEpsParameter with it as source. Enable offers
 * the command once any selected node resolves to an EPS layer, and Run ends by refreshing the
 * active map window's map.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using SuperMap.Data;
using SuperMap.Desktop;
using SuperMap.Mapping;
using SuperMap.UI;
namespace ThemeEps2D
{
	/// <summary>
	/// Applies EPS settings to the EPS layers selected in the layers tree: the first one is set up
	/// and the others copy its parameters.
	/// </summary>
	internal class LayerEps2DModifier : CtrlAction
	{
		[DllImport("SuThemeEps.mpx", EntryPoint = "SetupUGLayerEps")]
		private static extern void SetupUGLayerEps(IntPtr handle);
		[DllImport("SuThemeEps.mpx", EntryPoint = "CloneUGLayerEpsParameter")]
		private static extern void CloneUGLayerEpsParameter(IntPtr srchandle, IntPtr taghandle);
		public LayerEps2DModifier()
		{
		}
		public override void Run()
		{
			IFormMap formMap = Application.ActiveApplication.MainForm.FormManager.ActiveForm as IFormMap;
			// The dock bar is looked up by the LayersControlManager type and the tree is taken
			// from its control; Enable does the same lookup.
			IDockBar dockBar = Application.ActiveApplication.MainForm.DockBarManager[typeof(SuperMap.Desktop.UI.LayersControlManager)];
			LayersTree layersTree = (dockBar.Control as SuperMap.Desktop.UI.LayersControlManager).LayersTree;
			if (layersTree.SelectedNodes.Length > 0)
			{
				IntPtr refHandle = System.IntPtr.Zero;
				for (int i = 0; i < layersTree.SelectedNodes.Length; i++)
				{
					// Selected nodes that are not layer nodes, that resolve to no layer, or whose
					// layer is not of an EPS type, are skipped and cannot become the reference.
					LayersTreeNodeBase layersTreeNodeBase = layersTree.SelectedNodes[i] as LayersTreeNodeBase;
					if (layersTreeNodeBase != null)
					{
						Layer layer = Toolkit.GetLayerFromLayersTree(layersTreeNodeBase);
						if (layer != null && CheckLayerDatasetIsEPSLayer(layer.Dataset))
						{
							IntPtr layerHandle = GetObjectHandle(layer);
							// Example: with selection [point layer P, LineEPS L1, RegionEPS L2], P
							// is skipped, L1 is set up and kept, and L2 copies from L1.
							if (refHandle == System.IntPtr.Zero)
							{
								SetupUGLayerEps(layerHandle);
								refHandle = layerHandle;
							}
							else
							{
								CloneUGLayerEpsParameter(refHandle, layerHandle);
							}
						}
					}
				}
			}
			// Refresh runs even when no selected node was EPS.
			formMap.MapControl.Map.Refresh();
		}
		unsafe private IntPtr GetObjectHandle(Layer myLayer)
		{
			System.Reflection.PropertyInfo pro = myLayer.GetType().GetProperty("ugcHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			Pointer ptr = pro.GetValue(myLayer, null) as Pointer;
			void* p = Pointer.Unbox(ptr);
			return new IntPtr(p);
		}
		/// <summary>
		/// False with no selection; true as soon as one selected node resolves to an EPS layer,
		/// even if others do not, matching Run, which skips the rest.
		/// </summary>
		public override bool Enable()
		{
			bool ret = false;
			IDockBar dockBar = Application.ActiveApplication.MainForm.DockBarManager[typeof(SuperMap.Desktop.UI.LayersControlManager)];
			LayersTree layersTree = (dockBar.Control as SuperMap.Desktop.UI.LayersControlManager).LayersTree;
			if (layersTree.SelectedNodes.Length == 0)
			{
				ret = false;
			}
			else
			{
				for (int i = 0; i < layersTree.SelectedNodes.Length; i++)
				{
					LayersTreeNodeBase layersTreeNodeBase = layersTree.SelectedNodes[i] as LayersTreeNodeBase;
					if (layersTreeNodeBase != null)
					{
						Layer layer = Toolkit.GetLayerFromLayersTree(layersTreeNodeBase);
						if (layer != null && CheckLayerDatasetIsEPSLayer(layer.Dataset))
						{
							ret = true;
							break;
						}
					}
				}
			}
			return ret;
		}
		private bool CheckLayerDatasetIsEPSLayer(Dataset dataset)
		{
			return (dataset.Type == DatasetType.LineEPS || dataset.Type == DatasetType.LineN3DEPS || dataset.Type == DatasetType.RegionEPS || dataset.Type == DatasetType.RegionN3DEPS);
		}
	}
}
