using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SuperMap.Data;
using SuperMap.Desktop;
using SuperMap.Mapping;
using ThemeEps2D.Example;
using Xunit;
using Application = SuperMap.Desktop.Application;

// The host application is one static state, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
namespace ThemeEps2D.Tests
{
	/// <summary>
	/// Plays the host for a test as the example does: the plug-in loaded from its config file, a
	/// fresh application, and commands clicked with the active map's layers selected.
	/// </summary>
	internal static class Host
	{
		// A layer's settings after SetupUGLayerEps (stubs/native/SuThemeEps.c), and when new.
		internal const string SetUp = "max 10 min 1 draw 1 colour mode 1 colour 0x0000FF scale 10000 field \"SymbolInfo\"";
		internal const string Untouched = "max 0 min 0 draw 0 colour mode 0 colour 0x000000 scale 0 field \"\"";
		private static PluginHost s_plugin;
		internal static PluginHost Start()
		{
			if (s_plugin == null)
			{
				s_plugin = PluginHost.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ThemeEps2D.config"));
			}
			Application.ActiveApplication = new Application();
			Application.ActiveDatasets = new Dataset[0];
			return s_plugin;
		}
		internal static Dataset[] Datasets(params DatasetType[] types)
		{
			return types.Select((type, i) => new Dataset("d" + i, type)).ToArray();
		}
		/// <summary>
		/// Opens a map window that holds plain layers of these types, from top to bottom.
		/// </summary>
		internal static Layers OpenMap(params DatasetType[] types)
		{
			Layers layers = Application.ActiveApplication.CreateMapWindow().MapControl.Map.Layers;
			foreach (Dataset dataset in Datasets(types))
			{
				layers.Add(dataset, false);
			}
			return layers;
		}
		internal static Layers ActiveLayers()
		{
			return ((IFormMap)Application.ActiveApplication.MainForm.FormManager.ActiveForm).MapControl.Map.Layers;
		}
		internal static string[] Settings(Layers layers)
		{
			return layers.Select(layer => EpsSettings.Read(layer)).ToArray();
		}
		/// <summary>
		/// Runs a command with the active map's layers selected; when fill is given, fills its
		/// dialog and presses the button.
		/// </summary>
		internal static void Click(string command, Action<Form> fill = null, string button = "button_Ok")
		{
			CtrlAction action = s_plugin.Find(command).Action;
			PluginHost.SelectActiveMapLayers();
			if (fill == null)
			{
				action.Run();
			}
			else
			{
				WithDialog(action.Run, fill, button);
			}
		}
		/// <summary>
		/// Calls run, which is to show one modal dialog: a timer fires inside the dialog's loop,
		/// hands each new dialog to fill and presses the button.
		/// </summary>
		internal static void WithDialog(Action run, Action<Form> fill, string button)
		{
			List<Form> dialogs = new List<Form>();
			using (Timer timer = new Timer { Interval = 50 })
			{
				timer.Tick += delegate
				{
					Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && !dialogs.Contains(form));
					if (dialog != null)
					{
						dialogs.Add(dialog);
						fill(dialog);
						Find<Button>(dialog, button).PerformClick();
					}
				};
				timer.Start();
				run();
			}
			Assert.Single(dialogs);
		}
		internal static T Find<T>(Form dialog, string name) where T : Control
		{
			return (T)dialog.Controls.Find(name, true).Single();
		}
	}
}
