/*
 * Keeps one object alive across scene loads. It publishes itself as the static Instance and on GM,
 * pumps Steam callbacks every frame and shuts the Steam client down when destroyed or when the
 * application quits.
 */
using System.Collections;
using UnityEngine;
using Steamworks;
using Steamworks.Data;
using VALSAFEN;

public class SteamClientController : MonoBehaviour {

    public uint AppId;
    
    public static SteamClientController Instance;
    
    void Start()
    {
        Instance = this;
        
        GM.SteamClient = this;

        

        // The coroutine stores stats once, waits 60 seconds and then ends; it does not repeat.
        StartCoroutine("AchievementsCoroutine");
    }

    IEnumerator AchievementsCoroutine()
    {
        SteamUserStats.StoreStats();
        yield return new WaitForSeconds(60f);
    }

    public void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    
    void Update()
    {
        // Steam results, such as async avatar requests, are delivered only while callbacks are
        // pumped here.
        SteamClient.RunCallbacks();
    }

    private void OnDestroy()
    {
        SteamClient.Shutdown();
    }

    private void OnApplicationQuit()
    {
        SteamClient.Shutdown();
    }
}
