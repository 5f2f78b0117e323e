using System;
using System.Reflection;
using System.Runtime.InteropServices;
using SuperMap.Mapping;
namespace ThemeEps2D.Example
{
	/// <summary>
	/// A layer's EPS settings, read through SuLayerEps.mpx's getters.
	/// </summary>
	public static class EpsSettings
	{
		[DllImport("SuLayerEps.mpx")]
		private static extern int GetMaxSymbolLevel(IntPtr handle);
		[DllImport("SuLayerEps.mpx")]
		private static extern int GetMinSymbolLevel(IntPtr handle);
		[DllImport("SuLayerEps.mpx")]
		private static extern int GetDrawSymbolMode(IntPtr handle);
		[DllImport("SuLayerEps.mpx")]
		private static extern int GetUseColorMode(IntPtr handle);
		[DllImport("SuLayerEps.mpx")]
		private static extern int GetCustomColor(IntPtr handle);
		[DllImport("SuLayerEps.mpx")]
		private static extern int GetMapScale(IntPtr handle);
		[DllImport("SuLayerEps.mpx")]
		private static extern IntPtr GetSymFieldName(IntPtr handle);
		/// <summary>
		/// The layer's native object, which the host keeps in the non-public ugcHandle.
		/// </summary>
		public static IntPtr HandleOf(Layer layer)
		{
			object boxed = typeof(Layer).GetProperty("ugcHandle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(layer, null);
			unsafe
			{
				return new IntPtr(Pointer.Unbox(boxed));
			}
		}
		/// <summary>
		/// The layer's seven settings on one line, the custom colour as 0x00BBGGRR in hex.
		/// </summary>
		public static string Read(Layer layer)
		{
			IntPtr handle = HandleOf(layer);
			return string.Format("max {0} min {1} draw {2} colour mode {3} colour 0x{4:X6} scale {5} field \"{6}\"", GetMaxSymbolLevel(handle), GetMinSymbolLevel(handle), GetDrawSymbolMode(handle), GetUseColorMode(handle), GetCustomColor(handle), GetMapScale(handle), Marshal.PtrToStringUni(GetSymFieldName(handle)));
		}
	}
}
