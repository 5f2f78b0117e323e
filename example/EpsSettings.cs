using System;
using System.Reflection;
using System.Runtime.InteropServices;
using SuperMap.Mapping;
namespace ThemeEps2D.Example
{
	/// <summary>
	/// A layer's EPS settings, read through SuLayerEps.mpx's getters.
	/// </summary>
	public class EpsSettings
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
		public int MaxSymbolLevel;
		public int MinSymbolLevel;
		public int DrawSymbolMode;
		public int UseColorMode;
		public int CustomColor;
		public int MapScale;
		public string SymFieldName;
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
		public static EpsSettings Read(Layer layer)
		{
			IntPtr handle = HandleOf(layer);
			return new EpsSettings
			{
				MaxSymbolLevel = GetMaxSymbolLevel(handle),
				MinSymbolLevel = GetMinSymbolLevel(handle),
				DrawSymbolMode = GetDrawSymbolMode(handle),
				UseColorMode = GetUseColorMode(handle),
				CustomColor = GetCustomColor(handle),
				MapScale = GetMapScale(handle),
				SymFieldName = Marshal.PtrToStringUni(GetSymFieldName(handle))
			};
		}
		public override string ToString()
		{
			return string.Format("max {0} min {1} draw {2} colour mode {3} colour 0x{4:X6} scale {5} field \"{6}\"", this.MaxSymbolLevel, this.MinSymbolLevel, this.DrawSymbolMode, this.UseColorMode, this.CustomColor, this.MapScale, this.SymFieldName);
		}
	}
}
