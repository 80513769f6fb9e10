using System;

/// <summary>
/// Starts the game on the data folder named by GAME_DATA_DIR (else data/), then reads one command
/// a line from standard input until the input ends or the game quits.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Session session = new Session(null);
		Console.Error.WriteLine("started");
		string line;
		while (!session.Quit && (line = Console.ReadLine()) != null) Console.Write(session.Do(line));
		return 0;
	}
}
