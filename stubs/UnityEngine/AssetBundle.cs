// Stand-in for Unity's engine (UnityEngine): AssetBundle. A bundle file here is plain JSON:
//   {"assets":[{"name":"id00000013","root":NODE}, ...]}
//   NODE = {"name":..., "position":[x,y,z], "rotation":[x,y,z,w], "scale":[x,y,z],
//           "mesh":{"vertices":[x,y,z,...], "triangles":[i,j,k,...], "colors":[r,g,b,a,...]},
//           "children":[NODE,...]}            (everything but "name" optional)
// LoadAsset<GameObject> builds an asset's tree once as a prefab (isPrefab on its root); a node
// with a mesh gets a MeshFilter and a MeshRenderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, JsonElement> m_Assets = new Dictionary<string, JsonElement>(StringComparer.OrdinalIgnoreCase);
        readonly List<string> m_Names = new List<string>();
        readonly Dictionary<string, GameObject> m_Loaded = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        Material m_Material;

        /// <summary>Null when the file is missing or not in the bundle format.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            try
            {
                if (!File.Exists(path))
                {
                    return null;
                }
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
                AssetBundle bundle = new AssetBundle();
                bundle.name = Path.GetFileName(path);
                foreach (JsonElement asset in doc.RootElement.GetProperty("assets").EnumerateArray())
                {
                    string name = asset.GetProperty("name").GetString();
                    bundle.m_Assets[name] = asset.GetProperty("root").Clone();
                    bundle.m_Names.Add(name);
                }
                return bundle;
            }
            catch (Exception e)
            {
                Debug.Log("AssetBundle.LoadFromFile: cannot read " + path + ": " + e.Message);
                return null;
            }
        }

        public string[] GetAllAssetNames()
        {
            string[] names = new string[m_Names.Count];
            for (int i = 0; i < names.Length; i++)
            {
                // Every asset is listed under the fixed folder assets/models here, unlike Unity,
                // which lists each asset's own project path.
                names[i] = "assets/models/" + m_Names[i].ToLowerInvariant() + ".prefab";
            }
            return names;
        }

        /// <summary>The asset's tree as a prefab (the same object on every call); null when absent.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            // Only GameObject loads here, and only by the bare asset name in any case, so a path
            // from GetAllAssetNames gives null; Unity also loads other asset types and accepts the
            // full path.
            if (typeof(T) != typeof(GameObject) || !m_Assets.TryGetValue(name, out JsonElement root))
            {
                return null;
            }
            if (!m_Loaded.TryGetValue(name, out GameObject prefab))
            {
                prefab = new GameObject(m_Names.Find(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)));
                prefab.isPrefab = true;
                BuildNode(prefab, root);
                m_Loaded[name] = prefab;
            }
            return prefab as T;
        }

        /// <summary>Forgets the loaded assets; objects already instantiated from them keep their meshes.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            // The unloadAllLoadedObjects argument is ignored; in Unity, true also destroys the
            // objects already loaded from the bundle.
            m_Assets.Clear();
            m_Names.Clear();
            m_Loaded.Clear();
        }

        void BuildNode(GameObject go, JsonElement node)
        {
            Transform t = go.transform;
            if (node.TryGetProperty("position", out JsonElement p))
            {
                t.localPosition = new Vector3(F(p, 0), F(p, 1), F(p, 2));
            }
            if (node.TryGetProperty("rotation", out JsonElement r))
            {
                t.localRotation = new Quaternion(F(r, 0), F(r, 1), F(r, 2), F(r, 3));
            }
            if (node.TryGetProperty("scale", out JsonElement s))
            {
                t.localScale = new Vector3(F(s, 0), F(s, 1), F(s, 2));
            }
            if (node.TryGetProperty("mesh", out JsonElement m))
            {
                go.AddComponent<MeshFilter>().sharedMesh = BuildMesh(m, go.name);
                if (m_Material == null)
                {
                    m_Material = new Material();
                    m_Material.name = "Default";
                }
                go.AddComponent<MeshRenderer>().sharedMaterial = m_Material;
            }
            if (node.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement childNode in children.EnumerateArray())
                {
                    string childName = childNode.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject";
                    GameObject child = new GameObject(childName);
                    child.transform.SetParent(t, false);
                    BuildNode(child, childNode);
                }
            }
        }

        static Mesh BuildMesh(JsonElement m, string name)
        {
            Mesh mesh = new Mesh();
            mesh.name = name;
            if (m.TryGetProperty("vertices", out JsonElement v))
            {
                Vector3[] vertices = new Vector3[v.GetArrayLength() / 3];
                for (int i = 0; i < vertices.Length; i++)
                {
                    vertices[i] = new Vector3(F(v, 3 * i), F(v, 3 * i + 1), F(v, 3 * i + 2));
                }
                mesh.vertices = vertices;
            }
            if (m.TryGetProperty("triangles", out JsonElement tr))
            {
                int[] triangles = new int[tr.GetArrayLength()];
                for (int i = 0; i < triangles.Length; i++)
                {
                    triangles[i] = tr[i].GetInt32();
                }
                mesh.triangles = triangles;
            }
            if (m.TryGetProperty("colors", out JsonElement c))
            {
                Color[] colors = new Color[c.GetArrayLength() / 4];
                for (int i = 0; i < colors.Length; i++)
                {
                    colors[i] = new Color(F(c, 4 * i), F(c, 4 * i + 1), F(c, 4 * i + 2), F(c, 4 * i + 3));
                }
                mesh.colors = colors;
            }
            return mesh;
        }

        static float F(JsonElement array, int index)
        {
            return array[index].GetSingle();
        }
    }
}
