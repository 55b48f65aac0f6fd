// Plays the engine's part: makes the scene object that holds ui.scene.Global, then runs frames
// (about 60 a second) until Ctrl+C or "quit", or for the number of frames given as the first
// argument. Lines typed on the console drive the pointer and show the screen, as nothing is drawn:
//   screen            the texts and images shown now, with their centres in screen pixels
//   tap X Y           a tap at X, Y (screen pixels from the top left)
//   drag X1 Y1 X2 Y2  press at X1, Y1, move to X2, Y2 over a quarter second, release
//   type WORDS        types the words into the text field shown (the chat's)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using TMPro;
using ui;
using ui.scene;
using UnityEngine;

var frames = args.Length > 0 ? int.Parse(args[0]) : -1;
var stop = false;
Console.CancelKeyPress += (_, e) => {
	e.Cancel = true;
	stop = true;
};
var lines = new BlockingCollection<string>();
new Thread(() => {
	string line;
	while ((line = Console.ReadLine()) != null)
		lines.Add(line);
}) { IsBackground = true }.Start();

var pointer = new Queue<(float x, float y, bool down)>();
void Point(float x, float y, bool down) => pointer.Enqueue((x, Screen.height - y, down));

new GameObject("Global").AddComponent<Global>();
int n = 0;
for (; !stop && n != frames; n++) {
	while (pointer.Count == 0 && lines.TryTake(out var line)) {
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var p = Array.ConvertAll(w.Length > 1 ? w[1..] : new string[0], s => float.TryParse(s, out var f) ? f : 0f);
		if (w.Length == 0)
			continue;
		if (w[0] == "quit")
			stop = true;
		else if (w[0] == "tap" && p.Length == 2) {
			Point(p[0], p[1], true);
			Point(p[0], p[1], false);
		} else if (w[0] == "drag" && p.Length == 4) {
			for (int i = 0; i <= 15; i++)
				Point(p[0] + (p[2] - p[0]) * i / 15, p[1] + (p[3] - p[1]) * i / 15, true);
			Point(p[2], p[3], false);
		} else if (w[0] == "screen") {
			var root = UiRoot.GetRootRt();
			for (int i = 0; i < root.childCount; i++) {
				var rt = root.GetChild(i);
				var text = rt.GetComponent<TextMeshProUGUI>();
				if (rt.gameObject.activeSelf && (text != null || rt.GetComponent<UnityEngine.UI.Image>()?.sprite != null))
					Console.WriteLine((int)(Screen.width / 2 + rt.localPosition.x) + " " + (int)(Screen.height / 2 - rt.localPosition.y) + "  " + (text != null ? "\"" + text.text + "\"" : rt.gameObject.name));
			}
		} else if (w[0] == "type" && w.Length > 1) {
			var root = UiRoot.GetRootRt();
			for (int i = 0; i < root.childCount; i++)
				if (root.GetChild(i).gameObject.activeSelf && root.GetChild(i).GetComponent<TMP_InputField>() is { } field)
					field.text = line.Substring(line.IndexOf("type") + 5);
		} else
			Console.WriteLine("screen | tap X Y | drag X1 Y1 X2 Y2 | type WORDS | quit");
	}
	if (pointer.Count > 0) {
		var (x, y, down) = pointer.Dequeue();
		Input.mousePosition = new Vector3(x, y, 0f);
		Input.SetMouseButton(0, down);
	}
	PlayerLoop.Frame(1f / 60);
	Thread.Sleep(16);
}
Console.WriteLine("Stopped after " + n + " frames.");
