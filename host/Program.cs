// The start; it fills in with the scenes and the typed commands.
public static class Program {
	static void Main () {
	}
}
