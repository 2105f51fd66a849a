/*
 * On Start, requests the Steam avatar for SteamId, or shows FallbackTexture when no
 * SteamClientController instance exists. A zero SteamId leaves the image untouched.
 */
using System;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class SteamAvatar : MonoBehaviour
{
    public UInt64 SteamId;
    public Steamworks.ServerList.Friends Size;
    public Texture FallbackTexture;
    
    void Start()
    {
        Fetch();
    }

    public void Fetch() 
    {
        if (SteamId == 0) return;
        
        if( SteamClientController.Instance == null)
        {
            ApplyTexture(FallbackTexture);
            return;
        }

        // The returned task is not kept or awaited here.
        SteamFriends.GetMediumAvatarAsync(SteamId);
    }

    void ApplyTexture(Texture texture)
    {
        // Only a RawImage on this same object is updated; without one, nothing changes.
        var image = GetComponent<RawImage>();
        if (image != null)
            image.texture = texture;
    }
}
