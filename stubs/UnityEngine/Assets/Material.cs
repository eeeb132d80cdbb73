// Stand-in for the Unity engine (UnityEngine): Material (a shader with named float and texture properties) and Shader.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> _found = new Dictionary<string, Shader>();

        static Shader()
        {
            EngineHost.OnReset += () => _found.Clear();
        }

        Shader(string name)
        {
            this.name = name;
        }

        /// <summary>Every shader is found (there is no renderer to miss one); the same name gives the same shader.</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!_found.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader(name);
                _found[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        Shader _shader;
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            _shader = shader;
            name = "";
        }

        /// <summary>A copy of source: its shader, name and property values.</summary>
        public Material(Material source)
        {
            _shader = source._shader;
            name = source.name;
            foreach (var pair in source._floats) _floats[pair.Key] = pair.Value;
            foreach (var pair in source._textures) _textures[pair.Key] = pair.Value;
        }

        public Shader shader { get { return _shader; } set { _shader = value; } }

        /// <summary>The "_MainTex" texture.</summary>
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetFloat(string name, float value) { _floats[name] = value; }

        /// <summary>0 for a property never set.</summary>
        public float GetFloat(string name)
        {
            float value;
            return _floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetTexture(string name, Texture value) { _textures[name] = value; }

        /// <summary>null for a property never set.</summary>
        public Texture GetTexture(string name)
        {
            Texture value;
            return _textures.TryGetValue(name, out value) ? value : null;
        }
    }
}
