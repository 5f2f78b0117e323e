// Stand-in for the host program's SuperMap.Desktop, written from what src/ calls; not the real
// desktop: forms and dock bars are plain objects and nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using SuperMap.Data;
using SuperMap.Desktop.UI;
using SuperMap.UI;
namespace SuperMap.Desktop
{
	public class Application
	{
		static Application()
		{
			ActiveDatasets = new Dataset[0];
		}
		public Application()
		{
			this.MainForm = new FormMain();
			this.Output = new ErrorOutput();
		}
		public static Application ActiveApplication { get; set; }
		/// <summary>
		/// The datasets selected in the workspace.
		/// </summary>
		public static Dataset[] ActiveDatasets { get; set; }
		public FormMain MainForm { get; private set; }
		public IOutput Output { get; private set; }
		/// <summary>
		/// Opens a new map window with its own map and makes it the active form.
		/// </summary>
		public IFormMap CreateMapWindow()
		{
			IFormMap formMap = new FormMap();
			this.MainForm.FormManager.Add(formMap);
			return formMap;
		}
	}
	public class FormMain
	{
		public FormMain()
		{
			this.FormManager = new FormManager();
			this.DockBarManager = new DockBarManager();
		}
		public FormManager FormManager { get; private set; }
		public DockBarManager DockBarManager { get; private set; }
	}
	/// <summary>
	/// The open forms, in the order they were opened.
	/// </summary>
	public class FormManager : IEnumerable<IForm>
	{
		private readonly List<IForm> m_forms = new List<IForm>();
		public IForm ActiveForm { get; set; }
		public void Add(IForm form)
		{
			this.m_forms.Add(form);
			this.ActiveForm = form;
		}
		public IEnumerator<IForm> GetEnumerator()
		{
			return this.m_forms.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
	public class DockBarManager
	{
		private readonly IDockBar m_layersDockBar = new DockBar(new LayersControlManager());
		/// <summary>
		/// The dock bar that holds a control of the given type; only the layers dock bar is here.
		/// </summary>
		public IDockBar this[Type controlType]
		{
			get { return controlType == typeof(LayersControlManager) ? this.m_layersDockBar : null; }
		}
	}
	public interface IForm
	{
	}
	public interface IFormMap : IForm
	{
		MapControl MapControl { get; }
	}
	internal class FormMap : IFormMap
	{
		public FormMap()
		{
			this.MapControl = new MapControl();
		}
		public MapControl MapControl { get; private set; }
	}
	public interface IDockBar
	{
		/// <summary>
		/// What the dock bar shows; a plain object here, so that no display is needed.
		/// </summary>
		object Control { get; }
	}
	internal class DockBar : IDockBar
	{
		public DockBar(object control)
		{
			this.Control = control;
		}
		public object Control { get; private set; }
	}
	public interface IOutput
	{
		void Output(Exception exception);
	}
	/// <summary>
	/// The output window: the stand-in writes to standard error.
	/// </summary>
	internal class ErrorOutput : IOutput
	{
		public void Output(Exception exception)
		{
			Console.Error.WriteLine(exception);
		}
	}
	/// <summary>
	/// A command that the host binds to a button.
	/// </summary>
	public abstract class CtrlAction
	{
		public virtual void Run()
		{
		}
		public virtual bool Enable()
		{
			return true;
		}
	}
	public abstract class Plugin
	{
		protected Plugin(PluginInfo pluginInfo)
		{
		}
		public virtual bool Initialize()
		{
			return true;
		}
		public virtual bool ExitInstance()
		{
			return true;
		}
	}
	public class PluginInfo
	{
	}
}
