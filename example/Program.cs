using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SuperMap.Data;
using SuperMap.Desktop;
using SuperMap.Mapping;
namespace ThemeEps2D.Example
{
	/// <summary>
	/// The start: plays the host with the plug-in. Usage:
	///   ThemeEps2D.Example.exe [--map name:Type,...] [name:Type ...] Command ...
	/// --map opens the current map window with those datasets as plain layers ('' for none);
	/// each name:Type is a dataset selected in the workspace; each Command, a CtrlAction class
	/// named in the config, is clicked in turn with every layer of the active map selected.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			Console.OutputEncoding = new UTF8Encoding(false);
			PluginHost host = PluginHost.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ThemeEps2D.config"));
			Application.ActiveApplication = new Application();
			List<Dataset> datasets = new List<Dataset>();
			List<PluginHost.Button> buttons = new List<PluginHost.Button>();
			for (int i = 0; i < args.Length; i++)
			{
				PluginHost.Button command = host.Find(args[i]);
				if (args[i] == "--map" && i + 1 < args.Length)
				{
					Layers layers = Application.ActiveApplication.CreateMapWindow().MapControl.Map.Layers;
					foreach (string dataset in args[++i].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
					{
						layers.Add(ParseDataset(dataset), false);
					}
				}
				else if (args[i].Contains(":"))
				{
					datasets.Add(ParseDataset(args[i]));
				}
				else if (command != null)
				{
					buttons.Add(command);
				}
				else
				{
					Console.Error.WriteLine("Unknown command {0}; the config's commands are:", args[i]);
					host.Buttons.ForEach(button => Console.Error.WriteLine("  {0}  {1}", button.ClassName, button.Caption));
					return 1;
				}
			}
			Application.ActiveDatasets = datasets.ToArray();
			foreach (PluginHost.Button button in buttons)
			{
				PluginHost.SelectActiveMapLayers();
				bool enabled = button.Action.Enable();
				Console.WriteLine("{0} ({1}): Enable() {2}", button.Caption, button.ClassName, enabled);
				if (enabled)
				{
					button.Action.Run();
				}
				PrintMapWindows();
			}
			host.Plugin.ExitInstance();
			return 0;
		}
		private static Dataset ParseDataset(string text)
		{
			string[] parts = text.Split(':');
			return new Dataset(parts[0], (DatasetType)Enum.Parse(typeof(DatasetType), parts[1]));
		}
		private static void PrintMapWindows()
		{
			FormManager forms = Application.ActiveApplication.MainForm.FormManager;
			int number = 0;
			foreach (IFormMap form in forms.OfType<IFormMap>())
			{
				Console.WriteLine("  map window {0}{1}", ++number, form == forms.ActiveForm ? " (active)" : "");
				foreach (Layer layer in form.MapControl.Map.Layers)
				{
					Console.WriteLine("    {0} {1}, extension type {2}{3}: {4}", layer.Dataset.Name, layer.Dataset.Type, layer.ExtensionType, layer is LayerExtensionBase ? ", " + layer.GetType().Name : "", EpsSettings.Read(layer));
				}
			}
		}
	}
}
