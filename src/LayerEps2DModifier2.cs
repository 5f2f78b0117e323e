/*
 * Resolves each selected layers-tree node to its layer through Toolkit.GetLayerFromLayersTree and
 * works only on layers whose dataset is EPS-type. Settings are read and written through calls into
 * SuLayerEps.mpx on the native pointer from GetObjectHandle, with SetLayerEpsSymParameter as the
 * editing dialog and CloneUGLayerEpsParameter for the other layers. Enable allows the command when
 * at least one selected node resolves to such a layer, and Run skips the rest.
 */
using System;
using SuperMap.Mapping;
using SuperMap.Desktop;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using Application = SuperMap.Desktop.Application;
namespace ThemeEps2D
{
	/// <summary>
	/// Command that edits the symbol settings of the layers selected in the layers tree: the dialog
	/// edits the first selected symbol-library layer and the other such layers copy it.
	/// </summary>
	internal class LayerEps2DModifier2 : CtrlAction
	{
		/// <summary>
		/// Native calls on the layer handle: integer settings go through Get/Set pairs, and the
		/// symbol field name is passed as a UTF-16 string.
		/// </summary>
		[DllImport("SuLayerEps.mpx")]
		private static extern void SetSymFieldName(IntPtr handle, [MarshalAs(UnmanagedType.LPWStr)]string name);
		[DllImport("SuLayerEps.mpx")]
		private static extern IntPtr GetSymFieldName(IntPtr handle);
		[DllImport("SuLayerEps.mpx")]
		private static extern void CloneUGLayerEpsParameter(IntPtr srchandle, IntPtr taghandle);
        [DllImport("SuLayerEps.mpx")]
        private static extern int GetMaxSymbolLevel(IntPtr handle);
        [DllImport("SuLayerEps.mpx")]
        private static extern void SetMaxSymbolLevel(IntPtr handle, int value);
        [DllImport("SuLayerEps.mpx")]
        private static extern int GetMinSymbolLevel(IntPtr handle);
        [DllImport("SuLayerEps.mpx")]
        private static extern void SetMinSymbolLevel(IntPtr handle, int value);
        [DllImport("SuLayerEps.mpx")]
        private static extern int GetDrawSymbolMode(IntPtr handle);
        [DllImport("SuLayerEps.mpx")]
        private static extern void SetDrawSymbolMode(IntPtr handle, int value);
        [DllImport("SuLayerEps.mpx")]
        private static extern int GetUseColorMode(IntPtr handle);
        [DllImport("SuLayerEps.mpx")]
        private static extern void SetUseColorMode(IntPtr handle, int value);
        [DllImport("SuLayerEps.mpx")]
        private static extern int GetCustomColor(IntPtr handle);
        [DllImport("SuLayerEps.mpx")]
        private static extern void SetCustomColor(IntPtr handle, int value);
        [DllImport("SuLayerEps.mpx")]
        private static extern int GetMapScale(IntPtr handle);
        [DllImport("SuLayerEps.mpx")]
        private static extern void SetMapScale(IntPtr handle, int value);

