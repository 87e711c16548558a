// Stand-in for UnityEngine's Behaviour (Unity is not available here).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		// life cycle state kept by the EngineHost
		internal bool m_Awoken, m_EnableCalled, m_Started;

		// OnEnable / OnDisable follow the switch while the object is active
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				EngineHost.EnabledChanged(this);
			}
		}

		// true once OnEnable has run, until OnDisable, as in Unity
		public bool isActiveAndEnabled { get { return m_EnableCalled; } }
	}
}
