using System;
using System.IO;
using UnityEngine;

// Builds the show's scene for the koreography file given and runs its frames until the show quits.
Show show = new Show(File.ReadAllText(args[0]));
PlayerLoop.Run(float.PositiveInfinity);
Console.WriteLine("show ended at " + show.music.time + " s of " + show.music.clip.length + " s");