		public LayerEps2DModifier2()
		{
		}
		public override void Run()
		{
            // Used only for the final refresh; the cast is null when the active form is not a map.
            IFormMap formMap = Application.ActiveApplication.MainForm.FormManager.ActiveForm as IFormMap;
			// The layers tree is the one shown in the dock bar registered for
			// LayersControlManager.
			IDockBar dockBar = Application.ActiveApplication.MainForm.DockBarManager[typeof(SuperMap.Desktop.UI.LayersControlManager)];
			SuperMap.UI.LayersTree layersTree = (dockBar.Control as SuperMap.Desktop.UI.LayersControlManager).LayersTree;
			// With no selection no native call is made and only the refresh runs.
			if (layersTree.SelectedNodes.Length > 0)
			{
                // Zero until the first EPS layer in selection order is found; then it holds that
                // layer's handle as the clone source.
                IntPtr refHandle = System.IntPtr.Zero;
				for (int i = 0; i < layersTree.SelectedNodes.Length; i++)
				{
					SuperMap.UI.LayersTreeNodeBase layersTreeNodeBase = layersTree.SelectedNodes[i] as SuperMap.UI.LayersTreeNodeBase;
					if (layersTreeNodeBase != null)
					{
						// Selected nodes that are not layer nodes, that have no layer, or whose
						// layer has no symbol-library dataset, are skipped.
						Layer layerFromLayersTree = Toolkit.GetLayerFromLayersTree(layersTreeNodeBase);
						if (layerFromLayersTree != null && CheckLayerDatasetIsEPSLayer(layerFromLayersTree.Dataset) == true)
						{
                            // The pointer is read from the layer's non-public ugcHandle property.
                            IntPtr clayerHandle = this.GetObjectHandle(layerFromLayersTree);
							// The first selected symbol-library layer is the one edited in the
							// dialog and becomes the clone source.
							if (refHandle == IntPtr.Zero)
							{
								// Pre-filled with the layer's current native values, so Cancel
								// leaves it unchanged.
								SetLayerEpsSymParameter mySetLayerEpsSymParameter = new SetLayerEpsSymParameter();
                                mySetLayerEpsSymParameter.m_nMaxSymbolLevel = GetMaxSymbolLevel(clayerHandle);
                                mySetLayerEpsSymParameter.m_nMinSymbolLevel = GetMinSymbolLevel(clayerHandle);
                                mySetLayerEpsSymParameter.m_nDrawSymbolMode = GetDrawSymbolMode(clayerHandle);
                                mySetLayerEpsSymParameter.m_nUseColorMode = GetUseColorMode(clayerHandle);
                                mySetLayerEpsSymParameter.m_nCustomColor = GetCustomColor(clayerHandle);
                                mySetLayerEpsSymParameter.m_nMapScale = GetMapScale(clayerHandle);
                                // The returned pointer is copied as a UTF-16 string; a zero
                                // pointer gives null.
                                mySetLayerEpsSymParameter.m_strSymbolInfoField = Marshal.PtrToStringUni(GetSymFieldName(clayerHandle));
								if (mySetLayerEpsSymParameter.ShowDialog() == DialogResult.OK)
								{
                                    SetMaxSymbolLevel(clayerHandle, mySetLayerEpsSymParameter.m_nMaxSymbolLevel);
                                    SetMinSymbolLevel(clayerHandle, mySetLayerEpsSymParameter.m_nMinSymbolLevel);
                                    SetDrawSymbolMode(clayerHandle, mySetLayerEpsSymParameter.m_nDrawSymbolMode);
                                    SetUseColorMode(clayerHandle, mySetLayerEpsSymParameter.m_nUseColorMode);
                                    SetCustomColor(clayerHandle, mySetLayerEpsSymParameter.m_nCustomColor);
                                    SetMapScale(clayerHandle, mySetLayerEpsSymParameter.m_nMapScale);
                                    SetSymFieldName(clayerHandle, mySetLayerEpsSymParameter.m_strSymbolInfoField);
								}

                                // Set on Cancel as well, so with selected EPS layers L1, L2 and L3
                                // and Cancel pressed, L2 and L3 still copy L1's unchanged
                                // settings.
                                refHandle = clayerHandle;
							}
							else
							{
								// Every later EPS layer takes the reference layer's settings; no
								// dialog is shown for it.
								CloneUGLayerEpsParameter(refHandle, clayerHandle);
							}
						}
					}
				}
			}
            // Redraws the active form's map so the changed settings are drawn.
            formMap.MapControl.Map.Refresh();
		}

        /// <summary>
        /// Unboxes the unmanaged pointer held in the layer's non-public ugcHandle property and
        /// wraps it as an IntPtr for the native calls.
        /// </summary>
        unsafe IntPtr GetObjectHandle(Layer myLayer)
        {
            PropertyInfo prop = myLayer.GetType().GetProperty("ugcHandle", BindingFlags.Instance | BindingFlags.NonPublic);
            Pointer ptr = prop.GetValue(myLayer, null) as Pointer;
            void* p = Pointer.Unbox(ptr);
            return new IntPtr(p);
        }
		/// <summary>
		/// Returns true as soon as one selected node resolves to a layer with an EPS-type dataset,
		/// so a mixed selection enables the command; an empty selection, or one with no such layer,
		/// gives false.
		/// </summary>
		public override bool Enable()
		{
			bool result = false;
			IDockBar dockBar = Application.ActiveApplication.MainForm.DockBarManager[typeof(SuperMap.Desktop.UI.LayersControlManager)];
			SuperMap.UI.LayersTree layersTree = (dockBar.Control as SuperMap.Desktop.UI.LayersControlManager).LayersTree;
			if (layersTree.SelectedNodes.Length == 0)
			{
				result = false;
			}
			else
			{
				for (int i = 0; i < layersTree.SelectedNodes.Length; i++)
				{
                    SuperMap.UI.LayersTreeNodeBase layersTreeNodeBase = layersTree.SelectedNodes[i] as SuperMap.UI.LayersTreeNodeBase;
					if (layersTreeNodeBase != null)
					{
						Layer layerFromLayersTree = Toolkit.GetLayerFromLayersTree(layersTreeNodeBase);
                        if (layerFromLayersTree != null && CheckLayerDatasetIsEPSLayer(layerFromLayersTree.Dataset) == true)
						{
							result = true;
							break;
						}
					}
				}
			}
			return result;
		}

        /// <summary>
        /// EPS, LinkEPS, EPS3D and LinkEPS3D count as EPS-type; every other dataset type returns
        /// false.
        /// </summary>
        private bool CheckLayerDatasetIsEPSLayer(SuperMap.Data.Dataset dataset)
        {
            return dataset.Type == SuperMap.Data.DatasetType.EPS
                || dataset.Type == SuperMap.Data.DatasetType.LinkEPS
                || dataset.Type == SuperMap.Data.DatasetType.LinkEPS3D
                || dataset.Type == SuperMap.Data.DatasetType.EPS3D;
        }
	}
}
