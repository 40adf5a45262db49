// Stand-in for the Unity engine (UnityEngine): textures, materials, lines, cameras, the immediate
// GUI and the log. Nothing is drawn: the GUI prints what it would show to standard output.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Takes the image's own width and height from a PNG's header; false for other data.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public sealed class Material : Object
    {
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public sealed class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[2];
        public Material material;
        public float startWidth = 1;
        public float endWidth = 1;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get { return positions.Length; }
        }

        public void SetVertexCount(int count)
        {
            Array.Resize(ref positions, count);
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public sealed class Camera : Component
    {
        /// <summary>
        /// The first camera in the scene.
        /// </summary>
        public static Camera main
        {
            get { return FindObjectOfType<Camera>(); }
        }

        /// <summary>
        /// Calls the object's scripts as a frame would: before rendering, on the image, after it.
        /// </summary>
        public void Render()
        {
            gameObject.Call("OnPreRender");
            gameObject.Call("OnRenderImage", new RenderTexture(Screen.width, Screen.height), new RenderTexture(Screen.width, Screen.height));
            gameObject.Call("OnPostRender");
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class GUIStyle
    {
        public static GUIStyle none { get; } = new GUIStyle();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
            Console.WriteLine(text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Console.WriteLine("[texture {0}x{1} at {2},{3}]", image.width, image.height, position.x, position.y);
        }

        /// <summary>
        /// True in the frame the left button goes down inside it. The mouse's y counts up from the
        /// bottom of the screen, the GUI's down from the top.
        /// </summary>
        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            var mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            return Input.GetMouseButtonDown(0) && position.Contains(mouse);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class ImageEffectOpaque : Attribute
    {
    }
}
