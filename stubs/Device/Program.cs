// The device stand-in as a console program: dotnet run --project stubs/Device -- [--home DIR]
// starts the app, prints the screen, then runs commands read one a line from standard input.
using System;
using System.IO;
using Device;

string home = Path.Combine(Path.GetTempPath(), "android-device");
for (int i = 0; i < args.Length; i++)
	if (args[i] == "--home" && i + 1 < args.Length)
		home = args[++i];
Directory.CreateDirectory(home);

// What the app writes to the console goes to the device's log, as logcat would keep it; the screen goes to stdout.
var screen = Console.Out;
var log = new StreamWriter(Path.Combine(home, "logcat.txt"), append: true) { AutoFlush = true };
Console.SetOut(TextWriter.Synchronized(log));
Console.SetError(TextWriter.Synchronized(log));

Phone phone;
try
{
	phone = Phone.Start(home);
}
catch (Exception e)
{
	screen.WriteLine("!! the app did not start: " + e.Message);
	Console.Error.WriteLine(e);
	return 1;
}
screen.Write(phone.Screen());
string line;
while ((line = Console.In.ReadLine()) != null)
{
	line = line.Trim();
	if (line.Length == 0 || line.StartsWith("#"))
		continue;
	if (line == "quit")
		break;
	if (Console.IsInputRedirected)
		screen.WriteLine("> " + line);
	screen.Write(phone.Run(line));
}
return 0;
