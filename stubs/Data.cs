// Stand-in for the host's SuperMap.Data, written from what src/ calls; not the real assembly.
namespace SuperMap.Data
{
	public enum DatasetType
	{
		Region,
		LineEPS,
		LineN3DEPS,
		RegionEPS,
		RegionN3DEPS,
		EPS,
		LinkEPS,
		LinkEPS3D,
		EPS3D
	}
	/// <summary>
	/// A dataset of the workspace, known by its name and type.
	/// </summary>
	public class Dataset
	{
		public Dataset(string name, DatasetType type)
		{
			this.Name = name;
			this.Type = type;
		}
		public string Name { get; private set; }
		public DatasetType Type { get; private set; }
	}
}
