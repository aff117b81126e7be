// Stand-in for the GameDataEditor runtime's record base: the generated GDES_* classes bind to a record
// key and load their fields from the data file's record and the saved overrides.
using System.Collections.Generic;

namespace GameDataEditor
{
	public abstract class IGDEData
	{
		protected internal string _key;

		public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);
		public abstract void LoadFromSavedData(string dataKey);
	}
}
