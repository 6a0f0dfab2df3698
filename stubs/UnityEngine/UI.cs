// Stand-in for the Unity engine (not the engine): the UI, event, pointer and web request types the
// scripts use. Nothing is drawn; a Text keeps a mesh of one quad per character for its effects.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
    }
}

namespace UnityEngine.Events
{
    /// <summary>A call set up in the scene: target, public method and its argument, serialized as the engine keeps them.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public Object argument;
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<PersistentCall> m_Calls = new List<PersistentCall>();

        /// <summary>What the scene editor does when a call is wired to the event.</summary>
        public void AddPersistentCall(Object target, string methodName, Object argument) =>
            m_Calls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        public void Invoke()
        {
            foreach (PersistentCall call in m_Calls.ToArray())
            {
                MethodInfo method = call.target.GetType().GetMethod(call.methodName);
                try
                {
                    method.Invoke(call.target, method.GetParameters().Length == 1 ? new object[] { call.argument } : null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    /// <summary>Setting text rebuilds the mesh: one quad per character, side by side, then each mesh effect on the object.</summary>
    public class Text : Graphic
    {
        public const float CharWidth = 10f, CharHeight = 20f;
        [SerializeField] private string m_Text = "";
        private readonly VertexHelper mesh = new VertexHelper();

        public string text
        {
            get => m_Text;
            // Unlike Unity, which only marks the graphic dirty and rebuilds its mesh later, this
            // stub rebuilds at once inside the setter. It also builds fixed quads CharWidth by
            // CharHeight in size rather than quads from font glyphs.
            set
            {
                m_Text = value ?? "";
                mesh.Clear();
                for (int i = 0; i < m_Text.Length; i++)
                {
                    float x = i * CharWidth;
                    mesh.AddQuad(new Vector3(x, CharHeight), new Vector3(x + CharWidth, CharHeight), new Vector3(x + CharWidth, 0), new Vector3(x, 0));
                }
                foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
                {
                    effect.ModifyMesh(mesh);
                }
            }
        }

        public IReadOnlyList<UIVertex> vertices => mesh.verts;
    }

    /// <summary>Quads of four vertices: 0 - 1 on top, 3 - 2 below.</summary>
    public class VertexHelper
    {
        internal readonly List<UIVertex> verts = new List<UIVertex>();

        public int currentVertCount => verts.Count;
        public int currentIndexCount => verts.Count / 4 * 6;

        internal void Clear() => verts.Clear();

        internal void AddQuad(params Vector3[] corners)
        {
            foreach (Vector3 p in corners)
            {
                verts.Add(new UIVertex { position = p });
            }
        }

        /// <summary>Six vertices a quad, as two triangles: 0, 1, 2 and 2, 3, 0.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            for (int q = 0; q + 3 < verts.Count; q += 4)
            {
                stream.AddRange(new[] { verts[q], verts[q + 1], verts[q + 2], verts[q + 2], verts[q + 3], verts[q] });
            }
        }

        public void SetUIVertex(UIVertex vertex, int i) => verts[i] = vertex;
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => this.data = data;
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>A real HTTP call through HttpClient, made when sent; the yield resumes on the next frame.</summary>
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly string url, method;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>Nothing native is held here; each send already frees its HTTP messages.</summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// The request is sent and its response read inside this call, which blocks until the reply
        /// arrives or the 10 second timeout passes. Unity returns at once and fills in the result
        /// while the request runs.
        /// </summary>
        public AsyncOperation SendWebRequest()
        {
            var request = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
            {
                request.Content = new ByteArrayContent(uploadHandler.data);
            }
            foreach (var h in headers)
            {
                if (h.Key == "Content-Type" && request.Content != null)
                {
                    request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                }
                else
                {
                    request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            }
            try
            {
                using HttpResponseMessage response = client.Send(request);
                responseCode = (long)response.StatusCode;
                if (downloadHandler != null)
                {
                    downloadHandler.text = response.Content.ReadAsStringAsync().Result;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                responseCode = 0;
            }
            return new AsyncOperation { isDone = true };
        }
    }
}
