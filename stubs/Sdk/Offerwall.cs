// Not a stand-in for an SDK: what the Nas and Tnk offerwall plugins share, one plugin object and the
// user's point balance, which starts at 0 and only a test raises (GrantPoints).
public abstract class OfferwallPlugin<T> where T : OfferwallPlugin<T>, new() {
	static T instance;
	protected int points;

	public static T Instance {
		get {
			if (instance == null) instance = new T();
			return instance;
		}
	}

	// Test hook: the user earned points in the offerwall.
	public static void GrantPoints(int points) { Instance.points += points; }

	internal static void ResetForTests() { instance = null; }
}
