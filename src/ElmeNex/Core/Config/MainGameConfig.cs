using ElmeNex.Core.Debug;
using UnityEngine;

namespace ElmeNex.Core.Config
{
	[DisallowMultipleComponent]
	public class MainGameConfig : MonoBehaviour
	{
		/// <summary>
		/// Current game enviroment that is being executed.
		/// </summary>
		[SerializeField]
		protected GameEnvironment environment;
		public GameEnvironment Environment
		{
			get
			{
				return environment;
			}
		}
		/// <summary>
		/// Current log level that this game is executing.
		/// </summary>
		[SerializeField]
		protected LogLevel logLevel = LogLevel.INFO;
		public LogLevel LogLevel
		{
			get
			{
				return logLevel;
			}
		}
	}
}
