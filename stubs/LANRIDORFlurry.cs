// Stand-in for the analytics service that the scripts report to (it can't be had here): each
// event is printed on one line instead of being sent.
using System;

public class LANRIDORFlurry {
	public static LANRIDORFlurry Instance = new LANRIDORFlurry();

	public void pSetEventStr (string eventName) {
		Console.WriteLine("analytics " + eventName);
	}

	public void pSetEventKeyVal (string eventName, string value) {
		Console.WriteLine("analytics " + eventName + ": " + value);
	}
}
