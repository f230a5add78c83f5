// Stands in for Unity's engine: UnityEngine.QualitySettings.
namespace UnityEngine
{
	public sealed class QualitySettings : Object
	{
		static int _level = 3;

		public static int GetQualityLevel() { return _level; }
		public static void SetQualityLevel(int index) { _level = index; }
	}
}
