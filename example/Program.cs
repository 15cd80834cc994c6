// The example host: launches the game on DATA_DIR and takes one command a line on stdin:
// frames N, seconds S, tap X, key NAME, click NAME, state. End of input or Application.Quit saves
// PlayerPrefs and ends the run.
using System;
using System.Globalization;
using UnityEngine;

if (args.Length < 1)
{
	Console.Error.WriteLine("usage: dotnet run --project example -- DATA_DIR");
	return 1;
}

Host host = Scene.Launch(args[0]);
string line;
while (!host.quit && (line = Console.ReadLine()) != null)
{
	string[] command = line.Trim().Split(' ', 2);
	string value = command.Length > 1 ? command[1] : "";
	switch (command[0])
	{
		case "frames": host.Frames(int.Parse(value)); break;
		case "seconds": host.Seconds(float.Parse(value, CultureInfo.InvariantCulture)); break;
		case "tap": host.Tap(float.Parse(value, CultureInfo.InvariantCulture)); break;
		case "key": host.Key(Enum.Parse<KeyCode>(value)); break;
		case "click":
			if (!host.Click(value))
				Console.WriteLine("no active button " + value);
			break;
		case "state": Console.WriteLine(Scene.State()); break;
		case "": break;
		default: Console.WriteLine("unknown command " + command[0]); break;
	}
}
host.End();
return 0;
