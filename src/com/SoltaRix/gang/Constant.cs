/// <summary>
/// Constant.
/// </summary>
namespace com.SoltaRix.gang{
	using UnityEngine;
	
	/// <summary>
	/// Being const, each value is compiled into the code that reads it.
	/// </summary>
	public class Constant {
		public const string PlayMusic = "PlayMusic";
		public const string ClickMode = "ClickMode";
		public const string HighestScore = "HighestScore";

	}
}
