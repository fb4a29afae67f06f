/*
 * Drives the game through a static Host: the first Load starts the host once. Every Load then
 * switches touch off, loads the scene and waits 0.1 s. Type sends each command to the host while
 * Console.Out points at a StringWriter, and returns the captured text. Console output and the host
 * are process-wide, so test parallelization is turned off for the assembly. The remaining helpers
 * find GameObjects and components by name or type.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example as a user does: loads a scene and types commands, keeping what is printed.</summary>
static class Play
{
    /// <summary>
    /// Set after Host.Start, so the host starts only once per test run.
    /// </summary>
    static bool started;

    public static void Load(string scene)
    {
        if (!started)
        {
            Host.Start();
            started = true;
        }
        // Touch is switched off on every load so that a test which turned it on does not affect
        // the next one.
        Type("touch off", "load " + scene, "wait 0.1");
    }

    /// <summary>Runs the commands and returns what the game printed meanwhile.</summary>
    public static string Type(params string[] lines)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string line in lines)
            {
                Host.Run(line);
            }
        }
        finally
        {
            // Restored in finally, so a command that throws still gives the console back.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static GameObject Find(string name) => Host.Find(name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    public static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static Node Node(string name) => Get<Node>(name);

    public static NodeManager Nodes => One<NodeManager>();

    public static bool Linked(string a, string b) => Nodes.Connectionbetween(Node(a), Node(b));

    public static SpriteRenderer Sprite(string name) => Get<SpriteRenderer>(name);

    public static Audio Sound => One<Audio>();

    public static float Volume(string name) => Get<AudioSource>(name).volume;

    /// <summary>
    /// A prefix match, so it also finds objects whose names carry a suffix after the given text.
    /// </summary>
    public static bool Exists(string prefix) => UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name.StartsWith(prefix));
}
