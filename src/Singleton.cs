/*
 * Singleton access to a plain class: Instance is created on first use.
 */
public class Singleton<T> where T : class, new() {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = new T();
			}
			return instance;
		}
	}
}
