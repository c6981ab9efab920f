using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using IO.Swagger.Client;
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Example
{
    /// <summary>
    /// Does the engine's part: builds the scene, runs frames and passes on a person's taps and typing,
    /// one line of standard input each, printing the screen after each.
    /// </summary>
    public static class Program
    {
        const float FrameLength = 0.05f;

        public static void Main(string[] args)
        {
            Configuration.BasePath = args.Length > 0 ? args[0] : Configuration.BasePath;
            Start();
            Console.Write(Screen());
            for (string line; (line = Console.ReadLine()) != null;)
            {
                Console.WriteLine("> " + line);
                Run(line);
                Console.Write(Screen());
            }
        }

        public static void Start()
        {
            Scene.Build();
            Engine.Frame(0f);
        }

        /// <summary>
        /// A tap "Component Method [args]", "set Component field.path value" or "wait seconds"; then a frame.
        /// A word in double quotes may hold spaces.
        /// </summary>
        public static void Run(string line)
        {
            string[] words = Regex.Matches(line, "\"[^\"]*\"|[^ ]+").Select(word => word.Value.Trim('"')).ToArray();
            if (words.Length == 0)
            {
                return;
            }
            Engine.Catch(() =>
            {
                if (words[0] == "wait")
                {
                    Wait(float.Parse(words[1]));
                }
                else if (words[0] == "set")
                {
                    Enter(At(Find(words[1]), words[2]), string.Join(" ", words.Skip(3)));
                }
                else
                {
                    Tap(Find(words[0]), words[1], words.Skip(2).ToArray());
                }
            });
            Engine.Frame(0f);
        }

        public static void Wait(float seconds)
        {
            for (float time = 0f; time < seconds - 1e-4f; time += FrameLength)
            {
                Engine.Frame(Math.Min(FrameLength, seconds - time));
            }
        }

        /// <summary>
        /// The first active component of that type's name, in the order the screen prints.
        /// </summary>
        public static Component Find(string typeName)
        {
            return Active(Engine.Roots).SelectMany(t => t.gameObject.GetComponents<Component>())
                .FirstOrDefault(c => c.GetType().Name == typeName) ?? throw new Exception("No active " + typeName);
        }

        static IEnumerable<Transform> Active(IEnumerable<Transform> transforms)
        {
            return transforms.Where(t => t.gameObject.activeSelf).SelectMany(t => new[] { t }.Concat(Active(Children(t))));
        }

        static IEnumerable<Transform> Children(Transform transform) => Enumerable.Range(0, transform.childCount).Select(transform.GetChild);

        static void Tap(Component component, string name, string[] args)
        {
            MethodInfo method = component.GetType().GetMethod(name) ?? throw new Exception("No method " + name);
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length > 0 && parameters[parameters.Length - 1].ParameterType == typeof(string))
            {
                args = args.Take(parameters.Length - 1).Append(string.Join(" ", args.Skip(parameters.Length - 1))).ToArray();
            }
            method.Invoke(method.IsStatic ? null : component, parameters.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
        }

        static object Convert(string value, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (string item in value.Split(','))
                {
                    list.Add(Convert(item, type.GetGenericArguments()[0]));
                }
                return list;
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value at a field path, public or private, such as "panelLogin.inputEmail".
        /// </summary>
        public static object At(object target, string path)
        {
            foreach (string name in path.Split('.'))
            {
                target = Scene.Field(target.GetType(), name).GetValue(target);
            }
            return target;
        }

        /// <summary>
        /// Typing into an InputField, or a Dropdown's value, or a Toggle.
        /// </summary>
        static void Enter(object target, string value)
        {
            if (target is InputField input)
            {
                input.text = value;
            }
            else if (target is Dropdown dropdown)
            {
                dropdown.value = int.Parse(value);
            }
            else
            {
                ((Toggle)target).isOn = bool.Parse(value);
            }
        }

        /// <summary>
        /// Each active object of the scene by depth, with its text on one line where it has one and
        /// what its components show.
        /// </summary>
        public static string Screen()
        {
            var screen = new StringBuilder();
            Print(Engine.Roots.ToList(), 0, screen);
            return screen.ToString();
        }

        static void Print(IEnumerable<Transform> transforms, int depth, StringBuilder screen)
        {
            foreach (Transform transform in transforms.Where(t => t.gameObject.activeSelf))
            {
                GameObject gameObject = transform.gameObject;
                string text = gameObject.GetComponent<Text>()?.text ?? gameObject.GetComponent<InputField>()?.text;
                screen.Append(' ', depth * 2).Append(gameObject.name)
                    .Append(string.IsNullOrEmpty(text) ? string.Empty : ": " + text.Replace("\n", " | "))
                    .AppendJoin(string.Empty, gameObject.GetComponents<Component>().Select(Shows))
                    .AppendLine();
                Print(Children(transform).ToList(), depth + 1, screen);
            }
        }

        /// <summary>
        /// What a component shows beyond text: a picture's size, a choice, a place, a fade, a video, a camera.
        /// </summary>
        static string Shows(Component component)
        {
            return component switch
            {
                RawImage image when image.texture != null => string.Format(" [{0}x{1}]", image.texture.width, image.texture.height),
                Dropdown dropdown => string.Format(" (value {0})", dropdown.value),
                Toggle toggle => toggle.isOn ? " (on)" : " (off)",
                RectTransform rect when rect.anchoredPosition.x != 0f || rect.anchoredPosition.y != 0f => string.Format(" at ({0:0.##}, {1:0.##})", rect.anchoredPosition.x, rect.anchoredPosition.y),
                CanvasGroup group when group.alpha < 1f => string.Format(" (alpha {0:0.##})", group.alpha),
                MediaPlayerCtrl player => player.isPlaying ? (" (playing " + player.url).TrimEnd() + ")" : " (stopped)",
                Renderer renderer when renderer.material.mainTexture is WebCamTexture camera => string.Format(" (camera {0}, x scale {1:0.##})", camera.deviceName, renderer.transform.localScale.x),
                _ => string.Empty,
            };
        }
    }
}
