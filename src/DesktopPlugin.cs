/*
 * Initialize calls the empty LayerEPS.Prepare so that the LayerEPS static constructor runs and
 * registers its extension handler.
 */
using SuperMap.Desktop;
namespace ThemeEps2D
{
	public class DesktopPlugin : Plugin
	{
		public DesktopPlugin(PluginInfo pluginInfo):base(pluginInfo)
		{
		}
		public override bool Initialize()
		{
			LayerEPS.Prepare();
			return true;
		}
		public override bool ExitInstance()
		{
			return true;
		}
	}
}
