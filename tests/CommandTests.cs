/*
 * Drives each of the plug-in's six commands through Host, which loads the plug-in once and gives
 * every test a fresh application. Each test reads every layer's native EPS settings with
 * EpsSettings.Read and compares them with Host.SetUp, Host.Untouched or a string built from the
 * dialog's values. Commands with a dialog get a fill action that edits named controls before OK or
 * Cancel is pressed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SuperMap.Data;
using SuperMap.Desktop;
using SuperMap.Mapping;
using ThemeEps2D.Example;
using Xunit;
using Application = SuperMap.Desktop.Application;
namespace ThemeEps2D.Tests
{
	/// <summary>
	/// The plug-in loaded from its config, then each of its six commands, one test each.
	/// </summary>
	public class CommandTests
	{
		// Gives a layer the set-up values, which LayerEps2DModifier gives to the EPS types only.
		[DllImport("SuThemeEps.mpx")]
		private static extern void SetupUGLayerEps(IntPtr handle);
		[Fact]
		public void LoadingMakesLayersOfExtensionType10001LayerEps()
		{
			Host.Start();
			Layers layers = Host.OpenMap();
			// With the create type at 10001, the test expects Layers.Add to get a
			// ThemeEps2D.LayerEPS through LayerExtensionBaseCreated; with 10000 it expects Add to
			// fall back to a plain Layer.
			layers.ExtensionTypeWhenCreateLayer = 10001;
			Layer eps = layers.Add(new Dataset("symbols", DatasetType.EPS), true);
			layers.ExtensionTypeWhenCreateLayer = 10000;
			Layer plain = layers.Add(new Dataset("roads", DatasetType.LineEPS), true);
			Assert.Equal("ThemeEps2D.LayerEPS", eps.GetType().FullName);
			// The plug-in layer's public Handle must be the same native object that ugcHandle
			// holds, so EpsSettings reads the layer that the plug-in writes.
			Assert.Equal(EpsSettings.HandleOf(eps), eps.GetType().GetProperty("Handle").GetValue(eps, null));
			Assert.Equal(typeof(Layer), plain.GetType());
		}
		[Fact]
		public void AddLayerEps2DToCurMapAddsTheEpsDatasetsSetUp()
		{
			Host.Start();
			Layers layers = Host.OpenMap();
			Application.ActiveDatasets = Host.Datasets(DatasetType.LineEPS, DatasetType.Region, DatasetType.RegionN3DEPS);
			Host.Click("AddLayerEps2DToCurMap");
			// Of the three selected datasets, Region is left out and the two EPS ones come out
			// reversed, RegionN3DEPS on top, as when each is added at the head.
			Assert.Equal(new[] { DatasetType.RegionN3DEPS, DatasetType.LineEPS }, layers.Select(layer => layer.Dataset.Type).ToArray());
			Assert.Equal(new[] { Host.SetUp, Host.SetUp }, Host.Settings(layers));
			// The command must set the create type back to 0; while it is not 0, later adds on
			// this map make extension layers.
			Assert.Equal(0, layers.ExtensionTypeWhenCreateLayer);
		}
		[Fact]
		public void AddLayerEps2DToNewMapAddsToANewActiveMap()
		{
			Host.Start();
			Layers before = Host.OpenMap(DatasetType.Region);
			Application.ActiveDatasets = Host.Datasets(DatasetType.LineN3DEPS, DatasetType.RegionEPS);
			Host.Click("AddLayerEps2DToNewMap");
			Assert.NotSame(before, Host.ActiveLayers());
			Assert.Equal(new[] { Host.SetUp, Host.SetUp }, Host.Settings(Host.ActiveLayers()));
			Assert.Equal(new[] { Host.Untouched }, Host.Settings(before));
		}
		[Fact]
		public void LayerEps2DModifierSetsUpTheSelectedEpsLayers()
		{
			Host.Start();
			Layers layers = Host.OpenMap(DatasetType.Region, DatasetType.RegionEPS, DatasetType.LineEPS);
			Host.Click("LayerEps2DModifier");
			Assert.Equal(new[] { Host.Untouched, Host.SetUp, Host.SetUp }, Host.Settings(layers));
		}
		[Fact]
		public void AddLayerEps2DToCurMap2StoresTheDialogsValuesOnEveryLayer()
		{
			Host.Start();
			Layers layers = Host.OpenMap();
			Application.ActiveDatasets = Host.Datasets(DatasetType.EPS, DatasetType.LinkEPS3D);
			Host.Click("AddLayerEps2DToCurMap2", dialog =>
			{
				Host.Find<TextBox>(dialog, "textBox_mapScale").Text = "25000";
				Host.Find<TextBox>(dialog, "textBox_MaxSymbolLevel").Text = "12";
				Host.Find<TextBox>(dialog, "textBox_MinSymbolLevel").Text = "3";
				Host.Find<TextBox>(dialog, "textBox_SymbolInfoField").Text = "Code";
				Host.Find<RadioButton>(dialog, "radioButton2").Checked = true;
				Host.Find<RadioButton>(dialog, "radioButton5").Checked = true;
				Host.Find<Panel>(dialog, "panel1").BackColor = Color.FromArgb(0x12, 0x34, 0x56);
			});
			// radioButton2 and radioButton5 come back as draw mode 1 and colour mode 2.
			// Color.FromArgb(0x12, 0x34, 0x56) has red 0x12, green 0x34 and blue 0x56, which
			// EpsSettings prints as 0x00BBGGRR, so 0x563412.
			string edited = "max 12 min 3 draw 1 colour mode 2 colour 0x563412 scale 25000 field \"Code\"";
			Assert.Equal(new[] { edited, edited }, Host.Settings(layers));
		}
		[Fact]
		public void AddLayerEps2DToNewMap2CancelledKeepsTheFirstLayersValues()
		{
			Host.Start();
			Application.ActiveDatasets = Host.Datasets(DatasetType.EPS3D, DatasetType.LinkEPS);
			Host.Click("AddLayerEps2DToNewMap2", dialog =>
			{
				Host.Find<TextBox>(dialog, "textBox_MaxSymbolLevel").Text = "12";
				Host.Find<RadioButton>(dialog, "radioButton2").Checked = true;
			}, "button_Cancel");
			Assert.Equal(new[] { Host.Untouched, Host.Untouched }, Host.Settings(Host.ActiveLayers()));
		}
		[Fact]
		public void LayerEps2DModifier2EditsTheFirstSelectedSymbolLayerAndCopiesIt()
		{
			Host.Start();
			Layers layers = Host.OpenMap(DatasetType.LineEPS, DatasetType.EPS, DatasetType.LinkEPS);
			// Only the EPS layer gets the set-up values; the LineEPS layer above it stays
			// untouched, and the command must pass over it.
			SetupUGLayerEps(EpsSettings.HandleOf(layers.ElementAt(1)));
			string shown = null;
			Host.Click("LayerEps2DModifier2", dialog =>
			{
				shown = string.Join(" ", new[] { "textBox_MaxSymbolLevel", "textBox_MinSymbolLevel", "textBox_mapScale", "textBox_SymbolInfoField" }.Select(name => Host.Find<TextBox>(dialog, name).Text))
					+ " " + Host.Find<RadioButton>(dialog, "radioButton2").Checked + " " + Host.Find<RadioButton>(dialog, "radioButton4").Checked
					+ " " + Host.Find<Panel>(dialog, "panel1").BackColor.ToArgb().ToString("X");
				Host.Find<TextBox>(dialog, "textBox_mapScale").Text = "5000";
				Host.Find<RadioButton>(dialog, "radioButton3").Checked = true;
			});
			// The dialog shows the set-up layer: levels 10 and 1, scale 10000, field SymbolInfo,
			// radioButton2 for draw mode 1 and radioButton4 for colour mode 1. SetUp's colour
			// 0x0000FF in 0x00BBGGRR is red 0xFF, which ToArgb prints as opaque red, FFFF0000.
			Assert.Equal("10 1 10000 SymbolInfo True True FFFF0000", shown);
			string edited = "max 10 min 1 draw 1 colour mode 0 colour 0x0000FF scale 5000 field \"SymbolInfo\"";
			// Scale 5000 and radioButton3, colour mode 0, go onto the edited EPS layer and are
			// copied to the LinkEPS layer below it.
			Assert.Equal(new[] { Host.Untouched, edited, edited }, Host.Settings(layers));
		}
	}
}
