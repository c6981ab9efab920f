/*
 * Builds the object tree the example runs against: an inactive Prefabs holder with one screen
 * template for each UiState after the first, and a Canvas holding Main, UiManager's children, the
 * error panel, the video controller and the camera preview. Set and Field wire references by
 * reflection, reaching private fields anywhere up the class chain. Fill then gives every empty
 * object-typed serialized field a new child and fills each new component in turn, so screens need
 * no hand wiring.
 */
using System;
using System.Linq;
using System.Reflection;
using Catch.Ui;
using UnityEngine;

namespace Catch.Example
{
    /// <summary>
    /// Builds what the engine would load from the scene: Main with UiManager, the error panel, the
    /// video controller, the camera preview and one prefab for each screen.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// DeclaredOnly limits each lookup to one class, so Field and Fill climb BaseType
        /// themselves, which lets them reach private fields declared on base classes.
        /// </summary>
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Build()
        {
            Engine.Clear();
            // The camera list is replaced before the camera preview is added: a back camera, then
            // a front-facing one.
            WebCamTexture.devices = new[] { new WebCamDevice("Back camera", false), new WebCamDevice("Front camera", true) };
            var prefabs = new GameObject("Prefabs");
            // Prefabs stays inactive, and both the screen printout and Program.Find skip inactive
            // objects and their children, so templates never print or answer taps.
            prefabs.SetActive(false);
            var canvas = new GameObject("Canvas");
            canvas.SetActive(false);

            GameObject main = Child(canvas, "Main");
            var uiManager = main.AddComponent<UiManager>();
            main.AddComponent<Main>().uiManager = uiManager;
            // Every UiState but the first gets a template; for SignIn that is object ScreenSignIn
            // holding a Catch.Ui.ScreenSignIn, stored in UiManager's prefabScreenSignIn field.
            foreach (UiState state in Enum.GetValues<UiState>().Skip(1))
            {
                GameObject prefab = Child(prefabs, "Screen" + state);
                // The class is looked up by name in UiScreen's assembly, so each state needs a
                // class named Screen plus the state's name.
                var screen = (UiScreen)prefab.AddComponent(typeof(UiScreen).Assembly.GetType("Catch.Ui.Screen" + state));
                screen.state = state;
                screen.isBackEnabled = state == UiState.Profile || state == UiState.Settings;
                screen.isVideoStreamEnabled = state == UiState.VideoFullscreen || state == UiState.Question || state == UiState.FinalRound;
                screen.isMyProfileEnabled = state == UiState.NextShow || state == UiState.Settings;
                screen.scaleVideo = new Vector2(1f, 1f);
                Fill(screen);
                if (state == UiState.SignIn)
                {
                    // Only the main panel shows at first, as the scene has it.
                    ((Component)Field(screen.GetType(), "panelLogin").GetValue(screen)).gameObject.SetActive(false);
                    ((Component)Field(screen.GetType(), "panelRegister").GetValue(screen)).gameObject.SetActive(false);
                }
                if (state == UiState.Settings)
                {
                    // The knob sits to one side, as the scene has it; off mirrors it.
                    ((RectTransform)Field(screen.GetType(), "rectKnob").GetValue(screen)).anchoredPosition = new Vector2(20f, 0f);
                }
                Set(uiManager, "prefabScreen" + state, prefab);
            }
            GameObject video = Child(main, "VideoStream");
            Set(uiManager, "transformVideoStream", video.transform);
            Set(uiManager, "goVideoStream", video);
            Set(uiManager, "ezVideoStream", video.AddComponent<MediaPlayerCtrl>());
            GameObject back = Child(main, "Back");
            Set(uiManager, "transformBack", back.transform);
            Set(uiManager, "goBack", back);
            GameObject myProfile = Child(main, "MyProfile");
            Set(uiManager, "goMyProfile", myProfile);
            Set(uiManager, "buttonMyProfile", Fill(myProfile.AddComponent<ButtonProfile>()));
            GameObject numViewers = Child(main, "NumViewers");
            Set(uiManager, "goNumViewers", numViewers);
            Set(uiManager, "textNumViewers", numViewers.AddComponent<UnityEngine.UI.Text>());

            Fill(Child(canvas, "PanelError").AddComponent<PanelError>());
            GameObject ez = Child(canvas, "EZController");
            // mediaPlayerCtrl is set before Fill, which fills only null fields, so it keeps this
            // player on the same object instead of getting a new child.
            Set(ez.AddComponent<EZController>(), "mediaPlayerCtrl", ez.AddComponent<MediaPlayerCtrl>());
            Fill(ez.GetComponent<EZController>());
            GameObject webcam = Child(canvas, "WebcamPlayer");
            // The screen printout reads this Renderer's material texture for the camera name and x
            // scale once that texture is a WebCamTexture.
            webcam.AddComponent<Renderer>();
            webcam.AddComponent<WebcamPlayer>();
            // The canvas stays inactive while it is built and is turned on only here, after every
            // reference above is in place.
            canvas.SetActive(true);
        }

        static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        static void Set(object target, string field, object value) => Field(target.GetType(), field).SetValue(target, value);

        public static FieldInfo Field(Type type, string name)
        {
            // Searches the given class, then each base class in turn; a name found at no level
            // ends in an exception once the chain runs past its root.
            return type.GetField(name, Fields) ?? Field(type.BaseType, name);
        }

        /// <summary>
        /// Gives each empty serialized field a child object of its type (arrays three long), and so on down.
        /// </summary>
        static T Fill<T>(T component) where T : Component
        {
            // Panels get their rectTransform from the object's own transform, which must then be a
            // RectTransform, and a new CanvasGroup.
            if (component is Panel panel)
            {
                panel.rectTransform = (RectTransform)panel.transform;
                panel.canvasGroup = panel.gameObject.AddComponent<CanvasGroup>();
            }
            // Walks from the concrete class up to, but not including, Component, so fields of
            // every class in between are filled too.
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                // Value-type fields never read as null and fields already set are kept, so only
                // empty references are filled.
                foreach (FieldInfo field in type.GetFields(Fields).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(component) == null))
                {
                    Type element = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                    // Strings and other data are left alone; only sprites, GameObjects and
                    // components, Transforms included, get made.
                    if (element != typeof(Sprite) && element != typeof(GameObject) && !typeof(Component).IsAssignableFrom(element))
                    {
                        continue;
                    }
                    if (!field.FieldType.IsArray)
                    {
                        field.SetValue(component, Make(component.gameObject, field.Name, element));
                        continue;
                    }
                    // Arrays get three elements, children named after the field plus the index: a
                    // field images gives images0, images1 and images2.
                    var array = Array.CreateInstance(element, 3);
                    for (int i = 0; i < 3; i++)
                    {
                        array.SetValue(Make(component.gameObject, field.Name + i, element), i);
                    }
                    field.SetValue(component, array);
                }
            }
            return component;
        }

        static object Make(GameObject parent, string name, Type type)
        {
            if (type == typeof(Sprite))
            {
                return new Sprite() { name = name };
            }
            GameObject child = Child(parent, name);
            if (type == typeof(GameObject))
            {
                return child;
            }
            // A Transform field takes the new child's own transform; any other component is added
            // and filled in turn, so filling reaches all the way down.
            return typeof(Transform).IsAssignableFrom(type) ? child.transform : Fill(child.AddComponent(type));
        }
    }
}
