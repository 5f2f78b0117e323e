/*
 * Opens a new map window and adds each selected EPS-type dataset to it as an EPS extension layer,
 * setting symbol parameters through SuLayerEps.mpx. Run sets the layer collection's extension type
 * before adding and restores it afterwards. The first added layer's native settings fill the
 * SetLayerEpsSymParameter dialog and are written back on OK, and each later layer receives that
 * first layer's settings through CloneUGLayerEpsParameter. GetObjectHandle supplies the native
 * pointer for every call, and Enable allows the command when every active dataset is EPS-type.
 */
using System;
using System.Windows.Forms;
using SuperMap.Desktop;
using System.Reflection;
using SuperMap.Mapping;
using System.Runtime.InteropServices;
using Application = SuperMap.Desktop.Application;
namespace ThemeEps2D
{
	internal class AddLayerEps2DToNewMap2 : CtrlAction
	{
		/// <summary>
		/// Each import works on the native layer handle from GetObjectHandle; Set and Get calls
		/// exchange one integer setting, or the symbol field name as a UTF-16 string.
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
		public AddLayerEps2DToNewMap2()
		{
			
		}
		public override void Run()
		{
			try
			{
				// A new map window is created on every Run before any dataset is checked, so a
				// selection without EPS datasets still opens an empty window.
				IFormMap formMap = Application.ActiveApplication.CreateMapWindow();
				SuperMap.UI.MapControl mapControl = formMap.MapControl;
				SuperMap.Data.Dataset[] activeDatasets = Application.ActiveDatasets;
				int count = activeDatasets.Length;
                // Stays zero until the first EPS layer is added; from then on it is the source
                // every later layer copies.
                IntPtr refHandle = IntPtr.Zero;
                // Must be set before Add so the layers are created as EPS extension layers; the
                // finally below restores 0 even if an add fails.
                mapControl.Map.Layers.ExtensionTypeWhenCreateLayer = LayerEPS.LayerExtensionType;
				try
				{
					for (int i = 0; i < count; i++)
					{
						if(CheckLayerDatasetIsEPSLayer(activeDatasets[i]))
						{
							// Only EPS-type datasets reach here; with datasets A (EPS), B (other)
							// and C (EPS), A is edited in the dialog and C copies A.
							Layer clayer = mapControl.Map.Layers.Add(activeDatasets[i], true);
							IntPtr clayerHandle = this.GetObjectHandle(clayer);
							if (refHandle == IntPtr.Zero)
							{
								// Pre-filled from the new layer's native values, so Cancel writes
								// nothing back.
								SetLayerEpsSymParameter mySetLayerEpsSymParameter = new SetLayerEpsSymParameter();
                                mySetLayerEpsSymParameter.m_nMaxSymbolLevel = GetMaxSymbolLevel(clayerHandle);
                                mySetLayerEpsSymParameter.m_nMinSymbolLevel = GetMinSymbolLevel(clayerHandle);
                                mySetLayerEpsSymParameter.m_nDrawSymbolMode = GetDrawSymbolMode(clayerHandle);
                                mySetLayerEpsSymParameter.m_nUseColorMode = GetUseColorMode(clayerHandle);
                                mySetLayerEpsSymParameter.m_nCustomColor = GetCustomColor(clayerHandle);
                                mySetLayerEpsSymParameter.m_nMapScale = GetMapScale(clayerHandle);
                                // A zero pointer gives null; otherwise the UTF-16 text is copied
                                // into a managed string.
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
                                // Assigned after OK or Cancel alike, so the dialog appears only
                                // for the first layer.
                                refHandle = clayerHandle;
							}
							else
							{
								CloneUGLayerEpsParameter(refHandle,clayerHandle);							
							}
						}
					}
				}
				finally
				{
                    mapControl.Map.Layers.ExtensionTypeWhenCreateLayer = 0;
				}
				// Redraws the new window's map once all layers are added.
				formMap.MapControl.Map.Refresh();
			}
			catch (System.Exception ex)
			{
				Application.ActiveApplication.Output.Output(ex);
			}
		}

        /// <summary>
        /// Unboxes the unmanaged pointer held in the layer's non-public ugcHandle property and
        /// returns it as an IntPtr for the native calls.
        /// </summary>
        unsafe IntPtr GetObjectHandle(Layer myLayer)
        {
            PropertyInfo prop = myLayer.GetType().GetProperty("ugcHandle", BindingFlags.Instance | BindingFlags.NonPublic);
            Pointer ptr = prop.GetValue(myLayer, null) as Pointer;
            void* p = Pointer.Unbox(ptr);
            return new IntPtr(p);
        }
		/// <summary>
		/// Unlike the current-map command, it needs no active map window and has no try/catch, so
		/// exceptions from Application calls reach the caller. With no active datasets it returns
		/// true.
		/// </summary>
		public override bool Enable()
		{
			bool result = true;
            if (Application.ActiveDatasets.Length > 0)
            {
                foreach (SuperMap.Data.Dataset temDataset in Application.ActiveDatasets)
                {
                    if (CheckLayerDatasetIsEPSLayer(temDataset) == false)
                    {
                        result = false;
                        break;
                    }
                }
            }
			return result;
		}

        /// <summary>
        /// EPS, LinkEPS, EPS3D and LinkEPS3D count as EPS-type; any other dataset type gives false.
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
