// Stand-in for Unity's UnityEngine.UI and UnityEngine.SceneManagement namespaces: the game names them in
// `using` lines but calls nothing from them, so each holds only an empty placeholder type.
namespace UnityEngine.UI {
	internal static class Placeholder { }
}

namespace UnityEngine.SceneManagement {
	internal static class Placeholder { }
}
