// play: the host's part of the game -- what the Unity player does. It registers the scenes and prefabs (built as code in Scenes),
// loads the first scene, and runs the frame loop while reading the user's commands from standard input.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Play
{
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "1_BeginScene");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string o = Command(line);
			if (o.Length > 0) Console.Write(o);
		}
	}

	// Any start scene is reached as the game reaches it: the begin scene connects, enters a room and opens the title first.
	public static void Start(string scene)
	{
		Engine.Reset();
		Scenes.Register();
		Engine.Load("1_BeginScene");
		if (scene == "1_BeginScene") return;
		for (int i = 0; i < 60 && Engine.scene != "2_Title"; i++) Engine.Step();
		if (scene != "2_Title") Command("load " + scene);
	}

	public static void Wait(int frames) { for (int i = 0; i < frames; i++) Engine.Step(); }

	// One command: wait N | key K N | send OBJECT MESSAGE [ARG] | load SCENE | look. Returns what it prints.
	public static string Command(string line)
	{
		var w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		switch (w[0])
		{
			case "wait": Wait(int.Parse(w[1])); break;
			case "key":
				var ks = w[1].Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToList();
				Engine.keys.UnionWith(ks); Wait(int.Parse(w[2])); Engine.keys.ExceptWith(ks);
				break;
			case "send":
				var go = GameObject.Find(w[1]);
				if (go == null) return "no active object " + w[1] + "\n";
				if (w.Length > 3) go.SendMessage(w[2], int.TryParse(w[3], out int n) ? (object)n : w[3]);
				else go.SendMessage(w[2]);
				break;
			case "load": Application.LoadLevel(w[1]); Wait(1); break;
			case "look": return Look();
			default: return "commands: wait N | key K N | send OBJECT MESSAGE [ARG] | load SCENE | look\n";
		}
		return "";
	}

	public static string Look()
	{
		var s = new StringBuilder("scene " + Engine.scene + ", time " + Time.time.ToString("F2") + "\n");
		foreach (var l in UnityEngine.Object.FindObjectsOfType<UILabel>()) s.Append("label ").Append(l.name).Append(": ").Append(l.text).Append('\n');
		foreach (var p in UnityEngine.Object.FindObjectsOfType<UISprite>())
			s.Append("sprite ").Append(p.name).Append(": ").Append(p.spriteName).Append(" fill ").Append(p.fillAmount.ToString("F2")).Append(' ').Append(p.color).Append('\n');
		foreach (var b in Engine.guiBoxes) s.Append("box: ").Append(b).Append('\n');
		foreach (var pc in UnityEngine.Object.FindObjectsOfType<PlayerControl>())
			s.Append("player ").Append(pc.name).Append(" team ").Append(pc.team).Append(" hp ").Append(pc.Hp).Append('/').Append(pc.MaxHp).Append(" mp ").Append(pc.Mp)
				.Append(" state ").Append(pc.animator.stateName).Append(" at ").Append(pc.transform.position).Append('\n');
		return s.ToString();
	}
}
