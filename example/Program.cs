/// <summary>
/// Starts the program by handing console input to Game.Run.
/// </summary>
class Program
{
    static void Main() => Game.Run(System.Console.In);
}
