/*
 * Checks the rules around the main paths: which map windows and selected types enable each
 * command, how SetLayerEpsSymParameter saves its mode fields and rejects a blank level, and how a
 * Run() that throws is reported. Each test starts from Host.Start, so the application is fresh
 * while the plug-in is shared.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SuperMap.Data;
using SuperMap.Desktop;
using SuperMap.Desktop.UI;
using SuperMap.UI;
using ThemeEps2D.Example;
using Xunit;
using Application = SuperMap.Desktop.Application;
namespace ThemeEps2D.Tests
{
	/// <summary>
	/// The rules the commands rest on: when each is enabled, how the dialog maps the modes and
	/// takes its numbers, and what a failing Run() does.
	/// </summary>
	public class RuleTests
	{
		/// <summary>
		/// With a map window open it holds layers of the given types, all selected; the same types
		/// are the datasets selected in the workspace.
		/// </summary>
		[Theory]
		[InlineData("AddLayerEps2DToCurMap", false, false, DatasetType.LineEPS)]
		[InlineData("AddLayerEps2DToCurMap", true, true, DatasetType.LineEPS, DatasetType.LineN3DEPS, DatasetType.RegionEPS, DatasetType.RegionN3DEPS)]
		[InlineData("AddLayerEps2DToCurMap", true, true)]
		[InlineData("AddLayerEps2DToCurMap", false, true, DatasetType.LineEPS, DatasetType.Region)]
		[InlineData("AddLayerEps2DToCurMap", false, true, DatasetType.EPS)]
		[InlineData("AddLayerEps2DToNewMap", true, false, DatasetType.LineEPS, DatasetType.LineN3DEPS, DatasetType.RegionEPS, DatasetType.RegionN3DEPS)]
		[InlineData("AddLayerEps2DToNewMap", false, false, DatasetType.RegionEPS, DatasetType.Region)]
		[InlineData("AddLayerEps2DToNewMap", false, false, DatasetType.LinkEPS)]
		[InlineData("LayerEps2DModifier", false, true)]
		[InlineData("LayerEps2DModifier", true, true, DatasetType.Region, DatasetType.RegionN3DEPS)]
		[InlineData("LayerEps2DModifier", false, true, DatasetType.EPS, DatasetType.LinkEPS, DatasetType.LinkEPS3D, DatasetType.EPS3D)]
		[InlineData("AddLayerEps2DToCurMap2", false, false, DatasetType.EPS)]
		[InlineData("AddLayerEps2DToCurMap2", true, true, DatasetType.EPS, DatasetType.LinkEPS, DatasetType.LinkEPS3D, DatasetType.EPS3D)]
		[InlineData("AddLayerEps2DToCurMap2", true, true)]
		[InlineData("AddLayerEps2DToCurMap2", false, true, DatasetType.EPS, DatasetType.Region)]
		[InlineData("AddLayerEps2DToCurMap2", false, true, DatasetType.LineEPS)]
		[InlineData("AddLayerEps2DToNewMap2", true, false, DatasetType.EPS, DatasetType.LinkEPS, DatasetType.LinkEPS3D, DatasetType.EPS3D)]
		[InlineData("AddLayerEps2DToNewMap2", false, false, DatasetType.LinkEPS, DatasetType.Region)]
		[InlineData("AddLayerEps2DToNewMap2", false, false, DatasetType.RegionEPS)]
		[InlineData("LayerEps2DModifier2", false, true)]
		[InlineData("LayerEps2DModifier2", true, true, DatasetType.Region, DatasetType.LinkEPS3D)]
		[InlineData("LayerEps2DModifier2", false, true, DatasetType.LineEPS, DatasetType.LineN3DEPS, DatasetType.RegionEPS, DatasetType.RegionN3DEPS)]
		public void EnableFollowsTheMapWindowAndTheSelectedTypes(string command, bool enabled, bool mapOpen, params DatasetType[] types)
		{
			// Each case gives the command, the Enable() result it expects, whether a map window is
			// opened, and the types used both for that map's layers and for the workspace
			// selection. For example, AddLayerEps2DToCurMap with LineEPS and no map is disabled,
			// while with no types and a map open it is enabled.
			PluginHost plugin = Host.Start();
			if (mapOpen)
			{
				Host.OpenMap(types);
			}
			// The datasets are selected even when no map is opened. The ToNewMap commands are
			// enabled with no map at all, while AddLayerEps2DToCurMap with no map is not.
			Application.ActiveDatasets = Host.Datasets(types);
			// With no map window, or one with no layers, the tree's selection is empty; the
			// modifier cases with no types expect that to disable the command.
			PluginHost.SelectActiveMapLayers();
			Assert.Equal(enabled, plugin.Find(command).Action.Enable());
		}
		[Fact]
		public void LayerEps2DModifierPassesOverANodeWithNoLayer()
		{
			PluginHost plugin = Host.Start();
			Host.OpenMap(DatasetType.LineEPS);
			PluginHost.SelectActiveMapLayers();
			LayersTree layersTree = ((LayersControlManager)Application.ActiveApplication.MainForm.DockBarManager[typeof(LayersControlManager)].Control).LayersTree;
			// A node made for no layer is put first in the selection; Enable() must pass over it
			// and still find the LineEPS layer.
			layersTree.SelectedNodes = new TreeNode[] { new LayersTreeNodeBase(null) }.Concat(layersTree.SelectedNodes).ToArray();
			Assert.True(plugin.Find("LayerEps2DModifier").Action.Enable());
		}
		[Theory]
		[InlineData(0, 0, 0, 0)]
		[InlineData(3, 1, 1, 1)]
		[InlineData(0, 7, 0, 2)]
		public void TheDialogSavesTheModesItWasShown(int drawMode, int colourMode, int savedDrawMode, int savedColourMode)
		{
			// With OK pressed and nothing edited, draw mode 3 comes back as 1 and colour mode 7
			// comes back as 2, while 0 and 1 come back as they went in.
			SetLayerEpsSymParameter dialog = new SetLayerEpsSymParameter { m_nDrawSymbolMode = drawMode, m_nUseColorMode = colourMode };
			Host.WithDialog(() => dialog.ShowDialog(), shown => { }, "button_Ok");
			Assert.Equal(new[] { savedDrawMode, savedColourMode }, new[] { dialog.m_nDrawSymbolMode, dialog.m_nUseColorMode });
		}
		[Fact]
		public void TheDialogGivesNoOkAndNoValueForANonNumericLevel()
		{
			SetLayerEpsSymParameter dialog = new SetLayerEpsSymParameter { m_nMaxSymbolLevel = 10 };
			DialogResult afterOk = DialogResult.OK;
			Host.WithDialog(() => dialog.ShowDialog(), shown =>
			{
				Host.Find<TextBox>(shown, "textBox_MaxSymbolLevel").Text = "12";
				Host.Find<TextBox>(shown, "textBox_MinSymbolLevel").Text = "";
				// OK is pressed by hand with the min level blank, so the dialog must stay open
				// with DialogResult None; WithDialog then presses Cancel to close it.
				Host.Find<Button>(shown, "button_Ok").PerformClick();
				afterOk = shown.DialogResult;
			}, "button_Cancel");
			Assert.Equal(DialogResult.None, afterOk);
			// The 12 typed for the max level is not saved, since OK did not go through.
			Assert.Equal(10, dialog.m_nMaxSymbolLevel);
		}
		[Fact]
		public void AFailingRunWritesToTheOutputAndAddsNoLayer()
		{
			PluginHost plugin = Host.Start();
			Application.ActiveDatasets = Host.Datasets(DatasetType.LineEPS);
			TextWriter standardError = System.Console.Error;
			StringWriter output = new StringWriter();
			System.Console.SetError(output);
			try
			{
				plugin.Find("AddLayerEps2DToCurMap").Action.Run();
			}
			finally
			{
				// Standard error is put back even when Run() throws, so later tests write to the
				// console again.
				System.Console.SetError(standardError);
			}
			Assert.Contains("NullReferenceException", output.ToString());
			Assert.Empty(Application.ActiveApplication.MainForm.FormManager);
		}
	}
}
