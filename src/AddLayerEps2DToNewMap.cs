/*
 * Adds each active dataset of an EPS line or region type as a layer of a map window created by
 * CreateMapWindow. Layers are added while the extension type for new layers is 10000. The first
 * layer's native handle is set up and kept as reference, and each later layer copies its
 * parameters. The type is reset to 0 in a finally block, and exceptions go to the application
 * output.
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
	internal class AddLayerEps2DToNewMap : CtrlAction
	{
		[DllImport("SuThemeEps.mpx", EntryPoint = "SetupUGLayerEps")]
		private static extern void SetupUGLayerEps(IntPtr handle);
		[DllImport("SuThemeEps.mpx", EntryPoint = "CloneUGLayerEpsParameter")]
		private static extern void CloneUGLayerEpsParameter(IntPtr srchandle, IntPtr taghandle);
		public AddLayerEps2DToNewMap()
		{
		}
		public override void Run()
		{
			try
			{
				// The window is created before any dataset check, so with no active dataset Run
				// still opens an empty map window.
				IFormMap formMap = Application.ActiveApplication.CreateMapWindow();
				MapControl mapControl = formMap.MapControl;
				Dataset[] datasets = Application.ActiveDatasets;
				int count = datasets.Length;
				IntPtr refHandle = System.IntPtr.Zero;
				mapControl.Map.Layers.ExtensionTypeWhenCreateLayer = 10000;
				try
				{
					for (int i = 0; i < count; i++)
					{
						if (CheckLayerDatasetIsEPSLayer(datasets[i]))
						{
							Layer layer = mapControl.Map.Layers.Add(datasets[i], true);
							IntPtr ugcLayerEpsHandle = GetObjectHandle(layer);
							// A dataset skipped by the type check never becomes the reference, so
							// the first EPS dataset is always the one set up.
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
		unsafe private IntPtr GetObjectHandle(Layer myLayer)
		{
			System.Reflection.PropertyInfo pro = myLayer.GetType().GetProperty("ugcHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			Pointer ptr = pro.GetValue(myLayer, null) as Pointer;
			void* p = Pointer.Unbox(ptr);
			return new IntPtr(p);
		}
		/// <summary>
		/// Does not require an active map window; true when each active dataset is EPS or none is
		/// active.
		/// </summary>
		public override bool Enable()
		{
			bool ret = true;
			if (Application.ActiveDatasets.Length > 0)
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
			return ret;
		}
		private bool CheckLayerDatasetIsEPSLayer(Dataset dataset)
		{
			return (dataset.Type == DatasetType.LineEPS || dataset.Type == DatasetType.LineN3DEPS || dataset.Type == DatasetType.RegionEPS || dataset.Type == DatasetType.RegionN3DEPS);
		}
	}
}
