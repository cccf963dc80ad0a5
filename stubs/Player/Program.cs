// The start: does the host's part of the engine (loads the first scene, runs frames, takes typed input).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace TelsaFen.MeldaVel.Player
{
	static class Program
	{
		static volatile bool quit;

		/// <summary>
		/// Unlike the Unity player, which does not copy its command-line arguments into
		/// PlayerPrefs, this host saves each Key=Value argument there before the first scene loads,
		/// as an int when the value parses as one and as a string otherwise.
		/// </summary>
		static int Main(string[] args)
		{
			foreach (var arg in args)
			{
				var i = arg.IndexOf('=');
				if (i <= 0)
				{
					Console.WriteLine("not Key=Value: " + arg);
				}
				else if (int.TryParse(arg.Substring(i + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var n))
				{
					PlayerPrefs.SetInt(arg.Substring(0, i), n);
				}
				else
				{
					PlayerPrefs.SetString(arg.Substring(0, i), arg.Substring(i + 1));
				}
			}
			PlayerPrefs.Save();
			SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("== scene " + scene.name);
			SceneManager.LoadScene("Loading");
			new Thread(ReadCommands) { IsBackground = true }.Start();
			while (!quit)
			{
				EngineLoop.PacedFrame();
			}
			EngineLoop.Run(1);
			return 0;
		}

		/// <summary>
		/// Reads commands on a background thread and runs each on the loop, waiting until it has run.
		/// </summary>
		static void ReadCommands()
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
				{
					continue;
				}
				if (words[0] == "quit")
				{
					break;
				}
				if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
				{
					Thread.Sleep(TimeSpan.FromSeconds(seconds));
				}
				else if ((words[0] == "drag" || words[0] == "hold") && words.Length == 5 && Numbers(words, out var p))
				{
					// One step a frame: down, four moves, up (hold: the finger stays down).
					for (var i = 0; i <= 5; i++)
					{
						var at = new Vector3((float)(p[0] + (p[2] - p[0]) * i / 5), (float)(p[1] + (p[3] - p[1]) * i / 5), 0);
						var down = i < 5 || words[0] == "hold";
						OnLoop(() => Input.SetMouse(at, down));
					}
				}
				else
				{
					OnLoop(() => Run(words, line.Trim()));
				}
			}
			quit = true;
		}

		static void OnLoop(Action action)
		{
			using (var done = new ManualResetEventSlim())
			{
				EngineLoop.Post(() =>
				{
					try
					{
						action();
					}
					catch (Exception e)
					{
						e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
						Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
					}
					finally
					{
						done.Set();
					}
				});
				done.Wait();
			}
		}

		static void Run(string[] words, string line)
		{
			switch (words[0])
			{
				case "screen":
					foreach (var t in Object.FindObjectsOfType<Text>().Where(t => Active(t) && !string.IsNullOrEmpty(t.text)))
					{
						Console.WriteLine(PathOf(t.transform) + ": " + t.text);
					}
					foreach (var b in Object.FindObjectsOfType<Button>().Where(b => Active(b) && Label(b) != null))
					{
						Console.WriteLine("[button] " + Label(b));
					}
					return;
				case "click" when words.Length > 1:
					var label = line.Substring(5).Trim();
					var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => Active(b) && Label(b) == label);
					if (button == null)
					{
						Console.WriteLine("no active button " + label);
						return;
					}
					button.onClick.Invoke();
					return;
				case "call" when words.Length > 1 && words.Length <= 3 && words[1].LastIndexOf('.') > 0:
					var dot = words[1].LastIndexOf('.');
					var target = Find(words[1].Substring(0, dot));
					if (target == null)
					{
						return;
					}
					var name = words[1].Substring(dot + 1);
					var method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == words.Length - 2);
					if (method == null)
					{
						Console.WriteLine("no public " + name + " with " + (words.Length - 2) + " argument(s) on " + target.GetType().Name);
						return;
					}
					method.Invoke(target, method.GetParameters()
						.Select(q => Convert.ChangeType(words[2], q.ParameterType, CultureInfo.InvariantCulture)).ToArray());
					return;
				case "pointer" when words.Length == 3:
					var handler = Find(words[1]);
					if (handler == null)
					{
						return;
					}
					var data = new PointerEventData(null) { pointerEnter = handler.gameObject };
					if (words[2] == "down" && handler is IPointerDownHandler d)
					{
						d.OnPointerDown(data);
					}
					else if (words[2] == "up" && handler is IPointerUpHandler u)
					{
						u.OnPointerUp(data);
					}
					else if (words[2] == "enter" && handler is IPointerEnterHandler e)
					{
						e.OnPointerEnter(data);
					}
					else
					{
						Console.WriteLine(handler.GetType().Name + " takes no pointer " + words[2]);
					}
					return;
				case "location" when words.Length == 3 && Numbers(words, out var ll):
					Input.location.SetLastData(ll[0], ll[1]);
					return;
				case "heading" when words.Length == 2 && Numbers(words, out var h):
					Input.compass.SetTrueHeading((float)h[0]);
					return;
			}
			Console.WriteLine("unknown command: " + line);
		}

		/// <summary>
		/// The N-th (0-based) active component of the scene whose type's simple name is TYPE, from "TYPE[.N]".
		/// </summary>
		static MonoBehaviour Find(string spec)
		{
			var parts = spec.Split('.');
			var index = 0;
			if (parts.Length > 2 || parts.Length == 2 && !int.TryParse(parts[1], out index))
			{
				Console.WriteLine("not TYPE[.N]: " + spec);
				return null;
			}
			var found = Object.FindObjectsOfType<MonoBehaviour>().Where(b => Active(b) && b.GetType().Name == parts[0]).ToList();
			if (index < 0 || index >= found.Count)
			{
				Console.WriteLine("no active " + spec + (found.Count > 0 ? " (" + found.Count + " active, counted from 0)" : ""));
				return null;
			}
			return found[index];
		}

		static bool Active(Behaviour b)
		{
			return b.enabled && b.gameObject.activeInHierarchy;
		}

		static string Label(Button b)
		{
			return b.GetComponentsInChildren<Text>().Where(Active).Select(t => t.text).FirstOrDefault(s => !string.IsNullOrEmpty(s));
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		static bool Numbers(string[] words, out double[] values)
		{
			values = new double[words.Length - 1];
			for (var i = 1; i < words.Length; i++)
			{
				if (!double.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i - 1]))
				{
					return false;
				}
			}
			return true;
		}
	}
}
