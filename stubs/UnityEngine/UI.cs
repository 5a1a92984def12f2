// A stand-in for Unity's UI module, not the engine: only what the game's scripts call.
namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Image : Component { }
}
