using System;
using System.Text;
using Example;

// dotnet run --project example -- [SCENE] [--data DIR]: starts at SCENE (Home by default) and runs the commands
// read from standard input, one a line, until its end. Saved progress lives in DIR (else $KATYOHUGETSU_DATA).
Console.InputEncoding = Console.OutputEncoding = new UTF8Encoding(false);
string scene = "Home", data = null;
for (int i = 0; i < args.Length; i++)
{
	if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
	else scene = args[i];
}
var game = new Game(data, Console.Out);
game.Load(scene);
for (string line; (line = Console.ReadLine()) != null;)
{
	if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
	Console.WriteLine("> " + line.Trim());
	game.Run(line);
}
