using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using SuperMap.Desktop;
using SuperMap.Desktop.UI;
using SuperMap.UI;
namespace ThemeEps2D.Example
{
	/// <summary>
	/// Does the host's part with a plug-in: reads its config file, creates and initializes the
	/// plug-in class named there and creates each button's command from its class name.
	/// </summary>
	public class PluginHost
	{
		public class Button
		{
			public string Caption;
			public string ClassName;
			public CtrlAction Action;
		}
		public Plugin Plugin { get; private set; }
		public List<Button> Buttons { get; private set; }
		public static PluginHost Load(string configFile)
		{
			XElement plugin = XDocument.Load(configFile).Root;
			XElement runtime = plugin.Element("runtime");
			Assembly assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(configFile), (string)runtime.Attribute("assembly")));
			PluginHost host = new PluginHost();
			host.Plugin = (Plugin)Activator.CreateInstance(assembly.GetType((string)runtime.Attribute("class"), true), new PluginInfo());
			if (!host.Plugin.Initialize())
			{
				throw new InvalidOperationException("the plug-in " + (string)plugin.Attribute("name") + " did not initialize");
			}
			host.Buttons = plugin.Element("buttons").Elements("button").Select(button => new Button
			{
				Caption = (string)button.Attribute("caption"),
				ClassName = (string)button.Attribute("ctrlAction"),
				Action = (CtrlAction)Activator.CreateInstance(assembly.GetType((string)button.Attribute("ctrlAction"), true))
			}).ToList();
			return host;
		}
		/// <summary>
		/// The button whose command class has this name, full or without the namespace; null when
		/// the config has none.
		/// </summary>
		public Button Find(string className)
		{
			return this.Buttons.FirstOrDefault(button => button.ClassName == className || button.ClassName.EndsWith("." + className));
		}
		/// <summary>
		/// Selects every layer of the active map window in the layers tree, as the user does before
		/// clicking a button; with no map window active nothing is selected.
		/// </summary>
		public static void SelectActiveMapLayers()
		{
			IFormMap activeMap = Application.ActiveApplication.MainForm.FormManager.ActiveForm as IFormMap;
			IDockBar dockBar = Application.ActiveApplication.MainForm.DockBarManager[typeof(LayersControlManager)];
			((LayersControlManager)dockBar.Control).LayersTree.SelectedNodes = activeMap == null ? new System.Windows.Forms.TreeNode[0] : activeMap.MapControl.Map.Layers.Select(layer => new LayersTreeNodeBase(layer)).ToArray();
		}
	}
}
