// Stand-in for UnityEngine.Networking.UnityWebRequestTexture and DownloadHandlerTexture: a GET whose answer is decoded into a texture (PNG/JPG through Texture2D.LoadImage).
namespace UnityEngine.Networking
{
    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerTexture() };
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D m_Texture;

        // Decoded on first use; null when nothing arrived or it is not an image.
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && data != null)
                {
                    var t = new Texture2D(2, 2);
                    if (t.LoadImage(data))
                        m_Texture = t;
                }
                return m_Texture;
            }
        }
    }
}
