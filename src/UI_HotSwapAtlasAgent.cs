using System.Collections.Generic;
using HotSwapCore;
using UnityEngine;

/// <summary>
/// Loads the images that hot-swappable controls name and hands each one to the controls bound to
/// that name; the atlases and sprites come through the resource manager.
/// </summary>
public class UI_HotSwapAtlasAgent : IHotSwapOwner
{
    private static UI_HotSwapAtlasAgent s_instance;

    public static UI_HotSwapAtlasAgent Obf_aI
    {
        get { return s_instance ?? (s_instance = new UI_HotSwapAtlasAgent()); }
    }

    private readonly List<IHotSwapClient> m_kClients = new List<IHotSwapClient>();

    /// <summary>
    /// Starts the client's load; the client gets the image in OnLoaded unless it left first.
    /// </summary>
    public void AddClient(IHotSwapClient client)
    {
        if (m_kClients.Contains(client))
            return;
        m_kClients.Add(client);
        UT_ResourceLoadManager.Instance.LoadUObjectAsync(client.GetResName(), (Object asset) =>
        {
            if (m_kClients.Contains(client))
                client.OnLoaded(asset);
        });
    }

    public void RemoveClient(IHotSwapClient client)
    {
        m_kClients.Remove(client);
    }
}
