// Stand-in for Unity's rendering side: textures, sprites, materials, renderers, animators, the canvas
// and rect transforms. Nothing is drawn; each keeps what the scripts set so that the host can show
// it. Only what the scripts and the example call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
        public Texture2D mainTexture;
        public int renderQueue;

        public void SetFloat(string name, float value)
        {
        }

        public void SetInt(string name, int value)
        {
        }

        public void EnableKeyword(string keyword)
        {
        }

        public void DisableKeyword(string keyword)
        {
        }

        internal Material Copy()
        {
            return (Material)MemberwiseClone();
        }
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };

        public Material material
        {
            get { return materials[0]; }
            set { materials[0] = value; }
        }

        internal override Component CopyTo(GameObject target)
        {
            Renderer copy = (Renderer)base.CopyTo(target);
            copy.materials = materials.Select(m => m?.Copy()).ToArray();
            return copy;
        }
    }

    /// <summary>
    /// Keeps its parameters; a trigger stays set, as nothing here plays the clips that would use it.
    /// </summary>
    public class Animator : Component
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public bool enabled = true;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out bool value) && value;
        }

        internal override Component CopyTo(GameObject target)
        {
            Animator copy = (Animator)base.CopyTo(target);
            copy.parameters = new Dictionary<string, bool>(parameters);
            return copy;
        }
    }

    public class Canvas : Component
    {
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        SrcAlpha,
        OneMinusSrcAlpha
    }

    public enum RenderQueue
    {
        Transparent = 3000
    }
}
