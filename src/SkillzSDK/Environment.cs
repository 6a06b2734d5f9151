using System;

namespace SkillzSDK {
	/// <summary>
	/// Sandbox is 0, so an unset Environment value means Sandbox, not Production.
	/// </summary>
	public enum Environment {
		/// <summary>
		/// TApps will have to provide their Game ID and Secret to determine which environment to run.
		/// </summary>
		Sandbox,
		Production
	}		
}
