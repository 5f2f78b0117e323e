/*
 * Adds each active dataset of an EPS line or region type as a layer of the active map window's
 * map. Layers are created while the layer collection's extension type for new layers is 10000, and
 * a finally block resets it to 0. The first added layer's native handle goes to SetupUGLayerEps
 * and becomes the reference. Each later handle goes to CloneUGLayerEpsParameter with that
 * reference as first argument. Exceptions go to the application output.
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
	internal class AddLayerEps2DToCurMap : CtrlAction
	{
		[DllImport("SuThemeEps.mpx", EntryPoint = "SetupUGLayerEps")]
		private static extern void SetupUGLayerEps(IntPtr handle);
		[DllImport("SuThemeEps.mpx", EntryPoint = "CloneUGLayerEpsParameter")]
		private static extern void CloneUGLayerEpsParameter(IntPtr srchandle, IntPtr taghandle);
		public AddLayerEps2DToCurMap()
		{
		}
		public override void Run()
		{
			try
			{
				IFormMap formMap = Application.ActiveApplication.MainForm.FormManager.ActiveForm as IFormMap;
				MapControl mapControl = formMap.MapControl;
				Dataset[] datasets = Application.ActiveDatasets;
				int count = datasets.Length;
				IntPtr refHandle = System.IntPtr.Zero;
				// Set before the Add calls, since it applies to layers created while it holds.
				mapControl.Map.Layers.ExtensionTypeWhenCreateLayer = 10000;
				try
				{
					for (int i = 0; i < count; i++)
					{
						if (CheckLayerDatasetIsEPSLayer(datasets[i]))
						{
							Layer layer = mapControl.Map.Layers.Add(datasets[i], true);
							IntPtr ugcLayerEpsHandle = GetObjectHandle(layer);
							// Example: with datasets [LineEPS A, point B, RegionEPS C], A is set
							// up and kept as reference, B is skipped and C copies from A.
							if (refHandle == System.IntPtr.Zero)
							{
								SetupUGLayerEps(ugcLayerEpsHandle);
								refHandle = ugcLayerEpsHandle;
							}
							else
							{
								CloneUGLayerEpsParameter(refHandle, ugcLayerEpsHandle);
							}
						}
					}
				}
				finally
				{
					mapControl.Map.Layers.ExtensionTypeWhenCreateLayer = 0;
				}
				formMap.MapControl.Map.Refresh();
			}
			catch (System.Exception ex)
			{
				Application.ActiveApplication.Output.Output(ex);
			}
		}
		/// <summary>
		/// Unboxes the unmanaged pointer held in the layer's non-public ugcHandle property into an
		/// IntPtr.
		/// </summary>
		unsafe private IntPtr GetObjectHandle(Layer myLayer)
		{
			System.Reflection.PropertyInfo pro = myLayer.GetType().GetProperty("ugcHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			Pointer ptr = pro.GetValue(myLayer, null) as Pointer;
			void* p = Pointer.Unbox(ptr);
			return new IntPtr(p);
		}
		/// <summary>
		/// True when each active dataset is EPS or none is active; false without a map window or on
		/// any exception.
		/// </summary>
		public override bool Enable()
		{
			bool ret = true;
			try
			{
				IFormMap formMap = Application.ActiveApplication.MainForm.FormManager.ActiveForm as IFormMap;
				if (formMap == null)
				{
					ret = false;
				}
				else if (Application.ActiveDatasets.Length > 0)
				{
					Dataset[] datasets = Application.ActiveDatasets;
					int i = 0;
					while (i < datasets.Length)
					{
						Dataset dataset = datasets[i];
						if (!CheckLayerDatasetIsEPSLayer(dataset))
						{
							ret = false;
							break;
						}
						i++;
					}
				}
			}
			catch (System.Exception)
			{
				ret = false;
			}
			return ret;
		}
		private bool CheckLayerDatasetIsEPSLayer(Dataset dataset)
		{
			return (dataset.Type == DatasetType.LineEPS || dataset.Type == DatasetType.LineN3DEPS || dataset.Type == DatasetType.RegionEPS || dataset.Type == DatasetType.RegionN3DEPS);
		}
	}
}
