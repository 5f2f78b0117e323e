// Stand-in for the host's SuperMap.Mapping, written from what src/ calls; not the real assembly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using SuperMap.Data;
namespace SuperMap.Mapping
{
	public class Layer
	{
		private readonly IntPtr m_handle;
		private readonly int m_extensionType;
		internal Layer(IntPtr handle, int extensionType)
		{
			this.m_handle = handle;
			this.m_extensionType = extensionType;
		}
		public Dataset Dataset { get; internal set; }
		/// <summary>
		/// The extension type the layer was created with; 0 for a plain layer.
		/// </summary>
		public virtual int ExtensionType
		{
			get { return this.m_extensionType; }
		}
		/// <summary>
		/// The layer's native object, boxed as a void* pointer. The property is typed object:
		/// Mono throws when a void*-typed property is read by reflection.
		/// </summary>
		unsafe internal object ugcHandle
		{
			get { return Pointer.Box(this.m_handle.ToPointer(), typeof(void*)); }
		}
	}
	public delegate void LayerExtensionBaseCreatedEventHandler(object sender, LayerExtensionBaseCreatedEventArgs e);
	public class LayerExtensionBaseCreatedEventArgs : EventArgs
	{
		internal LayerExtensionBaseCreatedEventArgs(int extensionType, IntPtr handle)
		{
			this.ExtensionType = extensionType;
			this.Handle = handle;
		}
		public int ExtensionType { get; private set; }
		public IntPtr Handle { get; private set; }
		/// <summary>
		/// Set by a handler to the object that is to be the new layer.
		/// </summary>
		public LayerExtensionBase LayerExtension { get; set; }
	}
	/// <summary>
	/// Base of the layers that a plug-in makes for its own extension type.
	/// </summary>
	public abstract class LayerExtensionBase : Layer
	{
		public static event LayerExtensionBaseCreatedEventHandler LayerExtensionBaseCreated;
		protected LayerExtensionBase(IntPtr handle) : base(handle, 0)
		{
		}
		public abstract override int ExtensionType { get; }
		/// <summary>
		/// Asks the handlers for the layer of an extension type; null when none makes one.
		/// </summary>
		internal static LayerExtensionBase Create(int extensionType, IntPtr handle)
		{
			LayerExtensionBaseCreatedEventHandler handlers = LayerExtensionBaseCreated;
			if (handlers == null)
			{
				return null;
			}
			LayerExtensionBaseCreatedEventArgs e = new LayerExtensionBaseCreatedEventArgs(extensionType, handle);
			handlers(null, e);
			return e.LayerExtension;
		}
	}
	/// <summary>
	/// The layers of a map, from top to bottom.
	/// </summary>
	public class Layers : IEnumerable<Layer>
	{
		// Room for the EPS settings that the native stand-ins keep in a layer (stubs/native/eps_layer.h).
		private const int NativeLayerSize = 256;
		private readonly List<Layer> m_layers = new List<Layer>();
		/// <summary>
		/// While not 0, layers are added as this extension type.
		/// </summary>
		public int ExtensionTypeWhenCreateLayer { get; set; }
		public Layer Add(Dataset dataset, bool toHead)
		{
			IntPtr handle = Marshal.AllocHGlobal(NativeLayerSize);
			Marshal.Copy(new byte[NativeLayerSize], 0, handle, NativeLayerSize);
			Layer layer = null;
			if (this.ExtensionTypeWhenCreateLayer != 0)
			{
				layer = LayerExtensionBase.Create(this.ExtensionTypeWhenCreateLayer, handle);
			}
			if (layer == null)
			{
				layer = new Layer(handle, this.ExtensionTypeWhenCreateLayer);
			}
			layer.Dataset = dataset;
			this.m_layers.Insert(toHead ? 0 : this.m_layers.Count, layer);
			return layer;
		}
		public IEnumerator<Layer> GetEnumerator()
		{
			return this.m_layers.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
	public class Map
	{
		public Map()
		{
			this.Layers = new Layers();
		}
		public Layers Layers { get; private set; }
		/// <summary>
		/// Redraws the map; there is no renderer here, so it does nothing.
		/// </summary>
		public void Refresh()
		{
		}
	}
}
