// Plays the engine's part: makes the scene object that holds ui.scene.Global, then runs frames
// (about 60 a second) until Ctrl+C, or for the number of frames given as the first argument.
using System;
using System.Threading;
using ui.scene;
using UnityEngine;

var frames = args.Length > 0 ? int.Parse(args[0]) : -1;
var stop = false;
Console.CancelKeyPress += (_, e) => {
	e.Cancel = true;
	stop = true;
};

new GameObject("Global").AddComponent<Global>();
int n = 0;
for (; !stop && n != frames; n++) {
	PlayerLoop.Frame(1f / 60);
	Thread.Sleep(16);
}
Console.WriteLine("Stopped after " + n + " frames.");
