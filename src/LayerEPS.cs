/*
 * Layer extension of type 10001 over a native handle. Its static constructor subscribes to
 * LayerExtensionBaseCreated, and the handler answers an event of type 10001 with a new LayerEPS on
 * the event's handle. The empty Prepare only forces that constructor to run. SetupLayerEps and
 * CloneLayerEpsParameter pass the stored handle to the native library.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using SuperMap.Data;
using SuperMap.Mapping;
namespace ThemeEps2D
{
	internal class LayerEPS : LayerExtensionBase
	{
		internal const int LayerExtensionType = 10001;
		private IntPtr m_handle;
		[DllImport("SuThemeEps.mpx", EntryPoint = "CreatUGLayerEps")]
		private static extern IntPtr CreatUGLayerEps();
		[DllImport("SuThemeEps.mpx", EntryPoint = "SetupUGLayerEps")]
		private static extern void SetupUGLayerEps(IntPtr handle);
		[DllImport("SuThemeEps.mpx", EntryPoint = "CloneUGLayerEpsParameter")]
		private static extern void CloneUGLayerEpsParameter(IntPtr srchandle, IntPtr taghandle);
		static LayerEPS()
		{
			LayerExtensionBase.LayerExtensionBaseCreated += new LayerExtensionBaseCreatedEventHandler(LayerExtensionBase_LayerExtensionBaseCreated);
		}
		static void LayerExtensionBase_LayerExtensionBaseCreated(object sender, LayerExtensionBaseCreatedEventArgs e)
		{
			// Events of any other extension type are left untouched.
			if (e.ExtensionType == LayerExtensionType)
			{
				e.LayerExtension = new LayerEPS(e.Handle);
			}
		}
		public static void Prepare()
		{
		}
		/// <summary>
		/// Asks the native library for a new object and wraps the returned handle.
		/// </summary>
		public LayerEPS():this(CreatUGLayerEps())
		{
		}
		public LayerEPS(IntPtr handle):base(handle)
		{
			this.m_handle = handle;
		}
		public IntPtr Handle
		{
			get
			{
				return this.m_handle;
			}
		}
		public override int ExtensionType
		{
			get
			{
				return LayerExtensionType;
			}
		}
		public void SetupLayerEps()
		{
			SetupUGLayerEps(this.Handle);
		}
		/// <summary>
		/// srcLayer is the source and this layer the target, so its handle is passed first.
		/// </summary>
		public void CloneLayerEpsParameter(LayerEPS srcLayer)
		{
			CloneUGLayerEpsParameter(srcLayer.Handle, this.Handle);
		}
		unsafe private IntPtr GetObjectHandle(LayerEPS myLayer)
		{
			System.Reflection.PropertyInfo pro = myLayer.GetType().GetProperty("ugcHandle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			Pointer ptr = pro.GetValue(myLayer, null) as Pointer;
			void* p = Pointer.Unbox(ptr);
			return new IntPtr(p);
		}
	}
}
