using System;

/// <summary>
/// The Player: loads the game's scene, or with the argument "trajectory" the prototypes' scene, and
/// plays it at 60 frames a second in step with the wall clock, taking commands from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] i_Args)
    {
        Host host = new Host();
        host.Start(i_Args.Length > 0 ? i_Args[0] : GameScene.k_Name);
        host.Run(Console.In);
        return 0;
    }
}
