/*
 * Adds each selected EPS-type dataset to the active map as an EPS extension layer and sets the
 * layer's symbol parameters through calls into SuLayerEps.mpx. Run switches the layer collection
 * to the EPS extension type, adds the layers, and then restores the type. The first added layer's
 * native settings fill the SetLayerEpsSymParameter dialog and are written back on OK, and every
 * later added layer is then given that first layer's settings. GetObjectHandle supplies the native
 * pointer each call needs, and Enable allows the command only on a map window whose active
 * datasets are all EPS-type.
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
	internal class AddLayerEps2DToCurMap2 : CtrlAction
	{
		/// <summary>
		/// Native entry points, each taking the layer's native handle from GetObjectHandle; each
		/// Get/Set pair reads or writes one integer setting, and the symbol field name crosses as a
		/// UTF-16 string.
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
		public AddLayerEps2DToCurMap2()
		{
			
		}
		public override void Run()
		{
			try
			{
				// The cast gives null when the active form is not a map; Enable returns false in
				// that case, and any exception raised in Run reaches the outer catch and is
				// written to the application output.
				IFormMap formMap = Application.ActiveApplication.MainForm.FormManager.ActiveForm as IFormMap;
				SuperMap.UI.MapControl mapControl = formMap.MapControl;
				SuperMap.Data.Dataset[] activeDatasets = Application.ActiveDatasets;
				int count = activeDatasets.Length;
                // Zero means no EPS layer has been added yet in this Run; after the first one it
                // holds that layer's handle as the clone source.
                IntPtr refHandle = System.IntPtr.Zero;
                // Layers created while this is set become EPS extension layers, so it must be set
                // before Add; the finally resets it to 0 even when an add or native call throws,
                // so later layer creation is not affected.
                mapControl.Map.Layers.ExtensionTypeWhenCreateLayer = LayerEPS.LayerExtensionType;
				try
				{
					for (int i = 0; i < count; i++)
					{
						// Non-EPS datasets are skipped, so with EPS datasets A, B and C active the
						// dialog opens once, for A, and B and C copy A.
						if(CheckLayerDatasetIsEPSLayer(activeDatasets[i]))
						{
							Layer clayer = mapControl.Map.Layers.Add(activeDatasets[i], true);
							IntPtr clayerHandle = this.GetObjectHandle(clayer);
							if (refHandle == IntPtr.Zero)
							{
								// The dialog is pre-filled with the new layer's current native
								// values, so Cancel leaves the layer as it was created.
								SetLayerEpsSymParameter mySetLayerEpsSymParameter = new SetLayerEpsSymParameter();
                                mySetLayerEpsSymParameter.m_nMaxSymbolLevel = GetMaxSymbolLevel(clayerHandle);
                                mySetLayerEpsSymParameter.m_nMinSymbolLevel = GetMinSymbolLevel(clayerHandle);
                                mySetLayerEpsSymParameter.m_nDrawSymbolMode = GetDrawSymbolMode(clayerHandle);
                                mySetLayerEpsSymParameter.m_nUseColorMode = GetUseColorMode(clayerHandle);
                                mySetLayerEpsSymParameter.m_nCustomColor = GetCustomColor(clayerHandle);
                                mySetLayerEpsSymParameter.m_nMapScale = GetMapScale(clayerHandle);
                                // The returned pointer is read as a UTF-16 string; a zero pointer
                                // gives null.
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
                                // Set whether the dialog was accepted or cancelled, so the dialog
                                // is shown at most once per Run and later layers copy this layer
                                // either way.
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
				// Redraws after the extension type is restored so the added layers appear.
				formMap.MapControl.Map.Refresh();
			}
			catch (System.Exception ex)
			{
				Application.ActiveApplication.Output.Output(ex);
			}
		}

        /// <summary>
        /// Reads the layer's non-public ugcHandle property by reflection; it holds a boxed
        /// unmanaged pointer, which Pointer.Unbox returns as void* and which is wrapped as an
        /// IntPtr for the native calls.
        /// </summary>
        unsafe IntPtr GetObjectHandle(Layer myLayer)
        {
            PropertyInfo prop = myLayer.GetType().GetProperty("ugcHandle", BindingFlags.Instance | BindingFlags.NonPublic);
            Pointer ptr = prop.GetValue(myLayer, null) as Pointer;
            void* p = Pointer.Unbox(ptr);
            return new IntPtr(p);
        }
		/// <summary>
		/// Returns true only when the active form is a map and every active dataset is EPS-type;
		/// with no active datasets it stays true and Run adds nothing. Any exception makes it
		/// false.
		/// </summary>
		public override bool Enable()
		{
			bool result = true;
			try
			{
				IFormMap formMap = Application.ActiveApplication.MainForm.FormManager.ActiveForm as IFormMap;
				if (formMap == null)
				{
					result = false;
				}
				else
				{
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
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}

        /// <summary>
        /// The four EPS dataset types, 2D and 3D, stored or linked, count; every other type returns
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
