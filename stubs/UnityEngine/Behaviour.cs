// Stands in for Unity's engine: UnityEngine.Behaviour (a component that can be enabled).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour mb && go != null) Host.Refresh(mb); }
		}
	}
}
